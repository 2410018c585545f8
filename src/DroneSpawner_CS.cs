/*
 * Clones the drone prefab under the owning player's parent at the player's position and sends it
 * SetPlayer. It returns null when that player does not exist.
 */
using UnityEngine;

public class DroneSpawner_CS : ItemModule_CS {
    public GameObject drone;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override GameObject SpawnDrone() {
	GameObject inst = null;

	if (LevelManager_CS.Instance.GetPlayer(playerIdx) != null) {
	    inst = Instantiate(drone, LevelManager_CS.Instance.GetPlayer(playerIdx).transform.parent);
	    inst.transform.position = LevelManager_CS.Instance.GetPlayer(playerIdx).transform.position;
	    inst.SendMessage("SetPlayer", playerIdx);
	}

	return inst;
    }
}
