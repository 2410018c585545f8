/*
 * Raises the player's Attack multiplier once no shot has been fired for timeBeforePowerup seconds,
 * and drops it again on the next shot. Update counts down, stores PowerupAmount for
 * getStatMultiplier to report, recalculates player stats and shines the weapon. PlayerShoot undoes
 * this and restarts the countdown. The shine is reapplied or removed whenever the player switches
 * or collects a weapon.
 */
using UnityEngine;

public class Charger_CS : ItemModule_CS
{
    [SerializeField] private float timeBeforePowerup = default;
    /// <summary>
    /// Starts at 0.1, so the first charge comes a tenth of a second into play instead of after a
    /// full wait.
    /// </summary>
    private float elapsedTime = 0.1f;

    public float PowerupAmount = 0.0f;

    Stats[] stats;
    float[] statsIncrease;

    bool _charged = false;

    void Awake()
    {
        stats = new Stats[1];
        stats[0] = Stats.Attack;
        statsIncrease = new float[1];
        statsIncrease[0] = 0f;

        LevelManager_CS.Instance.GetPlayer(playerIdx).OnPlayerWeaponSwitch += CheckIfShineWeapon;
        LevelManager_CS.Instance.GetPlayer(playerIdx).OnWeaponCollect += CheckIfShineWeapon;
    }

    // Update is called once per frame
    void Update()
    {
        if (LevelManager_CS.Instance != null && LevelManager_CS.Instance.GetPlayer(playerIdx) != null && LevelManager_CS.Instance.GetPlayer(playerIdx).IsAlive())
        {
            elapsedTime -= Time.deltaTime;

            // Once charged, statsIncrease equals PowerupAmount, so this stops firing. With
            // PowerupAmount at zero it never fires.
            if (elapsedTime <= 0f && statsIncrease[0] != PowerupAmount)
            {
                elapsedTime = timeBeforePowerup;
                statsIncrease[0] = PowerupAmount;
                LevelManager_CS.Instance.GetPlayer(playerIdx).calculateStats();
                LevelManager_CS.Instance.GetPlayer(playerIdx).ShineWeapon();
                _charged = true;
            }
        }
    }

    public override void PlayerShoot()
    {
        if (statsIncrease[0] == PowerupAmount)
        {
            statsIncrease[0] = 0;
            LevelManager_CS.Instance.GetPlayer(playerIdx).calculateStats();
            LevelManager_CS.Instance.GetPlayer(playerIdx).StopShineWeapon();
            _charged = false;
        }

        elapsedTime = timeBeforePowerup;
    }

    public override float getStatMultiplier(Stats stat)
    {
        for (int i = 0; i < stats.Length; i++)
        {
            if (stats[i] == stat)
            {
                return statsIncrease[i];
            }
        }

        return 0;
    }

    void CheckIfShineWeapon()
    {
        if (_charged) LevelManager_CS.Instance.GetPlayer(playerIdx).ShineWeapon();
        else LevelManager_CS.Instance.GetPlayer(playerIdx).StopShineWeapon();
    }
}
