// The host example: starts the first scene (Splash) and runs the frame loop at about 30 frames a
// second, taking one typed command a frame from standard input (click, type, show, wait, quit).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null) lines.Add(line);
			}) { IsBackground = true };
			reader.Start();

			Host.Boot(args.Length > 0 ? args[0] : Host.FirstScene);
			var clock = Stopwatch.StartNew();
			int waitFrames = 0;
			long frame = 0;
			while (!Application.isQuitting)
			{
				if (waitFrames > 0) waitFrames--;
				else if (lines.TryTake(out var line))
				{
					var result = Commands.Run(line);
					if (result == Commands.Quit) break;
					waitFrames = Math.Max(0, result);
				}
				EngineLoop.Frame();
				frame++;
				var ahead = (long)(frame * 1000 / EngineLoop.FrameRate) - clock.ElapsedMilliseconds;
				if (ahead > 0) Thread.Sleep((int)ahead);
			}
			return 0;
		}
	}
}
