using System;
using Extensibility;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.CommandBars;
using System.Windows.Forms;

namespace DorlaNix
{
	/// <summary>
	///   The object for implementing an Add-in.
	/// </summary>
	/// <seealso class='IDTExtensibility2' />
	public partial class Connect : IDTExtensibility2, IDTCommandTarget
	{
		/// <summary>
		///		Implements the constructor for the Add-in object.
		///		</summary>
		public Connect()
		{
		}

		private Window dotnetwin; 
		private DTE2 _applicationObject;
		private AddIn _addInInstance;

		/// <summary>
		///		Implements the OnDisconnection method of the IDTExtensibility2 interface.
		///		Receives notification that the Add-in is being unloaded.
		/// </summary>
		/// <param term='disconnectMode'>Describes how the Add-in is being unloaded.</param>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
		{
		}

		/// <summary>
		///      Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
		///      Receives notification that the collection of Add-ins has changed.
		/// </summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnAddInsUpdate(ref System.Array custom)
		{

		}

		/// <summary>
		///      Implements the OnStartupComplete method of the IDTExtensibility2 interface.
		///      Receives notification that the host application has completed loading.
		/// </summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnStartupComplete(ref System.Array custom)
		{
		}

		/// <summary>
		///     Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
		///     Receives notification that the host application is being unloaded.
		/// </summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnBeginShutdown(ref System.Array custom)
		{}

		/// <summary>
		///		Implements the QueryStatus method of the IDTCommandTarget interface.
		///		This is called when the command's availability is updated
		/// </summary>
		/// <param term='commandName'>The name of the command to determine state for.</param>
		/// <param term='neededText'>Text that is needed for the command.</param>
		/// <param term='status'>The state of the command in the user interface.</param>
		/// <param term='commandText'>Text requested by the neededText parameter.</param>
		/// <seealso class='Exec' />
		public void QueryStatus(string commandName, EnvDTE.vsCommandStatusTextWanted neededText, ref EnvDTE.vsCommandStatus status, ref object commandText)
		{
			// Only the plain status query is answered. Text requests and other command names leave
			// status as the host passed it.
			if(neededText == EnvDTE.vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
			{
				if(commandName == "DorlaNix.Connect.DorlaNix")
				{
					status = vsCommandStatus.vsCommandStatusEnabled | vsCommandStatus.vsCommandStatusSupported;
					return;
				}
			}
		}

		/// <summary>
		///		Implements the Exec method of the IDTCommandTarget interface.
		///		This is called when the command is invoked.
		/// </summary>
		/// <param term='commandName'>The name of the command to execute.</param>
		/// <param term='executeOption'>Describes how the command should be run.</param>
		/// <param term='varIn'>Parameters passed from the caller to the command handler.</param>
		/// <param term='varOut'>Parameters passed from the command handler to the caller.</param>
		/// <param term='handled'>Informs the caller if the command was handled or not.</param>
		/// <seealso class='Exec' />
		public void Exec(string commandName, EnvDTE.vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled)
		{
			// handled stays false unless this add-in's command runs with the default option, so
			// other commands are left to the host.
			handled = false;
			if(executeOption == vsCommandExecOption.vsCommandExecOptionDoDefault)
			{
				if(commandName == "DorlaNix.Connect.DorlaNix")
				{
					DoShowMain();
					handled = true;
					return;
				}
			}
		}



		public void DoShowMain()
		{
			Project project;
			Array list = _applicationObject.ActiveSolutionProjects as Array;
			// With no active project, a message is shown and no window opens.
			if(list.Length <= 0)
			{
				MessageBox.Show("Active Solution Projects can not empty!");
				return;
			}
			// Only the first active project is used when several are selected.
			project = (EnvDTE.Project)list.GetValue(0);
			string sFilename = project.FileName;
			//Get path
			for(int i = sFilename.Length -1; i >= 0; i--)
			{
				// Scans back to the last backslash and cuts there, so only the project folder is
				// kept: "C:\p\x.csproj" gives "C:\p". A name with no backslash is kept whole.
				if(sFilename.Substring(i,1)=="\\")
				{
					sFilename = sFilename.Substring(0,i);
					break;
				}
			}
			frmMain Main = new frmMain(project,sFilename);

			// Exceptions from the dialog are shown in a message box and do not reach the host.
			try
			{
				Main.ShowDialog((IWin32Window)dotnetwin);

			}
			catch(Exception exp)
			{
				MessageBox.Show(exp.Message);
			}
			// The closed dialog's window and resources are released here, not at finalization.
			Main.Dispose();
		}
	}

}
