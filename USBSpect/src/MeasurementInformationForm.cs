using System;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Common layout of the measurement information windows: the name and notes can be edited,
    /// the other details are listed. OK writes the edits back through ApplyChanges.
    /// </summary>
    public partial class MeasurementInformationForm : Form
    {
        public MeasurementInformationForm()
        {
            InitializeComponent();
        }

        protected string MeasurementName
        {
            get { return nameText.Text.Trim(); }
            set { nameText.Text = value; }
        }

        protected string Notes
        {
            get { return notesText.Text; }
            set { notesText.Text = value; }
        }

        protected void AddDetail(string name, object value)
        {
            detailsList.Items.Add(new ListViewItem(new[] { name, value == null ? "" : value.ToString() }));
        }

        protected void AddDetectorDetails(Detector detector, string serialNumber)
        {
            AddDetail("Detector serial", detector != null ? detector.SerialNumber : serialNumber);
            if (detector != null && detector.DeviceType != null)
                AddDetail("Detector type", detector.DeviceType.Name);
        }

        protected static string TimeText(double seconds)
        {
            return TimeSpan.FromSeconds(Math.Round(seconds, 1)).ToString(@"hh\:mm\:ss\.f");
        }

        /// <summary>
        /// Writes the edited name and notes to the measurement (and its database row if it has one).
        /// </summary>
        protected virtual void ApplyChanges()
        {
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (MeasurementName.Length == 0)
            {
                MessageBox.Show(this, "Please enter a name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ApplyChanges();
            DialogResult = DialogResult.OK;
        }
    }
}
