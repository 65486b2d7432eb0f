/*
 * Tool window that chooses which radiation sources and energy lines an AnalysisConfig uses. The
 * upper RadiationSourceTreeView lists every source from the RadiationSourceDB singleton, narrowed
 * by the search box, and its checks set a source's Include flag and its lines' Selected flags. The
 * lower tri-state tree shows the included sources with their energy lines. UpdateEnergyLineTree
 * rebuilds it in place whenever the configuration, its properties, a source's lines, the database
 * or a check changes. Checks in either tree are written to the configuration and then pushed to
 * the other tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using USBSpect.Controls;
using USBSpect.Model;
using ZenreRel;

namespace USBSpect
{
	public class PeakAnalysisNuclidesForm : DialogWindowBase
	{
		/// <summary>
		/// May be null: the source tree then shows nothing checked and the lower tree is emptied.
		/// </summary>
		private AnalysisConfig _analysisConfig;

		/// <summary>
		/// Wires the upper tree to the database and to this form's callbacks. The database event is
		/// a subscription on a singleton, so Dispose removes it.
		/// </summary>
		public PeakAnalysisNuclidesForm()
		{
			InitializeComponent();
			this.treeViewSources.RadiationSources = RadiationSourceDB.Instance.RadiationSources;
			this.treeViewSources.Categories = RadiationSourceDB.Instance.RadiationSourceCategories;

			this.treeViewSources.CheckedMethod = new RadiationSourceTreeView.CheckedHandler(this.CheckedMethod);
			this.treeViewSources.IncludeMethod = new RadiationSourceTreeView.IncludeHandler(this.IncludeMethod);

			this.treeViewSources.RadiationSourceCheckedChanged += new RadiationSourceTreeView.RadiationSourceCheckedChangedHandler(treeViewSources_RadiationSourceCheckedChanged);
		
			RadiationSourceDB.Instance.CategoryNuclideChanged += new RadiationSourceDB.CategoryNuclideHandler(Instance_CategoryNuclideChanged);

			this.treeViewSelectedSources.TreeViewNodeSorter = new NodeSorter();

		}

		/// <summary>
		/// Category membership changed in the database: both trees are refreshed, but only while a
		/// configuration is assigned.
		/// </summary>
		void Instance_CategoryNuclideChanged(MSRadiationSourceCategory cat, MSRadiationSource rs, bool added)
		{
			
			if (AnalysisConfig != null)
			{
				
				this.treeViewSources.UpdateTree();
				this.UpdateEnergyLineTree();
			}
		}

		
		/// <summary>
		/// A check in the upper tree includes or excludes the whole source. Its flag and every
		/// line's Selected follow the check, then the lower tree is reconciled.
		/// </summary>
		void treeViewSources_RadiationSourceCheckedChanged(RadiationSourceTreeView sender, MSRadiationSource rs, bool isChecked)
		{
			if (this.AnalysisConfig == null)
				return;

			this.AnalysisConfig[rs].Include = isChecked;
			foreach (var el in rs.EnergyLines)
			{
				this.AnalysisConfig[el].Selected = isChecked;
			}

			UpdateEnergyLineTree();
		}
	
		#region EnergyLineTree management

		/// <summary>
		/// Two energy-line nodes compare by ascending Energy and any other pair by text, so lines
		/// run in energy order under each source and sources are alphabetical.
		/// </summary>
		public class NodeSorter : IComparer
		{

			public int Compare(object x, object y)
			{
				TreeNode nx = (TreeNode)x;
				TreeNode ny = (TreeNode)y;

				if (nx.Tag is MSEnergyLine && ny.Tag is MSEnergyLine)
				{
					return (nx.Tag as MSEnergyLine).Energy.CompareTo((ny.Tag as MSEnergyLine).Energy);
				}

				return nx.Text.CompareTo(ny.Text);
			
			}
		}


		

		/// <summary>
		/// Top-level node most recently expanded in the lower tree.
		/// </summary>
		TreeNode _expandedNode = null;

		/// <summary>
		/// Maps each source shown in the lower tree to its nodes; UpdateEnergyLineTree keeps it
		/// matching the tree's top-level nodes.
		/// </summary>
		Dictionary<MSRadiationSource, EnergyTreeDesc> _rsNodesInEnergyTree = new Dictionary<MSRadiationSource, EnergyTreeDesc>();
		
		/// <summary>
		/// Bookkeeping for one source: its node plus one node for each energy line currently shown.
		/// </summary>
		private class EnergyTreeDesc
		{
			public TriStateTreeNode rsNode {get;set;}
			public Dictionary<MSEnergyLine, TriStateTreeNode> LineNodes {get;private set;}

			public EnergyTreeDesc()
			{
				LineNodes = new Dictionary<MSEnergyLine, TriStateTreeNode>();
			}
		}

		private enum ValidationError
		{
			None,
			Required,
			Duplicate
		}

		/// <summary>
		/// Reconciles the lower tree with the configuration without rebuilding it, so kept nodes
		/// stay as they are. Every known source starts marked for removal, each one still included
		/// is unmarked, and new included sources get a node. Example: with A and B shown and B and
		/// C included, B is refreshed, C is added and A is removed. Lines go through the same
		/// mark-and-unmark pass for each source.
		/// </summary>
		void UpdateEnergyLineTree()
		{
			Dictionary<MSRadiationSource, EnergyTreeDesc> sourcesToRemove = new Dictionary<MSRadiationSource, EnergyTreeDesc>(_rsNodesInEnergyTree);

			// With no configuration assigned nothing is included, so every known source is removed.
			if (this.AnalysisConfig != null)
			foreach (var rsConfig in this.AnalysisConfig.RadiationSourceConfigs)
			{
				if (rsConfig.Include)
				{
					EnergyTreeDesc treeDesc = null;

					if (_rsNodesInEnergyTree.ContainsKey(rsConfig.RadiationSource))
					{
						treeDesc = _rsNodesInEnergyTree[rsConfig.RadiationSource];
						sourcesToRemove.Remove(rsConfig.RadiationSource);
					}
					else
					{
						treeDesc = new EnergyTreeDesc();

						treeDesc.rsNode = CreateTreeNode("Name", rsConfig.RadiationSource);
						_rsNodesInEnergyTree[rsConfig.RadiationSource] = treeDesc;


						// Line changes in this source trigger a full reconcile; the handler is
						// attached when the source node is created.
						rsConfig.EnergyLineChanged += EnergyLines_CollectionChanged;

						treeViewSelectedSources.Nodes.Add(treeDesc.rsNode);
					}

					// we have tree node. Now go through the energy line nodes, update or create as appropriate. Only if it is to be filtered though
					Dictionary<MSEnergyLine, TriStateTreeNode> lineNodesToRemove = new Dictionary<MSEnergyLine, TriStateTreeNode>(treeDesc.LineNodes);

					// Only lines passing FilterEnergyLine are shown. A shown line that stops
					// passing stays in lineNodesToRemove and is dropped below.
					foreach (var elConfig in rsConfig.EnergyLineConfigs)
					{
						if (FilterEnergyLine(elConfig.EnergyLine))
						{

							if (!treeDesc.LineNodes.ContainsKey(elConfig.EnergyLine))
							{
								// A new line node takes its check from the line's Selected flag.
								TriStateTreeNode lineNode = AddEnergyLineNode(elConfig.EnergyLine);

								treeDesc.LineNodes[elConfig.EnergyLine] = lineNode;

								lineNode.Checked = elConfig.Selected;

								treeDesc.rsNode.Nodes.Add(lineNode);

							}
							else
							{
								// An existing node is recoloured, its check is re-synced, and it
								// is unmarked so it is kept.
								FormatEnergyLine(treeDesc.LineNodes[elConfig.EnergyLine]);
								lineNodesToRemove.Remove(elConfig.EnergyLine);
							}
							
							
						}
					}

					foreach (var kvp in lineNodesToRemove)
					{
						treeDesc.rsNode.Nodes.Remove(kvp.Value);
						treeDesc.LineNodes.Remove(kvp.Key);
					}
				}
			}

			foreach (var kvp in sourcesToRemove)
			{
				treeViewSelectedSources.Nodes.Remove(kvp.Value.rsNode);
				_rsNodesInEnergyTree.Remove(kvp.Key);
			
			}

			treeViewSelectedSources.UpdateNodeStates();
		}

		private void EnergyLines_CollectionChanged(object sender, EnergyLineConfigChangedEventArgs e)
		{
			UpdateEnergyLineTree();
		}

		/// <summary>
		/// Upper-tree callback: a source shows as checked only when a configuration exists, holds a
		/// config for the source, and that config has Include set.
		/// </summary>
		bool CheckedMethod(MSRadiationSource rs)
		{
			if (this.AnalysisConfig == null)
				return false;

			RadiationSourceConfig config = this.AnalysisConfig[rs];

			if (config == null)
				return false;

			return config.Include;
		}

		/// <summary>
		/// Upper-tree callback that admits every source.
		/// </summary>
		bool IncludeMethod(MSRadiationSource rs)
		{

			return true;
		}
		#endregion
		#region Form Events

		/// <summary>
		/// Restores the saved bounds, then fills the source tree.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			InitialisePosition(AppSettings.Instance.AnalysisConfigFormPosition);

			this.treeViewSources.UpdateTree();
		}

		/// <summary>
		/// Stores the current bounds so the next OnLoad restores them.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			AppSettings.Instance.AnalysisConfigFormPosition = new Rectangle(Location, Size);

			base.OnFormClosing(e);
		}

		/// <summary>
		/// Collapses every other top-level node so at most one source is open at a time, then
		/// records the node that was opened.
		/// </summary>
		void HandleSelectedRadiationSourceExpanded(TriStateTreeNode treeNode)
		{
			foreach (TriStateTreeNode trNode in treeViewSelectedSources.Nodes)
			{
				if (trNode != treeNode)
				{
					if (trNode.IsExpanded)
					{
						trNode.Collapse();
					}
				}
			}
			_expandedNode = treeNode;
		}

		/// <summary>
		/// The setter writes both the box and the filter; the box's TextChanged then applies the
		/// text again, trimmed.
		/// </summary>
		private string SearchText
		{
			get
			{
				return textBoxSearch.Text;
			}
			set
			{
				textBoxSearch.Text = value;

				treeViewSources.FilterString = value;
			}
		}

		#endregion

		private void buttonClearSearch_Click(object sender, EventArgs e)
		{
			SearchText = string.Empty;
		}

		/// <summary>
		/// Filters on every edit, using trimmed text: " Cs " filters on "Cs".
		/// </summary>
		private void textBoxSearch_TextChanged(object sender, EventArgs e)
		{
			treeViewSources.FilterString = textBoxSearch.Text.Trim();
		}


		/// <summary>
		/// The setter moves the PropertyChanged subscription from the old configuration to the new
		/// one, so only the current one drives refreshes. It then rebuilds both trees; assigning
		/// null empties the lower tree.
		/// </summary>
		public AnalysisConfig AnalysisConfig
		{
			get
			{
				return _analysisConfig;
			}
			set
			{
				if (_analysisConfig != null)
				{
					_analysisConfig.PropertyChanged -= AnalysisConfig_PropertyChanged;
				}

				_analysisConfig = value;

				if (_analysisConfig != null)
				{
					_analysisConfig.PropertyChanged += AnalysisConfig_PropertyChanged;
				}

				treeViewSources.UpdateTree();
				UpdateEnergyLineTree();
			}
		}


		public void UpdateRadiationSources()
		{

			treeViewSources.UpdateTree();
			UpdateEnergyLineTree();
		}


		private void AnalysisConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateEnergyLineTree();
		}

		/// <summary>
		/// Forwards to the configuration, which must be non-null, and assigns only when the value
		/// differs.
		/// </summary>
		private double LowerBackgroundWindowEnergy
		{
			get
			{
				return this.AnalysisConfig.LowerBackgroundWindowEnergy;
			}
			set
			{
				if (LowerBackgroundWindowEnergy != value)
				{
					this.AnalysisConfig.LowerBackgroundWindowEnergy = value;
				}
			}
		}

		private double UpperBackgroundWindowEnergy
		{
			get
			{
				return this.AnalysisConfig.UpperBackgroundWindowEnergy;
			}
			set
			{
				if (UpperBackgroundWindowEnergy != value)
				{
					this.AnalysisConfig.UpperBackgroundWindowEnergy = value;
				}
			}
		}


		/// <summary>
		/// Same pattern, applied to the analysis filter's FwnmN.
		/// </summary>
		private double FwnmN
		{
			get
			{
				return this.AnalysisConfig.AnalysisFilter.FwnmN;
			}
			set
			{
				if (FwnmN != value)
				{
					this.AnalysisConfig.AnalysisFilter.FwnmN = value;
				}
			}
		}

		/// <summary>
		/// Builds a line node bound to the line and styles it.
		/// </summary>
		private TriStateTreeNode AddEnergyLineNode(MSEnergyLine energyLine)
		{
			TriStateTreeNode node = CreateTreeNode("Name", energyLine);

			FormatEnergyLine(node);

			return node;
		}

		/// <summary>
		/// Grey text marks a line that the analysis filter excludes, and the check mirrors the
		/// line's Selected flag. Needs a non-null configuration.
		/// </summary>
		private void FormatEnergyLine(TriStateTreeNode energyLineNode)
		{
			MSEnergyLine el = energyLineNode.Tag as MSEnergyLine;

			bool included = el.IncludeInAnalysis(this.AnalysisConfig.AnalysisFilter);

			energyLineNode.ForeColor = included ? SystemColors.WindowText : SystemColors.GrayText;

			energyLineNode.Checked = this.AnalysisConfig[el].Selected;
		}

		/// <summary>
		/// With the toolbar button checked, every line is shown; otherwise only lines the
		/// configuration's analysis filter includes. This is called only from UpdateEnergyLineTree,
		/// after its null check.
		/// </summary>
		private bool FilterEnergyLine(MSEnergyLine energyLine)
		{
			bool show = toolStripButtonFilterIncluded.Checked;
			if (!show)
			{
				bool included = this.AnalysisConfig[energyLine].IncludeInAnalysis(this.AnalysisConfig.AnalysisFilter);
				show = included;
			}

			return show;
		}

		private TriStateTreeNode CreateTreeNode<T>(string displayMember, T dataObject)
		{
			return CreateTreeNode(displayMember, null, dataObject);
		}
		/// <summary>
		/// Node text starts empty and the node is bound through DataSource and DisplayMember. The
		/// same object goes in Tag, which the rest of the form tests to tell source nodes from line
		/// nodes. A null key leaves Name unset.
		/// </summary>
		private TriStateTreeNode CreateTreeNode<T>(string displayMember, string key, T dataObject)
		{
			TriStateTreeNode node = new TriStateTreeNode(string.Empty, false);
			
			if (key != null)
				node.Name = key;
			
			node.DataSource =dataObject;
			node.DisplayMember = displayMember;
			node.Tag = dataObject;
			return node;
			
		}

		/// <summary>
		/// Writes lower-tree clicks back to the configuration and then reconciles. Only
		/// CheckAction.Clicked changes anything, and an indeterminate (null) check state returns at
		/// once.
		/// </summary>
		private void treeViewSelectedSources_AfterCheck(ZenreRel.TriStateTreeView sender, TriStateTreeNode node, bool? previousValue, TriStateTreeNode.CheckAction action)
		{
			bool? value = !node.Checked;

			if (value == null)
				return;

			if (action == TriStateTreeNode.CheckAction.Clicked)
			{
				// Clicking a source sets Include and every line's Selected to the check, then
				// mirrors that state in the upper tree.
				if (node.Tag is MSRadiationSource)
				{
					MSRadiationSource src = (node as TriStateTreeNode).Tag as MSRadiationSource;

					RadiationSourceConfig rsConfig = AnalysisConfig[src];

					bool include = node.Checked == true;

					rsConfig.Include = include;

					// update the energy lines too

					foreach (EnergyLineConfig elConfig in rsConfig.EnergyLineConfigs)
					{
						elConfig.Selected = include;
					}

					treeViewSources.SetNuclideCheckState(src, rsConfig.Include); 

				}
				else if (node.Tag is MSEnergyLine)
				{
					MSEnergyLine el = (node.Tag as MSEnergyLine);

					// update the object
					EnergyLineConfig elConfig = AnalysisConfig[el];

					elConfig.Selected = node.Checked == true;

					// Example: a source has lines a and b, with a already unselected. Unchecking b
					// leaves none selected, so Include becomes false and the next reconcile
					// removes the source node.
					if (!elConfig.Selected)
					{
						
						RadiationSourceConfig rsConfig = AnalysisConfig[el.RadiationSource];

						// hack - if no checks left in the group then uncheck it..
						if (rsConfig.EnergyLineConfigs.All(x => x.Selected == false))
						{
							rsConfig.Include = false;
						}

						// update the radiation source tree node to match
						treeViewSources.SetNuclideCheckState(rsConfig.RadiationSource, rsConfig.Include);
					}

				
				}

				// update display
				UpdateEnergyLineTree();
			}


		}

		/// <summary>
		/// Expanding a source node collapses the other source nodes.
		/// </summary>
		private void treeViewSelectedSources_AfterExpand(object sender, TreeViewEventArgs e)
		{
			TriStateTreeNode node = e.Node as TriStateTreeNode;

			if (node.Tag is MSRadiationSource)
			{
				HandleSelectedRadiationSourceExpanded(node);
			}
		}

		/// <summary>
		/// Opens the finder as a modal dialog owned by this form.
		/// </summary>
		private void toolStripButtonFind_Click(object sender, EventArgs e)
		{
			NuclideFinderForm form = new NuclideFinderForm();

			form.ShowDialog(this);
		}



		/// <summary>
		/// Reconciles first so the shown lines match the new filter state; the colour then marks
		/// that state, grey when checked.
		/// </summary>
		private void toolStripButtonFilterIncluded_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnergyLineTree();

			if (toolStripButtonFilterIncluded.Checked)
			{
				toolStripButtonFilterIncluded.BackColor = Color.Gray;
			}
			else
			{
				toolStripButtonFilterIncluded.BackColor = Color.DodgerBlue;
			}
		}

		#region Windows Form Designer generated code

		private IContainer components;
		private ImageList imageListTree;
		private Panel panelSearch;
		private Button buttonClearSearch;
		private TextBox textBoxSearch;
		private Label label1;
		/// <summary>
		/// Lower tree listing the included sources and their energy lines.
		/// </summary>
		private ZenreRel.TriStateTreeView treeViewSelectedSources;
		private Panel panel1;
		private Splitter splitter1;
		private ToolTip toolTip1;
		private ToolStripButton toolStripButtonFind;
		private ToolStripButton toolStripButtonFilterIncluded;
		private ToolStripCT toolStrip1;
		/// <summary>
		/// Upper tree listing every database source.
		/// </summary>
		private RadiationSourceTreeView treeViewSources;

		/// <summary>
		/// The singleton's event would otherwise keep a reference to this form and keep calling it
		/// after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				RadiationSourceDB.Instance.CategoryNuclideChanged -= Instance_CategoryNuclideChanged;
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Docking lays out controls in the reverse of the order they were added. The Fill panel,
		/// added first, takes the space the search panel and toolbar leave, and inside it the Fill
		/// source tree takes what the splitter and lower tree leave.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PeakAnalysisNuclidesForm));
			this.imageListTree = new ImageList(this.components);
			this.panelSearch = new Panel();
			this.buttonClearSearch = new Button();
			this.textBoxSearch = new TextBox();
			this.label1 = new Label();
			this.treeViewSelectedSources = new ZenreRel.TriStateTreeView();
			this.panel1 = new Panel();
			this.treeViewSources = new RadiationSourceTreeView();
			this.splitter1 = new Splitter();
			this.toolTip1 = new ToolTip(this.components);
			this.toolStrip1 = new ToolStripCT();
			this.toolStripButtonFind = new ToolStripButton();
			this.toolStripButtonFilterIncluded = new ToolStripButton();
			this.panelSearch.SuspendLayout();
			this.panel1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageListTree
			// 
			// The tree image is kept as a bitmap: Mono reads no serialized image list stream.
			this.imageListTree.Images.Add((Image)resources.GetObject("imageListTree.Images"));
			this.imageListTree.TransparentColor = Color.Transparent;
			this.imageListTree.Images.SetKeyName(0, "favorite-16.png");
			// 
			// panelSearch
			// 
			this.panelSearch.Controls.Add(this.buttonClearSearch);
			this.panelSearch.Controls.Add(this.textBoxSearch);
			this.panelSearch.Controls.Add(this.label1);
			this.panelSearch.Dock = DockStyle.Top;
			this.panelSearch.Location = new Point(0, 25);
			this.panelSearch.Name = "panelSearch";
			this.panelSearch.Size = new Size(238, 28);
			this.panelSearch.TabIndex = 1;
			// 
			// buttonClearSearch
			// 
			this.buttonClearSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonClearSearch.FlatAppearance.BorderColor = Color.Gray;
			this.buttonClearSearch.FlatStyle = FlatStyle.Popup;
			this.buttonClearSearch.Image = USBSpect.Properties.Resources.Delete;
			this.buttonClearSearch.Location = new Point(197, 3);
			this.buttonClearSearch.Name = "buttonClearSearch";
			this.buttonClearSearch.Size = new Size(29, 20);
			this.buttonClearSearch.TabIndex = 1;
			this.toolTip1.SetToolTip(this.buttonClearSearch, "Clear the filter");
			this.buttonClearSearch.UseVisualStyleBackColor = true;
			this.buttonClearSearch.Click += new EventHandler(this.buttonClearSearch_Click);
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxSearch.Location = new Point(53, 2);
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.Size = new Size(138, 20);
			this.textBoxSearch.TabIndex = 0;
			this.toolTip1.SetToolTip(this.textBoxSearch, "Enter the first characters of a nuclide name to filter the list of sources - press Enter to filter");
			this.textBoxSearch.TextChanged += new EventHandler(this.textBoxSearch_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(3, 7);
			this.label1.Name = "label1";
			this.label1.Size = new Size(44, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Search:";
			// 
			// treeViewSelectedSources
			// 
			this.treeViewSelectedSources.Dock = DockStyle.Bottom;
			this.treeViewSelectedSources.ImageIndex = 0;
			this.treeViewSelectedSources.Location = new Point(0, 147);
			this.treeViewSelectedSources.Name = "treeViewSelectedSources";
			this.treeViewSelectedSources.SelectedImageIndex = 0;
			this.treeViewSelectedSources.Size = new Size(238, 168);
			this.treeViewSelectedSources.TabIndex = 1;
			this.treeViewSelectedSources.AfterCheck += new ZenreRel.TriStateTreeView.CheckChangedEventHandler(this.treeViewSelectedSources_AfterCheck);
			this.treeViewSelectedSources.AfterExpand += new TreeViewEventHandler(this.treeViewSelectedSources_AfterExpand);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.treeViewSources);
			this.panel1.Controls.Add(this.splitter1);
			this.panel1.Controls.Add(this.treeViewSelectedSources);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Location = new Point(0, 53);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(238, 315);
			this.panel1.TabIndex = 4;
			// 
			// treeViewSources
			// 
			this.treeViewSources.AutoExpand = false;
			this.treeViewSources.Categories = null;
			this.treeViewSources.CheckedMethod = null;
			this.treeViewSources.Dock = DockStyle.Fill;
			this.treeViewSources.FilterString = "";
			this.treeViewSources.ImageIndex = 0;
			this.treeViewSources.IncludeMethod = null;
			this.treeViewSources.Location = new Point(0, 0);
			this.treeViewSources.Name = "treeViewSources";
			this.treeViewSources.RadiationSources = null;
			this.treeViewSources.SelectedImageIndex = 0;
			this.treeViewSources.Size = new Size(238, 146);
			this.treeViewSources.Sorted = true;
			this.treeViewSources.TabIndex = 5;
			// 
			// splitter1
			// 
			this.splitter1.Dock = DockStyle.Bottom;
			this.splitter1.Location = new Point(0, 146);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new Size(238, 1);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new ToolStripItem[] {
				this.toolStripButtonFind,
				this.toolStripButtonFilterIncluded});
			this.toolStrip1.Location = new Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Padding = new Padding(6, 0, 1, 0);
			this.toolStrip1.Size = new Size(238, 25);
			this.toolStrip1.TabIndex = 5;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripButtonFind
			// 
			this.toolStripButtonFind.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonFind.Image = USBSpect.Properties.Resources.Search;
			this.toolStripButtonFind.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonFind.Name = "toolStripButtonFind";
			this.toolStripButtonFind.Size = new Size(23, 22);
			this.toolStripButtonFind.Text = "Find";
			this.toolStripButtonFind.ToolTipText = "Find nuclides by energy";
			this.toolStripButtonFind.Click += new EventHandler(this.toolStripButtonFind_Click);
			// 
			// toolStripButtonFilterIncluded
			// 
			this.toolStripButtonFilterIncluded.BackColor = Color.DodgerBlue;
			this.toolStripButtonFilterIncluded.CheckOnClick = true;
			this.toolStripButtonFilterIncluded.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonFilterIncluded.Image = USBSpect.Properties.Resources.Filter;
			this.toolStripButtonFilterIncluded.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonFilterIncluded.Name = "toolStripButtonFilterIncluded";
			this.toolStripButtonFilterIncluded.Size = new Size(23, 22);
			this.toolStripButtonFilterIncluded.Text = "Filter Included Energy Lines";
			this.toolStripButtonFilterIncluded.CheckedChanged += new EventHandler(this.toolStripButtonFilterIncluded_CheckedChanged);
			// 
			// PeakAnalysisNuclidesForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(238, 368);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelSearch);
			this.Controls.Add(this.toolStrip1);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(220, 300);
			this.Name = "PeakAnalysisNuclidesForm";
			this.ShowInTaskbar = false;
			this.Text = "Peak Analysis Nuclides";
			this.panelSearch.ResumeLayout(false);
			this.panelSearch.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
