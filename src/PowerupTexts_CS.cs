/*
 * Shows an item's name and description in a panel that slides from its start position to a center
 * target and, 0.8 s after ExitScreen, out to an off-screen target. SetStrings must run before
 * EnterScreen: if the name repeats the last one shown, the slide-in is skipped so the panel stays
 * put. Any new enter cancels a pending delayed exit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PowerupTexts_CS : MonoBehaviour
{
    [SerializeField] Text name;
    [SerializeField] Text description;
    [SerializeField] Transform container;

    Vector3 startPos;

    [SerializeField] RectTransform targetCenter;
    [SerializeField] RectTransform targetOutBound;

    string lastItem;
    bool shouldReEnter = true;

	// Use this for initialization
	void Start ()
    {
        startPos = container.GetComponent<RectTransform>().anchoredPosition;
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void SetStrings(string nm, string des)
    {
        name.text = nm;
        description.text = des;

        if (nm == lastItem)
            shouldReEnter = false;
        else
            shouldReEnter = true;

        lastItem = nm;
    }

    public void EnterScreen()
    {
        CancelInvoke("ActuallyExit");
        if (!shouldReEnter)
            return;
        // DOComplete finishes any running tween so it cannot override the reset to the start
        // position.
        container.DOComplete();
        container.GetComponent<RectTransform>().anchoredPosition = startPos;
        container.GetComponent<RectTransform>().DOAnchorPos(targetCenter.anchoredPosition, 0.24f).SetEase(Ease.OutSine);
    }

    public void ExitScreen()
    {
        CancelInvoke("ActuallyExit");
        Invoke("ActuallyExit", 0.8f);
    }

    public void ActuallyExit()
    {
        container.DOKill();
        container.GetComponent<RectTransform>().DOAnchorPos(targetOutBound.anchoredPosition, 0.24f).SetEase(Ease.InSine);
        shouldReEnter = true;
        lastItem = string.Empty;
    }
}
