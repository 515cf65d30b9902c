using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

/// <summary>
/// Builds the first scene and runs it in real time, applying the commands typed on standard input
/// one a frame.
/// </summary>
static class Program {

	static void Main(){
		ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
		new Thread(() => {
			string line;
			while((line = Console.ReadLine()) != null)
				typed.Enqueue(line);
		}) { IsBackground = true }.Start();
		Scene.Build();
		string line;
		Host.Run(() => {
			if(typed.TryPeek(out line) && Scene.Do(line))
				typed.TryDequeue(out line);
		});
	}
}
