/*
 * Passes an activation on to Trigger on the nearest AreaExplosion_CS, found on this object or one
 * of its parents.
 */
using UnityEngine;

public class AreaTrigger_CS : MonoBehaviour {

    public void ActivateTrigger()
    {
        GetComponentInParent<AreaExplosion_CS>().Trigger();
    }
}
