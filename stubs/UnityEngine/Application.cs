// Stand-in for the Unity engine (not Unity's code): scene loading, saved preferences and the social platform.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		// loaded at the end of the frame, as in Unity
		public static void LoadLevel(int a_index)
		{
			Host.s_pendingScene = a_index;
		}
	}

	// kept in memory, and written through to a plain text file when the host names one
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values = new Dictionary<string, string>();
		static string s_path;

		public static int GetInt(string a_key, int a_default = 0) => s_values.TryGetValue(a_key, out string text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : a_default;
		public static float GetFloat(string a_key, float a_default = 0) => s_values.TryGetValue(a_key, out string text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : a_default;
		public static void SetInt(string a_key, int a_value) => Set(a_key, a_value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string a_key, float a_value) => Set(a_key, a_value.ToString("R", CultureInfo.InvariantCulture));

		static void Set(string a_key, string a_text)
		{
			s_values[a_key] = a_text;
			if (s_path != null)
			{
				File.WriteAllLines(s_path, s_values.Select(pair => pair.Key + "=" + pair.Value));
			}
		}

		internal static void Load(string a_path)
		{
			s_values.Clear();
			s_path = a_path;
			if (a_path != null && File.Exists(a_path))
			{
				foreach (string line in File.ReadAllLines(a_path).Where(line => line.Contains('=')))
				{
					s_values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
			}
		}
	}

	// no sign-in here: every answer is false
	public static class Social
	{
		public class LocalUser
		{
			public void Authenticate(System.Action<bool> a_callback)
			{
				a_callback(false);
			}
		}

		public static LocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long a_score, string a_board, System.Action<bool> a_callback)
		{
			Debug.Log("Social.ReportScore " + a_score + " to " + a_board);
			a_callback(false);
		}
	}
}
