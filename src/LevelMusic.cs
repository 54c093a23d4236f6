/*
 * When sound is enabled, plays a background clip from Resources at a path built from the current
 * theme, falling back to "sounds/ui/bg0" if that clip is missing; with sound off nothing plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMusic : MonoBehaviour {

    public AudioSource audioSource;

    void Start()
    {
        if (AppModel.Get().sound)
        {
            string path = "sounds/ui/bg" + AppCurrent.theme;
            AudioClip clip = Resources.Load<AudioClip>(path);
            if (clip == null)
            {
                clip = Resources.Load<AudioClip>("sounds/ui/bg" + 0);
            }
            audioSource.clip = clip;
            audioSource.Play();
        }
    }

}
