/*
 * Enemy that initializes and moves linearly on Move, and fires its weapon with no bullet callback
 * while visible.
 */
using System; using UnityEngine; 
public class H_G_CS : Base_Enemy_CS {
	private Linear_Enemy_CS _linear;

	public override void Move() {
		Init();
		_linear = GetComponent<Linear_Enemy_CS>();
		_linear.Move();
    }
    
    public override void Shoot() {
	    if(_renderer.isVisible) { 
		    _weapon.Fire(null); 
	    }
    }    
}
