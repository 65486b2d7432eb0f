/*
 * Holds the calibration efficiency records owned by one energy line, and deletes an item through
 * that item's own database delete.
 */
using SpectDB;

namespace USBSpect.Model
{
	public class MSRadiationSourceCalibrationEfficiencyCollection : DBChildCollection<MSEnergyLine, MSRadiationSourceCalibrationEfficiency>
	{
		public MSRadiationSourceCalibrationEfficiencyCollection(MSEnergyLine parent)
			: base(parent)
		{
		}
		protected override void DeleteDBObject(MSRadiationSourceCalibrationEfficiency item, DBContext context)
		{
			item.DeleteFromDB(context);
		}
	}
}
