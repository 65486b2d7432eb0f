/*
 * Fills the keyed collection with one model category per database category row, keyed by that
 * row's Guid, and deletes categories through each item's own database delete.
 */
using SpectDB;
using System;
using System.Linq;

namespace USBSpect.Model
{
	public class MSRadiationSourceCategoryCollection : DBObjectDictionary<System.Guid, MSRadiationSourceCategory, DBRadiationSourceCategory>
	{
		#region Protected Method Override

		protected override void LoadAllDBObjects(DBContext context)
		{
			foreach(var row in context.RadiationSourceCategorys.Select( x => x))
			{
				MSRadiationSourceCategory item = new MSRadiationSourceCategory(row);
				_items.Add(item.DBId, item);
			}
		}

		protected override void DeleteDBObject(MSRadiationSourceCategory item, DBContext context)
		{
			item.DeleteFromDB(context);
		}

		#endregion
	}
}
