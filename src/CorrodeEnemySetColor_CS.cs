/*
 * Passes a flash amount to the nearest CorrodeEnemy_CS up the hierarchy.
 */
using UnityEngine;

public class CorrodeEnemySetColor_CS : MonoBehaviour {
	
	public void SetColor(float c)
    {
        GetComponentInParent<CorrodeEnemy_CS>().SetFlashColorTo(c);
    }
}
