/*
 * Starts one config fetch at startup, keyed by platform, then polls the queue each frame until the
 * worker thread delivers a reply, which goes to AppConfig. DontDestroyOnLoad keeps this object
 * alive across scene loads while the fetch runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConfigUser : MonoBehaviour {

	void Start () {
        DontDestroyOnLoad(this);
        RuntimePlatform plat = Application.platform;
        if (plat == RuntimePlatform.IPhonePlayer)
        {
            StartCoroutine(Query("ios"));
        }
        else if (plat == RuntimePlatform.Android)
        {
            StartCoroutine(Query("android"));
        }
        else
        {
            // Platforms other than iOS and Android, the editor and desktop included, use the "ios"
            // key.
            StartCoroutine(Query("ios"));
        }
	}
    
    IEnumerator Query(string key)
    {
        Queue<string> queue = new Queue<string>();
        ConfigClient.ExecuteQuery(queue , key);
        bool stop = false;
        while (!stop)
        {
            lock (queue)
            {
                // Only the first queued item is consumed. A failed fetch arrives here as the
                // string "exception" and is passed to OnReceiveConfig like any other reply.
                if (queue.Count > 0)
                {
                    stop = true;
                    string value = queue.Dequeue();
                    OnReceiveConfig(value);
                }
            }
            yield return null;
            
        }
    }

    void OnReceiveConfig(string config) {
        AppConfig.Get().InitWithString(config);
        // Saved, so the next start (and one with the server down) reads the fetched values back.
        AppConfig.Get().Save();
    }

}
