/*
 * Each time the player is hit, places a big no-flash explosion at this object. At most once per
 * timeBetweenCounters seconds, it also has the linked module launch an AOE there for the owning
 * player.
 */
using UnityEngine;

public class CounterAOE_CS : ItemModule_CS {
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
	Explosion_CS explosion = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.BigExplosionNoFlash);
	explosion.transform.position = transform.position;

	if (elapsedTime <= 0) {
	    elapsedTime = timeBetweenCounters;
	    item.LaunchAOE(explosion.transform.position,playerIdx);
	}
    }

    public override void SetPlayer(int n) {
	playerIdx = n;
	item.SetPlayer(n);
    }
}
