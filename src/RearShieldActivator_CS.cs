using UnityEngine;

public class RearShieldActivator_CS : ItemModule_CS {
    public GameObject rearShieldPref;
    private GameObject rearShield;
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }

    /// <summary>
    /// Creates the rear shield only once; collecting again while it exists does nothing.
    /// </summary>
    public override void ItemCollected() {
        if (!rearShield) {
            // Parented to the player's parent, not the player, so its position is driven only by
            // its own Lerp.
            rearShield = Instantiate(rearShieldPref,
                LevelManager_CS.Instance.GetPlayer(playerIdx).transform.parent);
            rearShield.GetComponent<RearShield_CS>().SetPlayer(playerIdx);
            rearShield.SetActive(true);
        }
    }
    public override void ResetItem() {

    }
}
