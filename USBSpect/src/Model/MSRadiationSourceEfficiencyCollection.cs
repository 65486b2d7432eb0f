/*
 * Holds the efficiency records owned by one energy line, deletes an item through its own database
 * delete, and finds the first record whose container type equals the given one, or null if none
 * does.
 */
using SpectDB;

namespace USBSpect.Model
{
	public class MSRadiationSourceEfficiencyCollection : DBChildCollection<MSEnergyLine, MSRadiationSourceEfficiency>
	{

		public MSRadiationSourceEfficiencyCollection(MSEnergyLine parent)
			: base(parent)
		{

		}
		protected override void DeleteDBObject(MSRadiationSourceEfficiency item, DBContext context)
		{
			item.DeleteFromDB(context);
		}


		public MSRadiationSourceEfficiency Find(ContainerType t)
		{
			foreach (MSRadiationSourceEfficiency temp in this)
			{
				if (temp.Container == t)
					return temp;
			}
			return null;
		}


	}
}
