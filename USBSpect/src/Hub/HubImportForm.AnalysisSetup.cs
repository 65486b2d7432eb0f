using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using SpectDB;
using USBSpect.Model;

namespace USBSpect.Hub
{
	public partial class HubImportForm
	{
		/// <summary>
		/// The peak analysis setup a handheld device stored with a measurement, in the program's
		/// own .msa form, as a configuration for the spectrum; null when it cannot be read.
		/// </summary>
		AnalysisConfig ImportPeakAnalysis(DBContext dbContext, Spectrum spectrum, string analysisSetup)
		{
			try
			{
				using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(analysisSetup)))
				{
					AnalysisConfig config = AnalysisConfig.Load(stream);
					if (config != null)
						config.IsDirty = true;
					return config;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The activity analysis setup (spe.analysis2) a handheld device stored with a
		/// measurement: lines of "name,value" for Container (a container number or name),
		/// BeakerVolume, BeakerWeight, LowerBackgroundWindow, UpperBackgroundWindow,
		/// PeakROIWidthFactor, ConfidenceLevelForCriticalLimit and
		/// ConfidenceLevelForConfidenceLimits, and one "Nuclide,name" line per nuclide analysed.
		/// Other lines are skipped; null when a value cannot be read.
		/// </summary>
		ActivityAnalysisConfig ImportActivityAnalysis(string activitySetup)
		{
			try
			{
				ActivityAnalysisConfig config = new ActivityAnalysisConfig();
				var numbers = new Dictionary<string, Action<double>>
				{
					{ "BeakerVolume", v => config.BeakerVolume = v },
					{ "BeakerWeight", v => config.BeakerWeight = v },
					{ "LowerBackgroundWindow", v => config.LowerBackgroundWindow = v },
					{ "UpperBackgroundWindow", v => config.UpperBackgroundWindow = v },
					{ "PeakROIWidthFactor", v => config.PeakROIWidthFactor = v },
					{ "ConfidenceLevelForCriticalLimit", v => config.ConfidenceLevelForCriticalLimit = v },
					{ "ConfidenceLevelForConfidenceLimits", v => config.ConfidenceLevelForConfidenceLimits = v },
				};
				foreach (string line in activitySetup.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] split = line.Split(',');
					if (split.Length < 2)
						continue;
					string name = split[0].Trim();
					string value = split[1].Trim();
					if (numbers.ContainsKey(name))
					{
						numbers[name](double.Parse(value, CultureInfo.InvariantCulture));
					}
					else if (name == "Container")
					{
						int number;
						config.Container = int.TryParse(value, out number) ? (ContainerType)number : (ContainerType)Enum.Parse(typeof(ContainerType), value, true);
					}
					else if (name == "Nuclide")
					{
						MSRadiationSource source = RadiationSourceDB.Instance.RadiationSources.Find(value.ToLower());
						if (source != null && !config.RadiationSources.ContainsKey(source.DBId))
							config.RadiationSources.Add(source.DBId, source);
					}
				}
				return config;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
