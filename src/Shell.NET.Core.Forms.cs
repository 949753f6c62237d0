/*
 * Main and statistics dialogs shared by scanner apps. The main form loads its AppConfig when shown
 * and saves it when closed, through virtual hooks a subclass can extend. The Go button calls the
 * subclass's Scan and shows any exception in an error box instead of letting it escape.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LR.App;
using LR.Windows.Forms;
using Shell.NET.Core.Engines;

namespace Shell.NET.Core.Forms
{
	#region ScannerAppBaseForm

	/// <summary>
	/// Main form of a scanner app: a tab header, the results list, a start button and the
	/// current file, with settings loaded on load and saved on close
	/// </summary>
	public abstract class ScannerAppBaseForm : Form
	{
		protected TabControl m_tabHeader;
		protected TabPage m_tabMain;
		protected TabPage m_tabOptions;
		protected ResultsList m_listResults;
		protected Label m_lblCurrentFile;
		protected AppConfig m_config;
		protected FPEngine m_engine;
		private Panel m_panelBottom;
		private Button m_btnStart;

		public ScannerAppBaseForm(AppConfig config, CmdLineApp app)
		{
			m_config = config;
			InitializeComponent();
		}

		protected virtual void LoadConfig()
		{
			m_config.Load();
		}

		protected virtual void SaveConfig()
		{
			m_config.Save();
		}

		protected abstract void Scan();

		/// <summary>
		/// Wires the processing common to every engine: the current file is shown
		/// </summary>
		protected void SetupEngine()
		{
			// m_engine must be assigned before this call. Each scanned file then shows in the
			// bottom label.
			m_engine.OnScan += new FPEngine.Done(ShowCurrentFile);
		}

		private void ShowCurrentFile(string name)
		{
			m_lblCurrentFile.Text = name;
			// Update repaints the label at once instead of waiting for the message loop.
			m_lblCurrentFile.Update();
		}

		private void StartClick(object sender, EventArgs e)
		{
			try
			{
				Scan();
			}
			catch (Exception ex)
			{
				MsgBox.ShowError(ex.Message);
			}
		}

		private void LoadSettings(object sender, EventArgs e)
		{
			LoadConfig();
		}

		private void SaveSettings(object sender, FormClosedEventArgs e)
		{
			SaveConfig();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The Fill results list is added first, so the docked tab header and bottom panel, added
		/// after it, take their edges before the list fills what is left.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_tabHeader = new TabControl();
			this.m_tabMain = new TabPage();
			this.m_tabOptions = new TabPage();
			this.m_listResults = new ResultsList();
			this.m_panelBottom = new Panel();
			this.m_btnStart = new Button();
			this.m_lblCurrentFile = new Label();
			this.m_tabHeader.SuspendLayout();
			this.m_panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tabHeader
			// 
			this.m_tabHeader.Controls.Add(this.m_tabMain);
			this.m_tabHeader.Controls.Add(this.m_tabOptions);
			this.m_tabHeader.Dock = DockStyle.Top;
			// 
			// m_tabOptions
			// 
			this.m_tabOptions.Text = "Options";
			// 
			// m_listResults
			// 
			this.m_listResults.Dock = DockStyle.Fill;
			// 
			// m_panelBottom
			// 
			this.m_panelBottom.Controls.Add(this.m_lblCurrentFile);
			this.m_panelBottom.Controls.Add(this.m_btnStart);
			this.m_panelBottom.Dock = DockStyle.Bottom;
			this.m_panelBottom.Size = new Size(758, 28);
			// 
			// m_btnStart
			// 
			this.m_btnStart.Dock = DockStyle.Left;
			this.m_btnStart.Name = "m_btnStart";
			this.m_btnStart.Size = new Size(29, 28);
			this.m_btnStart.Text = "Go";
			this.m_btnStart.Click += new EventHandler(StartClick);
			// 
			// m_lblCurrentFile
			// 
			this.m_lblCurrentFile.Dock = DockStyle.Fill;
			this.m_lblCurrentFile.TextAlign = ContentAlignment.MiddleLeft;
			this.m_lblCurrentFile.UseMnemonic = false;
			// 
			// ScannerAppBaseForm
			// 
			this.Controls.Add(this.m_listResults);
			this.Controls.Add(this.m_tabHeader);
			this.Controls.Add(this.m_panelBottom);
			this.Load += new EventHandler(LoadSettings);
			this.FormClosed += new FormClosedEventHandler(SaveSettings);
			this.m_tabHeader.ResumeLayout(false);
			this.m_panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}

	#endregion

	#region StatsBaseForm

	/// <summary>
	/// Statistics dialog: the files scanned, and an OK button that closes it
	/// </summary>
	public class StatsBaseForm : Form
	{
		protected Label m_lblFilesCount;
		protected Label m_txtFilesCount;
		private Button m_btnOK;

		public StatsBaseForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblFilesCount = new Label();
			this.m_txtFilesCount = new Label();
			this.m_btnOK = new Button();
			this.SuspendLayout();
			// 
			// m_lblFilesCount
			// 
			this.m_lblFilesCount.TextAlign = ContentAlignment.MiddleRight;
			// 
			// m_txtFilesCount
			// 
			this.m_txtFilesCount.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
			this.m_txtFilesCount.Name = "m_txtFilesCount";
			this.m_txtFilesCount.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// m_btnOK
			// 
			this.m_btnOK.DialogResult = DialogResult.OK;
			this.m_btnOK.Location = new Point(216, 140);
			this.m_btnOK.Text = "OK";
			// 
			// StatsBaseForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.Controls.Add(this.m_lblFilesCount);
			this.Controls.Add(this.m_txtFilesCount);
			this.Controls.Add(this.m_btnOK);
			this.Font = new Font("Microsoft Sans Serif", 9.75F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}

	#endregion
}
