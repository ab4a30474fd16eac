/*
 * Makes an Animator play in bursts: it runs at animationSpeed for a random blink time, then
 * freezes at speed 0 for a random gap time, and repeats. Both durations are drawn again at every
 * switch from their min and max ranges, and isFirstBlink picks the starting phase.
 */
using UnityEngine;

public class AnimationGapLoop : MonoBehaviour
{
    private Animator mAnim;

    public float blinkTimeMin = 1;
    public float blinkTimeMax = 3;
    public float gapTimeMin = 3;
    public float gapTimeMax = 20;

    public float animationSpeed = 1;
    public bool isFirstBlink = false;

    private float _clock = 0;
    private float _timeBlink = 0;
    private float _timeGap = 0;
    private bool isBlink = false;

    void Awake()
    {
        mAnim = GetComponent<Animator>();
    }

    void Start()
    {
        isBlink = isFirstBlink;

        _timeBlink = Random.Range(blinkTimeMin, blinkTimeMax);
        _timeGap = Random.Range(gapTimeMin, gapTimeMax);

        if (isBlink)
        {
            mAnim.speed = animationSpeed;
        }
        else
        {
            mAnim.speed = 0;
        }
    }

    void Update()
    {
        // _clock resets at each switch. With a blink of 1.6 s and a gap of 7 s, the animation
        // plays for 1.6 s, pauses for 7 s, then draws new values.
        _clock += Time.deltaTime;
        if (isBlink)
        {
            if (_clock > _timeBlink)
            {
                _clock = 0;
                isBlink = false;
                mAnim.speed = 0;
                _timeBlink = Random.Range(blinkTimeMin, blinkTimeMax);
                _timeGap = Random.Range(gapTimeMin, gapTimeMax);
            }
        }
        else
        {
            if (_clock > _timeGap)
            {
                _clock = 0;
                isBlink = true;
                mAnim.speed = animationSpeed;
                _timeBlink = Random.Range(blinkTimeMin, blinkTimeMax);
                _timeGap = Random.Range(gapTimeMin, gapTimeMax);
            }
        }
    }
}
