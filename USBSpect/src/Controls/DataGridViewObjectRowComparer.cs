/*
 * Sorts DataGridView rows by the IComparable values in their Tag properties, ascending or
 * descending as chosen at construction, with ascending as the default. Arguments that are not
 * rows, or rows whose tags are not comparable, throw ArgumentException.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace USBSpect.Controls {
    public class DataGridViewObjectRowComparer : IComparer {

        #region Private members ...

        private SortOrder _sortOrder = SortOrder.Ascending;

        #endregion

        #region Construction ...

        public DataGridViewObjectRowComparer() : this(SortOrder.Ascending) { }

        public DataGridViewObjectRowComparer(SortOrder sortOrder) {
            _sortOrder = sortOrder;
        }

        #endregion

        #region Implementation of IComparer ...

        public int Compare(object x, object y) {
            int result = 0;

            // Null rows sort before non-null ones whatever the sort order, because these branches
            // skip the descending reversal further down.
            if (x == null && y == null)
                result = 0;
            else if (x == null)
                result = -1;
            else if (y == null)
                result = 1;
            else {
                // Both arguments are type-checked before either Tag is read.
                if (!(x is DataGridViewRow))
                    throw new ArgumentException("First argument is not DataGridViewRow");
                if (!(y is DataGridViewRow))
                    throw new ArgumentException("Second argument is not DataGridViewRow");

                object xRowTag = ((DataGridViewRow)x).Tag;
                object yRowTag = ((DataGridViewRow)y).Tag;

                if (!(xRowTag is IComparable))
                    throw new ArgumentException("First argument is not IComparable");
                if (!(yRowTag is IComparable))
                    throw new ArgumentException("Second argument is not IComparable");

                // The order comes from the first Tag's CompareTo; the stored sort order is
                // applied here, so descending order reverses the result.
                result = ((IComparable)xRowTag).CompareTo(yRowTag);
                // Math.Sign limits the flipped value to a unit step, so a CompareTo result of 7
                // becomes -1 and -3 becomes 1.
                if (_sortOrder == SortOrder.Descending)
                    result = -Math.Sign(result);
            }

            return result;
        }

        #endregion

    }
}
