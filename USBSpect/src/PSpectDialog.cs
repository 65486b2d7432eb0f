using System;
using System.Drawing;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Yes/No (and optionally Cancel) question about unsaved data. Only one is open at a time:
    /// PSpectDialogInstance is the open one, or null.
    /// </summary>
    public partial class PSpectDialog : Form
    {
        public static PSpectDialog PSpectDialogInstance { get; private set; }

        public PSpectDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks the question; an empty location centres the dialog on its owner.
        /// </summary>
        public static DialogResult ShowMessage(IWin32Window owner, string message, string title, Point location, bool showCancel)
        {
            using (PSpectDialog dialog = new PSpectDialog())
            {
                dialog.Text = title;
                dialog.messageLabel.Text = message;
                dialog.cancelButton.Visible = showCancel;
                // Without Cancel, closing the window answers No.
                dialog.CancelButton = showCancel ? dialog.cancelButton : dialog.noButton;
                if (location != Point.Empty)
                {
                    dialog.StartPosition = FormStartPosition.Manual;
                    dialog.Location = location;
                }
                PSpectDialogInstance = dialog;
                try
                {
                    return dialog.ShowDialog(owner);
                }
                finally
                {
                    PSpectDialogInstance = null;
                }
            }
        }
    }
}
