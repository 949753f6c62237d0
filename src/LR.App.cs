/*
 * Runs a program's Main under an error guard and keeps its settings as key=value lines in a file
 * named after the assembly, in the user's application data folder. Enter builds the AppConfig but
 * does not load it, so Load must run before values are read, and Save writes back every value
 * held. An exception from Main goes to the console's error stream or to an error box, by the mode
 * given at construction, and sets exit code 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LR.Windows.Forms;

namespace LR.App
{
	#region CmdLineApp

	/// <summary>
	/// Base of a program: its name, its settings and its exit code
	/// </summary>
	public abstract class CmdLineApp
	{
		public readonly string APP_NAME;
		protected AppConfig m_config;
		private bool m_console;

		protected CmdLineApp(bool console)
		{
			m_console = console;
			APP_NAME = GetType().Assembly.GetName().Name;
		}

		public void Enter(string[] args)
		{
			m_config = new AppConfig(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), APP_NAME + ".cfg"));
			try
			{
				Environment.ExitCode = Main();
			}
			catch (Exception e)
			{
				if (m_console)
					Console.Error.WriteLine(e.Message);
				else
					MsgBox.ShowError(e.Message);
				Environment.ExitCode = 1;
			}
		}

		protected abstract int Main();
	}

	#endregion

	#region AppConfig

	/// <summary>
	/// The program's settings, kept as key=value lines in one text file
	/// </summary>
	public class AppConfig
	{
		private string m_path;
		private Dictionary<string, string> m_values = new Dictionary<string, string>();

		public AppConfig(string path)
		{
			m_path = path;
		}

		public void Load()
		{
			m_values.Clear();
			if (!File.Exists(m_path))
				return;
			foreach (string line in File.ReadAllLines(m_path))
			{
				// Splits at the first '=', so "a=b=c" gives key "a" and value "b=c". Lines with no
				// '=', or starting with one, are skipped, and a repeated key keeps its last value.
				int i = line.IndexOf('=');
				if (i > 0)
					m_values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}

		public void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in m_values)
				lines.Add(pair.Key + "=" + pair.Value);
			Directory.CreateDirectory(Path.GetDirectoryName(m_path));
			File.WriteAllLines(m_path, lines.ToArray());
		}

		public string Get(string key)
		{
			string value;
			return m_values.TryGetValue(key, out value) ? value : "";
		}

		public bool Get(string key, bool defaultValue)
		{
			string value;
			// Throws if the stored text is not a form bool.Parse accepts, such as "True" or
			// "false".
			return m_values.TryGetValue(key, out value) ? bool.Parse(value) : defaultValue;
		}

		public void Set(string key, string value)
		{
			m_values[key] = value;
		}

		public void Set(string key, bool value)
		{
			m_values[key] = value.ToString();
		}
	}

	#endregion
}
