/*
 * Lays out 35 mines at once in 7 columns of 5, starting just past the right edge, all moving left
 * at _mineVelocity. Columns alternate their starting height.
 */
using UnityEngine;

public class H_M_Wave : Base_Wave_CS
{
    [SerializeField]
    private Mine_CS _minePrefab;
    [SerializeField]
    private float _mineVelocity;

    private Camera _camera;

    protected override void Awake()
    {
        _camera = Camera.main;

        base.Awake();
    }

    public override void Spawn()
    {
        Grid();
    }

    private void Grid()
    {
        for(int i=0;i<7;i++)
        {
            for(int j=0;j<5;j++)
            {
                Mine_CS mine = Instantiate(_minePrefab,objectsContainer);

                float yPos = 0f;
                // Column 0 gets y 0.05, 0.25 up to 0.85 and column 1 gets 0.15, 0.35 up to 0.95,
                // with columns 0.1 of the viewport width apart.
                if (i % 2 == 0) yPos = 0.05f;
                else yPos = 0.15f;

                mine.transform.position = _camera.ViewportToWorldPoint(new Vector3(1.05f + i*0.1f,yPos + j * 0.2f,10f));
                mine.GetComponent<Rigidbody2D>().velocity = Vector3.left * _mineVelocity;

                mine.Shoot();
            }
        }

        // The wave is marked finished after 7 seconds; Update then destroys it once
        // objectsContainer has no children left.
        Invoke("SetSpawnFinished", 7);
    }

    private void Update()
    {
        if(objectsContainer.childCount == 0 && _spawnFinished)
        {
            Destroy(gameObject);
        }
    }
}
