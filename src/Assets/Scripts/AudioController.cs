/*
 * Plays the game's audio through AudioItem wrappers in three groups: one selected main track, a
 * set of secondary tracks that can be switched one by one, and sound effects addressed by index.
 * Level audio and sound effects have separate mute flags. While level audio is muted, requests to
 * start a secondary track are recorded but not carried out, and unmuting starts the main track
 * plus each secondary track marked active. Initialize builds the secondary flag array and picks
 * the first main track, so it must run before the other methods; Start calls it only if nothing
 * has yet.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    // Index of each sound effect's clip in soundEffects
    public enum _EffectIndex
    {
        Click_Spin, Click_Reconnect, Sp, Reveal, Good, High, Cash, Unreal, Awesome, Award, Perfect, Execellent,
        Spin_Med, Spin_Med_Sucess, Spin_Bad_Start, Spin_Bad_End, Gameover
    }

    /// <summary>
    /// When true, main and secondary tracks are kept deactivated and requests to start them only
    /// record what should play.
    /// </summary>
    private bool muteLevelAudio;
    private bool muteSoundEffects;

    [Header("Main Audio Source")]
    public AudioItem[] mainAudioSource;
    private AudioItem mainAudioItem;

    [Header("Secondary Audio Sources")]
    public AudioItem[] secondaryAudioSources;
    /// <summary>
    /// Parallel to secondaryAudioSources: which tracks should be playing once level audio is
    /// unmuted.
    /// </summary>
    private bool[] activeSecondaryAudioSources;

    [Header("Sound Effects")]
    public AudioItem[] soundEffects;
    /// <summary>
    /// Guards Start so an earlier explicit Initialize call is not repeated.
    /// </summary>
    public bool initilized = false;

    // Start is called before the first frame update
    public void Start()
    {
        if (!initilized)
        {
            Initialize(); 
        }
    }
    public void Initialize()
    {
        initilized = true;
        // Applies the current sound-effect mute flag to every effect source through the
        // two-argument overload.
        MuteSoundEffects(muteSoundEffects, false);

        // Initialize active secondary audio sources to count of secondaryaudiosources and to false
        activeSecondaryAudioSources = new bool[secondaryAudioSources.Length];
        for (int i = 0; i < activeSecondaryAudioSources.Length; i++)
        {
            activeSecondaryAudioSources[i] = false;
        }
        // With an empty main array no main track is selected here.
        if (mainAudioSource.Length > 0)
        {
            mainAudioItem = mainAudioSource[0];
        }
    }

    /// <summary>
    /// Switches the main track; an index outside mainAudioSource returns false and changes nothing.
    /// </summary>
    public bool SetMainAudioSource(int audioIndex)
    {
        // Ensure that our selection is within bounds
        if (audioIndex >= 0 && audioIndex < mainAudioSource.Length)
        {
            // Checks we already have & primary source set to active
            if (mainAudioItem != null)
            {
                // The previous track is only paused, and the new one is activated only while level
                // audio is unmuted.
                mainAudioItem.Pause();
            }
            else
            {
                // No track selected yet: deactivate all of them so only the chosen one can end up
                // playing.
                foreach (AudioItem audioItem in mainAudioSource)
                {
                    audioItem.Deactivate();
                }
            }

            // Assign and play the new primary audio source
            mainAudioItem = mainAudioSource[audioIndex];
            if (!muteLevelAudio)
            {
                mainAudioItem.Activate();
            }
            return true;
        }
        return false;
    }

    public void PlayMainAudio(bool on)
    {
        if (!muteLevelAudio)
        {
            if (on)
            {
                mainAudioItem.Activate();
            }
            else
            {
                mainAudioItem.Deactivate();
            }
        }
    }

    /// <summary>
    /// Records the wanted state first so MuteLevelAudio can restore it later; switching a track off
    /// deactivates it whatever the mute state. Returns false for an out-of-range index.
    /// </summary>
    public bool PlaySecondaryAudio(int index, bool on)
    {
        // Ensure that our selection is within bounds
        if (index >= 0 && index < secondaryAudioSources.Length)
        {
            if (on)
            {
                activeSecondaryAudioSources[index] = true;
                if (!muteLevelAudio)
                {
                    secondaryAudioSources[index].Activate();
                }
            }
            else
            {
                activeSecondaryAudioSources[index] = false;
                secondaryAudioSources[index].Deactivate();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies PlaySecondaryAudio's rules to every secondary track at once.
    /// </summary>
    public void PlayAllSecondaryAudio(bool on)
    {
        // Loop through all the other audiosources and set on or OFF
        for (int i = 0; i < secondaryAudioSources.Length; i++)
        {
            activeSecondaryAudioSources[i] = on;
            if (on)
            {
                if (!muteLevelAudio)
                {
                    secondaryAudioSources[i].Activate();
                }                
            }
            else
            {
                secondaryAudioSources[i].Deactivate();
            }
        }

    }

    public void ToggleLevelAudio()
    {
        MuteLevelAudio(!muteLevelAudio);
    }
    public void ToggleSoundEffects()
    {
        MuteSoundEffects(!muteSoundEffects);
    }
    /// <summary>
    /// Unmuting activates the main track unconditionally and resyncs each secondary track with its
    /// recorded flag, e.g. flags [true, false] activate track 0 and deactivate track 1.
    /// </summary>
    public void MuteLevelAudio(bool mute)
    {
        muteLevelAudio = mute;
        if (muteLevelAudio)
        {
            mainAudioItem.Deactivate();
            foreach (AudioItem item in secondaryAudioSources)
            {
                item.Deactivate();
            }
        }
        else
        {
            mainAudioItem.Activate();
            for (int i = 0; i < secondaryAudioSources.Length; i++)
            {
                if (activeSecondaryAudioSources[i])
                {
                    secondaryAudioSources[i].Activate();
                }
                else
                {
                    secondaryAudioSources[i].Deactivate();
                }
            }
        }
    }

    public void MuteSoundEffects(bool mute)
    {
        MuteSoundEffects(mute, true);
    }

    public void MuteSoundEffects(bool mute, bool updateUserState)
    {
        muteSoundEffects = mute;

        // Sets mute on each effect's AudioSource rather than deactivating the item.
        foreach (AudioItem sfx in soundEffects)
        {
            if (mute)
            {
                sfx.GetAudioSource().mute = true; 
            }
            else
            {
                sfx.GetAudioSource().mute = false;
            }
        }
    }

    /// <summary>
    /// Indices at or past soundEffects.Length are ignored.
    /// </summary>
    public void EnableSoundEffect(int index)
    {
        //Ensure that index is withing bounds of the sfx array
        if (index < soundEffects.Length)
        {
            soundEffects[index].Activate();
        }
    }
}
