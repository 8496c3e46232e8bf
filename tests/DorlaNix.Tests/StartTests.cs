using System;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using Extensibility;
using Xunit;

namespace DorlaNix.Tests
{
	/// <summary>The start job, through the Visual Studio stand-in's loading path.</summary>
	public class StartTests
	{
		/// <summary>
		/// Loads the add-in from the test output folder and connects it; the same object is later
		/// cast to IDTCommandTarget.
		/// </summary>
		static IDTExtensibility2 Start(VsHost.Host host)
		{
			IDTExtensibility2 addIn = host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorlaNix.AddIn"));
			host.Connect(addIn);
			return addIn;
		}

		[Fact]
		public void UISetupRegistersTheCommandOnTheToolsMenu()
		{
			VsHost.Host host = new VsHost.Host(null);
			Start(host);
			Assert.Equal(new[] { "DorlaNix.Connect.DorlaNix" }, host.Commands);
			Assert.Equal(new[] { "DorlaNix.Connect.DorlaNix" }, host.ToolsMenu);
		}

		[Fact]
		public void QueryStatusAnswersOnlyForItsCommand()
		{
			IDTCommandTarget target = (IDTCommandTarget)Start(new VsHost.Host(null));
			object text = null;
			// Status starts as Unsupported so the assert sees only what QueryStatus wrote; for a
			// foreign command it must stay untouched.
			vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
			target.QueryStatus("DorlaNix.Connect.DorlaNix", vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			Assert.Equal(vsCommandStatus.vsCommandStatusEnabled | vsCommandStatus.vsCommandStatusSupported, status);

			status = vsCommandStatus.vsCommandStatusUnsupported;
			target.QueryStatus("Other.Connect.Command", vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			Assert.Equal(vsCommandStatus.vsCommandStatusUnsupported, status);
		}

		[Fact]
		public void ExecOpensTheMainWindowForTheActiveProjectFolder()
		{
			// Only the folder is created; Shop.csproj itself need not exist, since only its folder
			// is expected back.
			string dir = Path.Combine(Path.GetTempPath(), "dorlanix-start");
			Directory.CreateDirectory(dir);
			VsHost.Host host = new VsHost.Host(Path.Combine(dir, "Shop.csproj"));
			IDTExtensibility2 addIn = Start(host);
			string folder = null;
			bool handled = false;
			Ui.Answer(() => handled = host.Run(addIn, host.Commands[0]), form =>
			{
				folder = Ui.Field<string>((frmMain)form, "_sProjectPath");
				form.Close();
			});
			Assert.True(handled);
			// The form keeps backslash separators, so the expected path swaps any forward slashes.
			Assert.Equal(dir.Replace('/', '\\'), folder);
		}

		[Fact]
		public void EachTemplateRowShowsTheSelectLink()
		{
			VsHost.Host host = new VsHost.Host(Path.Combine(Path.GetTempPath(), "dorlanix-start", "Shop.csproj"));
			IDTExtensibility2 addIn = Start(host);
			object[] links = null;
			string text = null;
			Ui.Answer(() => host.Run(addIn, host.Commands[0]), form =>
			{
				DataGridView grid = Ui.Field<DataGridView>(form, "dgTmpFile");
				text = ((DataGridViewLinkColumn)grid.Columns[3]).Text;
				// Column 3 is the link column; each of the first three rows should display the
				// column's own Text.
				links = new[] { grid[3, 0].FormattedValue, grid[3, 1].FormattedValue, grid[3, 2].FormattedValue };
				form.Close();
			});
			Assert.Equal(new object[] { text, text, text }, links);
		}
	}
}
