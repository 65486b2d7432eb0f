using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenreRel
{
    /// <summary>
    /// A toggle button that can be checked or unchecked.
    /// Clicking the button toggles the checked state and swaps the normal and selected colours.
    /// </summary>
    public class ToggleButton : RoundedButton
    {
        private bool _isChecked;
        private string _checkedText;
        private string _notCheckedText;

        /// <summary>
        /// The hover and normal colours are set after base(), so they replace whatever the base
        /// constructor chose. The Selected* colours are left as the base set them, and the first
        /// click swaps them in as the checked look.
        /// </summary>
        public ToggleButton()
            : base()
        {
            // preset default colours
            this.MouseHoverBorderColor = Color.Orange;
            this.MouseHoverBottomColor = Color.Yellow;
            this.MouseHoverForeColor = Color.DimGray;
            this.MouseHoverTopColor = Color.White;

            this.ForeColor = Color.White;
            this.TopColor = Color.FromArgb(59, 194, 249);
            this.BottomColor = Color.FromArgb(0, 95, 137);
            this.BorderColor = Color.FromArgb(101, 204, 245);
        }

        /// <summary>
        /// Gets or sets the text displayed on the button when Checked is true.
        /// </summary>
        [Category("Appearance")]
        [Description("The button text displayed when checked.")]
        public string CheckedTrueText
        {
            get { return _checkedText; }
            set
            {
                if (this._checkedText != value)
                {
                    this._checkedText = value;
                    if (this._isChecked)
                        setText();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text displayed on the button when Checked is false.
        /// </summary>
        [Category("Appearance")]
        [Description("The button text displayed when checked is false.")]
        public string CheckedFalseText
        {
            get { return _notCheckedText; }
            set
            {
                if (this._notCheckedText != value)
                {
                    this._notCheckedText = value;
                    if (!this._isChecked)
                        setText();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the checked value of the ToggleButton.
        /// </summary>
        [Category("Data")]
        [Description("The button checked value.")]
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (this._isChecked != value)
                {
                    this._isChecked = value;
                    // The colour sets and the text follow the new value, as in Toggle.
                    ToggleSelectedColor();
                    setText();
                    Invalidate();
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // This runs after base.OnMouseClick, so MouseClick handlers still see the state from
            // before the toggle.
            Toggle();
        }

        /// <summary>
        /// Writes the field directly rather than through IsChecked, so the colours and text are
        /// each updated exactly once, by the two calls below.
        /// </summary>
        protected void Toggle()
        {
            if (this._isChecked == true)
                this._isChecked = false;
            else
                this._isChecked = true;

            ToggleSelectedColor();
            setText();
        }

        /// <summary>
        /// Swaps each normal value with its Selected counterpart. The Selected properties therefore
        /// always hold the look that is not on display, and two calls restore the starting look.
        /// </summary>
        protected void ToggleSelectedColor()
        {
            Color bottomColourTmp = this.SelectedBottomColor;
            this.SelectedBottomColor = this.BottomColor;
            this.BottomColor = bottomColourTmp;

            Color selectedFontTmp = this.SelectedForeColor;
            this.SelectedForeColor = this.ForeColor;
            this.ForeColor = selectedFontTmp;

            Color selectedShadowTmp = this.SelectedShadowColor;
            this.SelectedShadowColor = this.ShadowColor;
            this.ShadowColor = selectedShadowTmp;

            Color selectedTopTmp = this.SelectedTopColor;
            this.SelectedTopColor = this.TopColor;
            this.TopColor = selectedTopTmp;

            Image selectedimageTmp = this.SelectedImage;
            this.SelectedImage = this.Image;
            this.Image = selectedimageTmp;
        }

        protected void setText()
        {
            if (this._isChecked == true)
                this.Text = _checkedText;
            else
                this.Text = _notCheckedText;
        }
    }
}
