/*
 * Each of the three static Show overloads builds a new form, fills in the title and message, sets
 * which buttons are visible, then sizes the label, panel and form from the message length before
 * showing the form modally. The label gets more rows as the message gets longer. While the form is
 * taller than the primary screen's working area, each row is made 50 characters wider and the form
 * grows sideways instead. The RadMessageBoxIcon value picks the image shown in pictureBox2. OK and
 * Cancel close the form with their own DialogResult, and ShowDialog returns that value. The static
 * messageBox and _rowLength are shared by all calls, so each call starts by resetting _rowLength.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ZenreRel
{
    /// <summary>
    /// Borderless notification form whose height grows with the message length and which shows one
    /// of four icons.
    /// </summary>
    public class RadMessageBox : Form
    {
        /// <summary>
        /// Holds the most recent dialog; each Show call replaces it.
        /// </summary>
        static RadMessageBox messageBox = null;

        private IContainer components = null;
        private RoundedPanel roundedPanel1;
        private Label labelTitle;
        private RoundedButton buttonOK;
        /// <summary>
        /// This is the OK button the Show methods hide or show, and its click handler closes the
        /// form with DialogResult.OK.
        /// </summary>
        private RoundedButton roundedButtonOK;
        /// <summary>
        /// This box shows a fixed image on the left, and the message label is placed just to its
        /// right.
        /// </summary>
        private PictureBox pictureBox1;
        private Label labelMessage;
        private RoundedButton roundedButtonCancel;
        /// <summary>
        /// This is the icon box that Show fills from RadMessageBoxIcon and moves to the right edge.
        /// </summary>
        private PictureBox pictureBox2;

        //Enhance the display feature by adding variable length messages
        static int _rowLength = 45; //How many characters will fit on a row for a max display?
        /// <summary>
        /// Each text row adds this many pixels to the label height.
        /// </summary>
        static int _rowHeight = 14; //Goes into Height determination
        /// <summary>
        /// The form is always this much taller than the message label.
        /// </summary>
        static int _topAndBottomPadding = 70; //Goes into the Height determination
        /// <summary>
        /// Each widening pass adds (int)(50 * 7.66) = 383 pixels to the label, panel and form
        /// widths.
        /// </summary>
        static double _pixelsperChar = 7.66; //Goes into the Width determination
        /// <summary>
        /// The icon's Left is the form width minus this; with the 531 pixel design width that is
        /// 460.
        /// </summary>
        static int _rightImageXOffset = 71;
        /// <summary>
        /// This replaces the designer's Top of 33, so the icon sits 20 pixels from the top.
        /// </summary>
        static int _rightImageYOffset = 20;

        public RadMessageBox()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the dialog modally over owner and returns OK or Cancel from whichever button
        /// closed it. message must not be null.
        /// </summary>
        public static DialogResult Show(Control owner, string title, string message, bool showOKButton, bool showCancelButton, RadMessageBox.RadMessageBoxIcon icon)
        {
            // The widening loop raises the static _rowLength, so it is reset here. Without the
            // reset, a later short message would be measured with the wide rows of an earlier long
            // one while its form starts at design width.
            _rowLength = 45;
            // Each call creates a new form, and the static field then points to it.
            messageBox = new RadMessageBox();
            messageBox.labelMessage.Text = message;
            messageBox.labelTitle.Text = title;
            
            // Visibility only decides which buttons the user can click. The result still comes
            // from the DialogResult of the button that was clicked.
            messageBox.roundedButtonCancel.Visible = showCancelButton;
            messageBox.roundedButtonOK.Visible = showOKButton;
            
            //Enhance the display feature by adding variable length messages
            int maxDisplayLength = message.Length / _rowLength;

            // Rows are message length divided by _rowLength, rounded down, plus 2. A 100 character
            // message gives 100 / 45 = 2, so the label is (2 + 2) * 14 = 56 and the form 56 + 70 =
            // 126. An empty message gives a 28 pixel label.
            messageBox.labelMessage.Height = (maxDisplayLength + 2) * _rowHeight;
            //alter the Height and width of the panel and the form to mirror the Height change
            messageBox.Height = messageBox.labelMessage.Height + _topAndBottomPadding;
            // While the form is taller than the primary screen's working area, each pass fits 50
            // more characters per row and widens label, panel and form by (int)(50 * 7.66) = 383
            // pixels.
            while (messageBox.Height > Screen.PrimaryScreen.WorkingArea.Height)
            {
                // With a 1000 pixel working area and 5000 characters, the first height is (111 +
                // 2) * 14 + 70 = 1652. One pass gives 5000 / 95 = 52 rows, so the label is 756 and
                // the form 826. The loop then ends, and the form is 383 pixels wider.
                _rowLength += 50;
                maxDisplayLength = message.Length / _rowLength;
                messageBox.labelMessage.Height = (maxDisplayLength + 2) * _rowHeight;
                messageBox.Height = messageBox.labelMessage.Height + _topAndBottomPadding;
                // Label, panel and form all widen by the same step, so their right edges keep the
                // same spacing.
                messageBox.labelMessage.Width += (int)(50 * _pixelsperChar);
                messageBox.roundedPanel1.Width += (int)(50 * _pixelsperChar);
                messageBox.Width += (int)(50 * _pixelsperChar);
            }
            // The panel's height is kept equal to the form's.
            messageBox.roundedPanel1.Height = messageBox.Height;
            // The icon is placed from the final width, so after one widening pass it is at 914 -
            // 71 = 843.
            messageBox.pictureBox2.Left = messageBox.Width - _rightImageXOffset;
            messageBox.pictureBox2.Top = _rightImageYOffset;
            // This places the message just right of pictureBox1, which spans 11 to 100.
            messageBox.labelMessage.Location = new Point(106, 34);
            // Any other icon value keeps the designer's warning image.
            if (icon == RadMessageBoxIcon.Warning)
            {
                messageBox.pictureBox2.BackgroundImage = global::ZenreRel.Properties.Resources.warning_icon_32;
            }
            if (icon == RadMessageBoxIcon.Error)
            {
                messageBox.pictureBox2.BackgroundImage = global::ZenreRel.Properties.Resources.error_icon_32;
            }
            if (icon == RadMessageBoxIcon.Information)
            {
                messageBox.pictureBox2.BackgroundImage = global::ZenreRel.Properties.Resources.information_icon_32;
            }
            if (icon == RadMessageBoxIcon.Question)
            {
                messageBox.pictureBox2.BackgroundImage = global::ZenreRel.Properties.Resources.Question32;
            }
            // The call blocks until Close runs and then returns the DialogResult that Close set.
            return messageBox.ShowDialog(owner);
        }

        /// <summary>
        /// Same as the owner overload, but with no owner window.
        /// </summary>
        public static DialogResult Show(string title, string message, bool showOKButton, bool showCancelButton, RadMessageBox.RadMessageBoxIcon icon)
        {
            // The steps match the owner overload, except that no owner window is passed to
            // ShowDialog.
            _rowLength = 45;
            messageBox = new RadMessageBox();
            messageBox.labelMessage.Text = message;
            messageBox.labelTitle.Text = title;
            messageBox.roundedButtonCancel.Visible = showCancelButton;
            messageBox.roundedButtonOK.Visible = showOKButton;



            //Enhance the display feature by adding variable length messages
            int maxDisplayLength = message.Length / _rowLength;

            messageBox.labelMessage.Height = (maxDisplayLength + 2) * _rowHeight;
            //alter the Height and width of the panel and the form to mirror the Height change
            messageBox.Height = messageBox.labelMessage.Height + _topAndBottomPadding;
            // This loop works the same way as in the owner overload: rows get wider until the form
            // fits the primary screen's working area.
            while (messageBox.Height > Screen.PrimaryScreen.WorkingArea.Height)
            {
                _rowLength += 50;
                maxDisplayLength = message.Length / _rowLength;
                messageBox.labelMessage.Height = (maxDisplayLength + 2) * _rowHeight;
                messageBox.Height = messageBox.labelMessage.Height + _topAndBottomPadding;
                messageBox.labelMessage.Width += (int)(50 * _pixelsperChar);
                messageBox.roundedPanel1.Width += (int)(50 * _pixelsperChar);
                messageBox.Width += (int)(50 * _pixelsperChar);
            }
            messageBox.roundedPanel1.Height = messageBox.Height;
            messageBox.pictureBox2.Left = messageBox.Width - _rightImageXOffset;
            messageBox.pictureBox2.Top = _rightImageYOffset;
            
            messageBox.labelMessage.Location = new Point(106, 34);
            if (icon == RadMessageBoxIcon.Warning)
            {
                messageBox.pictureBox2.BackgroundImage = global::ZenreRel.Properties.Resources.warning_icon_32;
            }
            if (icon == RadMessageBoxIcon.Error)
            {
                messageBox.pictureBox2.BackgroundImage = global::ZenreRel.Properties.Resources.error_icon_32;
            }
            if (icon == RadMessageBoxIcon.Information)
            {
                messageBox.pictureBox2.BackgroundImage = global::ZenreRel.Properties.Resources.information_icon_32;
            }
            if (icon == RadMessageBoxIcon.Question)
            {
                messageBox.pictureBox2.BackgroundImage = global::ZenreRel.Properties.Resources.Question32;
            }
            // With no owner, ShowDialog uses the currently active window as owner.
            return messageBox.ShowDialog();
        }

        /// <summary>
        /// Only OK is shown and the icon is hidden.
        /// </summary>
        public static DialogResult Show(string title, string message)
        {
            _rowLength = 45;
            messageBox = new RadMessageBox();
            messageBox.labelMessage.Text = message;
            messageBox.labelTitle.Text = title;

            // Only OK can be clicked, so clicking a button always returns OK.
            messageBox.roundedButtonCancel.Visible = false;
            messageBox.roundedButtonOK.Visible = true;

            //Enhance the display feature by adding variable length messages
            int maxDisplayLength = message.Length / _rowLength;

            messageBox.labelMessage.Height = (maxDisplayLength + 2) * _rowHeight;
            //alter the Height and width of the panel and the form to mirror the Height change
            messageBox.Height = messageBox.labelMessage.Height + _topAndBottomPadding;
            // The sizing loop here is the same as in the other overloads.
            while (messageBox.Height > Screen.PrimaryScreen.WorkingArea.Height)
            {
                _rowLength += 50;
                maxDisplayLength = message.Length / _rowLength;
                messageBox.labelMessage.Height = (maxDisplayLength + 2) * _rowHeight;
                messageBox.Height = messageBox.labelMessage.Height + _topAndBottomPadding;
                messageBox.labelMessage.Width += (int)(50 * _pixelsperChar);
                messageBox.roundedPanel1.Width += (int)(50 * _pixelsperChar);
                messageBox.Width += (int)(50 * _pixelsperChar);
            }
            messageBox.roundedPanel1.Height = messageBox.Height;
            // The icon is still positioned here, even though the next lines hide it.
            messageBox.pictureBox2.Left = messageBox.Width - _rightImageXOffset;
            messageBox.pictureBox2.Top = _rightImageYOffset;
            messageBox.labelMessage.Location = new Point(106, 34);
            messageBox.pictureBox2.Visible = false;
            return messageBox.ShowDialog();
        }

        /// <summary>
        /// This is attached to roundedButtonOK.Click in InitializeComponent.
        /// </summary>
        private void roundedButtonOK_Click(object sender, EventArgs e)
        {
            // The value comes from the designer setting, which is DialogResult.OK.
            this.Close(this.roundedButtonOK.DialogResult);
        }

        /// <summary>
        /// This is attached to roundedButtonCancel.Click in InitializeComponent.
        /// </summary>
        private void roundedButtonCancel_Click(object sender, EventArgs e)
        {
            // The value comes from the designer setting, which is DialogResult.Cancel.
            this.Close(this.roundedButtonCancel.DialogResult);
        }

        
        /// <summary>
        /// DialogResult is set before Close so ShowDialog returns the chosen button's value.
        /// </summary>
        protected void Close(DialogResult dialogResult)
        {
            this.DialogResult = dialogResult;
            // Closing a modal form ends its ShowDialog call, and the result set just above is the
            // one returned.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Controls added to Controls are disposed by base.Dispose. This branch only covers
            // components in the container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Form and TransparencyKey share Lime, so only the rounded panel is visible.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RadMessageBox));
            this.roundedPanel1 = new RoundedPanel();
            this.pictureBox2 = new PictureBox();
            this.roundedButtonCancel = new RoundedButton();
            this.pictureBox1 = new PictureBox();
            this.roundedButtonOK = new RoundedButton();
            this.labelTitle = new Label();
            this.buttonOK = new RoundedButton();
            this.labelMessage = new Label();
            this.roundedPanel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // roundedPanel1
            // 
            this.roundedPanel1.AutoHCentreInParent = true;
            this.roundedPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.roundedPanel1.AutoVCentreInParent = true;
            this.roundedPanel1.BackColor = Color.Transparent;
            this.roundedPanel1.BackgroundBrush = null;
            this.roundedPanel1.BorderColor = Color.OrangeRed;
            this.roundedPanel1.BorderWidth = 1F;
            this.roundedPanel1.BottomColor = Color.FromArgb(171, 174, 189);
            this.roundedPanel1.Controls.Add(this.pictureBox2);
            this.roundedPanel1.Controls.Add(this.roundedButtonCancel);
            this.roundedPanel1.Controls.Add(this.pictureBox1);
            this.roundedPanel1.Controls.Add(this.roundedButtonOK);
            this.roundedPanel1.Controls.Add(this.labelTitle);
            this.roundedPanel1.Controls.Add(this.buttonOK);
            this.roundedPanel1.Controls.Add(this.labelMessage);
            this.roundedPanel1.CornerRadius = 40F;
            this.roundedPanel1.HighLightAngle = 0F;
            this.roundedPanel1.HighLightOpacity = 96;
            this.roundedPanel1.HighLightWidth = 0F;
            this.roundedPanel1.Location = new Point(0, 0);
            this.roundedPanel1.Name = "roundedPanel1";
            this.roundedPanel1.Padding = new Padding(3);
            this.roundedPanel1.RoundedBackColor = Color.Transparent;
            this.roundedPanel1.RoundedBorderStyle = BorderStyle.FixedSingle;
            this.roundedPanel1.Size = new Size(527, 112);
            this.roundedPanel1.TabIndex = 0;
            this.roundedPanel1.TopColor = Color.FromArgb(244, 245, 247);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = AnchorStyles.Right;
            this.pictureBox2.BackgroundImage = global::ZenreRel.Properties.Resources.warning_icon_32;
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox2.InitialImage = null;
            this.pictureBox2.Location = new Point(462, 33);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(59, 50);
            this.pictureBox2.TabIndex = 8;
            this.pictureBox2.TabStop = false;
            // 
            // roundedButtonCancel
            // 
            this.roundedButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.roundedButtonCancel.AutoCentreInParent = false;
            this.roundedButtonCancel.BackColor = Color.Transparent;
            this.roundedButtonCancel.BackgroundBrush = null;
            this.roundedButtonCancel.BorderColor = Color.FromArgb(131, 138, 156);
            this.roundedButtonCancel.BorderStyle = BorderStyle.FixedSingle;
            this.roundedButtonCancel.BorderWidth = 1F;
            this.roundedButtonCancel.BottomColor = Color.FromArgb(171, 174, 189);
            this.roundedButtonCancel.CornerBottomLeft = true;
            this.roundedButtonCancel.CornerBottomRight = true;
            this.roundedButtonCancel.CornerRadius = 8F;
            this.roundedButtonCancel.CornerTopLeft = true;
            this.roundedButtonCancel.CornerTopRight = true;
            this.roundedButtonCancel.DialogResult = DialogResult.Cancel;
            this.roundedButtonCancel.HighLightAngle = 0F;
            this.roundedButtonCancel.HighLightOpacity = 96;
            this.roundedButtonCancel.HighLightWidth = 0F;
            this.roundedButtonCancel.Image = null;
            this.roundedButtonCancel.ImageMargin = 10F;
            this.roundedButtonCancel.IsDefault = false;
            this.roundedButtonCancel.Location = new Point(322, 82);
            this.roundedButtonCancel.MouseHoverBorderColor = Color.OrangeRed;
            this.roundedButtonCancel.MouseHoverBottomColor = Color.Yellow;
            this.roundedButtonCancel.MouseHoverForeColor = Color.FromArgb(80, 80, 80);
            this.roundedButtonCancel.MouseHoverStyleEnabled = false;
            this.roundedButtonCancel.MouseHoverTopColor = Color.White;
            this.roundedButtonCancel.Name = "roundedButtonCancel";
            this.roundedButtonCancel.Selected = false;
            this.roundedButtonCancel.SelectedBottomColor = Color.FromArgb(0, 107, 233);
            this.roundedButtonCancel.SelectedForeColor = Color.White;
            this.roundedButtonCancel.SelectedImage = null;
            this.roundedButtonCancel.SelectedShadowColor = Color.FromArgb(128, 0, 0, 0);
            this.roundedButtonCancel.SelectedTopColor = Color.FromArgb(0, 143, 247);
            this.roundedButtonCancel.ShadowColor = Color.FromArgb(128, 0, 0, 0);
            this.roundedButtonCancel.ShadowOffset = ((PointF)(resources.GetObject("roundedButtonCancel.ShadowOffset")));
            this.roundedButtonCancel.ShowButtonFlare = true;
            this.roundedButtonCancel.ShowButtonTextShift = false;
            this.roundedButtonCancel.Size = new Size(85, 25);
            this.roundedButtonCancel.TabIndex = 7;
            this.roundedButtonCancel.Text = "Cancel";
            this.roundedButtonCancel.TextAlign = ContentAlignment.MiddleCenter;
            this.roundedButtonCancel.TopColor = Color.FromArgb(244, 245, 247);
            this.roundedButtonCancel.Click += new EventHandler(this.roundedButtonCancel_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.BackgroundImage = global::ZenreRel.Properties.Resources.AngelWings;
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox1.Location = new Point(11, 37);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(89, 41);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // roundedButtonOK
            // 
            this.roundedButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.roundedButtonOK.AutoCentreInParent = false;
            this.roundedButtonOK.BackColor = Color.Transparent;
            this.roundedButtonOK.BackgroundBrush = null;
            this.roundedButtonOK.BorderColor = Color.FromArgb(131, 138, 156);
            this.roundedButtonOK.BorderStyle = BorderStyle.FixedSingle;
            this.roundedButtonOK.BorderWidth = 1F;
            this.roundedButtonOK.BottomColor = Color.FromArgb(171, 174, 189);
            this.roundedButtonOK.CornerBottomLeft = true;
            this.roundedButtonOK.CornerBottomRight = true;
            this.roundedButtonOK.CornerRadius = 8F;
            this.roundedButtonOK.CornerTopLeft = true;
            this.roundedButtonOK.CornerTopRight = true;
            this.roundedButtonOK.DialogResult = DialogResult.OK;
            this.roundedButtonOK.HighLightAngle = 0F;
            this.roundedButtonOK.HighLightOpacity = 96;
            this.roundedButtonOK.HighLightWidth = 0F;
            this.roundedButtonOK.Image = null;
            this.roundedButtonOK.ImageMargin = 10F;
            this.roundedButtonOK.IsDefault = false;
            this.roundedButtonOK.Location = new Point(411, 82);
            this.roundedButtonOK.MouseHoverBorderColor = Color.OrangeRed;
            this.roundedButtonOK.MouseHoverBottomColor = Color.Yellow;
            this.roundedButtonOK.MouseHoverForeColor = Color.FromArgb(80, 80, 80);
            this.roundedButtonOK.MouseHoverStyleEnabled = false;
            this.roundedButtonOK.MouseHoverTopColor = Color.White;
            this.roundedButtonOK.Name = "roundedButtonOK";
            this.roundedButtonOK.Selected = false;
            this.roundedButtonOK.SelectedBottomColor = Color.FromArgb(0, 107, 233);
            this.roundedButtonOK.SelectedForeColor = Color.White;
            this.roundedButtonOK.SelectedImage = null;
            this.roundedButtonOK.SelectedShadowColor = Color.FromArgb(128, 0, 0, 0);
            this.roundedButtonOK.SelectedTopColor = Color.FromArgb(0, 143, 247);
            this.roundedButtonOK.ShadowColor = Color.FromArgb(128, 0, 0, 0);
            this.roundedButtonOK.ShadowOffset = ((PointF)(resources.GetObject("roundedButtonOK.ShadowOffset")));
            this.roundedButtonOK.ShowButtonFlare = true;
            this.roundedButtonOK.ShowButtonTextShift = false;
            this.roundedButtonOK.Size = new Size(85, 25);
            this.roundedButtonOK.TabIndex = 5;
            this.roundedButtonOK.Text = "OK";
            this.roundedButtonOK.TextAlign = ContentAlignment.MiddleCenter;
            this.roundedButtonOK.TopColor = Color.FromArgb(244, 245, 247);
            this.roundedButtonOK.Click += new EventHandler(this.roundedButtonOK_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = AnchorStyles.Top;
            this.labelTitle.BackColor = Color.Transparent;
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.ForeColor = Color.OrangeRed;
            this.labelTitle.Location = new Point(42, 9);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(451, 20);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "Rad Angel Notification";
            this.labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.AutoCentreInParent = false;
            this.buttonOK.BackgroundBrush = null;
            this.buttonOK.BorderColor = Color.FromArgb(131, 138, 156);
            this.buttonOK.BorderStyle = BorderStyle.FixedSingle;
            this.buttonOK.BorderWidth = 1F;
            this.buttonOK.BottomColor = Color.FromArgb(171, 174, 189);
            this.buttonOK.CornerBottomLeft = true;
            this.buttonOK.CornerBottomRight = true;
            this.buttonOK.CornerRadius = 4F;
            this.buttonOK.CornerTopLeft = true;
            this.buttonOK.CornerTopRight = true;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.HighLightAngle = 0F;
            this.buttonOK.HighLightOpacity = 96;
            this.buttonOK.HighLightWidth = 0F;
            this.buttonOK.Image = null;
            this.buttonOK.ImageMargin = 10F;
            this.buttonOK.IsDefault = false;
            this.buttonOK.Location = new Point(282, -1);
            this.buttonOK.MouseHoverBorderColor = Color.OrangeRed;
            this.buttonOK.MouseHoverBottomColor = Color.Yellow;
            this.buttonOK.MouseHoverForeColor = Color.FromArgb(80, 80, 80);
            this.buttonOK.MouseHoverStyleEnabled = true;
            this.buttonOK.MouseHoverTopColor = Color.White;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Selected = false;
            this.buttonOK.SelectedBottomColor = Color.FromArgb(0, 107, 233);
            this.buttonOK.SelectedForeColor = Color.White;
            this.buttonOK.SelectedImage = null;
            this.buttonOK.SelectedShadowColor = Color.FromArgb(128, 0, 0, 0);
            this.buttonOK.SelectedTopColor = Color.FromArgb(0, 143, 247);
            this.buttonOK.ShadowColor = Color.FromArgb(128, 0, 0, 0);
            this.buttonOK.ShadowOffset = ((PointF)(resources.GetObject("buttonOK.ShadowOffset")));
            this.buttonOK.ShowButtonFlare = true;
            this.buttonOK.ShowButtonTextShift = false;
            this.buttonOK.Size = new Size(0, 0);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.TextAlign = ContentAlignment.MiddleCenter;
            this.buttonOK.TopColor = Color.FromArgb(244, 245, 247);
            // 
            // labelMessage
            // 
            this.labelMessage.Anchor = AnchorStyles.None;
            this.labelMessage.BackColor = Color.Transparent;
            this.labelMessage.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelMessage.ForeColor = Color.FromArgb(64, 64, 64);
            this.labelMessage.Location = new Point(107, 35);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(348, 46);
            this.labelMessage.TabIndex = 2;
            this.labelMessage.Text = "Message Text";
            // 
            // RadMessageBox
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Lime;
            this.ClientSize = new Size(531, 120);
            this.ControlBox = false;
            this.Controls.Add(this.roundedPanel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "RadMessageBox";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "Angel";
            this.TopMost = true;
            this.TransparencyKey = Color.Lime;
            this.WindowState = FormWindowState.Maximized;
            this.roundedPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        //Enhance the dialog by adding different icons
        public enum RadMessageBoxIcon
        {
            /// <summary>
            /// The designer already sets this image, so choosing Warning assigns the same resource
            /// again.
            /// </summary>
            Warning,
            Error,
            Information,
            /// <summary>
            /// This maps to the Question32 resource, while the other three use the *_icon_32
            /// resources.
            /// </summary>
            Question
        }
    }
}
