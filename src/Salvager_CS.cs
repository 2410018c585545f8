/*
 * Every enemytoKill kills (40 by default), picks one of health, attack, speed or attack speed at
 * random and raises its bonus by increaseAmount, capped at 0.4, then asks the player to
 * recalculate stats.
 */
using UnityEngine;

public class Salvager_CS : ItemModule_CS {
    private int killCount;
    public int enemytoKill = 40;
    public float increaseAmount = 0.02f;
    private Stats[] stats;
    private float[] statsIncrease;

    private void Awake() {
        stats = new Stats[4];
        stats[0] = Stats.Health;
        stats[1] = Stats.Attack;
        stats[2] = Stats.Speed;
        stats[3] = Stats.AttackSpeed;

        statsIncrease = new float[4];
        statsIncrease[0] = 0.00f;
        statsIncrease[1] = 0.00f;
        statsIncrease[2] = 0.00f;
        statsIncrease[3] = 0.00f;
    }

    void Update(){
    }

    public override void enemyKilled(Vector2 pos) {
        killCount++;

        if (killCount >= enemytoKill) {
            killCount = 0;
            // Integer Random.Range excludes the upper bound, giving 0 to 3. With 0.02 steps, a
            // stat reaches the 0.4 cap after 20 picks.
            int idx = Random.Range(0, 4);
            statsIncrease[idx] += increaseAmount;

            if (statsIncrease[idx] >= 0.4f)
                statsIncrease[idx] = 0.4f;

            LevelManager_CS.Instance.GetPlayer(playerIdx).calculateStats();
        }
    }

    public override float getStatMultiplier(Stats stat) {
        for (int i = 0; i < stats.Length; i++) {
            if (stats[i] == stat)
                return statsIncrease[i];
        }

        return 0f;
    }
}
