using UnityEngine;

public class DronesFactory_CS : ItemModule_CS {
    private float timeElapsed;
    public ItemModule_CS mod;

    [SerializeField]
    private float delay = 12f;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        timeElapsed += Time.deltaTime;

        // Spawns a drone every delay seconds (12 by default) for as long as this object updates.
        if (timeElapsed >= delay) {
	    mod.SetPlayer(playerIdx);
            timeElapsed = 0;
            mod.SpawnDrone();
        }
	}
}
