/*
 * An enemy that drifts to random points in the right part of the screen and stays faded out until
 * a caller selects it to attack. Start begins choosing a new target every 1.4 s and hides the
 * enemy after 1.5 s. SelectedForAttacking then runs a timed sequence: it stops the drift, fades
 * the enemy in, fires and resumes the drift. The shared attacking flag pauses the SmoothDamp
 * movement in Update. SetWeapon must run before Shoot, because Shoot fires the stored weapon.
 */
using UnityEngine;
using DG.Tweening;

public class QuantumParadoxAttack_CS : Base_Enemy_CS {
    private Vector3 nextPos, minimumMovement, maximumMovement;
    private Vector3 speed = Vector3.zero;
    private Rigidbody2D body;
    private Base_eWeapon_CS weapon;
    /// <summary>
    /// This stays -1 until SetWeapon stores the chosen index.
    /// </summary>
    private int selectedWeapon = -1;
    [SerializeField] private Base_eWeapon_CS[] possibleWeapons;
    private bool attacking;
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private Collider2D coll;

    // Start is called before the first frame update
    void Start() {
        // Keeps a margin of 1 unit horizontally and 1.8 units vertically inside the screen bounds.
        minimumMovement = LevelManager_CS.Instance.MinScreenPosition + new Vector3(1, 1.8f, 0);
        maximumMovement = LevelManager_CS.Instance.MaxScreenPosition - new Vector3(1, 1.8f, 0);
        body = GetComponent<Rigidbody2D>();
        // The enemy is destroyed after 45 s, whatever state it is in.
        Destroy(gameObject, 45);
        InvokeRepeating("NewRandomPos", 0, 1.4f);
        Invoke("Disappear", 1.5f);
    }
    public void SetWeapon(int n) {
        weapon = Instantiate(possibleWeapons[n], transform);
        weapon.transform.position = _spawnpoint.position;
        weapon.transform.rotation = Quaternion.AngleAxis(180, new Vector3(0, 0, 1));
        selectedWeapon = n;
    }
    // Update is called once per frame
    void Update() {
        if (!attacking) {
            // With a 0.9 s smooth time, the enemy eases toward nextPos instead of snapping to it.
            transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 0.9f);
        }
    }
    public override void Shoot() {
        attacking = true;
        weapon.Fire(null);
        Invoke("AttackingEnd", 0.4f);
    }
    public void AttackingEnd() {
        attacking = false;
    }
    public override void Move() {
    }
    public void NewRandomPos() {
        // x falls between 15% of the right bound and the right bound, so a max x of 8 gives 1.2 to
        // 8.
        nextPos = new Vector3(Random.Range(maximumMovement.x * 0.15f, maximumMovement.x), Random.Range(minimumMovement.y, maximumMovement.y), transform.position.z);
    }
    public void SetAttacking() {
        attacking = true;
    }
    public void SetNotAttacking() {
        attacking = false;
    }
    /// <summary>
    /// Timeline: the drift stops at 0.3 s, the enemy is visible and hittable at 0.6 s, it fires at
    /// 1.2 s, and movement resumes at 1.4 s.
    /// </summary>
    public void SelectedForAttacking() {
        Invoke("SetAttacking", 0.3f);
        Invoke("Reappear", 0.6f);
        Invoke("Shoot", 1.2f);
        Invoke("SetNotAttacking", 1.4f);
    }
    public void DeselectedForAttacking() {
        Disappear();
    }
    public void Disappear() {
        sprite.DOFade(0, 0.1f).SetEase(Ease.InOutSine);
        // With the collider off, the faded enemy cannot be hit.
        coll.enabled = false;
        if (GetComponent<CorrodeEnemy_CS>() != null) GetComponent<CorrodeEnemy_CS>().DeactivateCorrosionEffect();
        SoundManager_cs.Instance.ShadowDisappear();
    }
    public void Reappear() {
        sprite.DOFade(1, 0.1f).SetEase(Ease.InOutSine);
        coll.enabled = true;
        if (GetComponent<CorrodeEnemy_CS>() != null) GetComponent<CorrodeEnemy_CS>().ActivateCorrosionEffect();
        SoundManager_cs.Instance.ShadowDisappear();
    }
    public int GetSelectedWeapon() {
        return selectedWeapon;
    }
}
