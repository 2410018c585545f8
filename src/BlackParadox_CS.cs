/*
 * Controls a companion drone that roams the left part of the screen and fires at enemies near its
 * player. Awake rolls attack and attack-speed multipliers and, unless a weapon was already
 * assigned, picks a random one. SetPlayer must be called before Start, which fetches the player by
 * that index. Two repeating invokes refresh a random roaming point every 1.4 s and search for
 * targets, while Update either drifts toward that point or tracks a target's height and fires.
 */
using UnityEngine;
using DG.Tweening;

public class BlackParadox_CS : MonoBehaviour
{
    [SerializeField] LayerMask _mask;

    [SerializeField] Transform _disappearEffect;

    Vector3 speed = Vector3.zero;

    Collider2D _target;
    IDestructible_CS _enemy;

    [SerializeField] float _startupDelay;
    [SerializeField] float _findEnemyRate;
    [SerializeField] float _overlapRadius;

    Weapon_CS weapon;

    [SerializeField]
    Weapon_CS[] possibleWeapons;

    int playerIdx;
    Player_CS player;

    Vector3 nextPos;

    Collider2D[] _closeEnemies = new Collider2D[1000];

    float elapsedtime;

    Vector3 minimumMovement;
    Vector3 maximumMovement;

    [SerializeField]
    Transform spawnPoint;

    public float extraAttack;
    public float extraAttackSpeed;
    private void Awake()
    {
        // Both multipliers lie in [1, 1.6] and are applied to every weapon that AssignWeapon
        // creates.
        extraAttack = Random.Range(1f, 1.6f);
        extraAttackSpeed = Random.Range(1f, 1.6f);
        if (!_weaponAssigned)
        {
            AssignWeapon();
        }
    }

    bool _weaponAssigned;

    /// <summary>
    /// Replaces any current weapon. An n of -1 picks a random prefab; any other value indexes
    /// possibleWeapons directly.
    /// </summary>
    public void AssignWeapon(int n = -1)
    {
        if (weapon != null)
        {
            Destroy(weapon.gameObject);
        }

        if (n == -1)
        {
            weapon = Instantiate(possibleWeapons[Random.Range(0, possibleWeapons.Length)], transform);
        }
        else
        {
            weapon = Instantiate(possibleWeapons[n], transform);
        }

        weapon.ShowWeapon();
        weapon.updateStats(extraAttackSpeed, extraAttack);
        weapon.tag = "DroneWeapon";

        weapon.SetSpawnPoint(spawnPoint);

        _weaponAssigned = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        GetComponentInChildren<LightBender>().Play();

        player = LevelManager_CS.Instance.GetPlayer(playerIdx);

        minimumMovement = LevelManager_CS.Instance.MinScreenPosition + new Vector3(1, 1, 0);
        maximumMovement = LevelManager_CS.Instance.MaxScreenPosition - new Vector3(1, 1, 0);

        InvokeRepeating("NewRandomPos", 0, 1.4f);

        InvokeRepeating("FindEnemy", _startupDelay, _findEnemyRate);
    }

    // Update is called once per frame
    void Update()
    {
        elapsedtime += Time.deltaTime;


        if (player.IsAlive())
        {
            // Without a visible target, the drone drifts toward nextPos and searches every frame,
            // in addition to the repeating schedule.
            if (_enemy == null || (_enemy != null && !_enemy.IsVisible || _target == null))
            {
                _enemy = null;
                transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 1f);
                FindEnemy();
                
            }
            else if (_target.transform.position.y < minimumMovement.y ||
                    _target.transform.position.y > maximumMovement.y ||
                    _target.transform.position.x < transform.position.x)
            {
                // A target outside the vertical band, or already behind the drone on x, is
                // dropped, since FindEnemy only picks enemies to the drone's right.
                _enemy = null;
                FindEnemy();
                transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 1f);
            }
            else
            {
                Vector3 targetPosition = _target.transform.position;
                // While locked on, the drone keeps the roaming x but follows the target's y with a
                // shorter 0.7 s smoothing, and calls Fire every frame.
                transform.position = Vector3.SmoothDamp(transform.position, new Vector3(nextPos.x, targetPosition.y, transform.position.z), ref speed, 0.7f);
                weapon.Fire();
                
            }
        }
    }

    public void NewRandomPos()
    {
        // x is drawn between the left bound and 15% of it. With a left bound of -8, that is [-8,
        // -1.2], the left part of the screen.
        nextPos = new Vector3(Random.Range(minimumMovement.x, minimumMovement.x * 0.15f), Random.Range(minimumMovement.y, maximumMovement.y), transform.position.z);
    }

    public void SetPlayer(int n)
    {
        playerIdx = n;
    }

    private void FindEnemy()
    {
        if (_enemy == null || (_enemy != null && !_enemy.IsVisible))
        {
            _target = null;
            _enemy = null;

            // Candidates are searched around the player, not the drone, into a preallocated buffer
            // of 1000 colliders. Shuffling the found part makes the pick random rather than
            // ordered.
            int foundNumber = Physics2D.OverlapCircleNonAlloc(player.transform.position, _overlapRadius, _closeEnemies, _mask);
            if (foundNumber > 0)
            {
                Extension_Methods_CS.Shuffle(_closeEnemies, foundNumber);
                for (int i = 0; i < foundNumber; i++)
                {
                    if (_closeEnemies[i] != null)
                    {
                        if (_closeEnemies[i].transform.position.x > transform.position.x)
                        {
                            // The first candidate to the right of the drone whose destructible
                            // component, on it or a parent, is visible becomes the target.
                            _enemy = _closeEnemies[i].GetComponentInObjectOrParent<IDestructible_CS>();
                            if (_enemy != null && _enemy.IsVisible)
                            {
                                _target = _closeEnemies[i];
                                break;
                            }
                            else
                            {
                                _enemy = null;
                                _target = null;
                            }

                        }
                    }
                }
            }
            else
            {
                _enemy = null;
                _target = null;
            }
        }
        else if (_target.transform.position.y < minimumMovement.y || _target.transform.position.y > maximumMovement.y)
        {
            _enemy = null;
            _target = null;
            // Because both fields were just cleared, the recursive call takes the search branch
            // and recurses only once.
            FindEnemy();
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        Destroy(GetComponentInChildren<LightBender>().gameObject);

        // The effect is spawned unparented, so it outlives the drone until it is removed after 5
        // s.
        Transform disappear = Instantiate(_disappearEffect, transform.position, Quaternion.identity);
        disappear.gameObject.SetActive(true);

        disappear.GetComponent<ParticleSystem>().Play();

        Transform glow = disappear.GetChild(0);
        // The glow widens to 2.2 and then collapses to 0 on x over 0.22 s. On y it dips from 0.5
        // to 0.2 and then stretches to 3 over 0.43 s.
        glow.DOScaleX(2.2f, 0.12f).OnComplete(() => { glow.DOScaleX(0f, 0.1f); });

        glow.DOScaleY(0.5f, 0.05f).OnComplete(() => { glow.DOScaleY(0.2f, 0.2f).OnComplete(() => { glow.DOScaleY(3f, 0.18f); }); });

        Destroy(disappear.gameObject, 5f);
    }
}
