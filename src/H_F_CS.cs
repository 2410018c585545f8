/*
 * Compound enemy of three child enemies that moves linearly and fires them in a timed sequence. A
 * shot fires children 0 and 1 if they are alive and visible, waits _2TowerTime seconds, then fires
 * child 2. New shots are ignored until that sequence ends.
 */
using System.Collections;
using UnityEngine;

public class H_F_CS : Base_Enemy_CS {
	[SerializeField] private Transform _main; 
	[SerializeField] private float _2TowerTime; 
	private Linear_Enemy_CS _linear;
	[SerializeField] private Base_Enemy_CS[] _enemies; 

	private bool _shooting; 

	public bool Shooting {
		get { return _shooting; }
	}

	public override void Init() {
		base.Init();
		foreach(var enemy in _enemies) { 
			enemy.Init(); 
		}
		
		_linear = GetComponent<Linear_Enemy_CS>();
	}

	public override void Move() { 
		_linear.Move(); 
	}

	public override void Shoot() {
		if(_shooting) { 
			return; 
		}
		
		StartCoroutine("ShootRoutine"); 
		
	}
	
	private IEnumerator ShootRoutine() { 
		_shooting = true; 
		
		// Indices 0 to 2 are read directly, so _enemies needs at least three entries.
		if(_enemies[0] != null && _enemies[0].GetRenderer().isVisible) { 
			_enemies[0].Shoot(); 
		}
		
		if(_enemies[1] != null && _enemies[1].GetRenderer().isVisible) { 
			_enemies[1].Shoot(); 
		}
		
		yield return new WaitForSeconds(_2TowerTime); 
		
		if(_enemies[2] != null && _enemies[2].GetRenderer().isVisible) { 
			_enemies[2].Shoot(); 
		}
		
		_shooting = false; 
	}

    protected override void Update() {
	    int count = 0; 
	    foreach(var enemy in _enemies) { 
		    if(enemy == null) { 
			    count++; 
		    }
	    }
	    
	    // Once three entries are null the hub is destroyed, with no explosion.
	    if(count == 3) { 
		    Destroy(gameObject); 
	    }
    }   
}
