/*
 * Walks a directory tree and hands each file whose name fits an include pattern, and no exclude
 * pattern, to a subclass's ProcessFile. The delete engine removes such files or recycles them.
 * DoFileProcessing compiles both pattern lists first, then recurses from the full base path,
 * visiting each directory's sorted files before its sorted subdirectories. Events report each
 * scanned file, ask for confirmation and report each deletion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic.FileIO;

namespace Shell.NET.Core.Engines
{
	#region FPEngine

	/// <summary>
	/// Walks a directory and its subdirectories and processes each file whose name matches
	/// an include pattern and no exclude pattern
	/// </summary>
	public abstract class FPEngine
	{
		public delegate void Confirm(string name, ref bool confirmed);
		public delegate void Done(string name);

		/// <summary>
		/// Raised for each file looked at
		/// </summary>
		public event Done OnScan;

		public string BaseDirectory;
		public List<string> Includes = new List<string>();
		public List<string> Excludes = new List<string>();
		public bool ScanStopped;
		public int StatTotalFiles;

		private List<Regex> m_includes;
		private List<Regex> m_excludes;

		public void DoFileProcessing()
		{
			m_includes = ParsePatterns(Includes);
			m_excludes = ParsePatterns(Excludes);
			ScanDirectory(Path.GetFullPath(BaseDirectory));
		}

		protected abstract void ProcessFile(string name);

		/// <summary>
		/// ScanStopped is seen only at the next file. The stopped directory returns, while
		/// enclosing calls still go on to their remaining subdirectories.
		/// </summary>
		private void ScanDirectory(string directory)
		{
			string[] files = Directory.GetFiles(directory);
			Array.Sort(files);
			foreach (string file in files)
			{
				if (ScanStopped)
					return;
				// Counts every file looked at, whether it matches or not.
				StatTotalFiles++;
				if (OnScan != null)
					OnScan(file);
				string name = Path.GetFileName(file);
				if (Matches(m_includes, name) && !Matches(m_excludes, name))
					ProcessFile(file);
			}

			string[] directories = Directory.GetDirectories(directory);
			Array.Sort(directories);
			foreach (string subdirectory in directories)
				ScanDirectory(subdirectory);
		}

		/// <summary>
		/// Each entry holds patterns separated by ';', with * and ? as wildcards
		/// </summary>
		private static List<Regex> ParsePatterns(List<string> entries)
		{
			List<Regex> patterns = new List<Regex>();
			foreach (string entry in entries)
			{
				foreach (string part in entry.Split(';'))
				{
					string pattern = part.Trim();
					// For example, "*.txt; a?.log" gives ^.*\.txt$ and ^a.\.log$, both
					// case-insensitive. Empty parts from a doubled or trailing ';' are dropped.
					if (pattern.Length > 0)
						patterns.Add(new Regex("^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase));
				}
			}
			return patterns;
		}

		/// <summary>
		/// An empty list matches nothing, so with no includes no file is processed.
		/// </summary>
		private static bool Matches(List<Regex> patterns, string name)
		{
			foreach (Regex pattern in patterns)
			{
				if (pattern.IsMatch(name))
					return true;
			}
			return false;
		}
	}

	#endregion

	#region FPEDelete

	/// <summary>
	/// Deletes the matching files, or sends them to the recycle bin
	/// </summary>
	public class FPEDelete : FPEngine
	{
		public bool OptConfirm;
		public bool OptRecycle;
		public int StatTotalRecycled;
		public int StatTotalDeleted;

		public event Confirm OnConfirm;
		public event Done OnDone;

		protected override void ProcessFile(string name)
		{
			// With OptConfirm set and no OnConfirm handler, confirmed stays false and the file is
			// kept.
			bool confirmed = !OptConfirm;
			if (OptConfirm && OnConfirm != null)
				OnConfirm(name, ref confirmed);
			if (!confirmed)
				return;

			// The counters and OnDone are reached only when the delete call returns. An exception
			// from it ends the scan and passes to the caller.
			if (OptRecycle)
			{
				FileSystem.DeleteFile(name, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
				StatTotalRecycled++;
			}
			else
			{
				File.Delete(name);
				StatTotalDeleted++;
			}
			if (OnDone != null)
				OnDone(name);
		}
	}

	#endregion
}
