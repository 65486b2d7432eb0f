/*
 * Builds the radiation source collection in one load. Every table the sources need is read fully
 * into arrays first, then each source row becomes a model object in parallel, and the shared item
 * store is guarded by a lock. Finding a source by name is a linear, case-insensitive scan.
 */
using SpectDB;
using System.Data.Linq;
using System.Linq;
using System.Threading.Tasks;

namespace USBSpect.Model
{

	public class MSRadiationSourceCollection : DBObjectDictionary<System.Guid, MSRadiationSource, DBRadiationSource>
	{
		#region Protected Method Override

		protected override void LoadAllDBObjects(DBContext context)
		{
			// Tracking is turned off because this load only reads rows and never changes them
			// through this context.
			context.ObjectTrackingEnabled = false;
			DataLoadOptions dlo = new DataLoadOptions();

			// get ALL data objects here and pass to individually created external collections
			var rs = context.RadiationSources.Select(x => x).ToArray();
			var allEnergyLines = context.EnergyLines.Select(x => x).ToArray();
			var allRsEfficiencys = context.RadiationSourceEfficiencys.Select(x => x).ToArray();
			var allCalEfficiencys = context.RadiationSourceCalibrationEfficiencys.Select(x => x).ToArray();
			var categoryLinks = context.RadiationSourceToCategoryLinks.Select(x => x).ToArray();

			Parallel.ForEach(rs, rsRow =>
			{
				MSRadiationSource item = new MSRadiationSource(rsRow, allEnergyLines, allRsEfficiencys, allCalEfficiencys, categoryLinks);
				// The lock is needed because Add is called from several worker threads at once.
				lock (_items)
				{
					_items.Add(item.DBId, item);
				}
			});

		}

		protected override void DeleteDBObject(MSRadiationSource item, DBContext context)
		{
			item.DeleteFromDB(context);
		}

		#endregion

		public MSRadiationSource Find(string radName)
		{
			foreach (MSRadiationSource temp in this)
			{
                if (string.Compare(temp.Name, radName, true) == 0)
				{
					return temp;
				}
			}
            return null;
		}



	}


}
