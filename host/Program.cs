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
	/// The console stands in for the touch screen, the keyboard and the display: a line "tap NAME"
	/// taps the active button whose path ends in NAME (as soon as one is there); "hold NAME S" keeps
	/// the finger on it for S seconds; "type NAME TEXT" types TEXT into the input NAME (its label);
	/// "pick NAME N" picks entry N (from 0) of the popup list NAME; "wait N" lets N seconds pass;
	/// "show" prints the text of the labels on screen; "buttons" lists the active buttons with their
	/// target and function.
	/// </summary>
	public static class Program
	{
		const double FRAME_SECONDS = 1.0 / 60.0;
		const int TAP_WAIT_FRAMES = 20 * 60;

		static readonly Queue<string> s_Lines = new Queue<string>();
		static GameObject s_Held;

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
				GameObject button = FindButton(line.Substring(4).Trim());
				if (button == null && waited < TAP_WAIT_FRAMES)
					return false;
				Console.WriteLine(button == null ? "[host] no button " + line.Substring(4) : "[host] tap " + Path(button.transform));
				if (button != null && !TouchScreen.Tap(button))
					Console.WriteLine("[host] the button is disabled");
			}
			else if (line.StartsWith("hold "))
			{
				// hold NAME SECONDS: the finger stays down on the button, then lifts.
				string[] parts = line.Substring(5).Trim().Split(' ');
				if (s_Held == null)
				{
					s_Held = FindButton(parts[0]);
					if (s_Held == null && waited < TAP_WAIT_FRAMES)
						return false;
					Console.WriteLine(s_Held == null ? "[host] no button " + parts[0] : "[host] hold " + Path(s_Held.transform));
					if (s_Held != null && TouchScreen.Press(s_Held, true))
						return false;
				}
				else if (waited < float.Parse(parts.Length > 1 ? parts[1] : "1", System.Globalization.CultureInfo.InvariantCulture) * 60)
					return false;
				else
					TouchScreen.Press(s_Held, false);
				s_Held = null;
			}
			else if (line.StartsWith("type ") || line.StartsWith("pick "))
			{
				string[] parts = line.Substring(5).Trim().Split(new[] { ' ' }, 2);
				Transform t = FindActive(parts[0]);
				if (t == null && waited < TAP_WAIT_FRAMES)
					return false;
				if (t == null)
					Console.WriteLine("[host] nothing named " + parts[0]);
				else if (line.StartsWith("type "))
				{
					// NGUI's input writes what is typed into its label, where the code reads it.
					UILabel[] own = t.GetComponents<UILabel>();
					UILabel label = own.Length > 0 ? own[0] : t.Find("Label").GetComponent<UILabel>();
					label.text = parts.Length > 1 ? parts[1] : "";
					Console.WriteLine("[host] typed into " + Path(label.transform) + ": " + label.text);
				}
				else
				{
					UIPopupList list = t.GetComponentInChildren<UIPopupList>();
					int n = int.Parse(parts.Length > 1 ? parts[1] : "0");
					if (list == null || n < 0 || n >= list.items.Count)
						Console.WriteLine("[host] no entry " + n + " in " + Path(t));
					else
					{
						Console.WriteLine("[host] pick " + Path(list.transform) + ": " + list.items[n]);
						list.selection = list.items[n];
					}
				}
			}
			else if (line == "buttons")
			{
				foreach (UIButtonMessage b in UnityEngine.Object.FindObjectsOfType<UIButtonMessage>())
					if (b.gameObject.activeInHierarchy)
						Console.WriteLine("[button] " + Path(b.transform) + " -> " + (b.target != null ? b.target.name : "(self)") + "." + b.functionName);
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

		/// <summary>The active button whose path is NAME or ends in /NAME: one with a UIButtonMessage first, else any active object so named.</summary>
		static GameObject FindButton(string name)
		{
			foreach (UIButtonMessage button in UnityEngine.Object.FindObjectsOfType<UIButtonMessage>())
				if (button.gameObject.activeInHierarchy && Matches(button.transform, name))
					return button.gameObject;
			Transform t = FindActive(name);
			return t != null ? t.gameObject : null;
		}

		static Transform FindActive(string name)
		{
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (t.gameObject.activeInHierarchy && Matches(t, name))
					return t;
			return null;
		}

		static bool Matches(Transform t, string name)
		{
			string path = Path(t);
			return path == name || path.EndsWith("/" + name);
		}

		static string Path(Transform t)
		{
			return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
		}
	}
}
