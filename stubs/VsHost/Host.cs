// Visual Studio stand-in (stubs/VsHost). Not Visual Studio: a plain host that does the host's part
// of an add-in's life and no more. It reads the .AddIn manifest, loads the assembly it names, creates
// the class, calls OnConnection (UISetup, then after startup) and OnStartupComplete, keeps the named
// commands the add-in registers, and runs one through QueryStatus and Exec. The DTE objects it hands
// over are transparent proxies that answer only the members the add-in calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml;
using EnvDTE;
using EnvDTE80;
using Extensibility;
using Microsoft.VisualStudio.CommandBars;

namespace VsHost
{
	public class Host
	{
		/// <summary>Full names of the named commands the add-in registered.</summary>
		public readonly List<string> Commands = new List<string>();
		/// <summary>Full names of the commands placed on the Tools menu.</summary>
		public readonly List<string> ToolsMenu = new List<string>();
		/// <summary>The files handed to the project's ProjectItems.AddFromFile.</summary>
		public readonly List<string> AddedFiles = new List<string>();
		public readonly DTE2 Dte;
		private readonly Project m_Project;
		private AddIn m_AddIn;

		/// <summary>projectFile: the one active project (a .csproj path), or null for none.</summary>
		public Host(string projectFile)
		{
			if (projectFile != null)
			{
				string full = Path.GetFullPath(projectFile);
				ProjectItems items = Stand.Make<ProjectItems>(call =>
				{
					string file = ((string)call.Args[0]).Replace('\\', '/');
					if (call.MethodName != "AddFromFile" || !File.Exists(file))
						throw new ArgumentException("The file does not exist: " + call.Args[0]);
					Console.WriteLine("AddFromFile: " + file);
					AddedFiles.Add(file);
					return null;
				});
				m_Project = Stand.Make<Project>(call =>
				{
					switch (call.MethodName)
					{
						// Windows reports the file name with backslashes.
						case "get_FileName": return full.Replace('/', '\\');
						case "get_Name": return Path.GetFileNameWithoutExtension(full);
						case "get_ProjectItems": return items;
					}
					throw new NotSupportedException(call.MethodName);
				});
			}
			CommandBar toolsBar = Stand.Make<CommandBar>(call => { throw new NotSupportedException(call.MethodName); });
			CommandBarPopup tools = Stand.Make<CommandBarPopup>(call => toolsBar);
			CommandBarControls menuControls = Stand.Make<CommandBarControls>(call => "Tools".Equals(call.Args[0]) ? tools : null);
			CommandBar menuBar = Stand.Make<CommandBar>(call => menuControls);
			CommandBars bars = Stand.Make<CommandBars>(call => "MenuBar".Equals(call.Args[0]) ? menuBar : null);
			Commands2 commands = Stand.Make<Commands2>(call =>
			{
				string name = ((AddIn)call.Args[0]).ProgID + "." + call.Args[1];
				if (Commands.Contains(name))
					throw new ArgumentException("The command already exists: " + name);
				Commands.Add(name);
				return Stand.Make<Command>(add =>
				{
					if (add.Args[0] == (object)toolsBar) ToolsMenu.Add(name);
					return null;
				});
			});
			Dte = Stand.Make<DTE2>(call =>
			{
				switch (call.MethodName)
				{
					case "get_ActiveSolutionProjects": return m_Project == null ? new object[0] : new object[] { m_Project };
					case "get_Commands": return commands;
					case "get_CommandBars": return bars;
				}
				throw new NotSupportedException(call.MethodName);
			});
		}

		/// <summary>Reads the .AddIn manifest, loads the assembly it names and creates its class.</summary>
		public IDTExtensibility2 Load(string addInFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(addInFile);
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("a", "http://schemas.microsoft.com/AutomationExtensibility");
			string assembly = doc.SelectSingleNode("/a:Extensibility/a:Addin/a:Assembly", ns).InnerText;
			string className = doc.SelectSingleNode("/a:Extensibility/a:Addin/a:FullClassName", ns).InnerText;
			Assembly asm = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(addInFile)), assembly));
			m_AddIn = Stand.Make<AddIn>(call =>
			{
				if (call.MethodName == "get_ProgID") return className;
				throw new NotSupportedException(call.MethodName);
			});
			return (IDTExtensibility2)asm.CreateInstance(className);
		}

		/// <summary>Connects the add-in as the host does at its start.</summary>
		public void Connect(IDTExtensibility2 addIn)
		{
			Array custom = new object[0];
			addIn.OnConnection(Dte, ext_ConnectMode.ext_cm_UISetup, m_AddIn, ref custom);
			addIn.OnConnection(Dte, ext_ConnectMode.ext_cm_AfterStartup, m_AddIn, ref custom);
			addIn.OnStartupComplete(ref custom);
		}

		/// <summary>Asks the add-in about the command and runs it when it is enabled; false when it is not handled.</summary>
		public bool Run(IDTExtensibility2 addIn, string command)
		{
			IDTCommandTarget target = (IDTCommandTarget)addIn;
			vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
			object text = null;
			target.QueryStatus(command, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			if ((status & vsCommandStatus.vsCommandStatusEnabled) == 0)
				return false;
			object varIn = null, varOut = null;
			bool handled = false;
			target.Exec(command, vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);
			return handled;
		}

		/// <summary>Disconnects the add-in as the host does when it closes.</summary>
		public void Disconnect(IDTExtensibility2 addIn)
		{
			Array custom = new object[0];
			addIn.OnBeginShutdown(ref custom);
			addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
		}

		[STAThread]
		public static int Main(string[] args)
		{
			Host host = new Host(args.Length > 0 ? args[0] : null);
			IDTExtensibility2 addIn = host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorlaNix.AddIn"));
			host.Connect(addIn);
			foreach (string command in host.Commands)
			{
				Console.WriteLine("Command: " + command + (host.ToolsMenu.Contains(command) ? " (Tools menu)" : ""));
				host.Run(addIn, command);
			}
			host.Disconnect(addIn);
			return 0;
		}
	}

	/// <summary>A transparent proxy of an interop interface whose calls go to one handler.</summary>
	class Stand : RealProxy, IRemotingTypeInfo
	{
		private readonly Func<IMethodCallMessage, object> m_Call;

		private Stand(Type type, Func<IMethodCallMessage, object> call) : base(type)
		{
			m_Call = call;
		}

		public static T Make<T>(Func<IMethodCallMessage, object> call)
		{
			return (T)new Stand(typeof(T), call).GetTransparentProxy();
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			try
			{
				return new ReturnMessage(m_Call(call), call.Args, call.ArgCount, call.LogicalCallContext, call);
			}
			catch (Exception e)
			{
				return new ReturnMessage(e, call);
			}
		}

		public string TypeName { get; set; }

		public bool CanCastTo(Type fromType, object o)
		{
			return true;
		}
	}
}
