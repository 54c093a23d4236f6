/*
 * Starts the music at scene start when sound is enabled; UpdateMusic re-reads AppModel's sound
 * flag and plays or pauses to match it.
 */
using UnityEngine;
using UnityEngine.UI;
public class MusicMgr : MonoBehaviour
{

    public AudioSource audioSource;

    void Start()
    {
        if (AppModel.Get().sound)
        {
            audioSource.Play();
        }
    }

    public void UpdateMusic() {
        if (AppModel.Get().sound)
        {
            audioSource.Play();
        }
        else {
            audioSource.Pause();
        }
    }
}
