using UnityEngine;

//光源强度
[RequireComponent(typeof(Light))]
[ExecuteInEditMode]
public class TweenIntensity : MonoBehaviour
{
    /// <summary>
    /// Play mode. By default, TweenIntensitys play in PingPong mode.
    /// </summary>

    public mode mode = mode.PingPong;

    /// <summary>
    /// Whether the animation will automatically start when the game is run.
    /// </summary>

    public bool playOnAwake = true;

    /// <summary>
    /// When TweenIntensitys play in PingPong or Return modes, this is the starting base intensity.
    /// </summary>

    public float from;

    /// <summary>
    /// When TweenIntensitys play in PingPong or Return modes, this is the ending intensity.
    /// </summary>

    public float to;

    /// <summary>
    /// The default value for intensity. Used to return the light's intensity to default when disabled.
    /// </summary>

    public float defaultValue;

    /// <summary>
    /// Speed at which intensity changes during TweenIntensitys. This is in units per second.
    /// </summary>

    public float speed;
    [SerializeField]
    Renderer render;
    float factor = 1f;
    bool isPlaying;
    bool revert;
    Light _light;
    float target;
    float lerp;
    Material light_on, light_off;

    /// <summary>
    /// Requires a classroomLight in a parent; its first on/off materials are the blend endpoints.
    /// </summary>
    void Awake()
    {
        light_on = GetComponentInParent<classroomLight>().light_on[0];
        light_off= GetComponentInParent<classroomLight>().light_off[0];
        target = defaultValue;
        _light = GetComponent<Light>();
        isPlaying = playOnAwake;
    }
    void FixedUpdate()
    {
        if (isPlaying)
        {
            switch (mode)
            {
                case mode.Once:
                    // Once stops only on exact equality, which MoveTowards guarantees once it
                    // reaches the target.
                    _light.intensity = Mathf.MoveTowards(_light.intensity, target, speed * Time.deltaTime);
                    if (_light.intensity == target)
                    {
                        isPlaying = false;
                    }
                    break;

                case mode.Loop:
                    // factor of -1 (from PlayBackward) makes the phase run in reverse.
                    _light.intensity = from + Mathf.Repeat(Time.time * speed * factor, to - from);
                    break;
                case mode.PingPong:
                    _light.intensity = from + Mathf.PingPong(Time.time * speed * factor, to - from);
                    break;

                // Return climbs to 'to', then retargets to 'from' and stops there; target must
                // start at 'to' (via PlayForward) or it heads straight for defaultValue.
                case mode.Return:
                    _light.intensity = Mathf.MoveTowards(_light.intensity, target, speed * Time.deltaTime);
                    if (_light.intensity == to)
                    {
                        target = from;
                    }
                    if (_light.intensity == from)
                    {
                        isPlaying = false;
                    }
                    break;
            }
            // Blend weight is 0 at 'from' and 1 at 'to'; if from equals to this divides by zero.
            lerp = Mathf.Abs((_light.intensity - from) / (to - from));
            // Accessing render.material gives this renderer its own material instance.
            render.material.Lerp(light_off, light_on, lerp);
        }
    }
    void OnEnable()
    {
        if (playOnAwake)
            Play();
    }
    void OnDisable()
    {
        _light.intensity = defaultValue;
        Stop();
    }

    /// <summary>
    /// Start the tweening process.
    /// </summary>

    public void Play()
    {
        _light.enabled = true;
        isPlaying = true;
    }
    public void PlayForward()
    {
        _light.enabled = true;
        factor = 1;
        target = to;
        isPlaying = true;
    }
    public void PlayBackward()
    {
        _light.enabled = true;
        target = from;
        factor = -1;
        isPlaying = true;
    }
    /// <summary>
    /// Stop the tweening process.
    /// </summary>

    public void Stop()
    {
        isPlaying = false;
        _light.enabled = false;
    }

    /// <summary>
    /// Stops the tween (OnDisable turns the light off) and lights it at the time of day's intensity.
    /// </summary>
    public void setlight()
    {
        enabled = false;
        _light.enabled = true;
        switch (DataManager.Instance.PlayerData.SceneData.now)
        {
            case Daytime.morning:
                _light.intensity = 0.4f;
                break;
            case Daytime.daytime:
                _light.intensity = 0.8f;
                break;
            case Daytime.alltime:
                _light.intensity = 0.5f;
                break;
            case Daytime.night:
                _light.intensity = 0.25f;
                break;
            case Daytime.evening:
                _light.intensity = 0f;
                break;
        }
    }
}
