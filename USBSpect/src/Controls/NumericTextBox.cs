/*
 * Holds a number in _value and shows it as text in StringFormat, using the current culture both
 * ways. While the user types, the background turns pink for text that does not parse or lies
 * outside MinValue to MaxValue. On leaving the box, valid text is rounded into _value and invalid
 * text cancels the focus change. Afterwards the text is reformatted from the stored value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace USBSpect.Controls
{
    /// <summary>
    /// A text box for a number between MinValue and MaxValue. Text that is no number or lies
    /// outside the range is marked while typing and refused on leaving the box.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private double _value;
        private string _stringFormat = "0.00";

        public NumericTextBox()
        {
            MinValue = double.MinValue;
            MaxValue = double.MaxValue;
        }

        [DefaultValue(2)]
        public int DecimalPlaces { get; set; } = 2;

        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        [DefaultValue("0.00")]
        public string StringFormat
        {
            get { return _stringFormat; }
            set { _stringFormat = value; ShowValue(); }
        }

        public double Value
        {
            get { return _value; }
            set
            {
                // Clamps before rounding: with the range 0 to 10 and 2 places, 12.345 becomes 10
                // and 3.14159 becomes 3.14.
                _value = Math.Round(Math.Max(MinValue, Math.Min(MaxValue, value)), DecimalPlaces);
                ShowValue();
            }
        }

        private void ShowValue()
        {
            Text = _value.ToString(_stringFormat, CultureInfo.CurrentCulture);
        }

        private bool TryParse(out double value)
        {
            // Fails for text that is not a number and for a number outside the range.
            return double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) && value >= MinValue && value <= MaxValue;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            BackColor = TryParse(out double _) ? Color.White : Color.FromArgb(0xFF, 0xFC, 0x97, 0x97);
            base.OnTextChanged(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (TryParse(out double value))
                _value = Math.Round(value, DecimalPlaces);
            else
                e.Cancel = true;
            base.OnValidating(e);
        }

        protected override void OnValidated(EventArgs e)
        {
            // Rewrites the text from the stored value, so "3.1" shows as "3.10" with the format
            // "0.00".
            ShowValue();
            base.OnValidated(e);
        }
    }
}
