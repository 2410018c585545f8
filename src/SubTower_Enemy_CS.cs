/*
 * Child tower enemy whose Move does nothing and which fires its weapon only while visible.
 */
using System; using UnityEngine; 
public class SubTower_Enemy_CS : Base_Enemy_CS {
	public override void Shoot() {
		if(_renderer.isVisible) {
			_weapon.Fire(null); 
		}
	}
	
	public override void Move() { } 
}
