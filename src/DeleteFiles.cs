/*
 * The entry point creates the App, sets the message box title to its app name and passes the
 * arguments to Enter. The overridden Main runs AppForm with the shared config until the window
 * closes, then returns 0.
 */
using System;
using System.Windows.Forms;
using LR.App;
using LR.Shared;

namespace Shell.NET.DeleteFilesW
{
	#region namespace doc
	
	/// <exclude/>
	class NamespaceDoc
	{
	}

	#endregion

	#region App

	/// <summary>
	/// Main command-line application wrapper class
	/// </summary>
	public class App : CmdLineApp
	{
		#region fields
		#endregion

		#region entry point

		/// <summary>
		/// Windows Forms needs a single-threaded apartment for its UI and dialogs.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			CmdLineApp app = new App();

			LR.Windows.Forms.MsgBox.MSGBOX_TITLE = app.APP_NAME;

			app.Enter(args);
		}

		#endregion

		#region constructors
		protected App()
			: base(false)
		{
		}

		#endregion

		protected override int Main()
		{
			Application.Run(new AppForm(m_config, this));

			return 0;
		}

	}


	#endregion
}
