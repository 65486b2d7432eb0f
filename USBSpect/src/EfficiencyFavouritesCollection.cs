/*
 * Refresh empties the list and reloads each favourite calibration through one database context,
 * skipping ids whose row LoadFromDB no longer finds.
 */
using System.Collections.Generic;

namespace USBSpect
{
	public class EfficiencyFavouritesCollection : List<EfficiencyCalibration>
	{
		public void Refresh()
		{
			this.Clear();
			using (SpectDB.DBContext context = SpectDB.DB.CreateContext())
			{
				foreach (long id in context.GetFavouriteEfficiencyCalibrations())
				{
					EfficiencyCalibration efficiencyCalibration = EfficiencyCalibration.LoadFromDB(context, id);
					if (efficiencyCalibration != null)
						this.Add(efficiencyCalibration);
				}
			}
		}
	}
}
