using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The forms share one display and static texts, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorlaNix.Tests
{
	/// <summary>Drives the program's forms as a user would, without a modal dialog blocking the run.</summary>
	static class Ui
	{
		/// <summary>Calls a member of the program's own code by name, private ones included.</summary>
		public static object Call(object target, string name, params object[] args)
		{
			Type type = target as Type ?? target.GetType();
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
				.First(m => m.Name == name && m.GetParameters().Length == args.Length);
			try
			{
				return method.Invoke(target is Type ? null : target, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		/// <summary>
		/// Answers each modal dialog that opens while action runs: handler is given the newest open
		/// form that is not one of those open before, and closes it.
		/// </summary>
		public static void Answer(Action action, Action<Form> handler)
		{
			Form[] before = Application.OpenForms.Cast<Form>().ToArray();
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => !before.Contains(f) && f.Visible && f.Modal);
				if (top != null)
					handler(top);
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
		}
	}
}
