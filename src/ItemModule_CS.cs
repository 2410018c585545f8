using UnityEngine;

//class that should be inherited by any other item modules to be implemented
public class ItemModule_CS : MonoBehaviour {

    protected int playerIdx;

    public ItemModule_CS() {}
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //stat multiplier.
    public virtual float getStatMultiplier(Stats stat) {
	// Zero means no change, since Item_CS adds module values together.
	return 0f;
    }

    public virtual void playerDamageTaken() {
    }

    //Launches AOE
    public virtual void LaunchAOE(Vector2 pos, int idx) {
    }

    //Launches radial shot
    public virtual void LaunchRadialShot(Vector2 pos, Weapon_CS weapon, bool cheatShell = false) {
    }

    //Launches Base Shot
    public virtual void LaunchBaseShot(Weapon_CS weapon, bool cheatShell = false) {
    }

    //Launches Base Shot
    public virtual Projectile_CS LaunchBaseShot(Weapon_CS weapon, Quaternion rotation, float velocity = 1, bool cheatShell = false, float yOffset = 0f) { 
	return null;
    }

    //Launches Laser Shot
    public virtual void LaunchLaserShot(Weapon_CS weapon, Transform spawnPoint, float damage, float angle = 0f) { 

    }

    //Starts Homing
    public virtual void StartHoming(Projectile_CS p) {
    }

    //When an enemy is killed
    public virtual void enemyKilled(Vector2 pos) {
    }

    //Just for shield item.
    public virtual void activatePlayerShield(float amount) {
    }

    //When Player shoots
    public virtual void PlayerShoot() {
    }

    //When Player touches an enemy
    public virtual void EnemyContact(IDestructible_CS enemy, int idx) {
    }

    //When Player collects an item
    public virtual void ItemCollected() {
    }

    //Instantiates a drone
    public virtual GameObject SpawnDrone() {
	return null;
    }

    public virtual bool GetAxisymmetric() {
	return false;
    }

    public virtual void SetPlayer(int n) {
	playerIdx = n;
    }

    public virtual bool GetCheatShell() {
	return false;
    }

    public virtual bool GetAssistedAim() {
	return false;
    }

    public virtual bool GetExtraChoice() {
	return false;
    }

    public virtual void ResetItem() {
    }
}
