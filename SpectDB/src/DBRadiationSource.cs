/*
 * Maps a row of RadiationSources for LINQ to SQL, keyed by a Guid that the caller supplies rather
 * than one the database generates. EnergyLines links to the DBEnergyLine rows whose
 * RadiationSourceID matches this one. They are held in the _energyLines EntitySet, which LINQ to
 * SQL fills through the Storage setting.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace SpectDB
{
	[Table(Name = "RadiationSources")]
	public class DBRadiationSource
	{
		[Column(IsPrimaryKey = true, CanBeNull = false)]
		public Guid RadiationSourceID { get; set; }

		[Column(DbType = "nvarchar(255)")]
		public string Name { get; set; }

		[Column(DbType = "nvarchar(10)")]
		public string Element { get; set; }

		[Column(CanBeNull = false)]
		public double AtomicMass { get; set; }

		[Column(CanBeNull = false)]
		public double HalfLife { get; set; }

		[Column(CanBeNull = false)]
		public bool IsIsomer { get; set; }

		[Column(CanBeNull = false)]
		public bool IsEquilibrium { get; set; }

		[Column(CanBeNull = false)]
		public bool IsBasic { get; set; }

		[Column(CanBeNull = false)]
		public bool IsUserEditable { get; set; }

		[Column(CanBeNull = false)]
		public bool IsNobleGas { get; set; }

		[Column(CanBeNull = false)]
		public bool IsCustom { get; set; }

		[Column(CanBeNull = false, DbType = "datetime2")]
		public DateTime Modified { get; set; }

		private EntitySet<DBEnergyLine> _energyLines = new EntitySet<DBEnergyLine>();
		[Association(OtherKey = "RadiationSourceID", ThisKey = "RadiationSourceID", Storage = "_energyLines")]
		public ICollection<DBEnergyLine> EnergyLines
		{
			get { return _energyLines; }
			// Assign replaces the contents of the existing EntitySet instead of swapping the
			// field, so the collection instance LINQ to SQL tracks stays the same.
			set { _energyLines.Assign(value); }
		}
	}
}
