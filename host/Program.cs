using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Does Unity's part: builds scene 0 and runs the frame loop at 60 frames a second until the
	/// game calls Application.Quit. The login server is the one GlobalConfig names.
	/// The console stands in for the touch screen and the display: a line "tap NAME" taps the
	/// active button whose path ends in NAME (as soon as one is there); "wait N" lets N seconds
	/// pass; "show" prints the text of the labels on screen.
	/// </summary>
	public static class Program
	{
		const double FRAME_SECONDS = 1.0 / 60.0;
		const int TAP_WAIT_FRAMES = 20 * 60;

		static readonly Queue<string> s_Lines = new Queue<string>();

		public static void Main(string[] args)
		{
			Thread input = new Thread(ReadInput);
			input.IsBackground = true;
			input.Start();

			Scenes.Register();
			EngineLoop.LoadScene(0);

			Stopwatch clock = Stopwatch.StartNew();
			double next = 0;
			int waited = 0;
			while (!EngineLoop.QuitRequested)
			{
				EngineLoop.Frame();
				if (Command(waited))
					waited = 0;
				else
					waited++;
				next += FRAME_SECONDS;
				double wait = next - clock.Elapsed.TotalSeconds;
				if (wait > 0)
					Thread.Sleep((int)(wait * 1000));
				else if (wait < -1.0)
					next = clock.Elapsed.TotalSeconds;	// far behind: do not rush to catch up
			}
		}

		static void ReadInput()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lock (s_Lines)
					s_Lines.Enqueue(line.Trim());
		}

		/// <summary>Carries out the first command waiting; false while a tap waits for its button.</summary>
		static bool Command(int waited)
		{
			string line;
			lock (s_Lines)
			{
				if (s_Lines.Count == 0)
					return true;
				line = s_Lines.Peek();
			}
			if (line.StartsWith("tap "))
			{
				UIButtonMessage button = FindButton(line.Substring(4).Trim());
				if (button == null && waited < TAP_WAIT_FRAMES)
					return false;
				Console.WriteLine(button == null ? "[host] no button " + line.Substring(4) : "[host] tap " + Path(button.transform));
				if (button != null)
					button.OnClick();
			}
			else if (line.StartsWith("wait "))
			{
				if (waited < float.Parse(line.Substring(5), System.Globalization.CultureInfo.InvariantCulture) * 60)
					return false;
			}
			else if (line == "show")
			{
				foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
					if (label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
						Console.WriteLine("[screen] " + Path(label.transform) + ": " + label.text);
			}
			lock (s_Lines)
				s_Lines.Dequeue();
			return true;
		}

		static UIButtonMessage FindButton(string name)
		{
			foreach (UIButtonMessage button in UnityEngine.Object.FindObjectsOfType<UIButtonMessage>())
			{
				string path = Path(button.transform);
				if (button.gameObject.activeInHierarchy && (path == name || path.EndsWith("/" + name)))
					return button;
			}
			return null;
		}

		static string Path(Transform t)
		{
			return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
		}
	}
}
