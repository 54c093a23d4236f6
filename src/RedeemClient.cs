/*
 * Sends a redeem code over TCP on a background thread and reports a one-byte status through a
 * caller-owned queue, locked on the queue object itself. Any exception, including a failed
 * connection, enqueues 2.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;

public class RedeemClient
{
    public RedeemClient() { }

    public static void ExecuteQuery(Queue<byte> queue, string key)
    {
        new Thread(() => { Query(queue, key); }).Start();
    }

    private static void Query(Queue<byte> queue, string key)
    {
        try
        {
            Byte[] data = Encoding.Default.GetBytes(key);

            TcpClient client = new TcpClient(AppConfig.Get().server, 9981);
            NetworkStream stream = client.GetStream();
            stream.Write(data, 0, data.Length);

            Byte[] bytdata = new Byte[1];
            // If the server closes without sending, Read returns 0 and the zero-initialised buffer
            // enqueues 0.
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
