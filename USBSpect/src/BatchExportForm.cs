/*
 * Collects the destination folder, file type and file-name pattern for a batch export, and closes
 * with OK only once the folder exists and the name is usable. The three public properties read the
 * controls live, so callers should read them after the dialog returns OK. The tag buttons all
 * share one click handler, which puts a button's Tag text into the name at the caret.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Asks for the folder, file type and name pattern of a batch export. The pattern may hold
    /// the tags [NAME] [DATE] [TIME] [CREATEDDATE] [CREATEDTIME] [SERIAL] [LIVETIME] [REALTIME].
    /// </summary>
    public partial class BatchExportForm : Form
    {
        /// <summary>
        /// Kept in the same order as the items of typeCombo, so a combo index picks its extension
        /// here.
        /// </summary>
        private static readonly string[] Extensions = { ".spe", ".n42", ".txt" };

        public BatchExportForm()
        {
            InitializeComponent();
            // Selecting the first item makes SelectedExtension start as ".spe".
            typeCombo.SelectedIndex = 0;
            pathText.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        public string ExportPath
        {
            get { return pathText.Text.Trim(); }
        }

        public string SelectedExtension
        {
            // SelectedIndex is -1 when nothing is selected; Math.Max turns that into 0, so the
            // result falls back to ".spe" and never indexes out of range.
            get { return Extensions[Math.Max(0, typeCombo.SelectedIndex)]; }
        }

        public string ExportName
        {
            get { return nameText.Text.Trim(); }
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = ExportPath;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    pathText.Text = dialog.SelectedPath;
            }
        }

        private void tagButton_Click(object sender, EventArgs e)
        {
            string tag = (string)((Button)sender).Tag;
            int pos = nameText.SelectionStart;
            // Replaces any selected text with the tag; for example, "A_B" with the caret at 2 and
            // no selection becomes "A_[DATE]B".
            nameText.Text = nameText.Text.Remove(pos, nameText.SelectionLength).Insert(pos, tag);
            // Puts the caret just after the inserted tag, 2 + 6 = 8 in that example, so further
            // typing or tags follow on.
            nameText.SelectionStart = pos + tag.Length;
            nameText.Focus();
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(ExportPath))
            {
                MessageBox.Show(this, "Please choose an existing folder.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The square brackets of the tags are not in this list, so a pattern made of tags
            // passes.
            if (ExportName.Length == 0 || ExportName.IndexOfAny(new[] { '/', '\\', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
            {
                MessageBox.Show(this, "Please enter a file name without the characters / \\ : * ? \" < > |.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Setting DialogResult closes the modal form; the early returns leave it open for
            // correction.
            DialogResult = DialogResult.OK;
        }
    }
}
