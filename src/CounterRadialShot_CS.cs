/*
 * Each time the player is hit, at most once per timeBetweenCounters seconds, has the linked module
 * fire a radial shot from the owning player's position using that player's current weapon.
 */
using UnityEngine;

public class CounterRadialShot_CS : ItemModule_CS {
    [SerializeField]
    private float timeBetweenCounters;
    private float elapsedTime;

    public ItemModule_CS item;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        elapsedTime -= Time.deltaTime;
	}

    public override void playerDamageTaken() {
	if (elapsedTime <= 0) {
	    elapsedTime = timeBetweenCounters;
	    item.LaunchRadialShot(LevelManager_CS.Instance.GetPlayer(playerIdx).transform.position, LevelManager_CS.Instance.GetPlayer(playerIdx).getWeapon());
	}
    }

    public override void SetPlayer(int n) {
	playerIdx = n;
	item.SetPlayer(n);
    }
}
