/*
 * After each hit to the player, waits delay seconds, then has the linked module spawn drones for
 * the owning player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CounterDrones_CS : ItemModule_CS {
    public ItemModule_CS item;
    [SerializeField]
    private float delay = 0.1f;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override void playerDamageTaken() {
	StartCoroutine(Spawn());
    }

    IEnumerator Spawn() {
	yield return new WaitForSeconds(delay);
	item.SetPlayer(playerIdx);
	// Integer Random.Range excludes the upper bound, so this yields 2 or 3 drones.
	int amount = Random.Range(2,4);

	for (int i = 0; i < amount; i++) {
	    item.SpawnDrone();
	}
    }
}
