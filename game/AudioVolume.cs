/*
 * Sets the attached AudioSource volume once at start from the saved Volume preference, then
 * disables itself.
 */
using UnityEngine;

[System.Serializable]
public class AudioVolume : MonoBehaviour
{
    public float HighVolume;

    public AudioVolume()
    {
        HighVolume = 0.3f;
    }

    public virtual void  Start ()
    {
        // A stored -1 mutes; otherwise the preference scales HighVolume, so 0.5 gives 0.15.
        if(PlayerPrefs.GetFloat("Volume") == -1)
            ((AudioSource)transform.GetComponent(typeof(AudioSource))).volume = 0;
        else
            ((AudioSource)transform.GetComponent(typeof(AudioSource))).volume = HighVolume * PlayerPrefs.GetFloat("Volume");
            
        enabled = false;
    }

    public virtual void  Main (){}
}
