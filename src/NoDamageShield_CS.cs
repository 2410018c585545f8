/*
 * Grants a shield after the player goes a set time without damage: a countdown restarts on every
 * hit, and when it reaches zero the wrapped item refills the shield to shieldAmount.
 */
using UnityEngine;

public class NoDamageShield_CS : ItemModule_CS {
    [SerializeField] private float timeBeforeShield;
    private float elapsedTime;
    public ItemModule_CS item;
    public float shieldAmount;

    // Start is called before the first frame update
    void Start() {
        
    }

    /// <summary>
    /// Forwards the index so the wrapped item acts on the same player.
    /// </summary>
    public override void SetPlayer(int n) {
        playerIdx = n;
        item.SetPlayer(n);
    }

    // Update is called once per frame
    void Update() {
        elapsedTime -= Time.deltaTime;

        if (!GameManager_cs.Instance.IsLoading() && LevelManager_CS.Instance.GetPlayer(playerIdx).IsAlive() && elapsedTime <= 0) {
            if (LevelManager_CS.Instance.GetPlayer(playerIdx).getShield() < shieldAmount) {
                elapsedTime = timeBeforeShield;
                item.activatePlayerShield(shieldAmount);
            }
        }
    }

    public override void playerDamageTaken() {
        elapsedTime = timeBeforeShield;
    }
}
