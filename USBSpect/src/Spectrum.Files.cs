/*
 * Reads and writes spectra as text in three formats chosen by file extension. loadSpectrum reads
 * the file, then Load runs the format's parser and turns the expected parser exceptions, a null
 * result or an empty channel list into a FileLoadResult plus an empty spectrum; saveSpectrum picks
 * the matching writer and reports write errors the same way. All numbers and dates go through the
 * invariant culture, so a file reads the same on any machine locale. The energy calibration
 * travels as polynomial coefficients: EnergyCoefficients supplies them for writing, and
 * SetEnergyCoefficients turns coefficients read back into calibration points that reproduce them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace USBSpect
{
	/// <summary>
	/// Spectrum files: .spe (ASCII SPE), .n42 (ANSI N42.42 2011) and .txt (header lines
	/// "Key: value", then one count per line).
	/// </summary>
	public partial class Spectrum
	{
		/// <summary>
		/// Month-first layout written under $DATE_MEA; LoadSpe reads it back with invariant
		/// DateTime.Parse, which accepts it.
		/// </summary>
		private const string SpeDateFormat = "MM/dd/yyyy HH:mm:ss";
		/// <summary>
		/// The N42 2011 element namespace; LoadN42 does not read roots in any other namespace.
		/// </summary>
		private static readonly XNamespace N42 = "http://physics.nist.gov/N42/2011/N42";
		private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>
		/// Loads a spectrum file chosen by its extension. An empty spectrum, with the reason in
		/// result, when the file cannot be read or holds no spectrum.
		/// </summary>
		public static Spectrum loadSpectrum(string path, out FileLoadResult result)
		{
			string text;
			try
			{
				// Any read failure, such as a missing or locked file, ends as FileAccessError.
				text = File.ReadAllText(path);
			}
			catch (Exception)
			{
				result = FileLoadResult.FileAccessError;
				return new Spectrum(0);
			}
			// The extension decides the format regardless of letter case, so .SPE and .spe both
			// reach the SPE parser.
			switch (Path.GetExtension(path).ToLowerInvariant())
			{
				case ".spe": return loadSpeSpectrum(text, out result);
				case ".n42": return Load(text, LoadN42, out result);
				case ".txt": return Load(text, LoadTxt, out result);
			}
			result = FileLoadResult.WrongFormat;
			return new Spectrum(0);
		}

		/// <summary>
		/// Reads a spectrum from the text of an SPE file.
		/// </summary>
		public static Spectrum loadSpeSpectrum(string speText, out FileLoadResult result)
		{
			return Load(speText, LoadSpe, out result);
		}

		private static Spectrum Load(string text, Func<string, Spectrum> parse, out FileLoadResult result)
		{
			Spectrum spectrum;
			try
			{
				// A null text is parsed as empty, which ends as ParseError or NoDataError
				// depending on the format.
				spectrum = parse(text ?? string.Empty);
			}
			catch (NotSupportedException)
			{
				result = FileLoadResult.InvalidN42Version;
				return new Spectrum(0);
			}
			catch (Exception e) when (e is FormatException || e is XmlException || e is OverflowException || e is NullReferenceException || e is IndexOutOfRangeException)
			{
				result = FileLoadResult.ParseError;
				return new Spectrum(0);
			}
			// A parser returns null when its expected section or root is absent; a parsed spectrum
			// without channels is reported separately as NoDataError.
			if (spectrum == null || spectrum.eventCounts.Length == 0)
			{
				result = spectrum == null ? FileLoadResult.ParseError : FileLoadResult.NoDataError;
				return new Spectrum(0);
			}
			spectrum.SpectrumType = SpectrumType.File;
			// File spectra take their acquisition date as their creation date.
			spectrum.Date = spectrum.AcquisitionDate;
			result = FileLoadResult.Ok;
			return spectrum;
		}

		/// <summary>
		/// Writes the spectrum in the format of the path's extension; 0 on success.
		/// </summary>
		public int saveSpectrum(string path, string version)
		{
			string text;
			// Same extension rule as loading; an unknown extension writes nothing.
			switch (Path.GetExtension(path).ToLowerInvariant())
			{
				case ".spe": text = SpeText(); break;
				case ".n42": text = N42Text(version); break;
				case ".txt": text = TxtText(version); break;
				// Error results are FileLoadResult values cast to int.
				default: return (int)FileLoadResult.WrongFormat;
			}
			try
			{
				File.WriteAllText(path, text);
				return 0;
			}
			catch (Exception)
			{
				return (int)FileLoadResult.FileAccessError;
			}
		}

		/// <summary>
		/// The polynomial coefficients of the energy calibration when it is valid, in ascending
		/// powers of the channel.
		/// </summary>
		private double[] EnergyCoefficients { get { return CalibrationValid ? energyCalib.FittingCoefficients : null; } }

		/// <summary>
		/// Calibration points on the polynomial, as many as it has coefficients, spread over the
		/// channels, so the fit gives the coefficients back.
		/// </summary>
		private void SetEnergyCoefficients(double[] coefficients)
		{
			// Fewer than two coefficients, or all zero except the offset, would give a flat
			// calibration, so the existing calibration is kept.
			if (coefficients == null || coefficients.Length < 2 || coefficients.Skip(1).All(c => c == 0))
				return;
			int order = coefficients.Length - 1;
			energyCalib.Points.Clear();
			energyCalib.FitOrder = order;
			// Points go at evenly spaced channels from 0 to the last channel; taking at least
			// order keeps them distinct when there are fewer channels than coefficients.
			int top = Math.Max(eventCounts.Length - 1, order);
			for (int i = 0; i <= order; i++)
			{
				// With 1024 channels and three coefficients, top is 1023 and the channels are 0,
				// 512 (511.5 rounded to even) and 1023, each given the energy the polynomial
				// yields there.
				double channel = Math.Round((double)top * i / order);
				energyCalib.Points.Add(new EnergyCalibration.CalibrationPoint() { Channel = channel, Energy = EnergyCalibration.CalculateEnergyFromCoefficients(channel, coefficients) });
			}
		}

		private static double[] ParseNumbers(string line)
		{
			// Splits on spaces, tabs, commas and semicolons, skips empty pieces and parses with a
			// decimal point; any piece that is not a number throws FormatException.
			return line.Split(new[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, Inv)).ToArray();
		}

		private static string Numbers(IEnumerable<double> values)
		{
			// The R format keeps enough digits for each double to parse back to the same value.
			return string.Join(" ", values.Select(v => v.ToString("R", Inv)));
		}

		#region SPE
		private static Spectrum LoadSpe(string text)
		{
			// Each line starting with $ opens a section keyed by its tag without the trailing
			// colon; later non-empty lines belong to it, and lines before the first tag are
			// dropped. Trim also removes the carriage return left by Windows line ends.
			var sections = new Dictionary<string, List<string>>();
			List<string> current = null;
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.StartsWith("$"))
					sections[line.TrimEnd(':')] = current = new List<string>();
				else if (current != null && line.Length > 0)
					current.Add(line);
			}
			List<string> data;
			if (!sections.TryGetValue("$DATA", out data) || data.Count == 0)
				return null;
			// The first $DATA line gives the first and last channel, so 0 1023 means 1024
			// channels; the following lines may group the counts any way.
			double[] range = ParseNumbers(data[0]);
			int channels = (int)(range[1] - range[0] + 1);
			double[] counts = data.Skip(1).SelectMany(ParseNumbers).ToArray();
			// Fewer counts than the range names is malformed; extra counts are ignored.
			if (channels < 0 || counts.Length < channels)
				throw new FormatException();
			Spectrum spectrum = new Spectrum(channels);
			for (int i = 0; i < channels; i++)
				spectrum.eventCounts[i] = (long)counts[i];
			List<string> lines;
			if (sections.TryGetValue("$SPEC_ID", out lines) && lines.Count > 0)
				spectrum.Name = lines[0];
			if (sections.TryGetValue("$SPEC_REM", out lines))
				spectrum.Description = string.Join(Environment.NewLine, lines);
			if (sections.TryGetValue("$DATE_MEA", out lines) && lines.Count > 0)
				spectrum.AcquisitionDate = DateTime.Parse(lines[0], Inv);
			if (sections.TryGetValue("$MEAS_TIM", out lines) && lines.Count > 0)
			{
				double[] times = ParseNumbers(lines[0]);
				// Live time comes first, then real time, as SpeText writes them.
				spectrum.LiveTime = times[0];
				spectrum.RealTime = times[1];
			}
			// $MCA_CAL holds the coefficient count on one line, then the coefficients with a keV
			// suffix, and the count trims the list; $ENER_FIT, a bare coefficient line, is used
			// only when $MCA_CAL is absent.
			if (sections.TryGetValue("$MCA_CAL", out lines) && lines.Count > 1)
				spectrum.SetEnergyCoefficients(ParseNumbers(lines[1].Replace("keV", "")).Take((int)ParseNumbers(lines[0])[0]).ToArray());
			else if (sections.TryGetValue("$ENER_FIT", out lines) && lines.Count > 0)
				spectrum.SetEnergyCoefficients(ParseNumbers(lines[0]));
			return spectrum;
		}

		private string SpeText()
		{
			var w = new StringWriter(Inv);
			w.WriteLine("$SPEC_ID:");
			w.WriteLine(Name ?? string.Empty);
			w.WriteLine("$SPEC_REM:");
			if (!string.IsNullOrEmpty(Description))
				w.WriteLine(Description);
			w.WriteLine("$DATE_MEA:");
			w.WriteLine(AcquisitionDate.ToString(SpeDateFormat, Inv));
			w.WriteLine("$MEAS_TIM:");
			w.WriteLine(Numbers(new[] { LiveTime, RealTime }));
			w.WriteLine("$DATA:");
			// The range line is first and last channel, as LoadSpe expects.
			w.WriteLine("0 {0}", eventCounts.Length - 1);
			foreach (long count in eventCounts)
				w.WriteLine(count);
			double[] coefficients = EnergyCoefficients;
			if (coefficients != null)
			{
				// A linear fit is also written as $ENER_FIT; every order goes into $MCA_CAL.
				if (coefficients.Length == 2)
				{
					w.WriteLine("$ENER_FIT:");
					w.WriteLine(Numbers(coefficients));
				}
				w.WriteLine("$MCA_CAL:");
				w.WriteLine(coefficients.Length);
				w.WriteLine(Numbers(coefficients) + " keV");
			}
			w.WriteLine("$ENDRECORD:");
			return w.ToString();
		}
		#endregion

		#region N42
		private static Spectrum LoadN42(string text)
		{
			// Only a RadInstrumentData root in the 2011 namespace is read; the same local name in
			// another namespace, or an N42InstrumentData root, throws NotSupportedException, and
			// any other root gives null.
			XElement root = XDocument.Parse(text).Root;
			if (root.Name != N42 + "RadInstrumentData")
			{
				if (root.Name.LocalName == "N42InstrumentData" || root.Name.LocalName == "RadInstrumentData")
					throw new NotSupportedException();
				return null;
			}
			// Only the first Spectrum found under any RadMeasurement is read, and its parent
			// supplies the measurement fields.
			XElement spectrumElement = root.Elements(N42 + "RadMeasurement").Elements(N42 + "Spectrum").First();
			XElement measurement = spectrumElement.Parent;
			XElement channelData = spectrumElement.Element(N42 + "ChannelData");
			double[] counts = ParseNumbers(channelData.Value);
			// In CountedZeroes data a 0 is followed by the number of zero channels it stands for:
			// 5 0 3 7 becomes 5 0 0 0 7, the run length itself being skipped because the value
			// before it is 0.
			if ((string)channelData.Attribute("compressionCode") == "CountedZeroes")
				counts = counts.Select((c, i) => i > 0 && counts[i - 1] == 0 ? null : c == 0 ? new double[(int)counts[i + 1]] : new[] { c })
					.Where(run => run != null).SelectMany(run => run).ToArray();
			Spectrum spectrum = new Spectrum(counts.Length);
			for (int i = 0; i < counts.Length; i++)
				spectrum.eventCounts[i] = (long)counts[i];
			spectrum.Name = (string)measurement.Element(N42 + "Remark");
			// RoundtripKind keeps a zone or Z from the text; the time written by N42Text carries
			// neither.
			spectrum.AcquisitionDate = DateTime.Parse(measurement.Element(N42 + "StartDateTime").Value, Inv, DateTimeStyles.RoundtripKind);
			// Durations are xs:duration text, such as PT5M for 300 seconds, read back as seconds.
			spectrum.RealTime = XmlConvert.ToTimeSpan(measurement.Element(N42 + "RealTimeDuration").Value).TotalSeconds;
			spectrum.LiveTime = XmlConvert.ToTimeSpan(spectrumElement.Element(N42 + "LiveTimeDuration").Value).TotalSeconds;
			// The calibration is found by matching the spectrum's energyCalibrationReference to an
			// EnergyCalibration id; with no reference or no match SetEnergyCoefficients is not
			// called.
			XElement coefficients = root.Elements(N42 + "EnergyCalibration")
				.FirstOrDefault(e => (string)e.Attribute("id") == (string)spectrumElement.Attribute("energyCalibrationReference"));
			if (coefficients != null)
				spectrum.SetEnergyCoefficients(ParseNumbers(coefficients.Element(N42 + "CoefficientValues").Value));
			return spectrum;
		}

		private string N42Text(string version)
		{
			double[] coefficients = EnergyCoefficients;
			// The fixed ids Spectrum1, Detector1 and EnergyCalibration1 tie the elements together
			// within the one document written here.
			XElement spectrumElement = new XElement(N42 + "Spectrum", new XAttribute("id", "Spectrum1"), new XAttribute("radDetectorInformationReference", "Detector1"),
				new XElement(N42 + "LiveTimeDuration", XmlConvert.ToString(TimeSpan.FromSeconds(LiveTime))),
				new XElement(N42 + "ChannelData", string.Join(" ", eventCounts)));
			if (coefficients != null)
				spectrumElement.Add(new XAttribute("energyCalibrationReference", "EnergyCalibration1"));
			// When no calibration is valid the EnergyCalibration child is null, and LINQ to XML
			// leaves null content out.
			XElement root = new XElement(N42 + "RadInstrumentData",
				new XAttribute("n42DocUUID", Guid.NewGuid().ToString()),
				new XElement(N42 + "RadInstrumentInformation", new XAttribute("id", "Instrument1"),
					new XElement(N42 + "RadInstrumentManufacturerName", "Unknown"),
					new XElement(N42 + "RadInstrumentModelName", DetectorName ?? "Unknown"),
					new XElement(N42 + "RadInstrumentClassCode", "Spectroscopic Personal Radiation Detector"),
					new XElement(N42 + "RadInstrumentVersion", new XElement(N42 + "RadInstrumentComponentName", "Software"), new XElement(N42 + "RadInstrumentComponentVersion", version ?? ""))),
				new XElement(N42 + "RadDetectorInformation", new XAttribute("id", "Detector1"),
					new XElement(N42 + "RadDetectorCategoryCode", "Gamma"),
					new XElement(N42 + "RadDetectorKindCode", "Other")),
				coefficients == null ? null : new XElement(N42 + "EnergyCalibration", new XAttribute("id", "EnergyCalibration1"),
					new XElement(N42 + "CoefficientValues", Numbers(coefficients))),
				new XElement(N42 + "RadMeasurement", new XAttribute("id", "RadMeasurement1"),
					new XElement(N42 + "Remark", Name ?? string.Empty),
					new XElement(N42 + "MeasurementClassCode", "Foreground"),
					new XElement(N42 + "StartDateTime", AcquisitionDate.ToString("yyyy-MM-ddTHH:mm:ss", Inv)),
					new XElement(N42 + "RealTimeDuration", XmlConvert.ToString(TimeSpan.FromSeconds(RealTime))),
					spectrumElement));
			// The declaration is written out separately because XElement.ToString omits it.
			return new XDocument(new XDeclaration("1.0", "utf-8", null), root).Declaration + Environment.NewLine + root.ToString();
		}
		#endregion

		#region TXT
		private static Spectrum LoadTxt(string text)
		{
			// Header keys are matched without regard to case.
			var header = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			var counts = new List<long>();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				int colon = line.IndexOf(':');
				// Lines with a colon count as headers only until the first count; after that every
				// non-empty line is read as numbers and its last one kept, so a line such as 12
				// 345 gives 345.
				if (colon > 0 && counts.Count == 0)
					header[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
				else if (line.Length > 0)
					counts.Add((long)ParseNumbers(line).Last());
			}
			Spectrum spectrum = new Spectrum(counts.Count);
			counts.CopyTo(spectrum.eventCounts);
			// Version and Channels are written by TxtText but not read back; the channel count
			// comes from the count lines.
			string value;
			if (header.TryGetValue("Name", out value))
				spectrum.Name = value;
			if (header.TryGetValue("Acquisition date", out value))
				spectrum.AcquisitionDate = DateTime.ParseExact(value, "s", Inv);
			if (header.TryGetValue("Real time", out value))
				spectrum.RealTime = double.Parse(value, Inv);
			if (header.TryGetValue("Live time", out value))
				spectrum.LiveTime = double.Parse(value, Inv);
			if (header.TryGetValue("Energy calibration", out value))
				spectrum.SetEnergyCoefficients(ParseNumbers(value));
			return spectrum;
		}

		private string TxtText(string version)
		{
			var w = new StringWriter(Inv);
			w.WriteLine("Version: {0}", version);
			w.WriteLine("Name: {0}", Name);
			w.WriteLine("Acquisition date: {0}", AcquisitionDate.ToString("s", Inv));
			w.WriteLine("Real time: {0}", RealTime.ToString("R", Inv));
			w.WriteLine("Live time: {0}", LiveTime.ToString("R", Inv));
			// The calibration line appears only when the calibration is valid, so a missing line
			// on load keeps the existing calibration.
			if (EnergyCoefficients != null)
				w.WriteLine("Energy calibration: {0}", Numbers(EnergyCoefficients));
			w.WriteLine("Channels: {0}", eventCounts.Length);
			foreach (long count in eventCounts)
				w.WriteLine(count);
			return w.ToString();
		}
		#endregion
	}
}
