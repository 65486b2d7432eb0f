/*
 * Keeps one ready-made PropertyChangedEventArgs for each property name, so code raising
 * PropertyChanged can pass a shared instance instead of allocating new arguments on every change.
 * Every field is static readonly and built once by its initializer, and each field name equals the
 * string it wraps. ProcessedByFody below it holds only two version strings and has no behaviour.
 */
using System.ComponentModel;

// This is a direct copy/paste of the PropertyChanged.cs that Fody is inserting into SpectLib.
// Only requirement is that this exists as an Internal class in USBSpect.Spectrum assembly since usage is throughout.
// ReSharper disable InconsistentNaming
internal static class PropertyChangedArgs
{
	/// <summary>
	/// Subscribers match on PropertyName, so each string must equal its property's name exactly,
	/// including case; a misspelling still compiles but leaves listeners for that property
	/// unnotified. PropertyName is read-only, which lets one instance serve every raise for that
	/// name. Entries are listed in alphabetical order.
	/// </summary>
	internal static readonly PropertyChangedEventArgs ActivityEfficiency = new PropertyChangedEventArgs("ActivityEfficiency");
	internal static readonly PropertyChangedEventArgs ActivityEfficiencyError = new PropertyChangedEventArgs("ActivityEfficiencyError");
	internal static readonly PropertyChangedEventArgs AnsiCategory = new PropertyChangedEventArgs("AnsiCategory");
	internal static readonly PropertyChangedEventArgs AtomicMass = new PropertyChangedEventArgs("AtomicMass");
	internal static readonly PropertyChangedEventArgs Background = new PropertyChangedEventArgs("Background");
	internal static readonly PropertyChangedEventArgs Container = new PropertyChangedEventArgs("Container");
	internal static readonly PropertyChangedEventArgs DBId = new PropertyChangedEventArgs("DBId");
	internal static readonly PropertyChangedEventArgs Element = new PropertyChangedEventArgs("Element");
	internal static readonly PropertyChangedEventArgs EmissionProbability = new PropertyChangedEventArgs("EmissionProbability");
	internal static readonly PropertyChangedEventArgs Energy = new PropertyChangedEventArgs("Energy");
	internal static readonly PropertyChangedEventArgs EnergyLine = new PropertyChangedEventArgs("EnergyLine");
	/// <summary>
	/// EnergyLine and EnergyLines differ only by the trailing s and are distinct keys, so using the
	/// wrong field notifies listeners of the other property instead.
	/// </summary>
	internal static readonly PropertyChangedEventArgs EnergyLines = new PropertyChangedEventArgs("EnergyLines");
	internal static readonly PropertyChangedEventArgs FitOrder = new PropertyChangedEventArgs("FitOrder");
	internal static readonly PropertyChangedEventArgs FittingCoefficients = new PropertyChangedEventArgs("FittingCoefficients");
	internal static readonly PropertyChangedEventArgs HalfLife = new PropertyChangedEventArgs("HalfLife");
	internal static readonly PropertyChangedEventArgs HalfLifeString = new PropertyChangedEventArgs("HalfLifeString");
	internal static readonly PropertyChangedEventArgs Intensity = new PropertyChangedEventArgs("Intensity");
	internal static readonly PropertyChangedEventArgs IsBasic = new PropertyChangedEventArgs("IsBasic");
	internal static readonly PropertyChangedEventArgs IsCustom = new PropertyChangedEventArgs("IsCustom");
	internal static readonly PropertyChangedEventArgs IsCustomValue = new PropertyChangedEventArgs("IsCustomValue");
	internal static readonly PropertyChangedEventArgs IsEquilibrium = new PropertyChangedEventArgs("IsEquilibrium");
	internal static readonly PropertyChangedEventArgs IsIsomer = new PropertyChangedEventArgs("IsIsomer");
	internal static readonly PropertyChangedEventArgs IsLinear = new PropertyChangedEventArgs("IsLinear");
	internal static readonly PropertyChangedEventArgs IsNobleGas = new PropertyChangedEventArgs("IsNobleGas");
	internal static readonly PropertyChangedEventArgs IsSaved = new PropertyChangedEventArgs("IsSaved");
	internal static readonly PropertyChangedEventArgs IsUserEditable = new PropertyChangedEventArgs("IsUserEditable");
	internal static readonly PropertyChangedEventArgs IsValid = new PropertyChangedEventArgs("IsValid");
	internal static readonly PropertyChangedEventArgs LinearSlope = new PropertyChangedEventArgs("LinearSlope");
	internal static readonly PropertyChangedEventArgs Modified = new PropertyChangedEventArgs("Modified");
	internal static readonly PropertyChangedEventArgs Name = new PropertyChangedEventArgs("Name");
	internal static readonly PropertyChangedEventArgs NuclideSuffix = new PropertyChangedEventArgs("NuclideSuffix");
	internal static readonly PropertyChangedEventArgs PeakROIWidthFactor = new PropertyChangedEventArgs("PeakROIWidthFactor");
	internal static readonly PropertyChangedEventArgs Points = new PropertyChangedEventArgs("Points");
	internal static readonly PropertyChangedEventArgs RadiationSource = new PropertyChangedEventArgs("RadiationSource");
	internal static readonly PropertyChangedEventArgs RelativeIntensity = new PropertyChangedEventArgs("RelativeIntensity");
	/// <summary>
	/// RoiBegin and RoiEnd spell the abbreviation as Roi while PeakROIWidthFactor uses ROI; each
	/// string follows its own property's casing, so the spellings must not be unified.
	/// </summary>
	internal static readonly PropertyChangedEventArgs RoiBegin = new PropertyChangedEventArgs("RoiBegin");
	internal static readonly PropertyChangedEventArgs RoiEnd = new PropertyChangedEventArgs("RoiEnd");
	internal static readonly PropertyChangedEventArgs State = new PropertyChangedEventArgs("State");
	/// <summary>
	/// A new name goes in its alphabetical position, with the field name and the string passed to
	/// the constructor kept identical.
	/// </summary>
	internal static readonly PropertyChangedEventArgs ZeroEnergy = new PropertyChangedEventArgs("ZeroEnergy");
}
/// <summary>
/// Holds no state or methods; its two const strings are version numbers, and as constants they are
/// fixed at compile time rather than read at run time.
/// </summary>
internal class ProcessedByFody
{
	internal const string FodyVersion = "3.2.9.0";

	internal const string PropertyChanged = "2.5.13.0";
}
// ReSharper restore InconsistentNaming
