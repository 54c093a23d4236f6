// Stand-in for the game's server, as a console program: `Server FILE` serves FILE's data on
// 127.0.0.1:9981 (redeem codes, RedeemClient) and 127.0.0.1:9982 (config and codes, ConfigClient
// and RedeemV2) until it is killed. FILE is plain text, one entry a line (blank and # lines skipped):
//   redeem CODE       a code 9981 answers 1 for, once; any other or used code gets 0
//   v2 CODE COUNT     a code 9982 answers with the byte COUNT, once; any other or used code gets 0
//   ios KEY=VALUE     a config line 9982 answers to "ios" (likewise android); keep each
//                     platform's lines within 128 bytes, all ConfigClient reads
// Tests start the same GameServer in-process with the same lines and their own ports.
using System;
using System.IO;
using System.Threading;

class Program {

	static void Main(string[] args) {
		GameServer.Start(9981, 9982, File.ReadAllLines(args[0]));
		Console.WriteLine("Server on 127.0.0.1:9981 (redeem) and 127.0.0.1:9982 (config)");
		Thread.Sleep(Timeout.Infinite);
	}
}
