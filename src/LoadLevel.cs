/*
 * Plays the click sound, waits 0.3 seconds, then asks the scene's UILoader to load the scene
 * converted from the given name; a ClickSound and a UILoader must both exist in the scene.
 */
using UnityEngine;
using System.Collections;

public class LoadLevel : MonoBehaviour
{

    public void Load(string level)
    {
        this.StartCoroutine(DoLoad(level));
    }

    private IEnumerator DoLoad(string level)
    {
        ClickSound clickSound = GameObject.FindObjectOfType<ClickSound>();
        clickSound.Click();
        yield return new WaitForSeconds(0.3f);

        UILoader loader = GameObject.FindObjectOfType<UILoader>();
        loader.Load(level.ToScene());
    }
}
