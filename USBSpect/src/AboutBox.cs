/*
 * Fills the dialog's labels once, in the constructor, from ProgramInformation and the licence
 * manager's current product variant, and a static property holds the form from load until close.
 */
using System;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Program name, version, licence, copyright and contact. AboutBoxInstance is the open box,
    /// or null.
    /// </summary>
    public partial class AboutBox : Form
    {
        public static AboutBox AboutBoxInstance { get; private set; }

        public AboutBox()
        {
            InitializeComponent();
            Text = "About " + ProgramInformation.NameText;
            nameLabel.Text = ProgramInformation.NameText;
            versionLabel.Text = "Version " + ProgramInformation.VersionText;
            // The licence name is read only here, so a variant change while the box is open is not
            // shown.
            licenceLabel.Text = "Licence: " + ProgramInformation.LicenceName(LicenceManager.Instance.ProductVariant);
            copyrightLabel.Text = ProgramInformation.Copyright;
            contactText.Text = ProgramInformation.Contact;
        }

        protected override void OnLoad(EventArgs e)
        {
            AboutBoxInstance = this;
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Cleared on close so the static property does not keep a closed form reachable.
            AboutBoxInstance = null;
            base.OnFormClosed(e);
        }
    }
}
