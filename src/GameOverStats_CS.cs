/*
 * Shows the run's stats on game over in two identical text copies that scroll left in a loop.
 * SetTexts reads killed enemies, play time, shots and credits, resets them in the data manager,
 * builds the text and starts the movement. Update moves both copies 5 units per second to the
 * left. When one copy reaches x ≤ 0 while the other is further left, the further copy jumps back
 * to startX and the first snaps to 0, so the pair leapfrogs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverStats_CS : MonoBehaviour
{
    [SerializeField] private Text text1;
    [SerializeField] private Text text2;

    private float startX;
    private bool move;

    void Start()
    {
        // The x position a copy jumps back to, taken from text2's starting place.
        startX = text2.transform.localPosition.x;
    }

    void Update()
    {
        if (move)
        {
            text1.transform.localPosition -= new Vector3(Time.deltaTime * 5, 0, 0);
            text2.transform.localPosition -= new Vector3(Time.deltaTime * 5, 0, 0);

            if (text1.transform.localPosition.x <= 0f)
            {
                if (text2.transform.localPosition.x < text1.transform.localPosition.x)
                {
                    text2.transform.localPosition = new Vector3(startX, text2.transform.localPosition.y, text2.transform.localPosition.z);
                    text1.transform.localPosition = new Vector3(0, text1.transform.localPosition.y, text1.transform.localPosition.z);
                }
            }

            if (text2.transform.localPosition.x <= 0f)
            {
                if (text1.transform.localPosition.x < text2.transform.localPosition.x)
                {
                    text1.transform.localPosition = new Vector3(startX, text1.transform.localPosition.y, text1.transform.localPosition.z);
                    text2.transform.localPosition = new Vector3(0, text2.transform.localPosition.y, text2.transform.localPosition.z);
                }
            }
        }
    }

    public void SetTexts()
    {
        var killed = GameManager_cs.Instance.dataManager.GetKilledEnemies();
        var time = GameManager_cs.Instance.dataManager.GetPlayTime();
        var shot = GameManager_cs.Instance.dataManager.GetShotBullets();
        var credits = GameManager_cs.Instance.dataManager.GetMoneyPerPlay();

        GameManager_cs.Instance.dataManager.ResetGameOverStats();

        // The cast applies to time before the integer division, which rounds down, and +1 counts
        // the minute already started: 125.7 s gives 125 / 60 = 2, so 3 minutes.
        int min = (int)time / 60 + 1;
        // Example: 3 minutes at level 4 gives (int)(3 + 12.8) = 15.
        int parstecs = (int)(min + 3.2f * LevelManager_CS.Instance.GetCurrentLevel());

        text1.text = $"{killed} enemies\n{min} minutes\n{shot} bullets\n{credits} credits\n{parstecs} parsecs";
        text2.text = text1.text;
        move = true;
    }
}
