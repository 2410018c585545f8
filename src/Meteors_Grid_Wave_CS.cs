/*
 * Builds a grid of _columns by _rows objects just past the right edge, all moving left at
 * _meteorVelocity. The first and last columns are mines parented to objectsContainer, and the
 * inner cells are meteors taken from MeteorsPooling_CS. Spacing matches H_M_Wave, with odd columns
 * raised by 0.1 of the viewport. The wave is marked finished after 7 seconds, and Update destroys
 * it once objectsContainer is empty.
 */
using UnityEngine;

public class Meteors_Grid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    private float _meteorVelocity;
    /// <summary>
    /// Declared as floats but used as counts; with _columns 5, columns 0 and 4 hold mines and
    /// columns 1 to 3 hold meteors.
    /// </summary>
    [SerializeField]
    private float _columns, _rows;
    [SerializeField]
    private Mine_CS _minePrefab;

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
        for (int i = 0; i < _columns; i++)
        {
            for (int j = 0; j < _rows; j++)
            {
                float yPos = 0f;
                if (i % 2 == 0) yPos = 0.05f;
                else yPos = 0.15f;

                if (i == 0 || i == _columns-1)
                {
                    Mine_CS mine = Instantiate(_minePrefab, objectsContainer);

                    mine.transform.position = _camera.ViewportToWorldPoint(new Vector3(1.05f + i * 0.1f, yPos + j * 0.2f, 10f));
                    mine.GetComponent<Rigidbody2D>().velocity = Vector3.left * _meteorVelocity;
                }
                else
                {
                    Meteor_CS meteor = null;

                    // Random.Range with ints excludes the upper bound, so sizes 1, 2 and 3 are
                    // picked with equal odds and the default branch is not reached.
                    switch (Random.Range(1, 4))
                    {
                        case 1:
                            { meteor = MeteorsPooling_CS.GetAMeteroOfSize(MeteorSize.Small); break; }
                        case 2:
                            { meteor = MeteorsPooling_CS.GetAMeteroOfSize(MeteorSize.Medium); break; }
                        case 3:
                            { meteor = MeteorsPooling_CS.GetAMeteroOfSize(MeteorSize.Big); break; }
                        default: break;
                    }

                    // Every meteor gets energy 20 whatever its size, and its position and velocity
                    // are set after it is taken from the pool.
                    meteor.SetEnergy(20f);
                    meteor.transform.position = _camera.ViewportToWorldPoint(new Vector3(1.05f + i * 0.1f, yPos + j * 0.2f, 10f));

                    meteor.GetComponent<Rigidbody2D>().velocity = Vector3.left * _meteorVelocity;
                }
            }
        }

        Invoke("SetSpawnFinished", 7);
    }

    /// <summary>
    /// Finished is set only by the delayed Invoke, so the wave survives at least 7 seconds even if
    /// its container empties sooner.
    /// </summary>
    private void Update()
    {
        if (objectsContainer.childCount == 0 && _spawnFinished)
        {
            Destroy(gameObject);
        }
    }
}
