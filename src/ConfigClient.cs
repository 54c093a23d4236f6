/*
 * Fetches a config string over TCP on a background thread and returns it through a caller-owned
 * queue. ExecuteQuery returns at once. Query sends the key and enqueues either the reply text or
 * "exception" on any failure. It locks the queue object itself, so a polling caller must lock the
 * same object.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;


public class ConfigClient
{
    public ConfigClient() { }
    
    public static void ExecuteQuery(Queue<string> queue, string key)
    {
        new Thread(() => { Query(queue, key); }).Start();
    }

    private static void Query(Queue<string> queue, string key)
    {
        try
        {
            Byte[] data = Encoding.Default.GetBytes(key);

            TcpClient client = new TcpClient(AppConfig.Get().server, 9982);
            NetworkStream stream = client.GetStream();
            stream.Write(data, 0, data.Length);

            Byte[] bytdata = new Byte[128];

            // One Read returns at most 128 bytes, and only what has arrived so far; a connection
            // closed by the server gives 0 bytes and an empty string.
            int readlen = stream.Read(bytdata, 0, 128);

            string config = Encoding.Default.GetString(bytdata, 0, readlen);

            Console.WriteLine(config);
            stream.Close();
            client.Close();

            lock (queue)
            {
                queue.Enqueue(config);
            }

        }
        catch(Exception)
        {
            lock (queue)
            {
                queue.Enqueue("exception");
            }
        }
    }
}
