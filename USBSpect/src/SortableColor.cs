/*
 * Wraps a System.Drawing Color with cached hue, saturation, brightness and channel values scaled
 * to 0–1, so colors can be ordered by a shared, caller-set list of keys. CompareTo walks the
 * static SortOrder and lets the first key that differs decide, falling back to the raw ARGB
 * integer when the list is empty; Equals and GetHashCode follow the same keys. Because SortOrder
 * is static, changing it changes ordering, equality and hashing for every instance at once.
 * GetBrightColorSet builds a palette from a coarse grid of channel values, keeping only distinct,
 * non-gray colors of at least half brightness.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace USBSpect
{
    public class SortableColor : IComparable<SortableColor>, IComparable, IEquatable<SortableColor>
    {
        public readonly Color Color;

        private readonly float _hue;
        private readonly float _saturation;
        private readonly float _brightness;

        private readonly float _red;
        private readonly float _green;
        private readonly float _blue;
        private readonly float _opacity;

        private int _useCount;

        public SortableColor(Color color)
        {
            Color = color;
            // GetHue returns degrees from 0 to 360, so dividing by 360 puts hue on the same 0–1
            // scale as the other keys; the channel bytes are divided by 255 for the same reason.
            _hue = Color.GetHue() / 360f;
            _saturation = Color.GetSaturation();
            _brightness = Color.GetBrightness();
            _red = Color.R / 255f;
            _green = Color.G / 255f;
            _blue = Color.B / 255f;
            _opacity = Color.A / 255f;
        }

        public float Hue => _hue;
        public float Saturation => _saturation;
        public float Brightness => _brightness;

        public float Red => _red;
        public float Green => _green;
        public float Blue => _blue;
        public float Opacity => _opacity;

        public int UseCount
        {
            set => _useCount = value;
            get => _useCount;
        }

        /// <summary>
        /// Static and shared by all instances; an empty array means ordering and equality use the
        /// ARGB integer instead of these keys.
        /// </summary>
        public static SortOrderItem[] SortOrder = new SortOrderItem[0];

        public float GetSortOptionValue(SortOption sortOption)
        {
            // Stays 0 for any value outside the enum.
            float value = 0;

            switch (sortOption)
            {
                case SortOption.Hue:
                    value = Hue;
                    break;

                case SortOption.Saturation:
                    value = Saturation;
                    break;

                case SortOption.Brightness:
                    value = Brightness;
                    break;

                case SortOption.Red:
                    value = Red;
                    break;

                case SortOption.Green:
                    value = Green;
                    break;

                case SortOption.Blue:
                    value = Blue;
                    break;

                case SortOption.Opacity:
                    value = Opacity;
                    break;
            }

            return value;
        }

        public string Name
        {
            get
            {
                string name = Color.Name;

                if (!Color.IsKnownColor)
                {
                    // Colors without a known name show as six hex digits of red, green and blue;
                    // alpha is left out, so two colors differing only in opacity share a name.
                    name = string.Format("{0:X2}{1:X2}{2:X2}",  Color.R, Color.G, Color.B);
                }

                return name;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public static List<SortableColor> GetBrightColorSet(params SortableColor[] colorsToOmit)
        {
            List<SortableColor> colors = new List<SortableColor>();

            // With start 256 and step 256 each channel takes 256 then 0, and 256 is clamped to
            // 255, giving the pure and mixed primaries at full strength.
            AddIncrementalColors(colors, colorsToOmit, 256, 256, 120);
            // Step 128 adds the middle level: each channel runs 256, 128, 0, clamped to 255, 128,
            // 0.
            AddIncrementalColors(colors, colorsToOmit, 256, 128, 60);

            return colors;
        }

        private static void AddIncrementalColors(List<SortableColor> colors, SortableColor[] colorsToOmit, int start, int increment, int minimum)
        {
            for (int red = start; red >= 0; red -= increment)
            {
                // A channel value that has dropped below the minimum is snapped to 0, so the loop
                // visits 0 once and then ends.
                if (red < minimum)
                {
                    red = 0;
                }

                for (int green = start; green >= 0; green -= increment)
                {
                    if (green < minimum)
                    {
                        green = 0;
                    }

                    for (int blue = start; blue >= 0; blue -= increment)
                    {
                        if (blue < minimum)
                        {
                            blue = 0;
                        }

                        // Skips grays, where all three channels are equal.
                        if (red != green || red != blue || green != blue)
                        {
                            // Channels start at 256 so halving steps land on 128; they are clamped
                            // to 255 before building the color.
                            int r = red > 255 ? 255 : red;
                            int g = green > 255 ? 255 : green;
                            int b = blue > 255 ? 255 : blue;
                            SortableColor sortableColor = new SortableColor(Color.FromArgb(r, g, b));

                            // Contains uses Equals, which goes through CompareTo, so omission and
                            // duplicate checks follow the current SortOrder. Brightness is the
                            // mean of the largest and smallest channel over 255: (255,0,0) gives
                            // 0.5 and is kept, (128,0,0) gives about 0.25 and is dropped.
                            if (!colorsToOmit.Contains(sortableColor)
                                && !colors.Contains(sortableColor)
                                && sortableColor.Brightness >= 0.5)
                            {
                                colors.Add(sortableColor);
                            }
                        }
                    }
                }
            }
        }

        public class SortOrderItem
        {
            public readonly SortOption SortOption;
            public readonly bool Descending = false;

            public SortOrderItem(SortOption sortOption, bool descending)
            {
                SortOption = sortOption;
                Descending = descending;
            }
        }

        public enum SortOption
        {
            Red,
            Green,
            Blue,
            Hue,
            Saturation,
            Brightness,
            Opacity
        }

        public int CompareTo(SortableColor other)
        {
            int i = 0;

            // A null other sorts before this color.
            if (other == null)
            {
                i = 1;
            }
            else if (SortableColor.SortOrder.Length == 0)
            {
                // ToArgb puts alpha in the top byte of a signed int, so a color with alpha 255 is
                // negative and sorts before one with alpha 127.
                int thisArgb = Color.ToArgb();
                int otherArgb = other.Color.ToArgb();

                i = thisArgb.CompareTo(otherArgb);
            }
            else
            {
                // Keys are tried in order and the first unequal pair decides; if every key matches
                // the result stays 0.
                foreach (SortableColor.SortOrderItem sortOrderItem in SortableColor.SortOrder)
                {
                    float thisColorValue = this.GetSortOptionValue(sortOrderItem.SortOption);
                    float otherColorValue = other.GetSortOptionValue(sortOrderItem.SortOption);

                    if (thisColorValue != otherColorValue)
                    {
                        if (sortOrderItem.Descending)
                        {
                            // Descending swaps the sides, so a larger value gives -1 and sorts
                            // first.
                            i = otherColorValue > thisColorValue ? 1 : -1;
                        }
                        else
                        {
                            i = thisColorValue > otherColorValue ? 1 : -1;
                        }

                        break;
                    }
                }
            }

            return i;
        }

        public int CompareTo(object obj)
        {
            int i = 0;

            if (obj == null)
            {
                i = 1;
            }
            else if (obj is SortableColor)
            {
                i = this.CompareTo((SortableColor)obj);
            }
            else
            {
                // Values of other types cannot be ordered against a color.
                throw new ArgumentException("Object is not SortableColor");
            }

            return i;
        }

        bool IEquatable<SortableColor>.Equals(SortableColor other)
        {
            // Equality means every current sort key is equal, not that the underlying colors are
            // identical.
            return other != null && this.CompareTo(other) == 0;
        }

        public override bool Equals(object obj)
        {
            return obj != null && ((IEquatable<SortableColor>)this).Equals((SortableColor)obj);
        }

        public override int GetHashCode()
        {
            // Must match the rule CompareTo uses for equality, so colors equal under the ARGB
            // fallback hash the same.
            if (SortOrder.Length == 0)
            {
                return Color.ToArgb();
            }

            int hash = 17;

            foreach (SortOrderItem sortOrderItem in SortOrder)
            {
                // Folds each key value in order with the usual multiply-by-31 mix; unchecked lets
                // the product wrap instead of throwing.
                hash = unchecked(hash * 31 + GetSortOptionValue(sortOrderItem.SortOption).GetHashCode());
            }

            return hash;
        }
    }
}
