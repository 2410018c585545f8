using UnityEngine;

public class StatsItem_CS : ItemModule_CS {
    public Stats[] stats; //gli stats che vengono aumentati/diminuiti da questo item
    public float[] statsIncrease; //l'aumento/diminuzione ( 0,6 -> +60% allo stat i esimo )
    
    // Start is called before the first frame update
    void Start(){
        
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// stats and statsIncrease are parallel arrays; the first matching entry wins and an unlisted
    /// stat gives 0.
    /// </summary>
    public override float getStatMultiplier(Stats stat) {
        for (int i = 0; i < stats.Length; i++) {
            if (stats[i] == stat)
                return statsIncrease[i];
        }

        return 0f;
    }
}
