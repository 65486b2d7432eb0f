/*
 * Plain serializable data for stored peak analysis settings: an AnalysisConfig root carries one
 * AnalysisFilter, scalar energy and confidence settings, display flags and a list of
 * RadiationSourceConfig entries, each holding its own EnergyLineConfig list. The classes have no
 * behaviour and share no state, and this nesting of lists is the tree that XmlSerializer reads and
 * writes.
 */
using System;
using System.Collections.Generic;

namespace USBSpect.Xml
{
	/// <summary>
	/// The peak analysis settings as stored in an .msa file (XmlSerializer root). Ids are kept as
	/// strings: Guids in current files, integers in old ones.
	/// </summary>
	[Serializable]
	public class AnalysisConfig
	{
		public AnalysisFilter AnalysisFilter { get; set; }
		public double BackgroundWindowEnergy { get; set; }
		public double LowerBackgroundWindowEnergy { get; set; }
		public double UpperBackgroundWindowEnergy { get; set; }
		public double EnergyInterval { get; set; }
		public double EnergyRange { get; set; }
		public double PeakWidthFWnMN { get; set; }
		public double FwnmN { get; set; }
		public double CriticalLimitConfidenceLevel { get; set; }
		public double UpperLimitConfidenceLevel { get; set; }
		public double ConfidenceLimitConfidenceLevel { get; set; }
		public double PeakROIWidthConfidenceLevel { get; set; }
		public bool HideAllText { get; set; }
		public bool HideAllRoi { get; set; }
		public List<RadiationSourceConfig> RadiationSourceConfigs { get; set; }

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor. Creating the filter and the list
		/// here means a new config starts with a default filter and an empty source list instead of
		/// null references.
		/// </summary>
		public AnalysisConfig()
		{
			AnalysisFilter = new AnalysisFilter();
			RadiationSourceConfigs = new List<RadiationSourceConfig>();
		}
	}

	[Serializable]
	public class AnalysisFilter
	{
		public double MinimumHalfLife { get; set; }
		public double MaximumHalfLife { get; set; }
		public double MinimumRelativeIntensity { get; set; }
		public double MinimumEnergy { get; set; }
		public double MaximumEnergy { get; set; }
		public bool FilterMinimumIntensity { get; set; }
		public bool FilterEnergyRange { get; set; }
		public bool FilterHalfLife { get; set; }
		public bool FilterPassedEnergyLines { get; set; }
	}

	[Serializable]
	public class RadiationSourceConfig
	{
		public string RadiationSourceId { get; set; }
		public bool Include { get; set; }
		public List<EnergyLineConfig> EnergyLineConfigs { get; set; }

		/// <summary>
		/// As in AnalysisConfig, the list is created up front, so a source with no energy lines has
		/// an empty list rather than null.
		/// </summary>
		public RadiationSourceConfig()
		{
			EnergyLineConfigs = new List<EnergyLineConfig>();
		}
	}

	[Serializable]
	public class EnergyLineConfig
	{
		public string EnergyLineId { get; set; }
		public bool Selected { get; set; }
		public string UserText { get; set; }
		public bool HideText { get; set; }
		public bool HideRoi { get; set; }
		public double RoiBeginOffset { get; set; }
		public double RoiEndOffset { get; set; }
	}
}
