/*
 * An item built from ItemModule_CS components, with every game event and query forwarded to each
 * module in the array. Stat multipliers from the modules are summed, and the flag queries are true
 * when any module reports true.
 */
using UnityEngine;

public class Item_CS : MonoBehaviour {
    public ItemModule_CS[] modules;
    private int playerIdx;
    public bool canBeMultiple;

    [SerializeField]
    private string name;

    [SerializeField]
    private string description;

    [SerializeField]
    private bool drone;

    public Item_CS() {}

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Modules add up their contributions; for example, modules returning 0.1 and 0.25 give 0.35,
    /// and an empty array gives 0.
    /// </summary>
    public float getStatMultiplier(Stats stat) {
	float res = 0;

	foreach (ItemModule_CS mod in modules) {
	    res += mod.getStatMultiplier(stat);
	}

	return res;
    }

    public void playerDamageTaken() {
	foreach (ItemModule_CS mod in modules) {
	    mod.playerDamageTaken();
	}
    }

    public void enemyKilled(Vector2 pos) {
	foreach (ItemModule_CS mod in modules) {
	    mod.enemyKilled(pos);
	}
    }

    public void PlayerShoot() {
	foreach (ItemModule_CS mod in modules) {
	    mod.PlayerShoot();
	}
    }

    public void EnemyContact(IDestructible_CS enemy) {
	foreach (ItemModule_CS mod in modules) {
	    mod.EnemyContact(enemy, playerIdx);
	}
    }

    public void ItemCollected() {
	foreach (ItemModule_CS mod in modules) {
	    mod.ItemCollected();
	}
    }

    /// <summary>
    /// Once res is true, the || skips calling the remaining modules; the other flag queries behave
    /// the same way.
    /// </summary>
    public bool GetAxisymmetric() {
	bool res = false;

	foreach (ItemModule_CS mod in modules) {
	    res = res || mod.GetAxisymmetric();
	}
	return res;
    }

    /// <summary>
    /// EnemyContact passes the index stored here, which stays 0 until this is called.
    /// </summary>
    public void SetPlayer(int n) {
	playerIdx = n;

	foreach (ItemModule_CS mod in modules) {
	    mod.SetPlayer(n);
	}
    }

    public bool GetCheatShell() {
	bool res = false;

	foreach (ItemModule_CS mod in modules) {
	    res = res || mod.GetCheatShell();
	}

	return res;
    }

    public bool GetAssistedAim() {
	bool res = false;

	foreach (ItemModule_CS mod in modules) {
	    res = res || mod.GetAssistedAim();
	}

	return res;
    }

    public bool GetExtraChoice() {
	bool res = false;

	foreach (ItemModule_CS mod in modules) {
	    res = res || mod.GetExtraChoice();
	}

	return res;
    }

    /// <summary>
    /// Name and description are always returned in upper case.
    /// </summary>
    public string GetName()
    {
        return name.ToUpper();
    }

    public string GetDescription()
    {
        return description.ToUpper();
    }

    public bool IsDrone()
    {
        return drone;
    }

    public void ResetItem() {
	foreach (ItemModule_CS mod in modules) {
	    mod.ResetItem();
	}
    }

}
