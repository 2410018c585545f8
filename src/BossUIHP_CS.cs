/*
 * Shows a boss health bar made of tick objects and shakes it whenever the boss is hit.
 * ActivateBoss reveals the bar and turns the ticks on one by one in a coroutine. Only after the
 * last tick does it subscribe updateBossHealth to the boss's damage event. Each damage call resets
 * a shake timer, and Update counts that timer down while jittering the bar around its rest
 * position of (0, 100).
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class BossUIHP_CS : MonoBehaviour {

	[SerializeField] private GameObject bossHealth;
	[SerializeField] private GameObject[] BossHpTicks;
    [SerializeField] float _barVibroAmount;
    [SerializeField] float _barVibroTime;
    Boss_CS boss;
    float _takingDamageTime;
    RectTransform _healtRectTransform;

	// Use this for initialization
	void Start () {
        _healtRectTransform = (RectTransform)bossHealth.transform;
	}

    void Update()
    {
        if (_takingDamageTime > 0)
        {
            _takingDamageTime -= Time.deltaTime;
            // The lerp factor deltaTime*30 is about 0.5 at 60 fps, so each frame the bar moves
            // halfway toward a random point within _barVibroAmount of rest.
            _healtRectTransform.anchoredPosition = Vector2.Lerp(_healtRectTransform.anchoredPosition, new Vector2(0,100) + Random.insideUnitCircle * _barVibroAmount, Time.deltaTime * 30);
        }
        else
        if(_healtRectTransform.anchoredPosition != new Vector2(0, 100))
        {
            _healtRectTransform.anchoredPosition = new Vector2(0, 100);
        }
    }

	public void ActivateBoss(Boss_CS bs){
		bossHealth.SetActive (true);
		StartCoroutine("ActivateTicks");
		boss = bs;
	}

	IEnumerator ActivateTicks(){
		foreach(GameObject tick in BossHpTicks){
			tick.SetActive (true);
			SoundManager_cs.Instance.UiNavigate();
			yield return new WaitForSeconds (0.05f);
		}
		boss.OnBossDamaged += updateBossHealth;
	}

	public void updateBossHealth(){
        _takingDamageTime = _barVibroTime;
        float counter = 0;
		float hp = boss.getHpPercentage();
		if (boss.GetComponent<BossReaper_CS> () != null) {
			hp = boss.GetComponent<BossReaper_CS> ().getHpPercentage(); 
		}

		// Zero or negative health hides the whole bar instead of clearing ticks.
		if(hp > 0){
			foreach(GameObject tick in BossHpTicks){
				// Tick i stays visible while hp > i/N. With 10 ticks and hp 0.45, counter passes 0
				// to 0.4, so ticks 0-4 show and the rest hide.
				if (hp > counter ) {
					if (!tick.gameObject.activeInHierarchy) {
						tick.gameObject.SetActive (true);
					}
				} else if (tick.gameObject.activeInHierarchy) {
					tick.gameObject.SetActive (false);
				}

				counter += 1f / BossHpTicks.Length;	
			}
		}else{
			bossHealth.SetActive (false);
		}
	}
}
