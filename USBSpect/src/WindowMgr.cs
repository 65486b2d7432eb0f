using System;
using System.Collections.Generic;
using System.Windows.Forms;
using USBSpect.Controls;

namespace USBSpect
{
	/// <summary>
	/// Holds the program's tool windows, one instance each, created once and then shown and
	/// hidden (closing them only hides them).
	/// </summary>
	public class WindowMgr
	{
		public enum WindowID
		{
			PeakAnalysisNuclides,
			PeakAnalysisOptions,
			PeakAnalysisTable,
			ActivityAnalysisNuclides,
			ActivityAnalysisOptions,
			ActivityAnalysisTable,
			AggregateInputs,
			DetectorSettings,
			ManageNuclides
		}

		private static WindowMgr _instance;

		private readonly Dictionary<WindowID, Form> _windows = new Dictionary<WindowID, Form>();

		public static WindowMgr Instance
		{
			get
			{
				if (_instance == null)
					_instance = new WindowMgr();
				return _instance;
			}
		}

		private WindowMgr()
		{
		}

		/// <summary>
		/// Creates every tool window that does not exist yet.
		/// </summary>
		public void CreateWindows()
		{
			foreach (WindowID id in Enum.GetValues(typeof(WindowID)))
			{
				GetWindow<Form>(id);
			}
		}

		/// <summary>
		/// The window of the id, created on first use (or again after it was disposed).
		/// </summary>
		public T GetWindow<T>(WindowID id) where T : Form
		{
			Form window;
			if (!_windows.TryGetValue(id, out window) || window.IsDisposed)
			{
				window = CreateWindow(id);
				_windows[id] = window;
			}
			return (T)window;
		}

		/// <summary>
		/// True when the window exists and is shown.
		/// </summary>
		public bool IsVisible(WindowID id)
		{
			Form window;
			return _windows.TryGetValue(id, out window) && !window.IsDisposed && window.Visible;
		}

		private static Form CreateWindow(WindowID id)
		{
			switch (id)
			{
				case WindowID.PeakAnalysisNuclides:
					return new PeakAnalysisNuclidesForm();
				case WindowID.PeakAnalysisOptions:
					return new PeakAnalysisOptionsForm();
				case WindowID.PeakAnalysisTable:
					return new PeakAnalysisTableForm();
				case WindowID.ActivityAnalysisNuclides:
					return new ActivityAnalysisNuclidesForm();
				case WindowID.ActivityAnalysisOptions:
					return new ActivityAnalysisOptionsForm();
				case WindowID.ActivityAnalysisTable:
					return new ActivityAnalysisTableForm();
				case WindowID.AggregateInputs:
					return new SelectAggregationInputsForm();
				case WindowID.DetectorSettings:
					return new DetectorSettingsForm();
				case WindowID.ManageNuclides:
					return new ManageNuclidesForm();
				default:
					throw new ArgumentOutOfRangeException("id");
			}
		}
	}
}
