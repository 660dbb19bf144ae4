using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Does Unity's part: builds scene 0 and runs the frame loop at 60 frames a second until the
	/// game calls Application.Quit. The login server is the one GlobalConfig names.
	/// </summary>
	public static class Program
	{
		const double FRAME_SECONDS = 1.0 / 60.0;

		public static void Main(string[] args)
		{
			Scenes.Register();
			EngineLoop.LoadScene(0);

			Stopwatch clock = Stopwatch.StartNew();
			double next = 0;
			while (!EngineLoop.QuitRequested)
			{
				EngineLoop.Frame();
				next += FRAME_SECONDS;
				double wait = next - clock.Elapsed.TotalSeconds;
				if (wait > 0)
					Thread.Sleep((int)(wait * 1000));
				else if (wait < -1.0)
					next = clock.Elapsed.TotalSeconds;	// far behind: do not rush to catch up
			}
		}
	}
}
