/*
 * A single persistent sound manager owns the game's music and sound effects and gives gameplay and
 * UI code one named method per sound. Awake keeps the first instance alive across scene loads and
 * destroys any later copy. Init then adds one shared one-shot source plus a dedicated AudioSource
 * for each looping or fading effect, all set from volumes stored in MyPlayerPrefs_CS. Music is
 * driven by named coroutines: a random track's main theme, then its final loop, then a new pick;
 * or a boss intro followed by the boss loop. Effect methods pick random clips, throttle rapid
 * repeats with cooldown timers or flags, and chain start clips into loops with Invoke, while
 * Update fades selected sources and counts the timers down.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SoundManager_cs : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only, so every caller going through Instance reaches the same set of
    /// sources.
    /// </summary>
    private static SoundManager_cs _instance;

    /// <summary>
    /// Music source: SetEffectsVolume and StopEffects skip it, and the pause theme source is added
    /// to its GameObject.
    /// </summary>
    [SerializeField] private AudioSource _musicSource = null;
    /// <summary>
    /// LowPassMusic tweens this filter's cutoff between 15000 and 1000 and disables the filter once
    /// it is back at 15000.
    /// </summary>
    [SerializeField] private AudioLowPassFilter _lowPassFilter = null;
    [SerializeField] private AudioClip _mainTheme = null;
    [SerializeField] private AudioClip _creditsTheme = null;
    [SerializeField] private AudioClip _pauseTheme = null;
    /// <summary>
    /// Each entry supplies mainTheme, finalLoop, _bossTrackIntro and bossTrack; one index is chosen
    /// per game, and the boss routine reuses that same index.
    /// </summary>
    [SerializeField] private MusicTrack[] _tracks = null;
    [SerializeField] private AudioClip _buttonClick = null;
    [SerializeField] private AudioClip _buttonError = null;
    [SerializeField] private AudioClip _uiNavigate = null;
    [SerializeField] private AudioClip[] acidGunClips = null;
    [SerializeField] private AudioClip[] acidHitClips = null;
    [SerializeField] private AudioClip blackShiftClip = null;
    [SerializeField] private AudioClip blackShiftJapaneseClip = null;
    [SerializeField] private AudioClip[] bossEntryClips = null;
    [SerializeField] private AudioClip cannonAngryBonesShootClips = null;
    [SerializeField] private AudioClip cannonAngryBonesFallClips = null;
    /// <summary>
    /// Added in Init; it plays loadingLevel or loadingLevelEnd, and DeactivateLoadingEnd clears its
    /// clip once the Invoke delay has passed.
    /// </summary>
    private AudioSource loadingLevelSource = null;
    [SerializeField] private AudioClip loadingLevel = null;
    [SerializeField] private AudioClip loadingLevelEnd = null;
    [SerializeField] private AudioClip warlockChainClip = null;
    [SerializeField] private AudioClip warlockChainBallClip = null;
    /// <summary>
    /// One looping source for both warlock chain clips, so starting either clip replaces whichever
    /// one is playing.
    /// </summary>
    private AudioSource chainLoopSource = null;
    [SerializeField] private AudioClip[] playerDamageClips = null;
    [SerializeField] private AudioClip playerHealthClip = null;
    [SerializeField] private AudioClip playerDeathClip = null;
    [SerializeField] private AudioClip drillStartClip = null;
    [SerializeField] private AudioClip drillLoopClip = null;
    [SerializeField] private AudioClip drillEndClip = null;
    private AudioSource drillLoopSource = null;
    /// <summary>
    /// Counts overlapping drill users, so only the first start and the last stop play the start and
    /// end clips; for example, two StartDrill calls followed by one StopDrill leave 1 and the loop
    /// keeps going.
    /// </summary>
    private int drillsActive = 0;
    [SerializeField] private AudioClip[] smallExplosionClips = null;
    [SerializeField] private AudioClip[] bigExplosionClips = null;
    [SerializeField] private AudioClip[] greenSmallExplosionClips = null;
    [SerializeField] private AudioClip[] greenMediumExplosionClips = null;
    [SerializeField] private AudioClip[] weaponSwitchClips = null;
    [SerializeField] private AudioClip[] shadowChargeClips = null;
    [SerializeField] private AudioClip pauseClip = null;
    [SerializeField] private AudioClip[] powerupClips = null;
    [SerializeField] private AudioClip proximityMineclip = null;
    private AudioSource proximityMineSource = null;
    private int minesActive = 0;
    [SerializeField] private AudioClip railgunChargeClip = null;
    [SerializeField] private AudioClip railgunChargeLoopClip = null;
    [SerializeField] private AudioClip[] railgunShotClips = null;
    /// <summary>
    /// The charge clip plays here first, then the looping clip, which RailgunLoop swaps in after
    /// the charge clip's length.
    /// </summary>
    private AudioSource railgunChargeSource = null;
    private AudioSource railgunShotSource = null;
    /// <summary>
    /// Set by RailgunStop; while true, Update lowers the charge source's volume until it stops.
    /// </summary>
    private bool railgunChargeStopping = false;
    /// <summary>
    /// Set by RailgunShot; while true, Update fades the shot source out.
    /// </summary>
    private bool railgunShotActive = false;
    private AudioSource laserSource = null;
    private bool laserShotActive = false;
    [SerializeField] private AudioClip flamethrowerStartClip = null;
    [SerializeField] private AudioClip flamethrowerLoopClip = null;
    [SerializeField] private AudioClip flamethrowerEndClip = null;
    /// <summary>
    /// The player and the boss each have their own flamethrower source, so one of them stopping
    /// does not cut off the other, although both use the same three clips.
    /// </summary>
    private AudioSource flamethrowerSource = null;
    private AudioSource flamethrowerBossSource = null;
    [SerializeField] private AudioClip buyClip = null;
    [SerializeField] private AudioClip[] smallShotClips = null;
    [SerializeField] private AudioClip[] mediumShotClips = null;
    [SerializeField] private AudioClip[] bigShotClips = null;
    [SerializeField] private AudioClip multiShotClip = null;
    [SerializeField] private AudioClip droneHealClip = null;
    [SerializeField] private AudioClip machinegunClip = null;
    private AudioSource machinegunSource = null;
    /// <summary>
    /// Set by MachinegunStop; Update fades the loop and then clears this flag.
    /// </summary>
    private bool machinegunStopping = false;
    [SerializeField] private AudioClip AngryBonesMachinegunStartClip = null;
    [SerializeField] private AudioClip AngryBonesMachinegunLoopClip = null;
    [SerializeField] private AudioClip AngryBonesMachinegunStopClip = null;
    /// <summary>
    /// Shared by the AngryBones machinegun and the shadow gatling; whichever starts while the
    /// source is idle takes it, and either Stop method clears whatever is playing.
    /// </summary>
    private AudioSource bossesMachinegunSource = null;
    [SerializeField] private AudioClip warlockMorningStarShotClip = null;
    [SerializeField] private AudioClip warlockMorningStarHitClip = null;
    [SerializeField] private AudioClip shadowLaughClip = null;
    [SerializeField] private AudioClip shadowDisappearClip = null;
    [SerializeField] private AudioClip wraithSkullOpeningClip = null;
    [SerializeField] private AudioClip bossChargeShortClip = null;
    [SerializeField] private AudioClip bossChargeLongClip = null;
    [SerializeField] private AudioClip shadowGatlingStartClip = null;
    [SerializeField] private AudioClip shadowGatlingLoopClip = null;
    [SerializeField] private AudioClip[] shadowGatlingStopClips = null;
    [SerializeField] private AudioClip[] rearShieldHitClips = null;
    [SerializeField] private AudioClip warlockScreamClip = null;
    [SerializeField] private AudioClip paradoxChargedClip = null;

    /// <summary>
    /// Pause theme source: created on each pause and destroyed on resume, on a repeated pause or on
    /// scene unload; it plays at half the music level.
    /// </summary>
    private AudioSource _tempMainThemeAS = null;
    /// <summary>
    /// Shared source for every PlaySFX call. Its mute flag gates all one-shots, and the pause and
    /// unpause loops skip it, so sounds like the pause click still play while paused.
    /// </summary>
    private AudioSource _effectsSource = null;
    /// <summary>
    /// Kept so a new cutoff tween can kill the previous one instead of both writing the cutoff at
    /// once.
    /// </summary>
    private Tweener _cutOffFrequencyTweener = null;
    /// <summary>
    /// Part of every music WaitWhile condition. A paused source is not playing, so without this
    /// flag the routines would move on to the next clip during a pause.
    /// </summary>
    private bool _musicPaused = false;
    /// <summary>
    /// Set when boss music starts and cleared on scene unload; OnDeath reads it to leave the boss
    /// loop looping.
    /// </summary>
    private bool _bossTheme = false;
    private int _currentThemeIndex = 0;
    /// <summary>
    /// Cooldowns in seconds for the throttled shot and shield sounds; while a value is above zero
    /// the matching sound is skipped, and Update counts it down.
    /// </summary>
    private float _smallShotTime = 0;
    private float _mediumShotTime = 0;
    private float _bigShotTime = 0;
    private float _rearShieldTime = 0;
    /// <summary>
    /// Starts true, so UiNavigate stays silent for 0.1 s after Init and after every scene load,
    /// when UI selection can change without the player's input.
    /// </summary>
    private bool silenceNavigate = true;
    private bool canLaunchAcid = true;
    /// <summary>
    /// One flag shared by all five explosion methods, so any explosion blocks every explosion kind
    /// for 0.1 s.
    /// </summary>
    private bool canLaunchExplosion = true;

    public static SoundManager_cs Instance { get { return _instance; } }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            // Keeps music and running loops alive through scene changes.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            // Returning here stops a duplicate from running Init, which would add sources and
            // subscribe to scene events a second time on an object that is being destroyed.
            return;
        }

        Init();
    }

    private void Init()
    {
        _musicSource.loop = true;
        // The 0.9 factor matches SetMusicVolume and MusicSourceFadeIn, so music never goes above
        // 90% of the stored volume.
        _musicSource.volume = GetMusicVolume() * 0.9f;

        // Every source added here lives on this GameObject, so the GetComponents loops in
        // SetEffectsVolume, PauseMusic, PauseCoroutine and StopEffects reach all of them.
        _effectsSource = gameObject.AddComponent<AudioSource>();
        _effectsSource.volume = GetEffectsVolume();

        loadingLevelSource = gameObject.AddComponent<AudioSource>();
        loadingLevelSource.volume = GetEffectsVolume();

        drillLoopSource = gameObject.AddComponent<AudioSource>();
        drillLoopSource.loop = true;
        // The drill loop runs at 30% of the effects volume; SetEffectsVolume applies the same
        // factor again.
        drillLoopSource.volume = GetEffectsVolume() * 0.3f;

        chainLoopSource = gameObject.AddComponent<AudioSource>();
        chainLoopSource.loop = true;
        chainLoopSource.volume = GetEffectsVolume();

        proximityMineSource = gameObject.AddComponent<AudioSource>();
        proximityMineSource.loop = true;
        proximityMineSource.volume = GetEffectsVolume();

        railgunChargeSource = gameObject.AddComponent<AudioSource>();
        railgunChargeSource.volume = GetEffectsVolume();
        
        railgunShotSource = gameObject.AddComponent<AudioSource>();
        railgunShotSource.volume = GetEffectsVolume();

        laserSource = gameObject.AddComponent<AudioSource>();
        laserSource.volume = GetEffectsVolume() * 0.9f;

        machinegunSource = gameObject.AddComponent<AudioSource>();
        machinegunSource.loop = true;
        machinegunSource.volume = GetEffectsVolume() * 0.8f;

        bossesMachinegunSource = gameObject.AddComponent<AudioSource>();
        bossesMachinegunSource.loop = true;
        bossesMachinegunSource.volume = GetEffectsVolume();

        flamethrowerSource = gameObject.AddComponent<AudioSource>();
        flamethrowerSource.loop = true;
        flamethrowerSource.volume = GetEffectsVolume();

        flamethrowerBossSource = gameObject.AddComponent<AudioSource>();
        flamethrowerBossSource.loop = true;
        flamethrowerBossSource.volume = GetEffectsVolume();

        // OnSceneLoaded and OnSceneUnloaded reset pause, navigation and music-routine state on
        // scene changes.
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        Invoke("UnsilenceNavigate", 0.1f);
    }

    private void Start()
    {
        _effectsSource.Play();
    }

    private void Update()
    {
        // Railgun lowers volume to make it sound more far
        if (railgunShotActive)
        {
            // Volume drops by 1 over 30% of the first shot clip's length. For a 2 s clip that is
            // 0.6 s, so going from 1.0 down to the 0.1 cutoff takes about 0.54 s.
            railgunShotSource.volume -= Time.deltaTime / (railgunShotClips[0].length * 0.3f);
            if (railgunShotSource.volume <= 0.1f)
            {
                railgunShotSource.Stop();
                railgunShotSource.clip = null;
                railgunShotActive = false;
            }
        }
        // Railgun charge lowers volume to smooth stop
        if (railgunChargeStopping)
        {
            // Volume drops by 1 over 10% of the charge clip's length, and the source stops below
            // 0.15.
            railgunChargeSource.volume -= Time.deltaTime / (railgunChargeClip.length * 0.1f);
            if (railgunChargeSource.volume <= 0.15f)
            {
                railgunChargeSource.Stop();
                railgunChargeSource.clip = null;
                railgunChargeStopping = false;
            }
        }
        // Laser lowers volume to make it sound more far
        if (laserShotActive)
        {
            laserSource.volume -= Time.deltaTime / (railgunShotClips[0].length * 0.3f);
            if (laserSource.volume <= 0.1f)
            {
                laserSource.Stop();
                laserSource.clip = null;
                laserShotActive = false;
            }
        }
        // Machinegun lowers volume to smooth stop
        if (machinegunStopping)
        {
            // Five units per second: from the starting 0.8 the source reaches 0.2 in about 0.12 s.
            machinegunSource.volume -= Time.deltaTime * 5;
            if (machinegunSource.volume <= 0.2f)
            {
                // Restores the volume before stopping so the source is not left near silence;
                // MachinegunStart sets it to 0.8 of the effects volume again.
                machinegunSource.volume = GetEffectsVolume();
                machinegunSource.Stop();
                machinegunSource.clip = null;
                machinegunStopping = false;
            }
        }
        // Count short time in height hit time
        if (_smallShotTime > 0)
        {
            // Counted in scaled time, so the cooldowns hold while Time.timeScale is zero.
            _smallShotTime -= Time.deltaTime;
        }
        // Count medium time in height hit time
        if (_mediumShotTime > 0)
        {
            _mediumShotTime -= Time.deltaTime;
        }
        // Count big time in height hit time
        if (_bigShotTime > 0)
        {
            _bigShotTime -= Time.deltaTime;
        }
        // Count rear shield time in height hit time
        if (_rearShieldTime > 0)
        {
            _rearShieldTime -= Time.deltaTime;
        }
    }

    public void EnableMusic(bool enable)
    {
        if (enable)
        {
            // The Play methods check this mute flag, so while music is muted no new track or
            // routine starts.
            _musicSource.mute = false;
        }
        else
        {
            _musicSource.mute = true;
        }
    }

    public void EnableEffects(bool enable)
    {
        if (enable)
        {
            // Only the shared one-shot source is muted, which makes PlaySFX skip its clips.
            _effectsSource.mute = false;
        }
        else
        {
            _effectsSource.mute = true;
        }
    }


    #region MUSIC
    public float GetMusicVolume()
    {
        if (!MyPlayerPrefs_CS.HasKey("MusicVolume"))
        {
            // With no stored value, full volume is used.
            return 1;
        }
        else
        {
            return MyPlayerPrefs_CS.GetFloat("MusicVolume");
        }
    }

    public void SetMusicVolume(float volume)
    {
        MyPlayerPrefs_CS.SetFloat("MusicVolume", volume);
        // Applies the usual 0.9 music factor and halves it again for the pause theme, if one is
        // playing.
        _musicSource.volume = volume * 0.9f;

        if (_tempMainThemeAS != null)
        {
            _tempMainThemeAS.volume = volume * 0.9f * 0.5f;
        }
    }
    #endregion

    #region EFFECTS
    public float GetEffectsVolume()
    {
        if (!MyPlayerPrefs_CS.HasKey("EffectsVolume"))
        {
            return 1;
        }
        else
        {
            return MyPlayerPrefs_CS.GetFloat("EffectsVolume");
        }
    }

    /// <summary>
    /// Saves the value, then gives every non-music source on this object that volume, with
    /// per-source factors. At 0.8 the laser gets 0.72, the drill loop 0.24, and the railgun charge
    /// 0.2, but only while the charge loop clip is assigned.
    /// </summary>
    public void SetEffectsVolume(float volume)
    {
        MyPlayerPrefs_CS.SetFloat("EffectsVolume", volume);

        // Change volume in every source except Music
        AudioSource[] sources = GetComponents<AudioSource>();
        foreach (AudioSource source in sources)
        {
            if (source != _musicSource)
            {
                source.volume = volume;

                if (source == laserSource)
                {
                    source.volume = volume * 0.9f;
                }
                if (source == drillLoopSource)
                {
                    source.volume = volume * 0.3f;
                }
                if (source == railgunChargeSource && source.clip == railgunChargeLoopClip)
                {
                    source.volume = volume * 0.25f;
                }
            }
        }
    }

    private void MusicSourceFadeIn()
    {
        // Kills any running fade first, so a fade-out's OnComplete Pause cannot fire after this
        // fade-in has started.
        _musicSource.DOKill();
        // SetUpdate(true) runs the tween on unscaled time, so the fade still progresses while the
        // game is paused through timeScale.
        _musicSource.DOFade(GetMusicVolume() * 0.9f, 1).SetUpdate(true);
    }

    public void MusicSourceFadeOut()
    {
        _musicSource.DOKill();
        // Fades over one second and only then pauses, so the clip can be resumed later from the
        // same point.
        _musicSource.DOFade(0, 1).SetUpdate(true).OnComplete(() =>
        {
            _musicSource.Pause();
        });
    }

    public void PlayMainTheme()
    {
        if (!_musicSource.mute)
        {
            _musicSource.loop = true;
            _musicSource.clip = _mainTheme;
            _musicSource.Play();
            MusicSourceFadeIn();
        }
    }

    public void PlayCreditsTheme()
    {
        if (!_musicSource.mute)
        {
            _musicSource.loop = true;
            _musicSource.clip = _creditsTheme;
            _musicSource.Play();
            _musicSource.time = 40.4f;
            MusicSourceFadeIn();
        }
    }

    public void PlayRandomGameTheme()
    {
        // The coroutine is started and stopped by name, which stops a running game-theme routine
        // before a new one starts, so two routines never drive the source at once.
        StopCoroutine("GameThemeRoutine");

        if (!_musicSource.mute)
        {
            StartCoroutine("GameThemeRoutine");
        }
    }

    IEnumerator GameThemeRoutine()
    {
        _musicSource.Stop();
        // Without looping, the main theme ends on its own, which is what lets the first WaitWhile
        // finish.
        _musicSource.loop = false;

        // Pick random track each game
        _currentThemeIndex = Random.Range(0, _tracks.Length);
        _musicSource.clip = _tracks[_currentThemeIndex].mainTheme;
        MusicSourceFadeIn();
        _musicSource.Play();

        // Wait until the track is finished. Freezing during pause
        yield return new WaitWhile(() => _musicSource.isPlaying || _musicPaused);

        // If game is over, hold the track until its finished
        if (LevelManager_CS.Instance != null && LevelManager_CS.Instance.GameOver)
        {
            _musicSource.loop = false;
        }
        else
        {
            _musicSource.loop = true;
        }
        _musicSource.clip = _tracks[_currentThemeIndex].finalLoop;
        _musicSource.Play();

        // Wait until the track is finished. Freezing during pause
        yield return new WaitWhile(() => _musicSource.isPlaying || _musicPaused);

        // Recursive method, it will play a loop forever
        StartCoroutine("GameThemeRoutine");
    }

    /// <summary>
    /// Turning looping off lets a final loop finish, which moves the game-theme routine on; the
    /// boss loop keeps looping because _bossTheme is set.
    /// </summary>
    public void OnDeath()
    {
        if (!_bossTheme)
        {
            _musicSource.loop = false;
        }
    }

    public void StopGameTheme()
    {
        StopCoroutine("GameThemeRoutine");
        // Stopping the routine first keeps it from starting the next clip once the fade-out has
        // paused the source.
        MusicSourceFadeOut();
    }

    public void PlayBossTheme()
    {
        // Both routines are stopped, so boss music replaces game music and a second call restarts
        // the boss intro.
        StopCoroutine("GameThemeRoutine");
        StopCoroutine("BossThemeRoutine");

        if (!_musicSource.mute)
        {
            _bossTheme = true;
            StartCoroutine("BossThemeRoutine");
        }
    }

    IEnumerator BossThemeRoutine()
    {
        _musicSource.loop = false;
        // Uses the index chosen by the last game-theme routine, or 0 if none has run.
        _musicSource.clip = _tracks[_currentThemeIndex]._bossTrackIntro;
        _musicSource.Play();
        MusicSourceFadeIn();

        // Wait until the track is finished. Freezing during pause
        yield return new WaitWhile(() => _musicSource.isPlaying || _musicPaused);

        // BossThemeLoop checks mute again, since the player may have muted music during the intro.
        BossThemeLoop();
    }

    private void BossThemeLoop()
    {
        if (!_musicSource.mute)
        {
            _musicSource.loop = true;
            _musicSource.clip = _tracks[_currentThemeIndex].bossTrack;
            _musicSource.Play();
        }
    }

    public void PauseMusic(bool pause)
    {
        _musicPaused = pause;

        // The pause theme is created before the source list is gathered, so the list includes it
        // and the check below can leave it playing.
        if (pause)    // Pausing game
        {
            MusicSourceFadeOut();
            PlayMaintThemeInPause();

            AudioSource[] sources = GetComponents<AudioSource>();
            foreach (var source in sources)
            {
                // The pause theme source just added plays on.
                if (source != _effectsSource && source != _tempMainThemeAS)
                {
                    source.Pause();
                }
            }
        }
        else        // Resuming game
        {
            if (_tempMainThemeAS != null)
            {
                // Removing the pause theme first means the unpause pass below does not restart it.
                Destroy(_tempMainThemeAS);
            }

            _musicSource.UnPause();
            MusicSourceFadeIn();
            // Started by name, so the unpause loop runs once the current frame has ended.
            StartCoroutine("PauseCoroutine");       // Wait until this frame ends to all possible pausing sounds to unpause
        }
    }

    private IEnumerator PauseCoroutine()
    {
        yield return new WaitForEndOfFrame();

        AudioSource[] sources = GetComponents<AudioSource>();
        foreach (var source in sources)
        {
            // Every other source on this object, music included, is resumed; the shared one-shot
            // source was never paused.
            if (source != _effectsSource)
            {
                source.UnPause();
            }
        }
    }

    private void PlayMaintThemeInPause()
    {
        // Destroying the previous pause theme keeps repeated pauses from stacking several looping
        // pause tracks.
        if (_tempMainThemeAS != null)
        {
            Destroy(_tempMainThemeAS);
        }

        _tempMainThemeAS = _musicSource.gameObject.AddComponent<AudioSource>();

        _tempMainThemeAS.clip = _pauseTheme;
        _tempMainThemeAS.loop = true;
        _tempMainThemeAS.volume = GetMusicVolume() * 0.9f * 0.5f;
        _tempMainThemeAS.Play(5);
    }
    #endregion

    /// <summary>
    /// Stops and clears every dedicated effect loop on this object, plus the pause theme if
    /// present, while the shared one-shot and music sources are left alone.
    /// </summary>
    public void StopEffects()
    {
        // Takes every audio source except this-sound-manager source
        AudioSource[] sources = GetComponents<AudioSource>();
        foreach (var source in sources)
        {
            if (source != _effectsSource && source != _musicSource)
            {
                source.Stop();
                source.clip = null;
            }
        }
    }

    public void LowPassMusic(bool enable)
    {
        // Enabling always jumps to 15000 and tweens down to 1000 over one second; disabling tweens
        // from the current cutoff back to 15000 and only then turns the filter off.
        if (enable)
        {
            if (_cutOffFrequencyTweener != null)
            {
                _cutOffFrequencyTweener.Kill();
            }

            _lowPassFilter.enabled = true;
            _lowPassFilter.cutoffFrequency = 15000;
            _cutOffFrequencyTweener = DOTween.To(() => (int)_lowPassFilter.cutoffFrequency,
                x => _lowPassFilter.cutoffFrequency = x, 1000, 1f);
        }
        else
        {
            if (_cutOffFrequencyTweener != null)
            {
                _cutOffFrequencyTweener.Kill();
            }

            _cutOffFrequencyTweener = DOTween.To(() => (int)_lowPassFilter.cutoffFrequency,
                x => _lowPassFilter.cutoffFrequency = x, 15000, 1f).OnComplete(() =>
            {
                _lowPassFilter.enabled = false;
            });
        }
    }

    private int GetCutOffFrequency()
    {
        return (int)_lowPassFilter.cutoffFrequency;
    }

    private void SetCutOffFrequency(int value)
    {
        _lowPassFilter.cutoffFrequency = value;
    }

    #region SFX
    public void ButtonClick()
    {
        PlaySFX(_buttonClick);
    }

    public void ButtonError()
    {
        PlaySFX(_buttonError);
    }

    public void UiNavigate()
    {
        // Ignored during the 0.1 s silence after startup or a scene load.
        if (!silenceNavigate)
        {
            PlaySFX(_uiNavigate);
        }
    }

    public void AcidHit()
    {
        // Allows one acid hit sound per 0.1 s; hits in between are dropped rather than queued.
        if (canLaunchAcid)
        {
            canLaunchAcid = false;
            PlaySFX(acidHitClips[Random.Range(0, acidHitClips.Length)]);
            Invoke("ResetAcid", 0.1f);
        }
    }

    public void AcidGun()
    {
        PlaySFX(acidGunClips[Random.Range(0, acidGunClips.Length)]);
    }

    public void ResetAcid()
    {
        canLaunchAcid = true;
    }

    public void BlackShift()
    {
        PlaySFX(blackShiftClip);
        // Both clips start at once; the second is scaled to 1.5 by PlayOneShot's volume scale.
        PlaySFX(blackShiftJapaneseClip, 1.5f);
    }

    public void Bossentry()
    {
        PlaySFX(bossEntryClips[Random.Range(0, bossEntryClips.Length)]);
    }

    public void LoadingLevel()
    {
        loadingLevelSource.clip = loadingLevel;
        loadingLevelSource.Play();
        // Clears the loading source's clip after the loading clip's length.
        Invoke("DeactivateLoadingEnd", loadingLevel.length);
    }

    public void SkipLoadingLevel()
    {
        loadingLevelSource.clip = loadingLevelEnd;
        loadingLevelSource.Play();
        Invoke("DeactivateLoadingEnd", loadingLevel.length);
    }

    public void DeactivateLoadingEnd()
    {
        loadingLevelSource.clip = null;
    }

    public void CannonAngryBonesShoot()
    {
        PlaySFX(cannonAngryBonesShootClips);
    }

    public void CannonAngryBonesFall()
    {
        PlaySFX(cannonAngryBonesFallClips, 0.9f);
    }

    public void Playerdamage()
    {
        PlaySFX(playerDamageClips[Random.Range(0, playerDamageClips.Length)]);
    }

    public void PlayerHealt()
    {
        PlaySFX(playerHealthClip);
    }

    public float PlayerDeath()
    {
        PlaySFX(playerDeathClip);
        // The length is returned even when effects are muted and nothing played, so callers can
        // still wait for it.
        return playerDeathClip.length;
    }

    public void StartDrill()
    {
        if (drillsActive == 0)
        {
            float volume = 0.3f;
            PlaySFX(drillStartClip, volume);
            // The loop takes over once the start clip has finished.
            Invoke("StartDrillLoop", drillStartClip.length);
        }
        drillsActive++;
    }

    public void StartDrillLoop()
    {
        drillLoopSource.clip = drillLoopClip;
        drillLoopSource.Play();
    }

    public void StopDrill()
    {
        drillsActive--;
        // Only the last stop plays the end clip. CancelInvoke covers a stop that comes while the
        // start clip is still playing, before the loop has begun.
        if (drillsActive <= 0)
        {
            float volume = 0.3f;
            PlaySFX(drillEndClip, volume);
            drillLoopSource.Stop();
            drillLoopSource.clip = null;
            CancelInvoke("StartDrillLoop");
        }
    }

    public void StartFlamethrower()
    {
        // Checking both the source and the pending Invoke stops repeated calls during the start
        // clip from restarting it.
        if (!flamethrowerSource.isPlaying && !IsInvoking("StartFlamethrowerLoop"))
        {
            PlaySFX(flamethrowerStartClip);
            Invoke("StartFlamethrowerLoop", flamethrowerStartClip.length);
        }
    }

    public void StartFlamethrowerLoop()
    {
        flamethrowerSource.clip = flamethrowerLoopClip;
        flamethrowerSource.Play();
    }

    public void StopFlamethrower()
    {
        // Nothing happens if the flamethrower is not running, so stray stop calls do not play the
        // end clip.
        if (flamethrowerSource.isPlaying || IsInvoking("StartFlamethrowerLoop"))
        {
            PlaySFX(flamethrowerEndClip);
            flamethrowerSource.Stop();
            flamethrowerSource.clip = null;
            CancelInvoke("StartFlamethrowerLoop");
        }
    }

    public void StartFlamethrowerBoss()
    {
        // The same guard as the player flamethrower, applied to the boss source.
        if (!flamethrowerBossSource.isPlaying && !IsInvoking("StartFlamethrowerBossLoop"))
        {
            PlaySFX(flamethrowerStartClip);
            Invoke("StartFlamethrowerBossLoop", flamethrowerStartClip.length);
        }
    }

    public void StartFlamethrowerBossLoop()
    {
        flamethrowerBossSource.clip = flamethrowerLoopClip;
        flamethrowerBossSource.Play();
    }

    public void StopFlamethrowerBoss()
    {
        // Plays the end clip only if the boss loop is running or waiting to start.
        if (flamethrowerBossSource.isPlaying || IsInvoking("StartFlamethrowerBossLoop"))
        {
            PlaySFX(flamethrowerEndClip);
            flamethrowerBossSource.Stop();
            flamethrowerBossSource.clip = null;
            CancelInvoke("StartFlamethrowerBossLoop");
        }
    }

    public void StartWarlockChain()
    {
        // Replaces whichever chain clip is on the shared chain source and restarts it.
        chainLoopSource.clip = warlockChainClip;
        chainLoopSource.Play();
    }

    public void StartWarlockChainBall()
    {
        chainLoopSource.clip = warlockChainBallClip;
        chainLoopSource.Play();
    }

    public void StopWarlockChain()
    {
        chainLoopSource.Stop();
        chainLoopSource.clip = null;
    }

    public void ExplosionSmall()
    {
        if (canLaunchExplosion)
        {
            PlaySFX(smallExplosionClips[Random.Range(0, smallExplosionClips.Length)]);
            canLaunchExplosion = false;
            Invoke("ResetExplosion", 0.1f);
        }
    }

    public void ExplosionBig()
    {
        if (canLaunchExplosion)
        {
            PlaySFX(bigExplosionClips[Random.Range(0, bigExplosionClips.Length)]);
            canLaunchExplosion = false;
            Invoke("ResetExplosion", 0.1f);
        }
    }

    public void ExplosionBig3()
    {
        if (canLaunchExplosion)
        {
            // Always plays the third big explosion clip, so bigExplosionClips needs at least three
            // entries.
            PlaySFX(bigExplosionClips[2]);
            canLaunchExplosion = false;
            Invoke("ResetExplosion", 0.1f);
        }
    }

    public void ExplosionGreenSmall()
    {
        if (canLaunchExplosion)
        {
            PlaySFX(greenSmallExplosionClips[Random.Range(0, greenSmallExplosionClips.Length)]);
            canLaunchExplosion = false;
            Invoke("ResetExplosion", 0.1f);
        }
    }

    public void ExplosionGreenMedium()
    {
        if (canLaunchExplosion)
        {
            PlaySFX(greenMediumExplosionClips[Random.Range(0, greenMediumExplosionClips.Length)]);
            canLaunchExplosion = false;
            Invoke("ResetExplosion", 0.1f);
        }
    }

    public void ResetExplosion()
    {
        canLaunchExplosion = true;
    }

    public void WeaponSwitch()
    {
        PlaySFX(weaponSwitchClips[Random.Range(0, weaponSwitchClips.Length)]);
    }

    public void ShadowCharge()
    {
        PlaySFX(shadowChargeClips[Random.Range(0, shadowChargeClips.Length)]);
    }

    public void Pause()
    {
        PlaySFX(pauseClip);
    }

    public void Powerup()
    {
        PlaySFX(powerupClips[Random.Range(0, powerupClips.Length)]);
    }

    public void ProximityMineStart()
    {
    }

    public void ProximityMineStop()
    {
    }

    public void RailgunStart()
    {
        // A new charge can start when the source is idle or fading out, but not while a loop start
        // is already pending.
        if (!railgunChargeSource.isPlaying || railgunChargeStopping)
        {
            if (!IsInvoking("RailgunLoop"))
            {
                railgunChargeStopping = false;

                railgunChargeSource.loop = false;
                // Resets the volume, since the Update fade may have left it low.
                railgunChargeSource.volume = GetEffectsVolume();
                railgunChargeSource.clip = railgunChargeClip;
                railgunChargeSource.Stop();
                railgunChargeSource.Play();
                // RailgunLoop switches to the looping clip once the charge clip has played
                // through.
                Invoke("RailgunLoop", railgunChargeClip.length);
            }
        }
    }

    public void RailgunLoop()
    {
        railgunChargeSource.loop = true;
        // The loop runs at 25% of the effects volume; SetEffectsVolume keeps that factor while the
        // loop clip is assigned.
        railgunChargeSource.volume = GetEffectsVolume() * 0.25f;
        railgunChargeSource.clip = railgunChargeLoopClip;
        railgunChargeSource.Stop();
        railgunChargeSource.Play();
    }

    public void RailgunStop()
    {
        if (!railgunChargeStopping)
        {
            railgunChargeStopping = true;
        }
        // Cancelling keeps a stop that comes during the charge clip from being followed by the
        // loop starting anyway.
        CancelInvoke("RailgunLoop");
    }

    public void LaserShot()
    {
        laserSource.volume = GetEffectsVolume() * 0.9f;
        laserShotActive = true;
        laserSource.clip = railgunShotClips[Random.Range(0, railgunShotClips.Length)];
        laserSource.Play();
    }

    public void RailgunShot()
    {
        // The previous shot's fade left the volume near 0.1, so each shot resets it before
        // playing.
        railgunShotSource.volume = GetEffectsVolume();
        railgunShotActive = true;
        railgunShotSource.clip = railgunShotClips[Random.Range(0, railgunShotClips.Length)];
        railgunShotSource.Play();
    }

    public void Buy()
    {
        PlaySFX(buyClip);
    }

    public void SmallShot()
    {
        // Not sound a lot of short shots together, lower volume and skip overshotting sounds
        if (_smallShotTime <= 0)
        {
            _smallShotTime = 0.1f;
            PlaySFX(smallShotClips[Random.Range(0, smallShotClips.Length)], 0.25f);
        } 
    }

    public void MediumShot()
    {
        // Not sound a lot of medium shots together
        if (_mediumShotTime <= 0)
        {
            _mediumShotTime = 0.1f;
            PlaySFX(mediumShotClips[Random.Range(0, mediumShotClips.Length)], 0.7f);
        }
    }

    public void BigShot()
    {
        // Not sound a lot of big shots together
        if (_bigShotTime <= 0)
        {
            _bigShotTime = 0.1f;
            PlaySFX(bigShotClips[Random.Range(0, bigShotClips.Length)]);
        }
    }

    public void MultiShot()
    {
        PlaySFX(multiShotClip);
    }

    public void MachinegunStart()
    {
        // Does not start while timeScale is zero, so the loop is not started during a pause.
        if (!machinegunSource.isPlaying && Time.timeScale != 0)
        {
            machinegunStopping = false;
            machinegunSource.volume = GetEffectsVolume() * 0.8f;
            machinegunSource.clip = machinegunClip;
            machinegunSource.Play();
        }
    }

    public void MachinegunStop()
    {
        if (machinegunSource.isPlaying)
        {
            // Only flags the fade; Update does the actual stop.
            machinegunStopping = true;
        }
    }

    public void BonesMachinegunStart()
    {
        // Guarded only by the source playing, so a call during the start clip plays the start clip
        // again and schedules a second loop start.
        if (!bossesMachinegunSource.isPlaying)
        {
            PlaySFX(AngryBonesMachinegunStartClip);
            Invoke("BonesMachinegunLoop", AngryBonesMachinegunStartClip.length);
        }
    }

    public void BonesMachinegunLoop()
    {
        bossesMachinegunSource.clip = AngryBonesMachinegunLoopClip;
        // The AngryBones loop runs at 85% of the effects volume.
        bossesMachinegunSource.volume = GetEffectsVolume() * 0.85f;
        bossesMachinegunSource.Play();
    }

    public void BonesMachinegunStop()
    {
        if (bossesMachinegunSource.isPlaying || IsInvoking("BonesMachinegunLoop"))
        {
            bossesMachinegunSource.clip = null;
            bossesMachinegunSource.Stop();
            PlaySFX(AngryBonesMachinegunStopClip);
            // Cancels a loop that is still waiting, in case the gun stops during its start clip.
            CancelInvoke("BonesMachinegunLoop");
        }
    }

    public void ShadowGatlingStart()
    {
        // Checks the pending Invoke as well, so repeated calls during the start clip do nothing.
        if (!bossesMachinegunSource.isPlaying && !IsInvoking("ShadowGatlingLoop"))
        {
            PlaySFX(shadowGatlingStartClip);
            Invoke("ShadowGatlingLoop", shadowGatlingStartClip.length);
        }
    }

    public void ShadowGatlingLoop()
    {
        bossesMachinegunSource.clip = shadowGatlingLoopClip;
        bossesMachinegunSource.volume = GetEffectsVolume();
        bossesMachinegunSource.Play();
    }

    public void ShadowGatlingStop()
    {
        // Plays a random stop clip only if the gatling loop is running or waiting to start.
        if (bossesMachinegunSource.isPlaying || IsInvoking("ShadowGatlingLoop"))
        {
            bossesMachinegunSource.clip = null;
            bossesMachinegunSource.Stop();
            PlaySFX(shadowGatlingStopClips[Random.Range(0, shadowGatlingStopClips.Length)]);
            CancelInvoke("ShadowGatlingLoop");
        }
    }

    public void DroneHeal()
    {
        PlaySFX(droneHealClip);
    }

    public void WarlockMorningStarShot()
    {
        PlaySFX(warlockMorningStarShotClip);
    }

    public void WarlockMorningStarHit()
    {
        PlaySFX(warlockMorningStarHitClip);
    }

    public void ShadowLaugh()
    {
        PlaySFX(shadowLaughClip);
    }

    public void ShadowDisappear()
    {
        PlaySFX(shadowDisappearClip);
    }

    public void WraithSkullOpening()
    {
        PlaySFX(wraithSkullOpeningClip);
    }

    public void BossChargeShort()
    {
        PlaySFX(bossChargeShortClip);
    }

    public void BossChargeLong()
    {
        PlaySFX(bossChargeLongClip);
    }

    public void RearShieldHit()
    {
        // Not sound a lot of rear shield shots
        if (_rearShieldTime <= 0)
        {
            _rearShieldTime = 0.1f;
            PlaySFX(rearShieldHitClips[Random.Range(0, rearShieldHitClips.Length)]);
        }
    }

    public void WarlockScream()
    {
        PlaySFX(warlockScreamClip);
    }

    public void ParadoxCharged()
    {
        PlaySFX(paradoxChargedClip);
    }

    /// <summary>
    /// PlayOneShot layers clips on the shared source without cutting off earlier ones. The volume
    /// argument scales the source volume: with effects at 0.8, a small shot plays at 0.8 × 0.25 =
    /// 0.2.
    /// </summary>
    public void PlaySFX(AudioClip clip, float volume = 1)
    {
        if (!_effectsSource.mute)
        {
            _effectsSource.PlayOneShot(clip, volume);
        }
    }
    #endregion

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Clears a pause flag left over from a scene change made while paused, which would
        // otherwise hold the music WaitWhile conditions.
        _musicPaused = false;
        silenceNavigate = true;
        // Fades out any low-pass effect carried over from the previous scene.
        LowPassMusic(false);
        Invoke("UnsilenceNavigate", 0.1f);
    }

    private void UnsilenceNavigate()
    {
        silenceNavigate = false;
    }

    void OnSceneUnloaded(Scene scene)
    {
        if (_instance != null)
        {
            // Stops both music routines so none of them moves to a next clip while the next scene
            // sets up its own music.
            StopCoroutine("GameThemeRoutine");
            StopCoroutine("BossThemeRoutine");
            _bossTheme = false;

            if (_tempMainThemeAS != null)
            {
                Destroy(_tempMainThemeAS);
            }
        }
    }
}
