/*
 * Forwards indexed sound-effect requests to the AudioController taken from GameManager at Start,
 * and ignores them when there is no controller.
 */
using UnityEngine;

public class AudioTrigger : MonoBehaviour {

    AudioController audioController;

    void Start()
    {
        audioController = GameManager.instance.audioController;
    }

    public void TrigerSoundEffect(int index)
    {
        if (audioController != null)
        {
            audioController.EnableSoundEffect(index);
        }
       
    }
}
