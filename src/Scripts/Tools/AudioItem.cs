/*
 * Plays an AudioSource clip and, when useSpringAudio is set, shapes its volume over time. The
 * volume rises from initialAudioVolume until peakTime1, holds, and then moves toward
 * endAudioVolume after peakTime2. Awake reads pitch, clip length and loop flag and precomputes
 * per-tick rates. Activate restarts playback and runs UpdateVolume every increaseIntervalRateSecs;
 * for non-looping clips it also schedules Deactivate at the clip's end. Deactivate pauses playback
 * and cancels both scheduled calls.
 */
using UnityEngine;

public class AudioItem : MonoBehaviour {

    /// <summary>
    /// Real-time seconds after start at which the rise ends and the fall begins; these are set only
    /// when useSpringAudio is true.
    /// </summary>
    private float peakTime1;
    private float peakTime2;

    public bool playOnActivate;

    [Header("Special Audio Options")]
    [Header("Spring Volume - (non loop audio online)")]
    public bool useSpringAudio;

    public float increaseIntervalRateSecs = 0.1f;

    [Tooltip("Default is half (0 or below is default)")]
    public float peakPercentage1 = -1;
    public float peakPercentage2 = -1;

    public float initialAudioVolume;
    public float peakAudioVolume = 1;
    public float endAudioVolume;

    /// <summary>
    /// Volume change per UpdateVolume tick; decreaseRate is negative when endAudioVolume is below
    /// peakAudioVolume.
    /// </summary>
    private float increaseRate;
    private float decreaseRate;

    private float pitch;

    private bool active = false;

    private AudioSource audioSource;

    private float audioLength;

    private bool loopAudio;

    void UpdateVolume()
    {

        // Dividing clip time by pitch gives real seconds, matching the peak times derived from
        // audioLength.
        if(audioSource.time / pitch <= peakTime1)
        {
            audioSource.volume += increaseRate;
        }
        else if (audioSource.time / pitch >= peakTime2)
        {
            audioSource.volume += decreaseRate;  
        }

        if (!loopAudio)
        {
            if(audioSource.time / pitch >= audioLength)
            {
                Deactivate();
            }
        }

    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        pitch = audioSource.pitch;
        // Real duration: a 4 s clip at pitch 2 lasts 2 s.
        audioLength = audioSource.clip.length / pitch;
        loopAudio = audioSource.loop;

        if (useSpringAudio)
        {
            if (peakPercentage1 <= 0 || peakPercentage1 > 1)
            {
                peakPercentage1 = 0.25f;
            }

            // Out-of-range percentages fall back to 0.25 and 0.75, or to peakPercentage1 if that
            // is higher.
            peakTime1 = audioLength * peakPercentage1;

            if (peakPercentage2 < peakPercentage1 || peakPercentage2 > 1)
            {
                peakPercentage2 = Mathf.Max(0.75f, peakPercentage1);
            }

            peakTime2 = audioLength * peakPercentage2;

            // Example with a 2 s real duration, the default peaks and a 0.1 s interval: peakTime1
            // is 0.5 s and peakTime2 is 1.5 s. From volume 0 to 1 and back to 0, each side changes
            // by 0.2 per tick over 5 ticks.
            increaseRate = (peakAudioVolume - initialAudioVolume) / (peakTime1 / increaseIntervalRateSecs);
            decreaseRate = (endAudioVolume - peakAudioVolume) / ((audioLength - peakTime2) / increaseIntervalRateSecs);
        }

        if (playOnActivate)
        {
            Activate();
        }
        else
        {
            Deactivate();
        }

        if (active && !loopAudio)
        {
            Invoke("Deactivate", audioLength);
        }

    }

    public void Activate()
    {
       
            // Cancelling first keeps repeated Activate calls from stacking several repeating
            // UpdateVolume calls.
            CancelInvoke("Deactivate");
            CancelInvoke("UpdateVolume");
            active = true;

            if (useSpringAudio)
            {
                audioSource.volume = initialAudioVolume;
                InvokeRepeating("UpdateVolume", 0, increaseIntervalRateSecs);
            }

            if (!loopAudio)
            {
                Invoke("Deactivate", audioLength);
            }

            // Stop resets the position so Play always starts from the beginning.
            Stop();
            Play();
        
    }

    public void Deactivate()
    {
       
            // Pause keeps the position, but the next Activate calls Stop first, so playback still
            // restarts from zero.
            Pause();
            active = false;
            CancelInvoke("Deactivate");
            CancelInvoke("UpdateVolume");
        
    }

    public void Play()
    {
       
            audioSource.Play();
        
    }

    public void Pause()
    {
       
            audioSource.Pause();
        
    }

    public void Stop()
    {
       
            audioSource.Stop();
        
    }
   
    public AudioSource GetAudioSource()
    {
        return audioSource;
    }
}
