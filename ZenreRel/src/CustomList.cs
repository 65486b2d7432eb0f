/*
 * A scrolling panel that shows one control per item of its Items list, stacked top to bottom.
 * Items raises add, remove and reset callbacks. Adding an item creates an instance of TemplateType
 * below the existing controls and records it in m_controls; removing one drops its control and
 * restacks the rest; a reset clears both. OnControlCreated lets a subscriber fill each new control
 * from its item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenreRel
{
    public class CustomList : Panel
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTips;
        /// <summary>
        /// Keyed by item; Items holds each item once.
        /// </summary>
        private Dictionary<Object, Control> m_controls = new Dictionary<object, Control>();
        public event ControlCreatedDelegate OnControlCreated;
        public delegate void ControlCreatedDelegate(Control c, Object item);

        public CustomList()
        {
            InitializeComponent();
            Init(typeof(Object));
        }

        public CustomList(Type templateType)
        {
            InitializeComponent();
            Init(templateType);
        }

        private void Init(Type t)
        {
            this.AutoScroll = true;
            this.BackColor = SystemColors.Window;
            this.BorderStyle = BorderStyle.Fixed3D;
            
            TemplateType = t;
            Items = new ControlList();
            // These three handlers keep Controls and m_controls in step with Items.
            Items.OnItemAdd += new ItemAddedDelegate(OnItemAdded);
            Items.OnItemRemoved += new ItemAddedDelegate(OnItemRemoved);
            Items.OnReset += new ResetDelegate(OnItemsReset);
        }

        public ControlList Items { get; private set; }

        public IEnumerable<Control> ItemControls
        {
            get { return m_controls.Values; }
        }

        public Type TemplateType { get; set; }

        protected void OnItemAdded(Object item)
        {
            CreateControl(item);
            this.Refresh();
        }

        protected void OnItemRemoved(Object item)
        {
            // Throws if the item has no control, because the indexer looks it up directly. The
            // remaining controls are restacked from Margin.Top in Controls order, so the gap
            // closes: for heights 20, 30 and 25 with the 30 removed, the tops become Margin.Top
            // and Margin.Top + 20.
            this.Controls.Remove(m_controls[item]);
            m_controls.Remove(item);
            int pos = this.Margin.Top;
            foreach (Control c in this.Controls)
            {
                c.Top = pos;
                pos += c.Height;
            }
        }

        protected void OnItemsReset()
        {
            this.Controls.Clear();
            m_controls.Clear();
        }

        private Control CreateControl(Object item)
        {
            // TemplateType needs a public parameterless constructor and must be a Control;
            // otherwise creation or the cast throws.
            Control c = (Control)Activator.CreateInstance(TemplateType);
            c.Left = this.Margin.Left;
            // Fills the client width inside the margins, and the anchors keep that width as the
            // panel resizes.
            c.Width = this.ClientRectangle.Width - this.Margin.Left - this.Margin.Right;
            c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // The new control goes below all current controls, at Margin.Top plus the sum of their
            // heights.
            int pos = this.Margin.Top;
            foreach (Control ct in this.Controls)
            {
                pos += ct.Height;
            }
            c.Top = pos;
            // Dictionary.Add throws on an item already present, so each item gets at most one
            // control.
            m_controls.Add(item, c);
            this.Controls.Add(c);
            // Raised only after the control is already in the panel.
            if (OnControlCreated != null) OnControlCreated(c, item);
            return c;
        }

        /// <summary>
        /// Sets the tip on the item's control and its direct children only, and ignores unknown
        /// items.
        /// </summary>
        public void SetTooltip(Object item, string message)
        {
            if (m_controls.ContainsKey(item))
            {
                Control c = m_controls[item];
                this.toolTips.SetToolTip(c, message);
                foreach (Control x in c.Controls)
                {
                    this.toolTips.SetToolTip(x, message);
                }
            }
        }

        /// <summary>
        /// Returns null when the item has no control.
        /// </summary>
        public Control GetControlForItem(Object item)
        {
            if (m_controls.ContainsKey(item))
            {
                return m_controls[item];
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
    }
}
