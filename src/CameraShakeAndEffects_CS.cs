/*
 * A single camera component shakes the camera and blurs the screen through post-processing.
 * SmallShake, MediumShake and BigShake each copy their preset range and duration into shared
 * fields and reset _shakeTimer. Update then offsets the camera by a random amount each frame until
 * the timer reaches the duration, after which it pins the camera back at (0,0,-10). Blur runs a
 * separate path: it tweens the depth-of-field focal length up or down and only switches the effect
 * off after the fade-down finishes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Rendering.PostProcessing;

public class CameraShakeAndEffects_CS : MonoBehaviour
{
    /// <summary>
    /// Awake keeps the first instance and destroys the game object of any later one, so Instance
    /// always refers to the first component that woke.
    /// </summary>
    private static CameraShakeAndEffects_CS _instance;

    [Header("Small Shake")]
    [SerializeField] private float _duration_small = 1;
    [SerializeField] private float _shakeMin_small;
    [SerializeField] private float _shakeMax_small;
    [Header("Medium Shake")]
    [SerializeField] private float _duration_medium;
    [SerializeField] private float _shakeMin_medium;
    [SerializeField] private float _shakeMax_medium;
    [Header("Big Shake")]
    [SerializeField] private float _duration_big;
    [SerializeField] private float _shakeMin_big;
    [SerializeField] private float _shakeMax_big;

    [SerializeField] private PostProcessVolume _volume;

    private float shakeDuration;

    /// <summary>
    /// It starts at float.MaxValue so that the first shake request passes the 0.1 guard.
    /// UpdateShake also treats this value as "no shake running".
    /// </summary>
    private float _shakeTimer = float.MaxValue;
    private float _shakeMin;
    private float _shakeMax;

    private Vector3 _centerPosition;

    public static CameraShakeAndEffects_CS Instance { get { return _instance; } }

    private DepthOfField _depthOfField;

    private Tweener _tweener;

    private void Awake()
	{
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
            // Returning here stops the duplicate from fetching volume settings.
            return;
        }

        _centerPosition = new Vector3(0, 0, -10);

        // Blur, GetFocalLength and SetFocalLength all dereference _depthOfField, so the profile
        // must contain depth-of-field settings.
        _volume.profile.TryGetSettings(out _depthOfField);

    }

    public void SmallShake()
    {
        // A new request is ignored only during the first 0.1 timer units of the current shake.
        // After that it restarts the timer, so it replaces a longer shake that is still running;
        // for example, a small shake requested halfway through a big one cuts the big one off.
        if (_shakeTimer < .1f) { return; }
        _shakeMin = _shakeMin_small;
        _shakeMax = _shakeMax_small;
        shakeDuration = _duration_small;
        transform.position = new Vector3(0, 0, -10);
        _shakeTimer = 0;
    }

    public void MediumShake()
    {
        if (_shakeTimer < .1f) { return; }
        _shakeMin = _shakeMin_medium;
        _shakeMax = _shakeMax_medium;
        shakeDuration = _duration_medium;
        transform.position = new Vector3(0, 0, -10);
        _shakeTimer = 0;
    }

    public void BigShake()
    {
        if (_shakeTimer < .1f) { return; }
        _shakeMin = _shakeMin_big;
        _shakeMax = _shakeMax_big;
        shakeDuration = _duration_big;
        transform.position = new Vector3(0, 0, -10);
        _shakeTimer = 0;
    }

    private void Update()
    {
        UpdateShake();
    }

    private void UpdateShake()
    {
        if (_shakeTimer < shakeDuration)
        {

            _shakeTimer += Time.fixedDeltaTime;

            // The magnitude is drawn from [min, max] and each axis then has its sign flipped with
            // even odds. For example, a range of 0.1 to 0.3 can give 0.2 or -0.2.
            float shakeX = Random.Range(_shakeMin, _shakeMax);
            float shakeY = Random.Range(_shakeMin, _shakeMax);

            if (Random.value > .5f)
            {
                shakeX = -shakeX;
            }

            if (Random.value > .5f)
            {
                shakeY = -shakeY;
            }

            // The offset is bounded to ±0.5 whatever the presets say: a configured max of 0.8 that
            // rolls 0.7 ends up at 0.5.
            shakeX = Mathf.Clamp(shakeX, -0.5f, 0.5f);
            shakeY = Mathf.Clamp(shakeY, -0.5f, 0.5f);
            transform.position = new Vector3(shakeX, shakeY, -10);
        }
        else
        {
            // The camera is written to the rest position on every frame without a shake.
            transform.position = new Vector3(0, 0, -10);
        }
    }

    public void Blur(bool blur)
    {
        if (blur)
        {
            _depthOfField.enabled.value = true;
            // Kill(false) stops the old tween without completing it, so a pending fade-down's
            // OnComplete cannot disable the effect after blur has been turned back on.
            if (_tweener != null)
            {
                _tweener.Kill(false);
            }
            // The focal length is tweened from its current value to 300 over 0.5 s.
            // SetUpdate(true) lets the tween run on unscaled time, so it still moves when the time
            // scale is 0.
            _tweener = DOTween.To(GetFocalLength, SetFocalLength, 300f, .50f).SetUpdate(true);
        }
		else
		{
            if (_tweener != null)
            {
                _tweener.Kill(false);
            }

            // Depth of field is only disabled once the focal length has reached 0, so the blur
            // fades out rather than vanishing.
            _tweener = DOTween.To(GetFocalLength, SetFocalLength, 0f, .50f).SetUpdate(true).OnComplete(DisableDepthOfField);
        }
    }

    /// <summary>
    /// This getter and SetFocalLength form the accessor pair that DOTween.To reads from and writes
    /// to on every tween step.
    /// </summary>
    private float GetFocalLength()
    {
        return _depthOfField.focalLength.value;       
    }

    private void SetFocalLength(float v)
    {
        _depthOfField.focalLength.value = v;
    }

    private void DisableDepthOfField()
    {
        _depthOfField.enabled.value = false;
    }
    
}
