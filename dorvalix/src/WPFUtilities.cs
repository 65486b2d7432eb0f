using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace dorvalix
{
	public static class WPFUtilities
	{
		/// <summary>
		/// Kept for the life of the process so later instances see this id as taken.
		/// </summary>
		static Mutex instanceMutex;

		/// <summary>
		/// Runs on the UI thread when there is an application and this is not its thread.
		/// </summary>
		public static T Invoke<T>(Func<T> func)
		{
			var dispatcher = Application.Current?.Dispatcher;
			if (dispatcher == null || dispatcher.CheckAccess())
				return func();
			return dispatcher.Invoke(func);
		}

		public static void Invoke(Action action)
		{
			Invoke<object>(() => { action(); return null; });
		}

		/// <summary>
		/// Reads an attribute of the entry assembly; null when it has none.
		/// </summary>
		public static string GetAssemblyAttribute<TAttr>(Func<TAttr, string> value) where TAttr : Attribute
		{
			Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
			TAttr attribute = assembly.GetCustomAttribute<TAttr>();
			return attribute == null ? null : value(attribute);
		}

		/// <summary>
		/// The lowest number not taken by another running instance of this program: 0 for the first.
		/// </summary>
		public static int GetInstanceId()
		{
			if (instanceMutex != null)
				return id;
			string name = Process.GetCurrentProcess().ProcessName;
			for (int i = 0; ; i++)
			{
				bool created;
				Mutex mutex = new Mutex(true, String.Format("{0}.Instance{1}", name, i), out created);
				if (created)
				{
					instanceMutex = mutex;
					id = i;
					return i;
				}
				mutex.Dispose();
			}
		}
		static int id;
	}

	public static class MouseProperties
	{
		/// <summary>
		/// Stands for a mouse position outside the element.
		/// </summary>
		public static readonly object OffScreen = new object();

		/// <summary>
		/// The position as a fraction (0 to 1) of the element's width and height.
		/// </summary>
		public static object ToDecimalPosition(FrameworkElement element, Point position)
		{
			if (element == null || element.ActualWidth <= 0 || element.ActualHeight <= 0)
				return OffScreen;
			return new Point(position.X / element.ActualWidth, position.Y / element.ActualHeight);
		}
	}

	public class FileTraceListener : TextWriterTraceListener
	{
		public FileTraceListener(string file, string name) : base(file, name) { }

		public override void WriteLine(string message)
		{
			base.WriteLine(String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}", DateTime.Now, message));
		}
	}

	/// <summary>
	/// Passes WPF binding errors on to the program's trace.
	/// </summary>
	public class BindingTraceListener : TraceListener
	{
		public override void Write(string message) { }

		public override void WriteLine(string message)
		{
			Trace.TraceWarning("Binding: {0}", message);
		}
	}

	public static class Win32Utilities
	{
		public static Process Execute(string file, string verb, string args, ProcessWindowStyle style, bool wait)
		{
			Process process = Process.Start(new ProcessStartInfo(file, args) { Verb = verb, WindowStyle = style, UseShellExecute = true });
			if (wait && process != null)
				process.WaitForExit();
			return process;
		}
	}

	public static class W32
	{
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern void RtlZeroMemory(IntPtr dst, UIntPtr length);
	}
}
