using System;
using System.Linq;
using System.Windows.Forms;
using USBSpect.Model;

namespace USBSpect
{
    /// <summary>
    /// Edits a nuclide category's name and ANSI category in place when OK is pressed. A blank
    /// name or the name of another category is refused.
    /// </summary>
    public partial class EditCategoryForm : Form
    {
        private readonly MSRadiationSourceCategory _category;

        public EditCategoryForm(MSRadiationSourceCategory category)
        {
            InitializeComponent();
            _category = category;
            nameText.Text = category.Name;
            ansiCategoryCombo.Text = category.AnsiCategory;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            string name = nameText.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show(this, "Please enter a category name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (RadiationSourceDB.Instance.RadiationSourceCategories.Any(x => x != _category && string.Compare(x.Name, name, true) == 0))
            {
                MessageBox.Show(this, "A category with this name already exists.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _category.Name = name;
            _category.AnsiCategory = ansiCategoryCombo.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
