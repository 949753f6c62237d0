using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LR.Shared;

namespace LR.Windows.Forms
{
	#region MsgBox

	/// <summary>
	/// The program's message boxes, all titled MSGBOX_TITLE
	/// </summary>
	public class MsgBox
	{
		public static string MSGBOX_TITLE = "";

		public static void ShowError(string text)
		{
			MessageBox.Show(text, MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Asks about one file: Yes, No, OK for yes to all, Abort to stop, Cancel when closed
		/// </summary>
		public static DialogResult GetFileOpConfirmation(string name, string key)
		{
			using (ConfirmForm form = new ConfirmForm())
			{
				form.Text = MSGBOX_TITLE;
				form.m_lblMessage.Text = string.Format(Localizer.GetString(key), name);
				return form.ShowDialog();
			}
		}
	}

	/// <summary>
	/// The dialog of MsgBox.GetFileOpConfirmation
	/// </summary>
	public class ConfirmForm : Form
	{
		internal Label m_lblMessage;

		public ConfirmForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.m_lblMessage = new Label();
			this.SuspendLayout();
			// 
			// m_lblMessage
			// 
			this.m_lblMessage.Location = new Point(12, 9);
			this.m_lblMessage.Size = new Size(396, 50);
			this.m_lblMessage.UseMnemonic = false;
			// 
			// ConfirmForm
			// 
			this.ClientSize = new Size(420, 100);
			this.Controls.Add(this.m_lblMessage);
			AddButton("Yes", DialogResult.Yes, 12);
			AddButton("No", DialogResult.No, 114);
			AddButton("Yes to all", DialogResult.OK, 216);
			AddButton("Stop", DialogResult.Abort, 318);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		private void AddButton(string text, DialogResult result, int left)
		{
			Button button = new Button();
			button.DialogResult = result;
			button.Location = new Point(left, 65);
			button.Size = new Size(90, 23);
			button.Text = text;
			this.Controls.Add(button);
		}
	}

	#endregion

	#region text boxes

	/// <summary>
	/// A text box for paths, whose tooltip is the text of a string resource key
	/// </summary>
	public class PathTextBox : TextBox
	{
		private ToolTip m_toolTip = new ToolTip();

		public bool SaveFileMode;

		public string Tooltip
		{
			get { return m_toolTip.GetToolTip(this); }
			set { m_toolTip.SetToolTip(this, Localizer.GetString(value)); }
		}
	}

	/// <summary>
	/// A text box for a directory
	/// </summary>
	public class DirectoryTextBox : PathTextBox
	{
	}

	/// <summary>
	/// A text box for file name patterns
	/// </summary>
	public class FilePatternTextBox : PathTextBox
	{
	}

	#endregion

	#region ResultsList

	/// <summary>
	/// The results of a run: each group's heading, then the files added to it
	/// </summary>
	public class ResultsList : ListBox
	{
		public bool ShowFilename;
		public string BaseDirectory;
		private string m_group;

		public void Clear()
		{
			Items.Clear();
			m_group = null;
		}

		/// <summary>
		/// Adds a file, shown by its path relative to BaseDirectory when ShowFilename is set
		/// </summary>
		public void AddLineFileGroup(string group, string name)
		{
			if (group != m_group)
			{
				Items.Add(group);
				m_group = group;
			}
			if (ShowFilename)
				Items.Add(name.Substring(Path.GetFullPath(BaseDirectory).Length).TrimStart(Path.DirectorySeparatorChar));
		}
	}

	#endregion
}
