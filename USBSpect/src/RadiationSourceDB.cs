using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using SpectDB;
using USBSpect.Model;

namespace USBSpect
{
	/// <summary>
	/// The nuclide library held in memory: every radiation source with its energy lines, the
	/// categories and their members, and the favourite peak and activity analysis configs. It is
	/// loaded from the database on first use, so the database must be open by then.
	/// </summary>
	public class RadiationSourceDB
	{
		/// <summary>
		/// The category every nuclide the user adds goes into. It is the program's own, so the
		/// user can neither pick it nor remove a nuclide from it.
		/// </summary>
		public const string UserDefinedAnsiCategory = "user defined";
		public const string UserDefinedCategoryName = "User Defined";

		public delegate void CategoryNuclideHandler(MSRadiationSourceCategory category, MSRadiationSource radiationSource, bool added);

		/// <summary>
		/// A nuclide has joined (added true) or left a category.
		/// </summary>
		public event CategoryNuclideHandler CategoryNuclideChanged;

		private static RadiationSourceDB _instance;

		private readonly MSRadiationSourceCollection _radiationSources = new MSRadiationSourceCollection();
		private readonly MSRadiationSourceCategoryCollection _radiationSourceCategories = new MSRadiationSourceCategoryCollection();
		private readonly Dictionary<long, AnalysisConfig> _favouriteAnalysisConfigs = new Dictionary<long, AnalysisConfig>();
		private readonly Dictionary<long, ActivityAnalysisConfig> _favouriteActivityAnalysisConfigs = new Dictionary<long, ActivityAnalysisConfig>();

		/// <summary>
		/// The instance is stored before it loads, because loading the favourite configs reads it.
		/// </summary>
		public static RadiationSourceDB Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new RadiationSourceDB();
					_instance.Load();
				}
				return _instance;
			}
		}

		public MSRadiationSourceCollection RadiationSources { get { return _radiationSources; } }

		public MSRadiationSourceCategoryCollection RadiationSourceCategories { get { return _radiationSourceCategories; } }

		public Dictionary<long, AnalysisConfig> FavouriteAnalysisConfigs { get { return _favouriteAnalysisConfigs; } }

		public Dictionary<long, ActivityAnalysisConfig> FavouriteActivityAnalysisConfigs { get { return _favouriteActivityAnalysisConfigs; } }

		private RadiationSourceDB()
		{
		}

		/// <summary>
		/// Reads the sources, categories and favourites from the database again.
		/// </summary>
		public void Load()
		{
			_radiationSources.Reload();
			_radiationSourceCategories.Reload();

			_favouriteAnalysisConfigs.Clear();
			_favouriteActivityAnalysisConfigs.Clear();
			using (DBContext context = DB.CreateContext())
			{
				foreach (DBAnalysisConfig dbConfig in context.GetFavouriteAnalysisConfigs().ToArray())
				{
					_favouriteAnalysisConfigs[dbConfig.AnalysisConfigID] = AnalysisConfig.Load(context, dbConfig);
				}
				foreach (DBActivityAnalysisConfig dbConfig in context.GetFavouriteActivityAnalysisConfigs().ToArray())
				{
					_favouriteActivityAnalysisConfigs[dbConfig.ActivityAnalysisConfigID] = ActivityAnalysisConfig.Load(context, dbConfig);
				}
			}
		}

		/// <summary>
		/// The categories the source belongs to; ids with no loaded category are left out.
		/// </summary>
		public MSRadiationSourceCategory[] GetCategoriesInRadiatonSource(MSRadiationSource radiationSource)
		{
			using (DBContext context = DB.CreateContext())
			{
				return context.GetRadiationSourceCategorys(radiationSource.DBId).ToArray()
					.Where(id => _radiationSourceCategories.Contains(id))
					.Select(id => _radiationSourceCategories[id])
					.ToArray();
			}
		}

		public bool IsUserDefinedCategory(MSRadiationSourceCategory category)
		{
			return category != null && string.Equals(category.AnsiCategory, UserDefinedAnsiCategory, StringComparison.Ordinal);
		}

		/// <summary>
		/// Puts the source into the user-defined category, which is created the first time.
		/// </summary>
		public void AddToCustomRadiationSourceCategory(MSRadiationSource radiationSource)
		{
			MSRadiationSourceCategory category = _radiationSourceCategories.FirstOrDefault(IsUserDefinedCategory);
			if (category == null)
			{
				category = new MSRadiationSourceCategory();
				category.Name = UserDefinedCategoryName;
				category.AnsiCategory = UserDefinedAnsiCategory;
				category.IsUserEditable = false;
				_radiationSourceCategories.Add(category);
			}
			AddToCategory(category, radiationSource);
		}

		/// <summary>
		/// Links the source to the category; a link that exists already is kept as it is.
		/// </summary>
		public void AddToCategory(MSRadiationSourceCategory category, MSRadiationSource radiationSource)
		{
			using (DBContext context = DB.CreateContext())
			{
				if (context.GetRadiationSourceCategoryLink(category.DBId, radiationSource.DBId) != null)
					return;

				DBRadiationSourceToCategoryLink link = new DBRadiationSourceToCategoryLink();
				link.RadiationSourceCategoryID = category.DBId;
				link.RadiationSourceID = radiationSource.DBId;
				context.RadiationSourceToCategoryLinks.InsertOnSubmit(link);
				context.SubmitChanges();
			}
			radiationSource.Uncategorised = false;
			OnCategoryNuclideChanged(category, radiationSource, true);
		}

		public void RemoveFromCategory(MSRadiationSourceCategory category, MSRadiationSource radiationSource)
		{
			bool uncategorised;
			using (DBContext context = DB.CreateContext())
			{
				context.DeleteRadiationSourceCategoryLink(category.DBId, radiationSource.DBId);
				uncategorised = !context.GetRadiationSourceCategorys(radiationSource.DBId).Any();
			}
			radiationSource.Uncategorised = uncategorised;
			OnCategoryNuclideChanged(category, radiationSource, false);
		}

		/// <summary>
		/// Removes the categories the user made and gives every nuclide of the embedded library the
		/// categories it ships with.
		/// </summary>
		public void ResetCategoriesToDefault()
		{
			foreach (MSRadiationSourceCategory category in _radiationSourceCategories.Where(x => x.IsUserEditable).ToArray())
			{
				_radiationSourceCategories.Remove(category);
			}

			RadiationSourceXmlDocument doc;
			using (Stream stream = ResourceHelper.GetEmbeddedResourceStream("USBSpect.Resources.RadiationSources.xml"))
			{
				XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
				using (XmlReader reader = XmlReader.Create(stream, readerSettings))
				{
					doc = (RadiationSourceXmlDocument)new XmlSerializer(typeof(RadiationSourceXmlDocument)).Deserialize(reader);
				}
			}

			using (DBContext context = DB.CreateContext())
			{
				foreach (XmlRadiationSource xmlSource in doc.RadiationSources)
				{
					if (!_radiationSources.Contains(xmlSource.RadiationSourceID))
						continue;

					MSRadiationSource radiationSource = _radiationSources[xmlSource.RadiationSourceID];
					context.RadiationSourceToCategoryLinks.DeleteAllOnSubmit(
						context.RadiationSourceToCategoryLinks.Where(x => x.RadiationSourceID == xmlSource.RadiationSourceID));
					context.SubmitChanges();

					bool linked = false;
					foreach (string categoryName in xmlSource.Categories ?? new string[0])
					{
						Guid categoryId = context.FindRadiationSourceCategory(categoryName);
						if (categoryId != Guid.Empty)
						{
							DBRadiationSourceToCategoryLink link = new DBRadiationSourceToCategoryLink();
							link.RadiationSourceCategoryID = categoryId;
							link.RadiationSourceID = xmlSource.RadiationSourceID;
							context.RadiationSourceToCategoryLinks.InsertOnSubmit(link);
							linked = true;
						}
					}
					context.SubmitChanges();
					radiationSource.Uncategorised = !linked;
				}
			}
			_radiationSourceCategories.Reload();
		}

		private void OnCategoryNuclideChanged(MSRadiationSourceCategory category, MSRadiationSource radiationSource, bool added)
		{
			if (CategoryNuclideChanged != null)
			{
				CategoryNuclideChanged(category, radiationSource, added);
			}
		}
	}
}
