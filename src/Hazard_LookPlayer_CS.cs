/*
 * Hazard that turns its transform toward the nearest player, refreshing which player that is once
 * per second. The turn is smoothed with LerpAngle at a rate set by _precision, so higher values
 * track faster.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Hazard_LookPlayer_CS : MonoBehaviour {
	[SerializeField] private Transform _sprite; 
	[SerializeField] private float _precision; 
	[SerializeField] private ParticleSystem _particles; 
	private float _checkPlayerTime; 
	private Player_CS _player; 
	
	private void Update() {
		if(_checkPlayerTime <= 0) { 
			_checkPlayerTime = 1; 
			_player = LevelManager_CS.Instance.GetNearestPlayer(transform.position); 
		}
		
		if(_player != null) { 
			var direction = _player.transform.position - transform.position; 
			// Atan2 gives radians, which are converted to degrees for the Euler Z rotation below.
			var angle = Mathf.Atan2(direction.y, direction.x); 
			
			transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(transform.rotation.eulerAngles.z, angle * Mathf.Rad2Deg, Time.deltaTime * _precision)); 
		}
		
		_checkPlayerTime -= Time.deltaTime; 
	}   
	
	private void SetParticles(float angle) {
		
	}
}
