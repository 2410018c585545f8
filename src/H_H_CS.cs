/*
 * Rotating compound enemy with three child cannons that fires on its own instead of through Shoot.
 * While moving, each frame spins _main and fires the next surviving, visible child when the
 * rotation is inside a firing window and the 1.5 s cooldown has run out, cycling through children
 * 0, 1 and 2. It is destroyed with a big explosion once all three are gone, which is checked only
 * while it is on screen.
 */
using UnityEngine;

public class H_H_CS : Base_Enemy_CS {
	[SerializeField] private Transform _main; 
	[SerializeField] private float _rotationVelocity; 
	[SerializeField] private Base_Enemy_CS[] _enemies; 
	private Linear_Enemy_CS _linear;
	
	private bool _moving; 
	private float _angle; 
	private int _cannonIX;
	private float _cooldown; 
	
	public override void Init() {
		foreach(var enemy in _enemies) { 
			enemy.Init(); 
		}
		
		_linear = GetComponent<Linear_Enemy_CS>();
	}

	public override void Move() { 
		_linear.Move(); 
		_moving = true; 
	}

    protected override void Update() {
	    if(_moving) { 
		    ShootUpdate(); 
		    CheckDeath(); 
	    }
    }
    
    public override void Shoot() {
	} // No fire
	
	private void ShootUpdate() {
		_angle += Time.deltaTime * _rotationVelocity; 
		
		_main.Rotate(0, 0, Time.deltaTime * _rotationVelocity); 
		
		// The window holds when Z is in [90,100), [210,220) or [330,340). For example, Z = 95
		// gives 125 % 120 = 5, which fires, while Z = 0 gives 30, which does not.
		if((30 + _main.rotation.eulerAngles.z) % 120 < 10) { 
			if(_cooldown <= 0) { 
				_cooldown = 1.5f; 
				
				if(_enemies[_cannonIX] != null && _enemies[_cannonIX].GetRenderer().isVisible) { 
					_enemies[_cannonIX].Shoot(); 
				}
				
				// The index advances even when the chosen child is dead or off screen.
				_cannonIX = (_cannonIX + 1) % 3; 
			}
		}
		
		_cooldown -= Time.deltaTime; 
		
	}
	
    private void CheckDeath() {
	    if(IsInScreen() == false) { 
		    return; 
	    }
	    
	    int count = 0; 
	    foreach(var enemy in _enemies) { 
		    if(enemy == null) { 
			    count++; 
		    }
	    }
	    
	    if(count == 3) { 
            var e = ExplosionsPooling_CS.GetExplosion(EnemySize.Big); 
            e.transform.position = transform.position; 
		    Destroy(gameObject); 
	    }
    }

    private bool IsInScreen() {
	    if(transform.position.x < LevelManager_CS.Instance.MinScreenPosition.x || 
	       transform.position.x > LevelManager_CS.Instance.MaxScreenPosition.x || 
	       transform.position.y < LevelManager_CS.Instance.MinScreenPosition.y || 
	       transform.position.y > LevelManager_CS.Instance.MaxScreenPosition.y) { 
		       return false; 
	       }
	       return true; 
    }   
}
