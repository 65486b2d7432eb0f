/*
 * Loads the library's default date period and visible grid columns from AppSettings into the
 * controls, and writes the edited values back on OK. The checked list is filled in Columns order,
 * so an item's index is also its index in Columns; the constructor and the OK handler both rely on
 * that to convert between column keys and list items. Cancel leaves AppSettings untouched, and
 * after OK DefaultTimePeriodChanged tells the caller whether the date range was changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace USBSpect
{
	/// <summary>
	/// The settings of the measurement library: the default date range and the visible columns.
	/// </summary>
	public partial class MeasurementLibrarySettings
	{
		/// <summary>
		/// Column names of the library's grid and their headers, in grid order.
		/// </summary>
		private static readonly KeyValuePair<string, string>[] Columns =
		{
			new KeyValuePair<string, string>("createdColumn", "Created"),
			new KeyValuePair<string, string>("nameColumn", "Name"),
			new KeyValuePair<string, string>("detectorSerialColumn", "Detector Serial"),
			new KeyValuePair<string, string>("detectorTypeColumn", "Detector Type"),
			new KeyValuePair<string, string>("masterDeviceTypeColumn", "Capture Device"),
			new KeyValuePair<string, string>("masterDeviceSerialColumn", "Capture Device Serial"),
			new KeyValuePair<string, string>("notesColumn", "Notes"),
			new KeyValuePair<string, string>("locationColumn", "Location"),
			new KeyValuePair<string, string>("realTimeColumn", "Real Time"),
			new KeyValuePair<string, string>("liveTimeColumn", "Live Time"),
			new KeyValuePair<string, string>("acquisitionDateColumn", "Acquisition Date"),
		};

		public MeasurementLibrarySettings()
		{
			InitializeComponent();
			periodUnitsCombo.DataSource = Enum.GetValues(typeof(DefaultPeriod));
			// NumericUpDown throws when Value is set outside Minimum..Maximum (1..999 here), so
			// the stored number is clamped first: 0 shows as 1 and 1500 shows as 999.
			periodValueNumeric.Value = Math.Max(periodValueNumeric.Minimum, Math.Min(periodValueNumeric.Maximum, AppSettings.Instance.MeasurementLibraryDatePeriodValue));
			periodUnitsCombo.SelectedItem = AppSettings.Instance.MeasurementLibraryDatePeriodUnits;
			foreach (var column in Columns)
			{
				// Saved keys that match no entry in Columns are ignored here, and the next OK
				// drops them.
				columnsList.Items.Add(column.Value, AppSettings.Instance.MeasurementLibraryVisibleColumns.Contains(column.Key));
			}
		}

		/// <summary>
		/// True after OK when the default date range was changed.
		/// </summary>
		public bool DefaultTimePeriodChanged { get; private set; }

		private void okButton_Click(object sender, EventArgs e)
		{
			// DialogResult is not set on this path, so the dialog stays open.
			if (columnsList.CheckedIndices.Count == 0)
			{
				MessageBox.Show(this, "Please choose at least one column.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			int value = (int)periodValueNumeric.Value;
			DefaultPeriod units = (DefaultPeriod)periodUnitsCombo.SelectedItem;
			// This comparison must come before the two assignments below, because afterwards the
			// stored values always equal the controls.
			DefaultTimePeriodChanged = value != AppSettings.Instance.MeasurementLibraryDatePeriodValue || units != AppSettings.Instance.MeasurementLibraryDatePeriodUnits;
			AppSettings.Instance.MeasurementLibraryDatePeriodValue = value;
			AppSettings.Instance.MeasurementLibraryDatePeriodUnits = units;
			// Keys are stored in Columns order, whatever order they were saved in before.
			AppSettings.Instance.MeasurementLibraryVisibleColumns = columnsList.CheckedIndices.Cast<int>().Select(i => Columns[i].Key).ToList();
			DialogResult = DialogResult.OK;
		}
	}
}
