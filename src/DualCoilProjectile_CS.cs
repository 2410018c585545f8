/*
 * Shot that keeps the owning player's transform shaking for as long as it is active. It cancels
 * the base class's timed removal on enable, so it stays until something disables it. Each Update
 * kills the player's tweens and restarts a 0.1-second shake.
 */
using DG.Tweening;
using UnityEngine;

public class DualCoilProjectile_CS : Projectile_CS
{


    protected override bool _IsAssistedAim => false;

    protected override void OnEnable()
    {
        base.OnEnable();

        CancelInvoke("DestroyProjectile");

    }

    protected override void Update()
    {


        Transform playerT = LevelManager_CS.Instance.GetPlayer(_playerIdx).transform;
        playerT.DOKill();
        playerT.DOShakePosition(0.1f, 0.1f, 10, 90, false, false);


    }



    protected override void OnDisable()
    {
        base.OnDisable();
        this.gameObject.SetActive(false);

    }
}
