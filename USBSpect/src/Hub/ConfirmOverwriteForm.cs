using System;
using System.Windows.Forms;

namespace USBSpect.Hub
{
    /// <summary>
    /// Asks whether a measurement already in the database is overwritten by the imported one:
    /// OK overwrites, Cancel skips it, Abort stops the import. ApplyToAll reuses the answer.
    /// </summary>
    public partial class ConfirmOverwriteForm : Form
    {
        public ConfirmOverwriteForm()
        {
            InitializeComponent();
        }

        public DateTime MultiSpectModifiedDate { get; set; }

        public DateTime ImportModifiedDate { get; set; }

        public bool ApplyToAll
        {
            get { return applyToAllCheck.Checked; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible)
                return;
            existingDateLabel.Text = MultiSpectModifiedDate.ToLocalTime().ToString();
            importDateLabel.Text = ImportModifiedDate.ToLocalTime().ToString();
            newerLabel.Text = ImportModifiedDate > MultiSpectModifiedDate ? "The imported measurement is newer." : "The measurement in the database is newer or the same.";
        }
    }
}
