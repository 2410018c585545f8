/*
 * Keeps a text label showing the data manager's money. It subscribes to the coins-added event on
 * Start, fills the label at once and unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsHUD_CS : MonoBehaviour {

    [SerializeField] private Text coinsText;

    // Use this for initialization
    void Start () {
        GameManager_cs.Instance.dataManager.onCoinsAdded += UpdateCoins;
        UpdateCoins();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpdateCoins()
    {
        coinsText.text = string.Empty + GameManager_cs.Instance.dataManager.GetMoney();
    }

    void OnDestroy()
    {
        GameManager_cs.Instance.dataManager.onCoinsAdded -= UpdateCoins;
    }

}
