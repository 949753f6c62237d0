/*
 * Drives the deletion window end to end inside a fresh temp tree. Make seeds empty files, and Run
 * fills the form and presses start while a 50 ms timer answers whichever dialog is on top. Answer
 * records each dialog in order, so Run returns a string that the tests compare, and Left lists the
 * files that survive. Start runs the real entry point by reflection. A one-shot timer inspects and
 * closes its window. Tests run serially because they share Application.OpenForms, environment
 * variables and the exit code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using LR.App;
using LR.Windows.Forms;
using Shell.NET.DeleteFilesW;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program through its window; a timer answers each dialog
/// </summary>
public class AppFormTests : IDisposable
{
	/// <summary>
	/// The random name gives each test instance its own tree, and Dispose removes it recursively.
	/// </summary>
	private string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	private string m_files;
	private Queue<DialogResult> m_answers = new Queue<DialogResult>();
	private List<string> m_dialogs = new List<string>();

	public AppFormTests()
	{
		m_files = Path.Combine(m_dir, "files");
		Directory.CreateDirectory(m_files);
	}

	public void Dispose()
	{
		Directory.Delete(m_dir, true);
	}

	private void Make(params string[] names)
	{
		foreach (string name in names)
		{
			string path = Path.Combine(m_files, name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, "");
		}
	}

	private string Left()
	{
		List<string> names = new List<string>();
		// Each path is made relative by cutting m_files plus one separator. Ordinal sorting keeps
		// the joined result stable, for example "b.logs keep.dat sub/deep/d.log sub/skip.txt".
		foreach (string path in Directory.GetFiles(m_files, "*", SearchOption.AllDirectories))
			names.Add(path.Substring(m_files.Length + 1));
		names.Sort(StringComparer.Ordinal);
		return string.Join(" ", names);
	}

	private static Control Find(Control form, string name)
	{
		// Find searches nested controls, and the [0] index throws if no control has the name.
		return form.Controls.Find(name, true)[0];
	}

	private void Answer(object sender, EventArgs e)
	{
		Form top = null;
		// The loop keeps the last open form, which is taken as the dialog now on top.
		foreach (Form form in Application.OpenForms)
			top = form;
		if (top is StatsForm)
		{
			// The stats dialog is recorded as files count, recycled and deleted, such as "7 0 3".
			m_dialogs.Add(Find(top, "m_txtFilesCount").Text + " " + Find(top, "m_txtRecycled").Text + " " + Find(top, "m_txtDeleted").Text);
			top.AcceptButton.PerformClick();
		}
		else if (top is ConfirmForm)
		{
			m_dialogs.Add("confirm");
			// Once the queued answers run out, every further confirmation gets Cancel.
			DialogResult answer = m_answers.Count > 0 ? m_answers.Dequeue() : DialogResult.Cancel;
			foreach (Control control in top.Controls)
			{
				if (control is Button && ((Button)control).DialogResult == answer)
					((Button)control).PerformClick();
			}
			// A Cancel answer also closes the form directly, so the modal dialog ends whether or
			// not a button matched.
			if (answer == DialogResult.Cancel)
				top.Close();
		}
		else if (top.GetType().Name == "MessageBoxForm")
		{
			m_dialogs.Add("error");
			top.Close();
		}
	}

	/// <summary>
	/// Fills the window's boxes and options, presses start and answers the dialogs
	/// </summary>
	private string Run(AppForm form, string include, string exclude, string directory, bool confirm, bool recycle)
	{
		Find(form, "m_txtInclude").Text = include;
		Find(form, "m_txtExclude").Text = exclude;
		Find(form, "m_baseDirectory").Text = directory;
		((CheckBox)Find(form, "m_optConfirm")).Checked = confirm;
		((CheckBox)Find(form, "m_optRecycle")).Checked = recycle;
		m_dialogs.Clear();
		// PerformClick runs the start handler synchronously, and the timer fires inside the modal
		// dialogs it opens. Disposing the timer afterwards stops the answers.
		using (Timer timer = new Timer())
		{
			timer.Interval = 50;
			timer.Tick += new EventHandler(Answer);
			timer.Start();
			((Button)Find(form, "m_btnStart")).PerformClick();
		}
		return string.Join(", ", m_dialogs);
	}

	private AppForm Open()
	{
		// Each window keeps its config in m_dir/cfg.
		AppForm form = new AppForm(new AppConfig(Path.Combine(m_dir, "cfg")), null);
		form.Show();
		return form;
	}

	/// <summary>
	/// Starts the program through its entry point; the window is looked at, then closed
	/// </summary>
	private string Start(Converter<AppForm, string> look)
	{
		string seen = null;
		// The timer stops on its first tick, so the window is inspected and closed once. That tick
		// runs inside Main, so seen is filled before Invoke returns.
		Timer timer = new Timer();
		timer.Tick += delegate
		{
			timer.Stop();
			AppForm form = (AppForm)Application.OpenForms[0];
			TabControl tabs = (TabControl)Find(form, "m_tabHeader");
			seen = form.Text + "|" + form.Icon.Width + "|" + tabs.TabPages[0].Text + "|" + tabs.TabPages[1].Text + "|" + look(form);
			form.Close();
		};
		timer.Start();
		typeof(App).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
		return seen + "|" + Environment.ExitCode;
	}

	private static string Settings(AppForm form)
	{
		return ((CheckBox)Find(form, "m_optConfirm")).Checked + "|" + ((CheckBox)Find(form, "m_optRecycle")).Checked + "|" + Find(form, "m_txtInclude").Text + "|" + Find(form, "m_txtExclude").Text + "|" + Find(form, "m_baseDirectory").Text;
	}

	private static string ChangeSettings(AppForm form)
	{
		string seen = Settings(form);
		Find(form, "m_txtInclude").Text = "*.a;*.b";
		Find(form, "m_txtExclude").Text = "x=y";
		Find(form, "m_baseDirectory").Text = "/data";
		((CheckBox)Find(form, "m_optConfirm")).Checked = false;
		return seen;
	}

	[Fact]
	public void StartShowsTheWindowAndKeepsSettingsBetweenRuns()
	{
		// Pointing XDG_CONFIG_HOME at m_dir puts DeleteFilesW.cfg there. The second start must
		// then show the values the first run changed, and exit with code 0.
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_dir);
		Assert.Equal("Shell.NET - Delete files|32|Files|Options|True|True||||0", Start(new Converter<AppForm, string>(ChangeSettings)));
		Assert.True(File.Exists(Path.Combine(m_dir, "DeleteFilesW.cfg")));
		Assert.Equal("Shell.NET - Delete files|32|Files|Options|False|True|*.a;*.b|x=y|/data|0", Start(new Converter<AppForm, string>(Settings)));
	}

	[Fact]
	public void DeleteRunRemovesMatchingFilesListsThemAndShowsStats()
	{
		Make("a.txt", "b.log", "keep.dat", "sub/c.TXT", "sub/skip.txt", "b.logs", "sub/deep/d.log");
		AppForm form = Open();
		// "*.txt" matches a.txt and sub/c.TXT, and "b.lo?" matches b.log but not b.logs. The blank
		// pattern between the semicolons matches nothing, and "skip*" excludes sub/skip.txt, so 7
		// files are found and 3 deleted.
		Assert.Equal("7 0 3", Run(form, "*.txt; ;b.lo?", "skip*", m_files, false, false));
		Assert.Equal("b.logs keep.dat sub/deep/d.log sub/skip.txt", Left());
		ListBox list = (ListBox)Find(form, "m_listResults");
		object[] lines = new object[list.Items.Count];
		list.Items.CopyTo(lines, 0);
		Assert.Equal(new object[] { "Files", "a.txt", "b.log", "sub/c.TXT" }, lines);
		Assert.Equal(Path.Combine(m_files, "sub/deep/d.log"), Find(form, "m_lblCurrentFile").Text);
		form.Close();
	}

	[Fact]
	public void RecycleOptionCountsFilesAsRecycled()
	{
		Make("a.txt");
		AppForm form = Open();
		Assert.Equal("1 1 0", Run(form, "*.txt", "", m_files, false, true));
		Assert.Equal("", Left());
		form.Close();
	}

	[Fact]
	public void ConfirmationAnswersDecideEachFile()
	{
		Make("1", "2", "3", "4", "5");
		AppForm form = Open();
		// Yes deletes 1, Cancel and No keep 2 and 3, and after OK file 5 is deleted without a
		// fifth confirmation.
		m_answers = new Queue<DialogResult>(new DialogResult[] { DialogResult.Yes, DialogResult.Cancel, DialogResult.No, DialogResult.OK });
		Assert.Equal("confirm, confirm, confirm, confirm, 5 0 3", Run(form, "*", "", m_files, true, false));
		Assert.Equal("2 3", Left());
		m_answers.Enqueue(DialogResult.Abort);
		// Abort stops the run at its first file, so nothing is deleted.
		Assert.Equal("confirm, 1 0 0", Run(form, "*", "", m_files, true, false));
		Assert.Equal("2 3", Left());
		form.Close();
	}

	[Fact]
	public void MistakesDeleteNothingAndLeaveTheWindowUsable()
	{
		Make("a.txt");
		AppForm form = Open();
		// An empty include pattern deletes nothing. An empty or missing directory shows an error,
		// and the final run proves the window still works.
		Assert.Equal("1 0 0", Run(form, "", "", m_files, false, false));
		Assert.Equal("error", Run(form, "*", "", "", false, false));
		Assert.Equal("error", Run(form, "*", "", Path.Combine(m_dir, "missing"), false, false));
		Assert.Equal("a.txt", Left());
		Assert.Equal("1 0 1", Run(form, "*", "", m_files, false, false));
		form.Close();
	}
}
