/*
 * Holds the main delete-files window and its results dialog. Options for confirmation, recycle
 * bin, base directory and include and exclude patterns are loaded from and saved to the config
 * store. Scan copies them into a new FPEDelete engine, hooks confirmation and completion handlers,
 * runs the processing, then reports the engine's totals in a StatsForm. Confirm turns the user's
 * answer into the engine's ref flag and can also switch off further prompts or stop the scan.
 */
using System.Windows.Forms;
using LR.App;
using LR.Windows.Forms;
using Shell.NET.Core.Engines;
using LR.Shared;
using System.Drawing;

namespace Shell.NET.DeleteFilesW
{
	#region AppForm
	/// <summary>
	/// The app's main form
	/// </summary>
	public class AppForm : Shell.NET.Core.Forms.ScannerAppBaseForm
	{
		protected DirectoryTextBox m_baseDirectory;
		protected FilePatternTextBox m_txtInclude;
		protected FilePatternTextBox m_txtExclude;
		private CheckBox m_optRecycle;
		private CheckBox m_optConfirm;
		private Label m_lblExcludePatterns;
		private Label m_lblBaseDirectory;
		private Label m_lblIncludePatterns;

		public AppForm()
			: this(null, null)
		{
		}

		public AppForm(AppConfig config, CmdLineApp app)
			: base(config, app)
		{
			InitializeComponent();

			//helps instance_naming
			base.Name = "Shell.NET.DeleteFilesW.AppForm";
		}

		/// <summary>
		/// The base settings are loaded first, then this form's controls are filled from the
		/// config.
		/// </summary>
		protected override void LoadConfig()
		{
			base.LoadConfig();

			m_optConfirm.Checked = m_config.Get("Confirm", true);
			m_optRecycle.Checked = m_config.Get("Recycle", true);
			m_baseDirectory.Text = m_config.Get("BaseDirectory");
			m_txtInclude.Text = m_config.Get("IncludedFiles");
			m_txtExclude.Text = m_config.Get("ExcludedFiles");

		}

		/// <summary>
		/// The form's values are written before the base save runs, the reverse of LoadConfig's
		/// order.
		/// </summary>
		protected override void SaveConfig()
		{
			m_config.Set("Confirm", m_optConfirm.Checked);
			m_config.Set("Recycle", m_optRecycle.Checked);
			m_config.Set("BaseDirectory", m_baseDirectory.Text);
			m_config.Set("IncludedFiles", m_txtInclude.Text);
			m_config.Set("ExcludedFiles", m_txtExclude.Text);

			base.SaveConfig();
		}

		protected override void Scan()
		{
			//create the engine to delete the files
			FPEDelete engine = new FPEDelete();
			// The engine is stored before processing starts because Confirm reaches it only
			// through m_engine, casting it back to FPEDelete.
			m_engine = engine;
			engine.OptConfirm = m_optConfirm.Checked;
			engine.OptRecycle = m_optRecycle.Checked;

			//setup the engine with the common processing
			SetupEngine();

			//setup the additional event handlers
			engine.OnConfirm += new FPEngine.Confirm(Confirm);
			engine.OnDone += new FPEngine.Done(Done);

			//setup the result list
			m_listResults.ShowFilename = true;
			m_listResults.BaseDirectory = m_baseDirectory.Text;
			// The results list is emptied so it shows only this run.
			m_listResults.Clear();

			//setup the scanning engine parameters
			engine.BaseDirectory = m_baseDirectory.Text;
			// The whole text of each box goes in as a single entry.
			engine.Excludes.Add(m_txtExclude.Text);
			engine.Includes.Add(m_txtInclude.Text);

			//run the whole thing		
			engine.DoFileProcessing();

			// This runs only after DoFileProcessing returns. ReportStats blocks in ShowDialog, so
			// the dialog can be disposed as soon as it comes back.
			StatsForm stats = new StatsForm();
			stats.ReportStats(engine);
			stats.Dispose();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AppForm));
			this.m_txtExclude = new FilePatternTextBox();
			this.m_lblExcludePatterns = new Label();
			this.m_baseDirectory = new DirectoryTextBox();
			this.m_txtInclude = new FilePatternTextBox();
			this.m_lblBaseDirectory = new Label();
			this.m_lblIncludePatterns = new Label();
			this.m_optConfirm = new CheckBox();
			this.m_optRecycle = new CheckBox();
			this.m_tabHeader.SuspendLayout();
			this.m_tabMain.SuspendLayout();
			this.m_tabOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_listResults
			// 
			this.m_listResults.Location = new Point(0, 203);
			this.m_listResults.Name = "m_listResults";
			this.m_listResults.Size = new Size(758, 283);
			this.m_listResults.TabIndex = 9;
			// 
			// m_tabHeader
			// 
			this.m_tabHeader.Name = "m_tabHeader";
			this.m_tabHeader.Size = new Size(758, 203);
			// 
			// m_tabMain
			// 
			this.m_tabMain.Controls.Add(this.m_txtExclude);
			this.m_tabMain.Controls.Add(this.m_txtInclude);
			this.m_tabMain.Controls.Add(this.m_lblExcludePatterns);
			this.m_tabMain.Controls.Add(this.m_baseDirectory);
			this.m_tabMain.Controls.Add(this.m_lblBaseDirectory);
			this.m_tabMain.Controls.Add(this.m_lblIncludePatterns);
			this.m_tabMain.Name = "m_tabMain";
			this.m_tabMain.Size = new Size(750, 171);
			this.m_tabMain.TabIndex = 6;
			this.m_tabMain.Text = "Files";
			this.m_tabMain.Controls.SetChildIndex(this.m_lblIncludePatterns, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_lblBaseDirectory, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_baseDirectory, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_lblExcludePatterns, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_txtInclude, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_txtExclude, 0);
			// 
			// m_tabOptions
			// 
			this.m_tabOptions.Controls.Add(this.m_optRecycle);
			this.m_tabOptions.Controls.Add(this.m_optConfirm);
			this.m_tabOptions.Name = "m_tabOptions";
			this.m_tabOptions.Size = new Size(750, 171);
			this.m_tabOptions.Controls.SetChildIndex(this.m_optConfirm, 0);
			this.m_tabOptions.Controls.SetChildIndex(this.m_optRecycle, 0);
			// 
			// m_lblCurrentFile
			// 
			this.m_lblCurrentFile.Location = new Point(29, 0);
			this.m_lblCurrentFile.Name = "m_lblCurrentFile";
			this.m_lblCurrentFile.Size = new Size(729, 28);
			this.m_lblCurrentFile.TabIndex = 17;
			// 
			// m_txtExclude
			// 
			this.m_txtExclude.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.m_txtExclude.BackColor = SystemColors.Window;
			this.m_txtExclude.ForeColor = SystemColors.WindowText;
			this.m_txtExclude.Location = new Point(154, 50);
			this.m_txtExclude.Name = "m_txtExclude";
			this.m_txtExclude.SaveFileMode = false;
			this.m_txtExclude.Size = new Size(590, 23);
			this.m_txtExclude.TabIndex = 2;
			this.m_txtExclude.Tooltip = "LR.Windows.Forms.FilePatternTextBox.Tooltip";
			// 
			// m_lblExcludePatterns
			// 
			this.m_lblExcludePatterns.BackColor = Color.Transparent;
			this.m_lblExcludePatterns.Location = new Point(10, 50);
			this.m_lblExcludePatterns.Name = "m_lblExcludePatterns";
			this.m_lblExcludePatterns.Size = new Size(144, 25);
			this.m_lblExcludePatterns.TabIndex = 15;
			this.m_lblExcludePatterns.Text = "Exclude patterns:";
			this.m_lblExcludePatterns.TextAlign = ContentAlignment.MiddleLeft;
			this.m_lblExcludePatterns.UseMnemonic = false;
			// 
			// m_baseDirectory
			// 
			this.m_baseDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.m_baseDirectory.BackColor = SystemColors.Window;
			this.m_baseDirectory.ForeColor = SystemColors.WindowText;
			this.m_baseDirectory.Location = new Point(154, 92);
			this.m_baseDirectory.Name = "m_baseDirectory";
			this.m_baseDirectory.SaveFileMode = false;
			this.m_baseDirectory.Size = new Size(590, 23);
			this.m_baseDirectory.TabIndex = 3;
			this.m_baseDirectory.Tooltip = "LR.Windows.Forms.DirectoryTextBox.Tooltip";
			// 
			// m_txtInclude
			// 
			this.m_txtInclude.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.m_txtInclude.BackColor = SystemColors.Window;
			this.m_txtInclude.ForeColor = SystemColors.WindowText;
			this.m_txtInclude.Location = new Point(154, 9);
			this.m_txtInclude.Name = "m_txtInclude";
			this.m_txtInclude.SaveFileMode = false;
			this.m_txtInclude.Size = new Size(590, 23);
			this.m_txtInclude.TabIndex = 1;
			this.m_txtInclude.Tooltip = "LR.Windows.Forms.FilePatternTextBox.Tooltip";
			// 
			// m_lblBaseDirectory
			// 
			this.m_lblBaseDirectory.BackColor = Color.Transparent;
			this.m_lblBaseDirectory.Location = new Point(10, 92);
			this.m_lblBaseDirectory.Name = "m_lblBaseDirectory";
			this.m_lblBaseDirectory.Size = new Size(144, 26);
			this.m_lblBaseDirectory.TabIndex = 11;
			this.m_lblBaseDirectory.Text = "Base directory:";
			this.m_lblBaseDirectory.TextAlign = ContentAlignment.MiddleLeft;
			this.m_lblBaseDirectory.UseMnemonic = false;
			// 
			// m_lblIncludePatterns
			// 
			this.m_lblIncludePatterns.BackColor = Color.Transparent;
			this.m_lblIncludePatterns.Location = new Point(10, 9);
			this.m_lblIncludePatterns.Name = "m_lblIncludePatterns";
			this.m_lblIncludePatterns.Size = new Size(144, 26);
			this.m_lblIncludePatterns.TabIndex = 10;
			this.m_lblIncludePatterns.Text = "Include patterns:";
			this.m_lblIncludePatterns.TextAlign = ContentAlignment.MiddleLeft;
			this.m_lblIncludePatterns.UseMnemonic = false;
			// 
			// m_optConfirm
			// 
			this.m_optConfirm.Checked = true;
			this.m_optConfirm.CheckState = CheckState.Checked;
			this.m_optConfirm.Location = new Point(10, 9);
			this.m_optConfirm.Name = "m_optConfirm";
			this.m_optConfirm.Size = new Size(643, 37);
			this.m_optConfirm.TabIndex = 29;
			this.m_optConfirm.Text = "Ask confirmation for each file";
			// 
			// m_optRecycle
			// 
			this.m_optRecycle.Checked = true;
			this.m_optRecycle.CheckState = CheckState.Checked;
			this.m_optRecycle.Location = new Point(10, 46);
			this.m_optRecycle.Name = "m_optRecycle";
			this.m_optRecycle.Size = new Size(643, 37);
			this.m_optRecycle.TabIndex = 30;
			this.m_optRecycle.Text = "Use recycle bin";
			// 
			// AppForm
			// 
			this.AutoScaleBaseSize = new Size(6, 15);
			this.ClientSize = new Size(758, 514);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "AppForm";
			this.Text = "Shell.NET - Delete files";
			this.m_tabHeader.ResumeLayout(false);
			this.m_tabMain.ResumeLayout(false);
			this.m_tabOptions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Called through OnDone with a name. It adds a file group headed by the localized
		/// "msgFiles" text.
		/// </summary>
		private void Done(string name)
		{
			m_listResults.AddLineFileGroup(Localizer.GetString("msgFiles"), name);
		}

		private void Confirm(string name, ref bool confirmed)
		{
			#region confirm
			DialogResult res = MsgBox.GetFileOpConfirmation(name, "0_msgConfirmFileDelete");
			switch (res)
			{
				case DialogResult.Yes:
					confirmed = true;
					break;

				case DialogResult.No:
					confirmed = false;
					break;

				// Accepts this file and clears OptConfirm, so the remaining files are processed
				// without asking.
				case DialogResult.OK:
					confirmed = true;

					//stop asking the question for next files found
					((FPEDelete)m_engine).OptConfirm = false;
					break;

				// Refuses this file and sets ScanStopped to halt the scan.
				case DialogResult.Abort:
					confirmed = false;
					m_engine.ScanStopped = true;
					break;

				// Any other answer counts as a refusal.
				default:
					confirmed = false;
					break;
			}
			#endregion
		}
	}
	#endregion

	#region StatsForm
	/// <summary>
	/// Stats form!
	/// </summary>
	public class StatsForm : Shell.NET.Core.Forms.StatsBaseForm
	{
		private Label m_txtRecycled;
		private Label m_lblRecycled;
		private Label m_lblDeleted;
		private Label m_txtDeleted;

		public StatsForm()
		{
			InitializeComponent();

			base.Name = "Shell.NET.DeleteFilesW.StatsForm";
		}

		/// <summary>
		/// Fills the three counters from the engine's totals, then shows the dialog modally.
		/// </summary>
		public void ReportStats(FPEDelete engine)
		{
			m_txtFilesCount.Text = engine.StatTotalFiles.ToString();
			m_txtRecycled.Text = engine.StatTotalRecycled.ToString();
			m_txtDeleted.Text = engine.StatTotalDeleted.ToString();

			ShowDialog();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatsForm));
			this.m_lblRecycled = new Label();
			this.m_lblDeleted = new Label();
			this.m_txtRecycled = new Label();
			this.m_txtDeleted = new Label();
			this.SuspendLayout();
			// 
			// m_lblFilesCount
			// 
			this.m_lblFilesCount.Location = new Point(127, 10);
			this.m_lblFilesCount.Size = new Size(231, 33);
			this.m_lblFilesCount.Text = "Total file scanned:";
			// 
			// m_txtFilesCount
			// 
			this.m_txtFilesCount.Location = new Point(358, 10);
			this.m_txtFilesCount.Size = new Size(68, 33);
			this.m_txtFilesCount.TabIndex = 2;
			// 
			// m_lblRecycled
			// 
			this.m_lblRecycled.BackColor = Color.Transparent;
			this.m_lblRecycled.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.m_lblRecycled.Location = new Point(131, 46);
			this.m_lblRecycled.Name = "m_lblRecycled";
			this.m_lblRecycled.Size = new Size(227, 28);
			this.m_lblRecycled.TabIndex = 2;
			this.m_lblRecycled.Text = "Number of files recycled:";
			this.m_lblRecycled.TextAlign = ContentAlignment.MiddleRight;
			this.m_lblRecycled.UseMnemonic = false;
			// 
			// m_lblDeleted
			// 
			this.m_lblDeleted.BackColor = Color.Transparent;
			this.m_lblDeleted.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.m_lblDeleted.Location = new Point(131, 78);
			this.m_lblDeleted.Name = "m_lblDeleted";
			this.m_lblDeleted.Size = new Size(227, 28);
			this.m_lblDeleted.TabIndex = 3;
			this.m_lblDeleted.Text = "Number of files deleted:";
			this.m_lblDeleted.TextAlign = ContentAlignment.MiddleRight;
			this.m_lblDeleted.UseMnemonic = false;
			// 
			// m_txtRecycled
			// 
			this.m_txtRecycled.BackColor = Color.Transparent;
			this.m_txtRecycled.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.m_txtRecycled.ForeColor = Color.ForestGreen;
			this.m_txtRecycled.Location = new Point(358, 46);
			this.m_txtRecycled.Name = "m_txtRecycled";
			this.m_txtRecycled.Size = new Size(57, 28);
			this.m_txtRecycled.TabIndex = 5;
			this.m_txtRecycled.Text = "123";
			this.m_txtRecycled.TextAlign = ContentAlignment.MiddleLeft;
			this.m_txtRecycled.UseMnemonic = false;
			// 
			// m_txtDeleted
			// 
			this.m_txtDeleted.BackColor = Color.Transparent;
			this.m_txtDeleted.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.m_txtDeleted.ForeColor = Color.Firebrick;
			this.m_txtDeleted.Location = new Point(358, 78);
			this.m_txtDeleted.Name = "m_txtDeleted";
			this.m_txtDeleted.Size = new Size(57, 28);
			this.m_txtDeleted.TabIndex = 6;
			this.m_txtDeleted.Text = "123";
			this.m_txtDeleted.TextAlign = ContentAlignment.MiddleLeft;
			this.m_txtDeleted.UseMnemonic = false;
			// 
			// StatsForm
			// 
			this.AutoScaleBaseSize = new Size(6, 15);
			this.ClientSize = new Size(508, 186);
			this.Controls.Add(this.m_lblRecycled);
			this.Controls.Add(this.m_lblDeleted);
			this.Controls.Add(this.m_txtRecycled);
			this.Controls.Add(this.m_txtDeleted);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Name = "StatsForm";
			this.Text = "Shell.NET - Delete files";
			this.Controls.SetChildIndex(this.m_txtDeleted, 0);
			this.Controls.SetChildIndex(this.m_txtRecycled, 0);
			this.Controls.SetChildIndex(this.m_lblDeleted, 0);
			this.Controls.SetChildIndex(this.m_lblRecycled, 0);
			this.Controls.SetChildIndex(this.m_lblFilesCount, 0);
			this.Controls.SetChildIndex(this.m_txtFilesCount, 0);
			this.ResumeLayout(false);
		}
		#endregion
	}

	#endregion
}
