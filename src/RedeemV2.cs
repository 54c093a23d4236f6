/*
 * Redeems a code with no UI of its own. A coroutine starts a worker thread that sends the key over
 * TCP and enqueues a one-byte reply, or 2 on any exception. The coroutine then polls the queue
 * under lock each frame and applies the first byte to AppModel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Threading;
using System;
using System.Text;
using System.Net.Sockets;

public class RedeemV2 : MonoBehaviour
{
    public GameObject finishPanel;
    public GameObject failedPanel;

    public void StartQuery(string key)
    {
        StartCoroutine(Querying(key));
    }

    IEnumerator Querying(string key)
    {
        Queue<byte> queue = new Queue<byte>();
        new Thread(() => { Query(queue, key); }).Start();
        bool stop = false;
        while (!stop)
        {
            lock (queue)
            {
                if (queue.Count > 0)
                {
                    stop = true;
                    byte value = queue.Dequeue();
                    OnReceiveCode(value);
                }
            }
            yield return null;

        }
    }

    void OnReceiveCode(byte count)
    {
        AppModel model = AppModel.Get();
        model.gems += 200;
        // The received byte is used directly as the number added to propCounts[1], alongside a
        // fixed 200 gems, and the model is saved at once.
        model.propCounts[1] += count;
        model.Save();

    }

    static void Query(Queue<byte> queue, string key)
    {
        try
        {
            Byte[] data = Encoding.Default.GetBytes(key);

            TcpClient client = new TcpClient(AppConfig.Get().server, 9982);
            NetworkStream stream = client.GetStream();
            stream.Write(data, 0, data.Length);

            Byte[] bytdata = new Byte[1];

            // A connection closed before any byte arrives leaves the buffer's default 0, which is
            // then enqueued.
            stream.Read(bytdata, 0, 1);

            stream.Close();
            client.Close();

            lock (queue)
            {
                queue.Enqueue(bytdata[0]);
            }

        }
        catch (Exception)
        {
            lock (queue)
            {
                queue.Enqueue(2);
            }
        }
    }
}
