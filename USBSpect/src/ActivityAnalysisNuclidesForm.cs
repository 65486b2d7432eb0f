/*
 * Shows the radiation sources from the shared RadiationSourceDB as a checkable, searchable tree
 * and keeps the ticked set in step with an ActivityAnalysisConfig. The form gives the tree two
 * rules, IncludeNuclideMethod and CheckedMethod, and both read the current ActivityConfig. For
 * that reason the tree is refreshed whenever the config is swapped, its Container property changes
 * or the database reports a category change. Ticking or unticking a node edits
 * ActivityConfig.RadiationSources by DBId and then raises the config's nuclides-changed event. The
 * window position is restored on load and stored on closing.
 */
using System;
using USBSpect.Model;
using System.Windows.Forms;
using System.Collections.Generic;
using USBSpect.Controls;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using ZenreRel;

namespace USBSpect
{
    public class ActivityAnalysisNuclidesForm : DialogWindowBase
	{
		#region Variables

		/// <summary>
		/// The config being edited, null until a caller sets ActivityConfig. While it is null,
		/// IncludeNuclideMethod and CheckedMethod both return false for every source.
		/// </summary>
		private ActivityAnalysisConfig _activityConfig;		
		Dictionary<MSRadiationSource, List<TriStateTreeNode>> _radiationSourceTreeNodes = new Dictionary<MSRadiationSource, List<TriStateTreeNode>>();
		Dictionary<Guid, TriStateTreeNode> _categoryNodes = new Dictionary<Guid, TriStateTreeNode>();

		private IContainer components;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem organiseFavouritesToolStripMenuItem;
		private ToolStripMenuItem saveAsFavouriteToolStripMenuItem;
		private Panel panelSearch;
		private Button buttonClearSearch;
		private TextBox textBoxSearch;
		private Label label1;
		private RadiationSourceTreeView radiationSourceTree;

		#endregion Variables

		#region Public Properties

		/// <summary>Gets or sets the settings.</summary>
		/// <value>The settings.</value>
        public ActivityAnalysisConfig ActivityConfig
		{
			get { return _activityConfig; }
			set
			{
				// Assigning the same config again is ignored, so no tree refresh happens.
				if (_activityConfig != value)
				{
                    // Unhooks the old config first so that its later Container changes no longer
                    // refresh this form, and it stops holding a reference to this form's handler.
                    if (_activityConfig != null)
                    {
                        _activityConfig.PropertyChanged -= _activityConfig_PropertyChanged;
                    }

					_activityConfig = value;
					
					if (_activityConfig != null)
					{
						_activityConfig.PropertyChanged += _activityConfig_PropertyChanged;
					}

                    // Refreshes even when the new value is null; with no config,
                    // IncludeNuclideMethod rejects every source.
                    radiationSourceTree.UpdateTree();
				}
			}
		}

		void _activityConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only Container is handled because it decides which sources IncludeNuclideMethod
			// admits; other property changes leave the tree as it is.
			if (e.PropertyName == "Container")
			{
				// PropertyChanged may arrive off the UI thread, so the refresh is marshalled onto
				// it with a blocking Invoke.
				if (this.InvokeRequired)
					this.Invoke(new MethodInvoker(radiationSourceTree.UpdateTree));
				else
					radiationSourceTree.UpdateTree();
			}

		}
		#endregion Public Properties

		#region Public Methods
        public ActivityAnalysisNuclidesForm()
        {
            InitializeComponent();

            radiationSourceTree.RadiationSourceCheckedChanged += RadiationSourceTree_RadiationSourceCheckedChanged;
            // Gives the tree the form's include and tick rules; both read ActivityConfig, so their
            // answers change with the config.
            radiationSourceTree.IncludeMethod = IncludeNuclideMethod;
            radiationSourceTree.CheckedMethod = CheckedMethod;
			radiationSourceTree.Categories = RadiationSourceDB.Instance.RadiationSourceCategories;
			radiationSourceTree.RadiationSources = RadiationSourceDB.Instance.RadiationSources;

			// Subscribes to a process-wide singleton; this handler keeps the form reachable from
			// RadiationSourceDB.Instance until it is removed in Dispose.
			RadiationSourceDB.Instance.CategoryNuclideChanged += Instance_CategoryNuclideChanged;
        }

		/// <summary>
		/// Instance_s the category nuclide changed.
		/// </summary>
		/// <param name="cat">The cat.</param>
		/// <param name="rs">The rs.</param>
		/// <param name="added">if set to <c>true</c> [added].</param>
		private void Instance_CategoryNuclideChanged(MSRadiationSourceCategory cat, MSRadiationSource rs, bool added)
		{
			// With no config, every source is excluded, so the refresh is skipped.
			if (ActivityConfig != null)
			{
				radiationSourceTree.UpdateTree();
			}
		}

        /// <summary>
        /// Requires ActivityConfig to be set. The ContainsKey check keeps Add from being called for
        /// a DBId that is already present.
        /// </summary>
        private void RadiationSourceTree_RadiationSourceCheckedChanged(RadiationSourceTreeView sender, MSRadiationSource rs, bool isChecked)
        {
            if (isChecked)
            {
                if (!ActivityConfig.RadiationSources.ContainsKey(rs.DBId))
                {
                    ActivityConfig.RadiationSources.Add(rs.DBId, rs);                    
                }
            }
            else
            {
                ActivityConfig.RadiationSources.Remove(rs.DBId);
            }

            // Raised after every tick change, including when the add was skipped because the
            // source was already present.
            ActivityConfig.RaiseNuclidesChangedEvent();
        }

		/// <summary>Called when [load].</summary>
		/// <param name="e">e</param>
		protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Applies the saved rectangle after the base load has run.
            InitialisePosition(AppSettings.Instance.ActivityAnalysisNuclidesFormPosition);
        }

		/// <summary>Called when [form closing].</summary>
		/// <param name="e">e</param>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Position and size are stored before the base closing logic runs, so they are saved
			// even if the close is then cancelled.
			AppSettings.Instance.ActivityAnalysisNuclidesFormPosition = new Rectangle(Location, Size);

			base.OnFormClosing(e);
		}
		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Includes the nuclide method.
		/// </summary>
		/// <param name="rs">The rs.</param>
		/// <returns></returns>
		bool IncludeNuclideMethod(MSRadiationSource rs)
		{
			if (ActivityConfig == null)
				return false;

			// Ampoule geometry sums calibration efficiencies over all energy lines; for example,
			// lines holding 0, 2 and 0 entries sum to 2, so the source is shown. Other containers
			// need at least one line whose Efficiencys has an entry for that container, and the
			// check stops at the first match.
			if(ActivityConfig.Container == ContainerType.AmpoulGeometry)
			{
				return rs.EnergyLines.Sum(x => x.CalibrationEfficiencys.Count) > 0;
			}
			else
			{
				foreach (MSEnergyLine e in rs.EnergyLines)
				{
					if (e.Efficiencys.Find(ActivityConfig.Container) != null)
					{
						return true;
					}
				}
				return  false;
			}


		}
		/// <summary>
		/// Checkeds the method.
		/// </summary>
		/// <param name="rs">The rs.</param>
		/// <returns></returns>
		bool CheckedMethod(MSRadiationSource rs)
		{
			if (ActivityConfig == null)
				return false;
              
			// A node counts as ticked exactly when its DBId is a key in the config's
			// RadiationSources.
			return ActivityConfig.RadiationSources.ContainsKey(rs.DBId);
		}

		/// <summary>
		/// Includes the radiation source.
		/// </summary>
		/// <param name="rs">The rs.</param>
		/// <returns></returns>
		bool IncludeRadiationSource(MSRadiationSource rs)
		{
			if (ActivityConfig == null)
				return false;

			// Applies the same test as IncludeNuclideMethod, using a flag and a break instead of
			// early returns.
			bool found = false;
			if (ActivityConfig.Container == ContainerType.AmpoulGeometry)
			{
				found = rs.EnergyLines.Sum(x => x.CalibrationEfficiencys.Count) > 0;
			}
			else
			{
				foreach (MSEnergyLine e in rs.EnergyLines)
				{
					if (e.Efficiencys.Find(ActivityConfig.Container) != null)
					{
						found = true;
						break;
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Buttons the clear search_ click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void buttonClearSearch_Click(object sender, EventArgs e)
		{
			// Setting Text raises TextChanged, which resets the tree's filter to empty.
			textBoxSearch.Text = string.Empty;
		}

		/// <summary>
		/// Textboxes the search_ text changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void textBoxSearch_TextChanged(object sender, EventArgs e)
		{
			// Trimming means leading or trailing spaces do not change the filter.
			radiationSourceTree.FilterString = textBoxSearch.Text.Trim();
		} 
		#endregion

		#region Public Methods

		/// <summary>
		/// Updates the radiation sources.
		/// </summary>
		public void UpdateRadiationSources()
		{
			// Lets owners refresh the tree without replacing ActivityConfig.
			radiationSourceTree.UpdateTree();
		}
		#endregion Public Methods

		#region Windows Form Designer generated code

		/// <summary>Clean up any resources being used.</summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Done only on the disposing path, so finalization does not touch the singleton.
				RadiationSourceDB.Instance.CategoryNuclideChanged -= Instance_CategoryNuclideChanged;
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a search panel docked at the top with a tree filling the rest. The tree is added
		/// before panelSearch, so the panel takes the top strip and the fill-docked tree gets what
		/// remains. The tree's rules and sources start null and are set in the constructor after
		/// this call.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.toolStripMenuItem1 = new ToolStripSeparator();
			this.organiseFavouritesToolStripMenuItem = new ToolStripMenuItem();
			this.saveAsFavouriteToolStripMenuItem = new ToolStripMenuItem();
			this.panelSearch = new Panel();
			this.buttonClearSearch = new Button();
			this.textBoxSearch = new TextBox();
			this.label1 = new Label();
			this.radiationSourceTree = new RadiationSourceTreeView();
			this.panelSearch.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new Size(184, 6);
			// 
			// organiseFavouritesToolStripMenuItem
			// 
			this.organiseFavouritesToolStripMenuItem.Name = "organiseFavouritesToolStripMenuItem";
			this.organiseFavouritesToolStripMenuItem.Size = new Size(187, 22);
			this.organiseFavouritesToolStripMenuItem.Text = "Organise Favourites...";
			this.organiseFavouritesToolStripMenuItem.ToolTipText = "Import, Delete and set default configurations";
			// 
			// saveAsFavouriteToolStripMenuItem
			// 
			this.saveAsFavouriteToolStripMenuItem.Name = "saveAsFavouriteToolStripMenuItem";
			this.saveAsFavouriteToolStripMenuItem.Size = new Size(187, 22);
			this.saveAsFavouriteToolStripMenuItem.Text = "Save as Favourite...";
			this.saveAsFavouriteToolStripMenuItem.ToolTipText = "Save current settings as a favourite";
			// 
			// panelSearch
			// 
			this.panelSearch.Controls.Add(this.buttonClearSearch);
			this.panelSearch.Controls.Add(this.textBoxSearch);
			this.panelSearch.Controls.Add(this.label1);
			this.panelSearch.Dock = DockStyle.Top;
			this.panelSearch.Location = new Point(0, 0);
			this.panelSearch.Name = "panelSearch";
			this.panelSearch.Size = new Size(238, 40);
			this.panelSearch.TabIndex = 3;
			// 
			// buttonClearSearch
			// 
			this.buttonClearSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonClearSearch.FlatAppearance.BorderColor = Color.Gray;
			this.buttonClearSearch.FlatStyle = FlatStyle.Popup;
			this.buttonClearSearch.Image = Properties.Resources.Delete;
			this.buttonClearSearch.Location = new Point(197, 12);
			this.buttonClearSearch.Name = "buttonClearSearch";
			this.buttonClearSearch.Size = new Size(29, 20);
			this.buttonClearSearch.TabIndex = 1;
			this.buttonClearSearch.UseVisualStyleBackColor = true;
			this.buttonClearSearch.Click += new EventHandler(this.buttonClearSearch_Click);
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxSearch.Location = new Point(53, 12);
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.Size = new Size(138, 20);
			this.textBoxSearch.TabIndex = 0;
			this.textBoxSearch.TextChanged += new EventHandler(this.textBoxSearch_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(3, 15);
			this.label1.Name = "label1";
			this.label1.Size = new Size(44, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Search:";
			// 
			// radiationSourceTree
			// 
			this.radiationSourceTree.AutoExpand = true;
			this.radiationSourceTree.Categories = null;
			this.radiationSourceTree.CheckedMethod = null;
			this.radiationSourceTree.Dock = DockStyle.Fill;
			this.radiationSourceTree.FilterString = "";
			this.radiationSourceTree.ImageIndex = 0;
			this.radiationSourceTree.IncludeMethod = null;
			this.radiationSourceTree.Location = new Point(0, 40);
			this.radiationSourceTree.Name = "radiationSourceTree";
			this.radiationSourceTree.RadiationSources = null;
			this.radiationSourceTree.SelectedImageIndex = 0;
			this.radiationSourceTree.Size = new Size(238, 328);
			this.radiationSourceTree.Sorted = true;
			this.radiationSourceTree.TabIndex = 7;
			// 
			// ActivityAnalysisNuclidesForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(238, 368);
			this.Controls.Add(this.radiationSourceTree);
			this.Controls.Add(this.panelSearch);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.MinimumSize = new Size(220, 300);
			this.Name = "ActivityAnalysisNuclidesForm";
			this.ShowInTaskbar = false;
			this.Text = "Activity Analysis Nuclides";
			this.panelSearch.ResumeLayout(false);
			this.panelSearch.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private enum ValidationError
		{
			None, 
			Required,
			Duplicate
		}
	}
}
