/*
 * Compound enemy made of child enemies around a rotating hub. Init picks a random base sprite and
 * initializes each child. After Move starts the linear motion, each frame spins _main and checks
 * whether the children are gone, and Shoot forwards to every surviving child.
 */
using System;
using UnityEngine;

public class H_E_CS : Base_Enemy_CS {
	[SerializeField] private Transform _main; 
	[SerializeField] private float _rotation; 
	[SerializeField] private Sprite[] _basesSprites; 
	[SerializeField] private Base_Enemy_CS[] _enemies; 
	private Linear_Enemy_CS _linear; 
	private Base_eWeapon_CS _w2; 
	private Base_eWeapon_CS _w3; 
	private Base_eWeapon_CS _w4; 
	private bool _moving;

	public override void Init() {
        base.Init();
		
		((SpriteRenderer)_renderer).sprite = _basesSprites[UnityEngine.Random.Range(0, _basesSprites.Length)]; 
		
		_linear = GetComponent<Linear_Enemy_CS>();
		
		for(int i = 0; i < _enemies.Length; i++) { 
			_enemies[i].Init(); 
		}
    }
    
    public override void Move() {
	    _linear.Move(); 
		_moving = true; 
    }
    
    public override void Shoot() {
	    for(int i = 0; i < _enemies.Length; i++) { 
		    if(_enemies[i] != null) { 
			    _enemies[i].Shoot(); 
		    }
	    }
    }
    
    protected override void Update() {
	    if(_moving) { 
		    base.Update(); 
		    
		    _main.transform.Rotate(0, 0, Time.deltaTime * _rotation); 
		    
		    CheckDeath(); 
	    }
    }

    private void CheckDeath() { 
	    int count = 0; 
	    // Destroyed children compare equal to null through Unity's overloaded ==, so they are
	    // counted here.
	    foreach(Base_Enemy_CS enemy in _enemies) { 
		    if(enemy == null) { 
			    count++; 
		    }
	    }
	    
	    // With four null entries the hub is destroyed, showing a big explosion only if it is
	    // visible.
	    if(count == 4) { 
		    if(_renderer.isVisible) { 
			    var e = ExplosionsPooling_CS.GetExplosion(EnemySize.Big); 
			    e.transform.position = transform.position; 
		    }
		    Destroy(gameObject); 
	    }
    }
}
