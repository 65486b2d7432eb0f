/*
 * Tests that `TriStateTreeView` passes checks down to children and up to parents, and that
 * `CustomList` keeps one control per distinct item.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenreRel;

namespace USBSpect.Tests
{
    public class ZenreRelTests
    {
        [Fact]
        public void TriStateCheckPropagatesToChildrenAndParents()
        {
            using (TriStateTreeView tree = new TriStateTreeView())
            {
                TriStateTreeNode parent = new TriStateTreeNode("parent", false);
                TriStateTreeNode first = new TriStateTreeNode("first", false);
                TriStateTreeNode second = new TriStateTreeNode("second", false);
                parent.Nodes.Add(first);
                parent.Nodes.Add(second);
                tree.Nodes.Add(parent);

                first.Checked = true;
                // With one of the two children checked, the parent reports null, the mixed state.
                Assert.Null(parent.Checked);

                second.Checked = true;
                // Once all the children are checked, the parent becomes checked.
                Assert.True(parent.Checked);

                // Unchecking the parent must clear each of its children.
                parent.Checked = false;
                Assert.False(first.Checked);
                Assert.False(second.Checked);
            }
        }

        [Fact]
        public void CustomListMakesOneControlPerItem()
        {
            using (CustomList list = new CustomList(typeof(Label)))
            {
                list.Items.Add("a");
                list.Items.Add("b");
                // The duplicate "b" is not added, so the count stays at 2.
                list.Items.Add("b");
                Assert.Equal(2, list.Items.Count);
                Assert.Equal(2, list.ItemControls.Count());
                Assert.NotNull(list.GetControlForItem("b"));

                // Removing an item must also drop its control.
                list.Items.Remove("a");
                Assert.Single(list.ItemControls);
                Assert.Null(list.GetControlForItem("a"));
            }
        }
    }
}
