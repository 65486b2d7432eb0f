using System.Collections.ObjectModel;

namespace USBSpect
{
	/// <summary>
	/// The calibration points of a calibration; CollectionChanged tells the owner to refit.
	/// </summary>
	public class CalibrationPointCollection<T> : ObservableCollection<T>
	{
	}
}
