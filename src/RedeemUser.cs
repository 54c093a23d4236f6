/*
 * Redeem-code UI. StartQuery rejects codes shorter than three characters after trimming. Otherwise
 * it starts a network check through RedeemClient and shows a loading panel while a coroutine polls
 * the shared queue each frame. Status 1 grants the reward, hides this object and shows the finish
 * panel. Status 0, 2 (network failure) and any other byte show the failed panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.UI;
public class RedeemUser : MonoBehaviour
{

    public InputField input;
    public GameObject loadingPanel;
    public GameObject finishPanel;
    public GameObject failedPanel;
    public GameObject redeemButton;
    public MainPanelController controller;

    public void StartQuery()
    {

        string key = input.text.Trim();
        if (key.Length < 3)
        {
            controller.ShowPanel(failedPanel.transform);
        }
        else
        {
            StartCoroutine(Query(key));
        }

    }

    IEnumerator Query(string key)
    {
        Queue<byte> queue = new Queue<byte>();
        RedeemClient.ExecuteQuery(queue, key);
        loadingPanel.SetActive(true);
        bool stop = false;
        while (!stop)
        {
            lock (queue)
            {
                if (queue.Count > 0)
                {
                    stop = true;
                    byte value = queue.Dequeue();
                    loadingPanel.SetActive(false);
                    if (value == 0)
                    {
                        controller.ShowPanel(failedPanel.transform);
                    }
                    else if (value == 1)
                    {
                        DoRedeemCode();
                        // Deactivating the object stops its coroutines, but the calls below still
                        // run because they come before the next yield.
                        gameObject.SetActive(false);
                        controller.ShowPanel(finishPanel.transform);
                        SaveRedeemCode(key);
                    }
                    else
                    {
                        controller.ShowPanel(failedPanel.transform);
                    }
                }
            }
            yield return null;

        }

    }

    private void SaveRedeemCode(string redeemCode)
    {

        string rdpath = Application.persistentDataPath + "/rd.bin";
        // The code is written only when rd.bin already exists, starting at offset 0 of that file.
        if (File.Exists(rdpath))
        {
            using (FileStream stream = new FileStream(rdpath, FileMode.Open))
            {
                Byte[] code = Encoding.Default.GetBytes(redeemCode);
                stream.Write(code, 0, code.Length);
                stream.Flush();
            }
        }
    }

    private void DoRedeemCode()
    {
        redeemButton.SetActive(false);
        AppModel model = AppModel.Get();
        // Reward: 200 gems and 3 more of propCounts[1]; the redeem button is hidden, and useRedeem
        // is set and saved with the model.
        model.gems += 200;
        model.propCounts[1] += 3;
        model.useRedeem = true;
        model.Save();
    }
}
