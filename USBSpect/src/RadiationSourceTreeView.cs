using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SpectDB;
using USBSpect.Model;
using ZenreRel;

namespace USBSpect
{
	/// <summary>
	/// The nuclide library as a tree of categories and their nuclides, each with a check box. The
	/// owner decides through IncludeMethod which nuclides are listed and through CheckedMethod
	/// which are ticked; a tick by the user is reported by RadiationSourceCheckedChanged. Nuclides
	/// in no category are listed under "(Uncategorised)"; FilterString keeps the nuclides whose
	/// name contains it.
	/// </summary>
	public class RadiationSourceTreeView : TriStateTreeView
	{
		public delegate bool CheckedHandler(MSRadiationSource radiationSource);
		public delegate bool IncludeHandler(MSRadiationSource radiationSource);
		public delegate void RadiationSourceCheckedChangedHandler(RadiationSourceTreeView sender, MSRadiationSource radiationSource, bool isChecked);

		public event RadiationSourceCheckedChangedHandler RadiationSourceCheckedChanged;

		private bool _updating;

		public RadiationSourceTreeView()
		{
			AfterCheck += RadiationSourceTreeView_AfterCheck;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MSRadiationSourceCategoryCollection Categories { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MSRadiationSourceCollection RadiationSources { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IncludeHandler IncludeMethod { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CheckedHandler CheckedMethod { get; set; }

		private string _filterString = "";

		/// <summary>
		/// Setting a new filter rebuilds the tree.
		/// </summary>
		public string FilterString
		{
			get { return _filterString; }
			set
			{
				if (_filterString == value)
					return;
				_filterString = value;
				UpdateTree();
			}
		}

		/// <summary>
		/// Expand the categories that hold listed nuclides after each update.
		/// </summary>
		public bool AutoExpand { get; set; }

		/// <summary>
		/// Rebuilds the tree from the categories and nuclides, keeping which categories were open.
		/// </summary>
		public void UpdateTree()
		{
			if (RadiationSources == null)
				return;

			HashSet<string> expanded = new HashSet<string>(Nodes.Cast<System.Windows.Forms.TreeNode>().Where(n => n.IsExpanded).Select(n => n.Text));
			Dictionary<Guid, List<Guid>> categoryMembers = new Dictionary<Guid, List<Guid>>();
			using (DBContext context = DB.CreateContext())
			{
				foreach (DBRadiationSourceToCategoryLink link in context.RadiationSourceToCategoryLinks)
				{
					List<Guid> members;
					if (!categoryMembers.TryGetValue(link.RadiationSourceCategoryID, out members))
						categoryMembers[link.RadiationSourceCategoryID] = members = new List<Guid>();
					members.Add(link.RadiationSourceID);
				}
			}

			List<MSRadiationSource> listed = RadiationSources
				.Where(rs => IncludeMethod == null || IncludeMethod(rs))
				.Where(rs => string.IsNullOrEmpty(FilterString) || (rs.Name ?? "").IndexOf(FilterString, StringComparison.CurrentCultureIgnoreCase) >= 0)
				.ToList();

			_updating = true;
			BeginUpdate();
			try
			{
				Nodes.Clear();
				if (Categories != null)
				{
					foreach (MSRadiationSourceCategory category in Categories)
					{
						List<Guid> members;
						categoryMembers.TryGetValue(category.DBId, out members);
						AddCategoryNode(category.Name, category, listed.Where(rs => members != null && members.Contains(rs.DBId)), expanded);
					}
				}
				AddCategoryNode(AppResources.Resources.UncategorisedCategory.Name, null, listed.Where(rs => rs.Uncategorised), expanded);
				UpdateNodeStates();
			}
			finally
			{
				EndUpdate();
				_updating = false;
			}
		}

		private void AddCategoryNode(string name, MSRadiationSourceCategory category, IEnumerable<MSRadiationSource> sources, HashSet<string> expanded)
		{
			TriStateTreeNode categoryNode = new TriStateTreeNode(name, false);
			categoryNode.Tag = category;
			foreach (MSRadiationSource rs in sources.OrderBy(x => x.Name))
			{
				TriStateTreeNode node = new TriStateTreeNode(rs.Name, CheckedMethod != null && CheckedMethod(rs));
				node.Tag = rs;
				categoryNode.Nodes.Add(node);
			}
			// Categories with nothing listed are left out while a filter is set.
			if (categoryNode.Nodes.Count == 0 && !string.IsNullOrEmpty(FilterString))
				return;
			Nodes.Add(categoryNode);
			if (expanded.Contains(name) || (AutoExpand && categoryNode.Nodes.Count > 0 && !string.IsNullOrEmpty(FilterString)))
				categoryNode.Expand();
		}

		/// <summary>
		/// Ticks or clears every node of the nuclide (it may stand in several categories) without
		/// reporting it.
		/// </summary>
		public void SetNuclideCheckState(MSRadiationSource radiationSource, bool isChecked)
		{
			_updating = true;
			try
			{
				foreach (System.Windows.Forms.TreeNode categoryNode in Nodes)
				{
					foreach (System.Windows.Forms.TreeNode node in categoryNode.Nodes)
					{
						if (node.Tag == radiationSource && node is TriStateTreeNode)
							(node as TriStateTreeNode).SetChecked(isChecked, TriStateTreeNode.CheckAction.Unknown);
					}
				}
			}
			finally
			{
				_updating = false;
			}
		}

		/// <summary>
		/// A user's tick on a nuclide, or on a category (which ticks its nuclides), is reported
		/// once per nuclide; the nuclide's nodes in other categories follow.
		/// </summary>
		private void RadiationSourceTreeView_AfterCheck(TriStateTreeView sender, TriStateTreeNode node, bool? oldVal, TriStateTreeNode.CheckAction action)
		{
			if (_updating || !(node.Tag is MSRadiationSource))
				return;
			if (action != TriStateTreeNode.CheckAction.Clicked && action != TriStateTreeNode.CheckAction.ParentChanged)
				return;
			MSRadiationSource rs = node.Tag as MSRadiationSource;
			bool isChecked = node.Checked == true;
			SetNuclideCheckState(rs, isChecked);
			UpdateNodeStates();
			RadiationSourceCheckedChanged?.Invoke(this, rs, isChecked);
		}
	}
}
