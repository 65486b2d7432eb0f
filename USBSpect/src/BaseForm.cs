using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Provides a base for forms.
    /// </summary>
    public class BaseForm : Form
    {
        /// <summary>
        /// The exception from the most recent action, or null if there is no such exception.
        /// </summary>
        protected Exception _mostRecentException = null;

        /// <summary>
        /// Sets the initial position of the form.
        /// </summary>
        /// <param name="position">Position, or <see cref="Rectangle.Empty"/> if unknown.</param>
        public void InitialisePosition(Rectangle position)
        {
            // Rectangle.Empty means no saved position, so the form keeps its default placement and
            // size.
            if (position != Rectangle.Empty)
            {
                // Size is only restored for sizable borders, so a fixed-size form keeps its
                // designed size and only its location is restored.
                if ((FormBorderStyle == FormBorderStyle.Sizable) ||
                    (FormBorderStyle == FormBorderStyle.SizableToolWindow))
                {
                    // Size is set before clamping because the clamping below uses Width and
                    // Height.
                    Size = position.Size;
                }

                // Adjust if moved off-screen.
                Point location = position.Location;
                // Uses the working area of the screen that holds most of this form, which excludes
                // the taskbar.
                Rectangle workingArea = Screen.GetWorkingArea(this);
                // Right and bottom edges are pulled in first, then left and top; a form larger
                // than the working area ends up aligned to the left and top so its title bar stays
                // reachable.
                if ((location.X + Width) > (workingArea.Left + workingArea.Width))
                {
                    location.X = workingArea.Left + workingArea.Width - Width;
                }

                if (location.X < workingArea.Left)
                {
                    location.X = workingArea.Left;
                }

                if ((location.Y + Height) > (workingArea.Top + workingArea.Height))
                {
                    location.Y = workingArea.Top + workingArea.Height - Height;
                }

                if (location.Y < workingArea.Top)
                {
                    location.Y = workingArea.Top;
                }

                Location = location;
            }
        }

        /// <summary>
        /// Sets the window state as required.
        /// </summary>
        protected void InitialiseWindowState(FormWindowState windowState)
        {
            // A saved minimised state isn't restored, so the form never opens as just an icon; it
            // can still be minimised later.
            if (windowState != FormWindowState.Minimized)    // still want to be able to iconise form
            {
                WindowState = windowState;
            }
        }

        /// <summary>
        /// Closes the form with the specified dialog result.
        /// </summary>
        /// <param name="result">Result.</param>
        protected void FormClose(DialogResult result)
        {
            // DialogResult is set before Close so that a caller of ShowDialog sees this result.
            DialogResult = result;
            Close();
        }

        /// <summary>
        /// Set the format of a user data grid to match the data content.
        /// 
        /// Assumes that all entries in a row are either user editable or not (doesn't check
        /// each cell).
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        protected void FormatUserEditable(DataGridView dataGridView)
        {
            // Rows whose bound item doesn't implement IUserEditable, such as the new-row
            // placeholder, keep their current format.
            foreach (DataGridViewRow dataGridRow in dataGridView.Rows)
            {
                // All cells in row must have same read-only value.
                IUserEditable rowData = dataGridView.GetRowDataItem<IUserEditable>(dataGridRow);
                if (rowData != null)
                {
                    FormatUserEditable(dataGridRow, rowData.IsUserEditable);
                }
            }
        }

        /// <summary>
        /// Set the format of a user data grid to match the specified value.
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        /// <param name="isUserEditable"><c>true</c> if it can be edited; <c>false</c> otherwise.</param>
        protected void FormatUserEditable(DataGridView dataGridView, bool isUserEditable)
        {
            foreach (DataGridViewRow dataGridRow in dataGridView.Rows)
            {
                // All cells in row must have same read-only value.
                FormatUserEditable(dataGridRow, isUserEditable);
            }
        }

        /// <summary>
        /// Set the format of a user data grid row to match the specified value.
        /// </summary>
        protected void FormatUserEditable(DataGridViewRow row, bool isUserEditable)
        {
            // All cells in row must have same read-only value.
            row.ReadOnly = !isUserEditable;
            // The background colour shows the read-only state, so rows that can't be edited are
            // grey.
            row.DefaultCellStyle.BackColor = (isUserEditable ? Color.White : Color.LightGray);
        }

        /// <summary>
        /// Set the format of a user data grid cell to match the data content.
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        /// <param name="columnName">Column name.</param>
        protected void FormatUserEditable(DataGridView dataGridView, string columnName)
        {
            foreach (DataGridViewRow dataGridRow in dataGridView.Rows)
            {
                // All cells in row must have same read-only value.
                IUserEditable rowData = dataGridView.GetRowDataItem<IUserEditable>(dataGridRow);
                if (rowData != null)
                {
                    FormatUserEditable(dataGridRow, columnName, rowData.IsUserEditable);
                }
            }
        }

        /// <summary>
        /// Set the format of a user data grid cell to match the specified value.
        /// </summary>
        /// <param name="row">Data grid view row.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="isUserEditable"><c>true</c> if it can be edited; <c>false</c> otherwise.</param>
        protected void FormatUserEditable(DataGridViewRow row, string columnName, bool isUserEditable)
        {
            // Throws if the grid has no column of that name.
            DataGridViewCell cell = row.Cells[columnName];
            cell.ReadOnly = !isUserEditable;
            cell.Style.BackColor = (isUserEditable ? Color.White : Color.LightGray);
        }

        /// <summary>
        /// Validate the contents of a user-entered grid cell,
        /// and cancels/rejects the edit if required.
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        /// <param name="e">Event data.</param>
        /// <param name="isRequired">
        /// True if the value can't be empty or just white space.
        /// </param>
        /// <param name="mustBeUnique">
        /// True if the value must be unique relative to cells in the same column.
        /// </param>
        /// <param name="minValue">
        /// Minimum value allowed, for numeric data types.
        /// </param>
        /// <param name="maxValue">
        /// Maximum value allowed, for numeric data types.
        /// </param>
        /// <param name="isRequiredText">
        /// Text to describe what to do if required and empty, or null to use default text.
        /// </param>
        /// <param name="mustBeUniqueText">
        /// Text to describe what to do if it must be unique, and it isn't, or null to use
        /// default text.
        /// </param>
        /// <returns>
        /// True if okay, false if it had to be cancelled/rejected.
        /// </returns>
        protected bool ValidateCell(
            DataGridView dataGridView, DataGridViewCellValidatingEventArgs e, 
            bool isRequired, bool mustBeUnique, double minValue, double maxValue,
            string isRequiredText, string mustBeUniqueText)
        {
            // Starts false so that every branch must set it explicitly.
            bool isValid = false;

            int columnIndex = e.ColumnIndex;
            string columnName = dataGridView.Columns[columnIndex].Name;
            Type valueType = dataGridView.Columns[columnIndex].ValueType;
            string format = dataGridView.Columns[columnIndex].DefaultCellStyle.Format;

            string error = String.Empty; 
            bool isValueOutOfRange = false;
            bool isValueNotUnique = false;
            bool isPercentageFormat = false;

            // Leading and trailing white space is ignored, so text of only spaces counts as blank.
            string value = e.FormattedValue.ToString().Trim();
            // Blank input skips parsing, range and uniqueness checks, so the error text here comes
            // only from the required check.
            if (value.Length == 0)
            {
                // Will be the case if it isn't required
                if (isRequired)
                {
                    isValid = false;
                    error = isRequiredText;
                    if (String.IsNullOrEmpty(error))
                    {
                        error = "The value can't be blank";
                    }
                }
                else
                {
                    isValid = true;
                }
            }
            else
            {
                // Handle percentage values.
                if (format.Length > 0 && format[0] == 'P' && value[value.Length-1] == '%')
                {
                    isPercentageFormat = true;
                    // Trims again so that "50 %" parses after the sign is removed.
                    value = value.Substring(0, value.Length-1).Trim();
                }

                // For efficiency want to convert this incoming value to a primitive where possible,
                // and create a new string for the value only if the incoming value is not
                // the standard format.
                if (valueType == typeof(int))
                {
                    int intValue;
                    isValid = Int32.TryParse(value, out intValue);
                    if (isValid)
                    {
                        if (isPercentageFormat)
                        {
                            // Integer division truncates toward zero, so an entry of "250%" is
                            // checked as 2 and "-150%" as -1.
                            intValue = intValue / 100;
                        }

                        isValid = (intValue >= minValue && intValue <= maxValue);
                        isValueOutOfRange = !isValid;
                    }
                }
                else if (valueType == typeof(double))
                {
                    double doubleValue;
                    isValid = Double.TryParse(value, out doubleValue);
                    if (isValid)
                    {
                        if (isPercentageFormat)
                        {
                            // A percentage entry is checked as a fraction, so "50%" is compared
                            // with the range as 0.5; minValue and maxValue must be given as
                            // fractions too.
                            doubleValue = doubleValue / 100.0;
                        }

                        isValid = (doubleValue >= minValue && doubleValue <= maxValue);
                        isValueOutOfRange = !isValid;
                    }
                }
                else
                {
                    // Don't need to convert to a primitive.
                    isValid = true;
                }

                // Uniqueness is checked only after parsing and range checks pass, so a value that
                // fails those reports that error rather than a duplicate.
                if (isValid && mustBeUnique)
                {
                    // Compares with every other row, including the new-row placeholder, whose
                    // value is skipped when null.
                    for (int row = 0; row < dataGridView.Rows.Count; row++)
                    {
                        // Skips the row being edited so that re-entering its own value is never
                        // reported as a duplicate.
                        if (row != e.RowIndex)
                        {
                            string otherValue = Convert.ToString(dataGridView.Rows[row].Cells[columnIndex].Value);
                            // The comparison ignores case and surrounding spaces, so "Abc" and "
                            // abc " clash.
                            if (otherValue != null && String.Compare(value, otherValue.Trim(), true) == 0)
                            {
                                isValueNotUnique = true;
                                isValid = false;
                            }
                        }
                    }                    
                }

                if (!isValid)
                {
                    // Only one reason is reported, in this order: out of range, then not unique,
                    // then not valid.
                    if (isValueOutOfRange)
                    {
                        // The bounds appear in the current culture's default number format, not
                        // the column's format, so a percentage column bounded 0 to 1 shows
                        // "between 0 and 1".
                        error = String.Format("The value must be between {0} and {1}",
                                              minValue, maxValue);
                    }
                    else if (isValueNotUnique)
                    {
                        error = mustBeUniqueText;
                        if (String.IsNullOrEmpty(error))
                        {
                            error = "The value must be unique";
                        }
                    }
                    else
                    {
                        error = "The value is not in a valid format";
                    }
                }
            } 
            
            if (!isValid)
            {
                // Cancelling keeps the focus in the cell until the value is corrected or the edit
                // is abandoned; the row error text stays until HandleCellValidated clears it.
                e.Cancel = true;
                dataGridView.Rows[e.RowIndex].ErrorText = error;
            }

            return isValid;
        }

        /// <summary>
        /// Converts percentages appropriately, and marks the event as being handled
        /// if this is done.
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        /// <param name="e">Event data.</param>
        protected void HandleCellParsing(DataGridView dataGridView, DataGridViewCellParsingEventArgs e)
        {
            // Mirrors the percentage handling in ValidateCell so that the stored value matches the
            // value that was range checked.
            string value = e.Value.ToString().Trim();
            if (value.Length > 0)
            {
                string format = dataGridView.Columns[e.ColumnIndex].DefaultCellStyle.Format;
                if (format.Length > 0 && format[0] == 'P' && value[value.Length - 1] == '%')
                {
                    value = value.Substring(0, value.Length - 1).Trim();
                    Type valueType = dataGridView.Columns[e.ColumnIndex].ValueType;
                    bool isValid = false;
                    if (valueType == typeof(int))
                    {
                        int intValue;
                        isValid = Int32.TryParse(value, out intValue);
                        if (isValid)
                        {
                            // Same truncation as in ValidateCell: "250%" is stored as 2.
                            e.Value = intValue / 100;
                        }
                    }
                    else if (valueType == typeof(double))
                    {
                        double doubleValue;
                        isValid = Double.TryParse(value, out doubleValue);
                        if (isValid)
                        {
                            // "50%" is stored as 0.5, matching how a 'P' format displays it again
                            // as 50%.
                            e.Value = doubleValue / 100.0;
                        }
                    }

                    // ParsingApplied is left false when the text doesn't parse, so the grid's own
                    // parsing runs and can raise a data error.
                    if (isValid)
                    {
                        e.ParsingApplied = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handles a data error by displaying a message to this effect.
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        /// <param name="e">Event data.</param>
        protected void HandleDataError(DataGridView dataGridView, DataGridViewDataErrorEventArgs e)
        {
            // The message covers any data error; the event's exception and context aren't
            // inspected, and any stored exception message is appended by ShowError.
            ShowError("The data is not in a valid format");
        }

        /// <summary>
        /// Handles the cell value changed event by clearing the error text.
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        /// <param name="e">Event data.</param>
        protected void HandleCellValidated(DataGridView dataGridView, DataGridViewCellEventArgs e)
        {
            // Clears any message set by ValidateCell once the cell passes validation.
            dataGridView.Rows[e.RowIndex].ErrorText = String.Empty;
        }

        /// <summary>
        /// Cancel the delete (and show the user a dialog that explains why the delete was invalid),
        /// if:
        /// - the item is a predefined item;
        /// - the default item for the app; or
        /// - the current app settings refer to it.
        /// 
        /// Assumes that the row will match the the type required, i.e. there is nothing to
        /// prevent it from being deleted based on the item's type.
        /// 
        /// Assumes that if the item has a non-empty name, then it is unique.
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        /// <param name="e">Event data.</param>
        protected void HandleUserDeletingRow(DataGridView dataGridView, DataGridViewRowCancelEventArgs e)
        {
            // A row not bound to an IUserEditable item is left to delete without confirmation.
            IUserEditable rowData = dataGridView.GetRowDataItem<IUserEditable>(e.Row);
            if (rowData != null)
            {
                INamedItem namedRowData = rowData as INamedItem;
                // A null name gives the generic confirmation text instead of a quoted name.
                string name = (namedRowData == null) ? null : namedRowData.Name;
                HandleUserDeletingRow(dataGridView, e, rowData.IsUserEditable, name);
            }
        }

        /// <summary>
        /// Cancel the delete (and show the user a dialog that explains why the delete was invalid),
        /// if:
        /// - the item is a predefined item;
        /// - the default item for the app; or
        /// - the current app settings refer to it.
        /// 
        /// Assumes that if the item has a non-empty name, then it is unique.
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        /// <param name="e">Event data.</param>
        protected void HandleUserDeletingRow(DataGridView dataGridView, DataGridViewRowCancelEventArgs e, bool isUserEditable, string name)
        {
            if (isUserEditable)
            {
                // The delete proceeds only if the user chooses OK.
                e.Cancel = !ConfirmOkToDelete(name);
            }
            else
            {
                // Items that can't be edited are never deleted, and no message is shown.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Determine if the row being pointed to is deletable. 
        /// 
        /// Assumes that:
        /// - this test is only relevant for user data rows;
        /// - the row will match the type required, i.e. there is nothing to
        ///   prevent it from being deleted based on the item's type.
        /// - if the item has a non-empty name, then it is unique.
        /// </summary>
        /// <param name="dataGridView">Data grid view, cannot be <c>null</c>.</param>
        /// <returns><c>true</c> if the action can be taken, <c>false</c> otherwise.</returns>
        protected bool IsRowDeletable(DataGridView dataGridView, DataGridViewCellEventArgs e)
        {
            // Throws if RowIndex is negative, as it is for header cells.
            DataGridViewRow dataGridRow = dataGridView.Rows[e.RowIndex];
            return IsRowDeletable(dataGridView, dataGridRow);
        }

        /// <summary>
        /// Determine if the row is deletable. 
        /// 
        /// Assumes that:
        /// - this test is only relevant for user data rows;
        /// - the row will match the type required, i.e. there is nothing to
        ///   prevent it from being deleted based on the item's type.
        /// - if the item has a non-empty name, then it is unique.
        /// </summary>
        /// <param name="dataGridView">Data grid view, cannot be <c>null</c>.</param>
        /// <param name="row">Data grid view row, cannot be <c>null</c>.</param>
        /// <returns><c>true</c> if the action can be taken, <c>false</c> otherwise.</returns>
        protected bool IsRowDeletable(DataGridView dataGridView, DataGridViewRow row)
        {
            bool result = false;

            IUserEditable rowData = dataGridView.GetRowDataItem<IUserEditable>(row);
            if (rowData != null)
            {
                // Rows without IUserEditable data are never deletable.
                result = rowData.IsUserEditable;
            } 

            return result;
        }

        /// <summary>
        /// Adds a new row.
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        protected void AddNewRow(DataGridView dataGridView)
        {
            // A grid not bound through a BindingSource gets no new row, because the call below
            // does nothing for null.
            AddNewRow(dataGridView, dataGridView.DataSource as BindingSource);
        }

        /// <summary>
        /// Adds a new row.
        /// 
        /// Added because setting focus on specified control within a data row won't necessarily work
        /// if it is Visible = false, while this approach should do so and match standard behaviour when entering a
        /// new row.
        /// </summary>
        /// <param name="dataGridView">Data grid view.</param>
        /// <param name="bindingSource">Binding source for data grid view.</param>
        protected void AddNewRow(DataGridView dataGridView, BindingSource bindingSource)
        {
            if (bindingSource != null)
            {
                // Read before AddNew, because adding commits the current row and clears the dirty
                // state.
                bool isCurrentRowDirty = dataGridView.IsCurrentRowDirty;
                bindingSource.AddNew();

                // When the previous row had uncommitted edits, no cell is selected or put into
                // edit mode.
                if (!isCurrentRowDirty)
                {
                    // The loop doesn't stop at the first success, so the last cell that can be
                    // edited and selected ends up current and in edit mode.
                    foreach (DataGridViewCell cell in dataGridView.CurrentRow.Cells)
                    {
                        if (!cell.ReadOnly)
                        {
                            try
                            {
                                // This will fail if the cell's Visible value is false, which is why search for another
                                // candidate, and always wrap in a try/catch.
                                dataGridView.CurrentCell = cell;
                                dataGridView.BeginEdit(false);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes current item from binding source (provides confirmation).
        /// </summary>
        /// <param name="bindingSource">Binding source.</param>
        protected void DeleteCurrentRow(BindingSource bindingSource)
        {
            DeleteCurrentRow(bindingSource, true);
        }

        /// <summary>
        /// Deletes current item from binding source (optionally provides confirmation).
        /// </summary>
        /// <param name="bindingSource">Binding source.</param>
        /// <param name="askForConfirmation"><c>true</c> to ask for confirmation; <c>false</c> if not.</param>
        protected void DeleteCurrentRow(BindingSource bindingSource, bool askForConfirmation)
        {
            // Does nothing when the binding source has no current item, such as for an empty list.
            if (bindingSource.Current != null)
            {
                INamedItem item = bindingSource.Current as INamedItem; // some things aren't named!
                string name = (item == null) ? null : item.Name;
                if (!askForConfirmation || ConfirmOkToDelete(name))
                {
                    // Removal goes through the virtual method so that derived forms can act on the
                    // removed item.
                    RemoveCurrent(bindingSource);
                }
            }
        }

        /// <summary>
        /// Removes currently selected item from the binding source.
        /// </summary>
        /// <param name="bindingSource">Binding source.</param>
        /// <returns>The removed item.</returns>
        protected virtual object RemoveCurrent(BindingSource bindingSource)
        {
            // Read before removal, because afterwards Current refers to a different item or null.
            object currentItem = bindingSource.Current;
            bindingSource.RemoveCurrent();
            // EndEdit commits the removal and any pending edit to the underlying list.
            bindingSource.EndEdit();
            return currentItem;
        }

        /// <summary>
        /// Show dialog to check if it is okay to delete the specified item.
        /// 
        /// Assumes name is okay for use in caption and text, i.e. no need to strip out any characters.
        /// </summary>
        /// <param name="name">Item name.</param>
        /// <returns><c>true</c> if the item can be deleted; <c>false</c> if not.</returns>
        protected bool ConfirmOkToDelete(string name)
        {
            string text = null;
            if (name == null)
            {
                text = "Do you want to delete this item? This can't be undone.";
            }
            else
            {
                text = String.Format("Do you want to delete item '{0}'? This can't be undone.", name);
            }
            return ShowOkCancelDialog("Warning", text);
        }

        /// <summary>
        /// Shows an error message with the specified text.
        /// </summary>
        /// <param name="errorText">Error text.</param>
        protected void ShowError(string errorText)
        {
            ShowError("Data entry error", errorText);
        }

        /// <summary>
        /// Shows an error message with the specified text.
        /// 
        /// Assumes caption and text are okay for display without stripping out any characters.
        /// </summary>
        /// <param name="caption">Error caption.</param>
        /// <param name="errorText">Error text.</param>
        protected void ShowError(string caption, string errorText)
        {
            // The stored exception is shown once and then cleared, so it can't be attached to a
            // later, unrelated error.
            ShowError(caption, errorText, _mostRecentException);
            _mostRecentException = null;
        }

        /// <summary>
        /// Shows an error message with the specified text, and optionally an exception message.
        /// 
        /// Assumes caption and text are okay for display without stripping out any characters.
        /// </summary>
        /// <param name="caption">Error caption.</param>
        /// <param name="errorText">Error text.</param>
        /// <param name="ex">An exception, or null.</param>
        protected void ShowError(string caption, string errorText, Exception ex)
        {
            // The exception message is appended after a space; an exception with an empty message
            // adds nothing.
            if (ex != null && !String.IsNullOrEmpty(ex.Message))
            {
                errorText += " " + ex.Message;
            }

            // Owned by this form, so the message stays in front of it and blocks input to it until
            // dismissed.
            MessageBox.Show(this, errorText, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Shows an OK/Cancel dialog with the specified caption and text.
        /// 
        /// Assumes caption and text are okay for display without stripping out any characters.
        /// </summary>
        /// <param name="caption">Dialog caption.</param>
        /// <param name="text">Dialog message text.</param>
        protected bool ShowOkCancelDialog(string caption, string text)
        {
            // Closing the dialog with Escape or the close button counts as Cancel.
            return (MessageBox.Show(this, text, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK);
        }
    }
}
