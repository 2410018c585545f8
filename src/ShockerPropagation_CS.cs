/*
 * Moves a lightning effect from enemy to enemy. StartPropagation picks a first target near the
 * enemy that was hit, and FixedUpdate carries the object toward that target. On arrival it shows a
 * flash, damages the enemy, pauses for _stopTime seconds and calls Propagate to pick the next
 * enemy. Propagate picks a random valid enemy within _radius, skipping the current enemy and, when
 * enough colliders are found, the previous one. The object destroys itself when no target is left,
 * after four picks, or once it leaves the screen.
 */
using DG.Tweening;
using UnityEngine;

public class ShockerPropagation_CS : MonoBehaviour
{
    [SerializeField] private TrailRenderer _trail;
    [SerializeField] private float _propagationVelocity;
    [SerializeField] private float _radius;
    [SerializeField] private LayerMask _mask;
    [SerializeField] private Material _shockerMaterial;
    [SerializeField] private GameObject _shockerExplosion;
    [SerializeField] private float _stopTime = 0.2f;

    private Collider2D[] _colliders = new Collider2D[100];
    private Collider2D _lastCollider;
    private Collider2D _targetCollider;
    private Rigidbody2D _rb;
    private Collider2D _startCollider;

    private bool _waiting;
    private int _propagations;
    private float _damage;
    private int _playerIdx;


    public void StartPropagation(Collider2D startCollider, float damage, int playerIdx)
    {
        _playerIdx = playerIdx;
        _damage = damage;
        // Clears earlier trail points so the trail starts from the current position.
        _trail.Clear();
        _rb = GetComponent<Rigidbody2D>();
        _lastCollider = startCollider;
        _startCollider = startCollider;
        Propagate();
        // The starting enemy only gets the flash here; its damage comes from the shot that started
        // the chain.
        ShockerExplosion(_startCollider);
    }

    private void Propagate()
    {
        // The check comes before the increment, so calls made with a count of 0 to 3 pick targets:
        // at most four jumps, and the fifth call destroys the object.
        if (_propagations > 3)
        {
            Destroy(gameObject);
            return;
        }
        _propagations++;
        _waiting = false;
        _targetCollider = null;
        Vector2 startPosition = transform.position;
        // Jumps are measured from the current enemy's center, or from this object's position if
        // that collider was destroyed.
        if (_startCollider != null)
        {
            startPosition = _startCollider.bounds.center;
        }
        
        // Fills at most 100 colliders. Shuffling only the found ones makes the choice random among
        // those found.
        int found = Physics2D.OverlapCircleNonAlloc(startPosition, _radius, _colliders, _mask);


        _colliders.Shuffle(found);

        // found counts every collider in the mask, including the current enemy. With more than
        // two, the previous enemy is excluded as well; with exactly two it is not, so two enemies
        // A and B in range bounce A to B and back to A.
        if (found > 2)
        {
            for (int i = 0; i < found; i++)
            {

                if (!_colliders[i].CompareTag("Enemy") || _colliders[i].Equals(_startCollider) || _colliders[i].Equals(_lastCollider))
                {
                    continue;
                }

                if (!ValidColliderPosition(_colliders[i]))
                {
                    continue;
                }

                // There is no break, so after the shuffle the last valid collider in the array
                // wins; _lastCollider becomes the enemy being left, so the next pick can skip it.
                _targetCollider = _colliders[i];
                _lastCollider = _startCollider;
            }
            if (_targetCollider == null)
            {
                Destroy(gameObject);
                return;
            }
        }

        else if (found > 1)
        {
            for (int i = 0; i < found; i++)
            {
                if (!_colliders[i].CompareTag("Enemy") || _colliders[i].Equals(_startCollider))
                {
                    continue;
                }

                if (!ValidColliderPosition(_colliders[i]))
                {
                    continue;
                }

                _targetCollider = _colliders[i];
                _lastCollider = _startCollider;
            }

            if (_targetCollider == null)
            {
                Destroy(gameObject);
                return;
            }

        }
        else
        {
            // Fewer than two colliders leaves at most the current enemy, so the chain ends.
            Destroy(gameObject);
            return;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        // While paused on an enemy, or when touching the intended target or the enemy it starts
        // from, contact does nothing; FixedUpdate handles arriving at the target.
        if (_waiting)
        {
            return;
        }
        if (other.Equals(_targetCollider) || other.Equals(_startCollider))
        {
            return;
        }

        // Any other enemy or Targettable collider touched on the way counts as an arrival: it is
        // damaged, it becomes the new start, and the next jump is picked from there.
        if (other.CompareTag("Enemy") || LayerMask.LayerToName(other.gameObject.layer) == "Targettable")
        {
            ShockerExplosion(other);
            transform.position = other.bounds.center;
            DamageEnemy(other);

            _waiting = true;
            _startCollider = other;
            Invoke("Propagate", _stopTime);
        }
    }

    private void DamageEnemy(Collider2D collider)
    {
        IDestructible_CS destructible = collider.GetComponentInObjectOrParent<IDestructible_CS>();
        // Enemies already at zero life are not hit again by later jumps.
        if (destructible != null && destructible.Life > 0)
        {
            destructible.DecreaseLife(_damage, _playerIdx);
        }
    }

    private void FixedUpdate()
    {
        // Scrolls the referenced material's texture by one unit per second of physics time, every
        // step, even while waiting.
        _shockerMaterial.mainTextureOffset = new Vector2(_shockerMaterial.mainTextureOffset.x + Time.deltaTime, _shockerMaterial.mainTextureOffset.y);
        if (_waiting)
        {
            return;
        }

        if (_targetCollider != null)
        {
            // Moves at _propagationVelocity units per second; at 20 units/s with 0.02 s steps that
            // is 0.4 units per step, and arrival counts within 0.3 units.
            _rb.MovePosition(Vector2.MoveTowards(transform.position, _targetCollider.bounds.center, Time.deltaTime * _propagationVelocity));

            if (Vector2.Distance(transform.position, _targetCollider.bounds.center) < 0.3f)
            {
                ShockerExplosion(_targetCollider);
                transform.position = _targetCollider.bounds.center;
                _waiting = true;
                _startCollider = _targetCollider;
                // Same arrival steps as a contact in OnTriggerEnter2D; the next pick runs after
                // _stopTime.
                Invoke("Propagate", _stopTime);
                DamageEnemy(_targetCollider);
            }
        }
        else
        {
            // A target destroyed mid-flight ends the chain.
            Destroy(gameObject);
        }

        // Leaving the level manager's screen rectangle also ends the chain.
        if (transform.position.x < LevelManager_CS.Instance.MinScreenPosition.x ||
                transform.position.x > LevelManager_CS.Instance.MaxScreenPosition.x ||
                transform.position.y < LevelManager_CS.Instance.MinScreenPosition.y ||
                transform.position.y > LevelManager_CS.Instance.MaxScreenPosition.y)
        {
            Destroy(gameObject);
        }
    }


    private bool ValidColliderPosition(Collider2D collider)
    {

        // Faccio questi controlli perchè usando bounds non è detto che il bounds sia dentro lo schermo.
        if (collider.bounds.center.x < LevelManager_CS.Instance.MinScreenPosition.x ||
                collider.bounds.center.x > LevelManager_CS.Instance.MaxScreenPosition.x ||
                collider.bounds.center.y < LevelManager_CS.Instance.MinScreenPosition.y ||
                collider.bounds.center.y > LevelManager_CS.Instance.MaxScreenPosition.y)
        {
            // The edges count as inside: a center exactly on the min or max bound is valid.
            return false;
        }
        return true;
    }


    private void ShockerExplosion(Collider2D collider)
    {
        GameObject shocker = null;
        Base_Enemy_CS enemy = collider.GetComponentInObjectOrParent<Base_Enemy_CS>();
        // Only colliders with a Base_Enemy_CS on them or on a parent get a flash; Targettable
        // colliders without one get none.
        if (enemy != null)
        {
            shocker = Instantiate(_shockerExplosion, collider.bounds.center, Quaternion.identity);
            shocker.GetComponentInChildren<SpriteRenderer>().DOFade(0, 0);
            // Fades to 0.7 and back in two 0.04 s yoyo loops, ending at 0.08 s, when the flash is
            // destroyed.
            shocker.GetComponentInChildren<SpriteRenderer>().DOFade(0.7f, 0.04f).SetLoops(2, LoopType.Yoyo);
            if (enemy.Size == EnemySize.Medium)
            {
                // Medium enemies get a 1.2x flash and big ones 1.6x; other sizes keep the prefab
                // scale.
                shocker.transform.localScale *= 1.2f;
            }
            else if (enemy.Size == EnemySize.Big)
            {
                shocker.transform.localScale *= 1.6f;
            }
        }
        Destroy(shocker, 0.08f);
    }
}
