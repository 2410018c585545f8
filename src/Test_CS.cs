/*
 * Sums each item's stat bonuses onto a base of 1 and scales the base stats: two items each giving
 * 0.5 attack make the multiplier 2, so attack 10 becomes 20.
 */
using UnityEngine;

public class Test_CS : MonoBehaviour {

    public ItemModule_CS[] items;
    float health = 50f;
    float attack = 10f;
    float speed = 10f;
    
    void Start() {
        float h = 1, a = 1, s = 1;

        foreach (var item in items) {
            h += item.getStatMultiplier(Stats.Health); 
            a += item.getStatMultiplier(Stats.Attack); 
            s += item.getStatMultiplier(Stats.Speed); 
        }

        health *= h;
        attack *= a;
        speed *= s;

        Debug.Log(health + ", " + attack + ", " + speed);
    }


    // Update is called once per frame
    void Update() {
        
    }
}
