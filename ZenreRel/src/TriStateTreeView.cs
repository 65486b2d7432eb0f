/*
 * Gives tree nodes a three-way check value (true, false, or null for indeterminate) and a tree
 * view that draws and toggles it. Setting a node's value pushes it down through all descendants,
 * then recomputes each ancestor from its children. Every real state change picks a matching image
 * key and, if the node sits in a TriStateTreeView, raises that view's AfterCheck event. The view
 * builds the three check-box images under those same keys, and toggles a node only when a click
 * lands on its icon. A node can also take its Text from a property of a bound data object and
 * follow that object's PropertyChanged notifications.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZenreRel
{

    /// <summary>
    /// TreeView node that can have checked (checked, unchecked, indeterminate) state values.
    /// </summary>
    public class TriStateTreeNode : TreeNode {

        /// <summary>
        /// Tells AfterCheck handlers why a state changed: Created from the constructor, Clicked
        /// from the icon hit test, ParentChanged for values pushed down, ChildChanged for values
        /// rolled up, and Unknown from the Checked setter.
        /// </summary>
        public enum CheckAction{ Created, Clicked, ParentChanged, ChildChanged, Unknown };

        private PropertyInfo _displayMemberInfo;
        private object _dataSource;
        private string _displayMember;
        
        /// <summary>
        /// Starts at false, so a node constructed with false hits the no-change return in SetState:
        /// it sets no image key and raises no event.
        /// </summary>
        private bool? m_isChecked = false;

        public bool? Checked
        {
            get { return this.m_isChecked; }
            // Assigning null here makes the whole subtree indeterminate, because the same value is
            // pushed to every descendant.
            set { if (this.m_isChecked != value) SetChecked(value, true, true, CheckAction.Unknown); }
        }
        public object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                if (_dataSource != value)
                {
                    // The old source is unhooked before it is replaced, so that it stops rewriting
                    // this node's Text; UpdateBindingPropertys then copies the new value straight
                    // away.
                    if (_dataSource is System.ComponentModel.INotifyPropertyChanged)
                        (_dataSource as System.ComponentModel.INotifyPropertyChanged).PropertyChanged -= new PropertyChangedEventHandler(Object_PropertyChanged);
                    _dataSource = value;
                    if (_dataSource is System.ComponentModel.INotifyPropertyChanged)
                        (_dataSource as System.ComponentModel.INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(Object_PropertyChanged);
                    UpdateBindingPropertys();
                }
            }
        }
        public string DisplayMember
        {
            get
            {
                return _displayMember;
            }
            set
            {
                if (_displayMember != value)
                {
                    _displayMember = value;
                    UpdateBindingPropertys();
                }
            }
        }

        private void Object_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the exact DisplayMember name is copied, and the property value must
            // be a string or null for the cast.
            if (_displayMemberInfo != null && string.Compare(e.PropertyName, this.DisplayMember) == 0)
            {
                this.Text = (string)_displayMemberInfo.GetValue(this.DataSource, null);
            }
        }

        private void UpdateBindingPropertys()
        {
            if (this.DataSource != null && !string.IsNullOrWhiteSpace(this.DisplayMember))
            {
                // DisplayMember must name a public property on the source's runtime type, or the
                // lookup yields null and the next line cannot read it.
                _displayMemberInfo = this.DataSource.GetType().GetProperty(_displayMember);
                this.Text = (string)_displayMemberInfo.GetValue(this.DataSource, null);                
            }
            else
            {
                // A null info makes Object_PropertyChanged ignore any further notifications.
                _displayMemberInfo = null;
            }
        }

        /// <summary>
        /// At construction the node has no parent, children or TreeView yet, so only the node's own
        /// state and image key change here and no event is raised.
        /// </summary>
        public TriStateTreeNode(string text, bool? check) : base(text)
        {
            SetChecked(check, true, true, CheckAction.Created);
        }

        /// <summary>
        /// Accepts only true or false, so outside callers cannot set indeterminate through this
        /// overload; that state comes from rolling up mixed children.
        /// </summary>
        public void SetChecked(bool value, CheckAction action)
        {
            SetChecked(value, true, true, action);
        }

        private void SetState(bool? state, CheckAction action)
        {
            // Kept so the event can report the value from before the change.
            bool? oldval = this.m_isChecked;

            if (this.m_isChecked == state)
                    return; // do nothing, no change
                
            this.m_isChecked = state;

            // These keys must match the names the view's constructor adds to its ImageList.
            if (!state.HasValue)
                ImageKey = "indeterminate";
            else if (state == true)
                ImageKey = "checked";
            else
                ImageKey = "unchecked";

            SelectedImageKey = ImageKey;

            // Nodes not yet added to a TriStateTreeView change state silently.
            if (TreeView is TriStateTreeView)
                (TreeView as TriStateTreeView).RaiseNodeCheckedChanged(this, oldval, action);
        }

        private void UpdateParentState(bool recurseUp)
        {
            // Iterate through all child nodes.
            // If mixed of checked and unchecked children then set parent as indeterminate.
            // If all children are checked then check the parent.
            // Else uncheck the parent
            bool hasChecked = false;
            // An indeterminate child sets both flags, which forces this node to indeterminate.
            bool hasUnchecked = false;  

            foreach (TreeNode node in this.Nodes)
            {
                if (node is TriStateTreeNode)
                {
                    TriStateTreeNode child = (node as TriStateTreeNode);

                    if (child.Checked == null)
                    {
                        hasChecked = true;
                        hasUnchecked = true;
                    }
                    else if (child.Checked == true)
                        hasChecked = true;
                    else
                        hasUnchecked = true;

                    // If already have mixed children then don't need to
                    // check anymore
                    if (hasChecked && hasUnchecked)
                        break;
                }
            }
            // Mixed children (true and false) give null; all true gives true; all false gives
            // false; a node with no tri-state children comes out false. The recursion upward runs
            // even when this node's state did not change.
            SetState((hasChecked && hasUnchecked) ? null : (!hasChecked && !hasUnchecked ? (bool?)false : (bool?)hasChecked), CheckAction.ChildChanged);

            // Need to iterate up the tree as this nodes parent's parent might need
            // its state updating. Continue all way up the tree
            if (recurseUp && this.Parent is TriStateTreeNode)
                (this.Parent as TriStateTreeNode).UpdateParentState(recurseUp);
        }

        /// <summary>
        /// Works post-order: each child subtree is settled first, then this node is derived from
        /// its children without walking up, since the caller covers every node. Leaves keep their
        /// own values.
        /// </summary>
        public void UpdateState()
        {
            // base updtae calls for all child nodes
            if (this.Nodes.Count > 0)
            {
                foreach (TreeNode node in this.Nodes)
                {
                    if (node is TriStateTreeNode)
                    {
                        (node as TriStateTreeNode).UpdateState();
                    }
                }
                this.UpdateParentState(false);
            }
        }

        /// <summary>
        /// Children are called with updateParent false so they do not each trigger a roll-up; the
        /// single parent update after the loop sees all the new child values at once.
        /// </summary>
        private void SetChecked(bool? check, bool updateParent, bool updateChildren, CheckAction action)
        {
            SetState(check, action);

            // Now need to iterate all children and set their states as well. Continue
            // iterating all the way down the tree
            if (updateChildren)
            {
                foreach (TreeNode node in this.Nodes)
                {
                    if (node is TriStateTreeNode)
                        (node as TriStateTreeNode).SetChecked(check, false, true, CheckAction.ParentChanged);
                }
            }

            // And recursively update parent states
            if (updateParent && this.Parent is TriStateTreeNode)
                (this.Parent as TriStateTreeNode).UpdateParentState(true);
        }

        public void ToggleCheck(CheckAction action)
        {
            // Indeterminate and unchecked both become checked; only checked becomes unchecked.
            SetChecked(this.Checked == null ? true : (this.Checked == false ? (bool?)true : (bool?)false), true, true, action);
        }
    }

    /// <summary>
    /// Tri state treeview, includes a delegate for check changed.
    /// </summary>
    public class TriStateTreeView : TreeView
    {
        /// <summary>
        /// Mirrors the native POINT layout: two 32-bit integers in order.
        /// </summary>
        internal struct Win32Point
        {
            internal Int32 x;
            internal Int32 y;
        };

        /// <summary>
        /// Sequential layout keeps the field order that TVM_HITTEST expects when the struct is
        /// copied to unmanaged memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct TVHITTESTINFO
        {
            internal Win32Point pt;
            internal UInt32 flags;
            internal IntPtr hItem;
         
            internal TVHITTESTINFO(Int32 x, Int32 y, UInt32 flg)
            {
                pt.x = x;
                pt.y = y;
                flags = flg;
                hItem = IntPtr.Zero;
            }
        };

        internal const int TV_FIRST = 0x1100;
        /// <summary>
        /// Works out to 0x1111.
        /// </summary>
        internal const Int32 TVM_HITTEST = (TV_FIRST + 17);

        /// <summary>
        /// Bit flags the hit test sets in TVHITTESTINFO.flags to say which part of the item lies
        /// under the point.
        /// </summary>
        internal const uint TVHT_ONITEMICON = 0x0002;
        internal const uint TVHT_ONITEMLABEL = 0x0004;

        [System.Runtime.InteropServices.DllImport("user32.dll")] 
        public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        public delegate void CheckChangedEventHandler(TriStateTreeView sender, TriStateTreeNode node, bool? oldVal, TriStateTreeNode.CheckAction action);

        /// <summary>
        /// Reports true and has no setter, so the designer cannot switch check boxes off; checks
        /// are drawn through node images instead.
        /// </summary>
        [DefaultValue(true), Browsable(false)]
        public new bool CheckBoxes
        {
            get
            {
                return true;
            }
        }
        public event CheckChangedEventHandler AfterCheck;

        private IContainer components;

        public TriStateTreeView()
	    {
            InitializeComponent();

            // The 32x32 images are drawn into an ImageList whose default ImageSize is 16x16, so
            // they are scaled down when shown.
            this.ImageList = new ImageList();
            Bitmap bmpUnchecked = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(bmpUnchecked))
            {
                ControlPaint.DrawCheckBox(g, 0, 0, 32, 32, ButtonState.Normal);
            }
            Bitmap bmpChecked = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(bmpChecked))
            {
                ControlPaint.DrawCheckBox(g, 0, 0, 32, 32, ButtonState.Checked);
            }
            Bitmap bmpInderminate = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(bmpInderminate))
            {
                ControlPaint.DrawMixedCheckBox(g, 0, 0, 32, 32, ButtonState.Checked);
            }
            this.ImageList.Images.Add("unchecked", bmpUnchecked);
            this.ImageList.Images.Add("checked", bmpChecked);
            this.ImageList.Images.Add("indeterminate", bmpInderminate);
        }

        public void UpdateNodeStates()
        {
            foreach (TreeNode node in this.Nodes)
            {
                if (node is TriStateTreeNode)
                {
                    (node as TriStateTreeNode).UpdateState();
                }
            }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            // NOTE: This is a slightly hacked way of determining if the checkbox
            // has been clicked but it is better than finding icons within the node
            // bounds because it ignores the node indentation
          
            if (e.Node is TriStateTreeNode)
            {
                TriStateTreeNode node = (e.Node as TriStateTreeNode);

                // e.X and e.Y are in the control's client coordinates, as the hit test requires.
                TVHITTESTINFO tvht = new TVHITTESTINFO(e.X, e.Y, 0);
                // Mono has no native tree view to answer TVM_HITTEST: there the image is the box left of the label.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    tvht.flags = (e.X < node.Bounds.Left && e.X >= node.Bounds.Left - this.ImageList.ImageSize.Width - 4) ? TVHT_ONITEMICON : 0;
                else
                {
                // The struct is copied into unmanaged memory, the native control fills in flags
                // and hItem there, and the result is copied back before the buffer is freed.
                IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(tvht));
                Marshal.StructureToPtr(tvht, ptr, true);
                SendMessage(this.Handle, TVM_HITTEST, IntPtr.Zero, ptr);
                tvht = (TVHITTESTINFO)Marshal.PtrToStructure(ptr, typeof(TVHITTESTINFO));
                Marshal.FreeHGlobal(ptr);
                }

                // Check to see if it was the checkbox that was clicked
                if ((tvht.flags & TVHT_ONITEMICON) > 0)
                    node.ToggleCheck(TriStateTreeNode.CheckAction.Clicked);
            }
            // Called after toggling, so NodeMouseClick handlers already see the new check value.
            base.OnNodeMouseClick(e);
        }

        internal void RaiseNodeCheckedChanged(TriStateTreeNode node, bool? oldVal, TriStateTreeNode.CheckAction action)
        {
            // Skips the call when no handler is attached.
            if (AfterCheck != null)
                AfterCheck(this, node, oldVal, action);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
