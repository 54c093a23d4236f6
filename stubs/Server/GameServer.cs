// Stand-in for the game's server: redeem codes on one port, remote config and RedeemV2 codes on another, loopback only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Answers only from the data lines it is started with (format in Program.cs). Each connection
/// carries one request and gets one answer on a pool thread.
/// </summary>
public class GameServer {

	HashSet<string> codes = new HashSet<string>();
	Dictionary<string, byte> counts = new Dictionary<string, byte>();
	Dictionary<string, string> configs = new Dictionary<string, string>() { {"ios", ""}, {"android", ""} };
	TcpListener redeem, config;

	public static GameServer Start(int redeemPort, int configPort, IEnumerable<string> lines) {
		GameServer server = new GameServer();
		foreach (string line in lines) {
			string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length < 2 || w[0].StartsWith("#")) {
				continue;
			}
			if (w[0] == "redeem") {
				server.codes.Add(w[1]);
			} else if (w[0] == "v2") {
				server.counts[w[1]] = byte.Parse(w[2]);
			} else {
				server.configs[w[0]] += w[1] + "\n";
			}
		}
		server.redeem = server.Listen(redeemPort, true);
		server.config = server.Listen(configPort, false);
		return server;
	}

	public void Stop() {
		redeem.Stop();
		config.Stop();
	}

	TcpListener Listen(int port, bool isRedeem) {
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Thread thread = new Thread(() => {
			try {
				while (true) {
					TcpClient client = listener.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(s => Answer(client, isRedeem));
				}
			} catch (Exception) {
				// Stop() ends the accept loop.
			}
		});
		thread.IsBackground = true;
		thread.Start();
		return listener;
	}

	void Answer(TcpClient client, bool isRedeem) {
		using (client) {
			try {
				NetworkStream stream = client.GetStream();
				byte[] data = new byte[256];
				string key = Encoding.UTF8.GetString(data, 0, stream.Read(data, 0, data.Length));
				byte[] answer;
				lock (this) {
					byte count;
					if (isRedeem) {
						// A code is good once: removing it marks it used.
						answer = new byte[] { (byte)(codes.Remove(key) ? 1 : 0) };
					} else if (configs.ContainsKey(key)) {
						answer = Encoding.UTF8.GetBytes(configs[key]);
					} else {
						counts.Remove(key, out count);
						answer = new byte[] { count };
					}
				}
				stream.Write(answer, 0, answer.Length);
			} catch (IOException) {
			}
		}
	}
}
