/*
 * Base for an application's main window that sets up tracing, error logging, a Win32 message hook
 * and XML settings storage. The static constructor reads the assembly's title, product and file
 * version once. The instance constructor builds the log path from them, attaches file and binding
 * trace listeners, hooks unhandled exceptions and sets the window title. WindowOptions is read
 * inside the base constructor, before any derived constructor body runs, so it must be set before
 * an instance is created. Window messages reach OnMessage first, and only unhandled ones fall
 * through to the system-command and device-change overrides.
 */
using Microsoft.Win32;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Serialization;

namespace dorvalix
{
	/// <summary>
	/// Windows using ProSettings should derive from this class.
	/// </summary>
	public class ProMainWindow : ProWindow
	{
		#region Data

		#region InstanceId

		int id = 0;
		/// <summary>
		/// Set once in the constructor from WPFUtilities.GetInstanceId; zero leaves the log file
		/// name without an instance suffix.
		/// </summary>
		public int InstanceId
		{
			get { return id; }
			private set
			{
				if (id == value)
					return;
				id = value;
				OnPropertyChanged("InstanceId");
			}
		}

		#endregion

		#region ActivateCount

		int actCount = 0;
		public int ActivateCount
		{
			get { return actCount; }
			set
			{
				if (actCount == value)
					return;
				actCount = value;
				OnPropertyChanged("ActivateCount");
			}
		}

		#endregion

		public static ProMainWindow Instance
		{
			get { return ProWindow.Instance as ProMainWindow; }
		}

		/// <summary>
		/// Shared folder under common application data, keyed by ApplicationTitle; the log folder
		/// and the settings files live below it.
		/// </summary>
		public static string RootFolder { get { return String.Format(@"{0}\Kromek\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationTitle); } }
		public static string LogFolder { get { return RootFolder + @"\Logs"; } }
		public static string LogFilename { get; protected set; }
		public static string ApplicationTitle { get; protected set; }
		public static Version AssemblyVersion { get; protected set; }
		public static string ProductTitle { get; protected set; }
		public static Version ApplicationVersion { get; protected set; }
		public static Options WindowOptions { get; protected set; }

		#endregion

		#region Init

		static ProMainWindow()
		{
			ApplicationTitle = WPFUtilities.GetAssemblyAttribute<AssemblyTitleAttribute>(a => a.Title);
			ProductTitle = WPFUtilities.GetAssemblyAttribute<AssemblyProductAttribute>(a => a.Product);
			// Version.Parse throws if the file version text is missing or not a valid version,
			// which makes the type initializer fail.
			AssemblyVersion = Version.Parse(WPFUtilities.GetAssemblyAttribute<AssemblyFileVersionAttribute>(a => a.Version));

			// Flushing after each write keeps the log file current even if the process ends
			// abruptly.
			Trace.AutoFlush = true;
		}

		#endregion

		#region Construction/Destruction

		public ProMainWindow() : this(null) { }
		public ProMainWindow(ApplicationSettingsBase settings) : base(settings)
		{
			// The window handle exists only after SourceInitialized, so the hook is added there
			// rather than here.
			SourceInitialized += ProMainWindow_SetWndProc;

			InstanceId = WPFUtilities.GetInstanceId();
			// WindowOptions defaults to None, so file tracing stays on unless DisableFileTrace was
			// set beforehand.
			if (!WindowOptions.IsSet(Options.DisableFileTrace))
			{
				Directory.CreateDirectory(LogFolder);
				// One log per product, instance and day, e.g. "Product[2] dd-MM-yyyy.log" with the
				// date filled in; instance 0 leaves out the bracket part.
				LogFilename = String.Format(@"{0}\{1}{2} {3}.log", LogFolder, ProductTitle, InstanceId == 0 ? "" : String.Format("[{0}]", InstanceId), DateTime.Now.ToString("dd-MM-yyyy"));
				Trace.Listeners.Add(new FileTraceListener(LogFilename, "DefaultFile"));
			}

			// Errors from WPF data binding are also sent to BindingTraceListener.
			PresentationTraceSources.DataBindingSource.Listeners.Add(new BindingTraceListener());

			AppDomain.CurrentDomain.UnhandledException += UnhandledException;

			ApplicationVersion = Assembly.GetEntryAssembly().GetName().Version;

			Title = String.Format("{0} v{1}", ApplicationTitle, AssemblyVersion);
		}

		void ProMainWindow_SetWndProc(object sender, EventArgs e)
		{
			IntPtr handle = new WindowInteropHelper(this).Handle;
			HwndSource.FromHwnd(handle).AddHook(OnWndProc);
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			// The counter rises before the overload runs, so the first activation passes 1.
			OnActivated(e, ++ActivateCount);
		}

		protected virtual void OnActivated(EventArgs e, int count) { }

		#endregion

		#region Message Functions

		/// <summary>
		/// Exceptions from any handler are logged with a popup, and the message then returns zero
		/// instead of the exception leaving the hook.
		/// </summary>
		IntPtr OnWndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			try
			{
				var result = OnMessage(hwnd, msg, wParam, lParam, ref handled);

				// Fallback routing runs only when OnMessage left handled false, and the routed
				// handler's result replaces OnMessage's result.
				if (!handled)
					switch (msg)
					{
						case 0x0112:			//WM_SYSCOMMAND
							return OnSysCommand(hwnd, msg, wParam, lParam, ref handled);
						case 537:
							return OnDeviceChange(hwnd, msg, wParam, lParam, ref handled);
					};

				return result;
			}
			catch (Exception e)
			{
				LogException(e);
			}

			return IntPtr.Zero;
		}

		#region OnMessage

		protected virtual IntPtr OnMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			return IntPtr.Zero;
		}

		#endregion

		#region OnDeviceChange

		protected virtual IntPtr OnDeviceChange(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			return IntPtr.Zero;
		}

		#endregion

		#region OnSysCommand

		protected virtual IntPtr OnSysCommand(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			return IntPtr.Zero;
		}

		#endregion

		#endregion

		#region Exception Handling

		public static void LogException(object ex, bool popup = true)
		{
			// Goes through WPFUtilities.Invoke and does nothing when no main window instance
			// exists.
			WPFUtilities.Invoke(() => Instance?.OnLogException(ex, popup));
		}

		public override void OnLogException(object ex, bool popup)
		{
			if (popup)
				MessageBox.Show(this, ex.ToString(), ApplicationTitle + " Error", MessageBoxButton.OK, MessageBoxImage.Error);

			// The exception text goes to the trace whether or not a popup was shown.
			Trace.TraceInformation(ex.ToString());
		}

		protected virtual void UnhandledException(object sender, UnhandledExceptionEventArgs args)
		{
			// Passes false for the popup, so these exceptions are written to the trace only.
			OnLogException(args.ExceptionObject as Exception, false);
		}

		#endregion

		#region Options

		[Flags]
		public enum Options
		{
			None,
			DisableFileTrace = 0x1,
		}

		#endregion

		#region Shared Settings

		protected static void ShowSettings(string filename = "Settings.xml")
		{
			// Opens the named settings file under RootFolder in Notepad through
			// Win32Utilities.Execute.
			Win32Utilities.Execute("notepad.exe", "open", String.Format(@"{0}\{1}", RootFolder, filename), ProcessWindowStyle.Normal, false);
		}

		protected static void SaveSettings<T>(T settings, string filename = "Settings.xml")
		{
			try
			{
				Trace.TraceInformation("Saving Settings {0}", filename);
				Directory.CreateDirectory(RootFolder);
				// FileMode.Create replaces any existing file; failures are traced and not
				// rethrown.
				using (FileStream fs = new FileStream(String.Format(@"{0}\{1}", RootFolder, filename), FileMode.Create))
				{
					XmlSerializer serialize = new XmlSerializer(typeof(T));
					serialize.Serialize(fs, settings);
				}
			}
			catch (Exception e)
			{
				Trace.TraceInformation("Error writing setting file : {0}", e);
			}
		}

		/// <summary>
		/// A missing file produces defaults that are written out, so the file exists next time. Any
		/// other read or parse error returns defaults without touching the file.
		/// </summary>
		protected static T LoadSettings<T>(string filename = "Settings.xml") where T : new()
		{
			try
			{
				Trace.TraceInformation("Loading Settings {0}", filename);
				// Creating the folder first means a missing path surfaces as
				// FileNotFoundException, which the first catch handles, rather than
				// DirectoryNotFoundException.
				Directory.CreateDirectory(RootFolder);
				using (FileStream fs = new FileStream(String.Format(@"{0}\{1}", RootFolder, filename), FileMode.Open))
				{
					XmlSerializer serialize = new XmlSerializer(typeof(T));
					return (T)serialize.Deserialize(fs);
				}
			}
			catch (FileNotFoundException)
			{
				var settings = new T();
				SaveSettings(settings, filename);
				return settings;				
			}
			catch (Exception e)
			{
				Trace.TraceInformation("Error reading setting file : {0}", e);
				return new T();
			}
		}

		#endregion
	}
}
