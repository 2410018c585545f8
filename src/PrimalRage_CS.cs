/*
 * Raises the player's attack bonus by a fixed step each time damage is taken, up to a cap, and
 * reports it through getStatMultiplier so that the player's stat recalculation picks it up.
 */
using UnityEngine;

public class PrimalRage_CS : ItemModule_CS {
    private float elapsedTime;
    [SerializeField] float timeBetweenCounters;
    [SerializeField] float increment;
    [SerializeField] float cap;
    Stats[] stats;
    private float[] statsIncrease;

    void Start() {
        stats = new Stats[1];
        stats[0] = Stats.Attack;

        statsIncrease = new float[1];
        statsIncrease[0] = 0f;
    }
    
    void Update(){
        elapsedTime -= Time.deltaTime;
    }

    public override void playerDamageTaken() {
        // The cap is checked before adding, so the bonus can end one step past it: with cap 0.5
        // and increment 0.2 it goes 0.2, 0.4, 0.6 and then stops.
        if (statsIncrease[0] <= cap) {
            statsIncrease[0] += increment;
            Debug.Log("Il bonus di attacco è ora " + statsIncrease[0]);
            LevelManager_CS.Instance.GetPlayer(playerIdx).calculateStats();
        }
            
    }

    public override float getStatMultiplier(Stats stat) {
        if (stats != null) {
            for (int i = 0; i < stats.Length; i++) {
                if (stats[i] == stat)
                    return statsIncrease[i];
            }
        }
        
        return 0f;
    }

    public override void ResetItem() {
        // Clears the accumulated attack bonus, so a new level starts without it.
        statsIncrease[0] = 0f;
    }
}
