/*
 * This code drives the car colour picker. Start builds the unlock flags, with index 0 always
 * unlocked and the rest read from dataManager, tints each car image, restores the saved selection
 * and scrolls to it. MoveLeft and MoveRight step the selection under a cooldown that Update counts
 * down. PlayClicked either saves the colour and loads the level or opens the purchase panel, and
 * buyConfirmed unlocks the colour and charges its price. cars, colors, targets, prices and locks
 * are read by the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ColorManager_CS : MonoBehaviour
{
    public Image[] cars;
    public RectTransform carContent;
    public RectTransform[] targets;
    public Color[] colors;
    public int[] prices;
    public GameObject[] locks;
    private bool[] unlocked;
    public GameObject confirmPanel;
    public Button playButton;
    public Text playText;
    private int selectedColor = 0;
    private float elapsedTime;
    public ChipShop_CS shop;

    void Start()
    {
        unlocked = new bool[cars.Length];
        for (int i = 0; i < unlocked.Length; ++i)
        {
            if (i == 0)
            {
                unlocked[i] = true;
            }
			else
			{
                unlocked[i] = GameManager_cs.Instance.dataManager.GetColorUnlocked(i);
            }
            cars[i].color = colors[i];
		}
        selectedColor = GameManager_cs.Instance.dataManager.GetSelectedColor();

        moveToCar();
        CheckLock();
    }

	private void Update()
	{
        // The cooldown keeps falling below zero, and a move is allowed at any value ≤ 0.
        elapsedTime -= Time.deltaTime;
    }

	public void moveToCar()
    {
        // The content is scrolled in 0.1 s so that the selected car's target sits at the anchored
        // position.
        carContent.DOAnchorPos(targets[selectedColor].anchoredPosition, 0.1f).SetEase(Ease.InOutSine);
    }

    public void BuyClicked()
    {
        confirmPanel.SetActive(true);
    }

    public void buyConfirmed()
    {
        unlocked[selectedColor] = true;
        // Recorded in the colour store that Start reads back.
        GameManager_cs.Instance.dataManager.UnlockColor(selectedColor);
        // Adding the negative price deducts it from the player's money.
        GameManager_cs.Instance.dataManager.AddMoney(-prices[selectedColor]);

        CheckLock();
        confirmPanel.SetActive(false);
    }

    public void buyCancelled()
    {
        confirmPanel.SetActive(false);
    }

    public void MoveRight()
    {
		// Moving right sets a 0.2 s cooldown, while moving left sets 0.13 s.
		if (selectedColor < cars.Length - 1 && elapsedTime <= 0f)
		{
            selectedColor++;
            elapsedTime = 0.2f;
            moveToCar();
        }
    }

    public void MoveLeft()
    {
        if (selectedColor > 0 && elapsedTime <= 0f)
        {
            selectedColor--;
            elapsedTime = 0.13f;

            moveToCar();
        }
    }

    public void PlayClicked()
    {
        if(unlocked[selectedColor])
        {
            GameManager_cs.Instance.dataManager.SetSelectedColor(selectedColor);
            GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.GameLevel);
        }
		else
		{
            BuyClicked();
        }
    }

    public void CheckLock()
    {
        // Locks are only hidden for unlocked colours here, and none is shown again.
        for (int i = 0; i < locks.Length; ++i)
        {
            if (unlocked[i])
            {
                locks[i].SetActive(false);
            }
		}

        // The shared button reads "Play" for an owned colour and "Buy" for one that is not owned.
        if (unlocked[selectedColor])
        {
            playText.text = "Play";
        }
		else
		{
            playText.text = "Buy";
        }
    }
}
