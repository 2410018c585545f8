using UnityEngine;

public class ShieldActivator_CS : ItemModule_CS {
    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Sets the shield only when the player lookup succeeds.
    /// </summary>
    public override void activatePlayerShield(float amount){
        
        if(LevelManager_CS.Instance.GetPlayer(playerIdx)){
            LevelManager_CS.Instance.GetPlayer(playerIdx).setShield(amount);
        }
    }
}
