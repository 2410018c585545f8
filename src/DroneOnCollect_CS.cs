/*
 * On the first collection, has the spawner create a drone for the owning player, and on later
 * collections only re-sends SetPlayer to it. ResetItem clears the flag and destroys the drone.
 */
using UnityEngine;

public class DroneOnCollect_CS : ItemModule_CS {
    public ItemModule_CS spawner;
    private bool collected;

    private GameObject drone;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    public override void ItemCollected() {
	if (!collected) {
	    spawner.SetPlayer(playerIdx);
	    drone = spawner.SpawnDrone();
	    collected = true;
	}

	if (drone != null) {
	    drone.SendMessage("SetPlayer",playerIdx);
	}
    }

    public override void ResetItem() {
	collected = false;

	if (drone != null) {
	    Destroy(drone.gameObject);
	}
    }
}
