namespace renbelix.dotnet {

using System;


/// <summary>A one-tailed k value (standard deviations) for a confidence level.</summary>
public class KAlpha1T {
  public KAlpha1T(double value) { Value = value; }
  public double Value { get; private set; }
}

/// <summary>A two-tailed k value (standard deviations) for a confidence level.</summary>
public class KAlpha2T {
  public KAlpha2T(double value) { Value = value; }
  public double Value { get; private set; }
}

/// <summary>
/// Activity and its limits from a peak whose background is estimated from bins beside it
/// (concurrent background). liveTime in s; peakBins bins under the peak; backgroundBins bins in
/// each of the two background windows; background the background counts under the peak; net the
/// net peak counts; countRate the activity per count rate, ke = 1 / (efficiency x emission
/// probability), as the efficiency values store it.
/// </summary>
public static class SpectralAnalysis {

  public static double CalculateActivity(double liveTime, double net, double countRate)
  {
    return net * countRate / liveTime;
  }

  public static double CalculateActivityPerKg(double activity, double weight)
  {
    return activity / weight;
  }

  /// <summary>Critical limit (Currie L_C) as an activity.</summary>
  public static double CalculateConcurrentCriticalLimitOfActivity(double liveTime, int peakBins, int backgroundBins, KAlpha1T k, double background, double countRate)
  {
    return CriticalLimitCounts(peakBins, backgroundBins, k, background) * countRate / liveTime;
  }

  /// <summary>
  /// Minimum detectable activity: the net counts L_D whose lower kβ limit is the critical limit,
  /// L_D = L_C + kβ²/2 + kβ·√(kβ²/4 + L_C + σ0²), as an activity, widened by the count rate's
  /// relative uncertainty (L_D / (1 - kβ²·u²)); left unchanged when that uncertainty is too large.
  /// </summary>
  public static void CalculateConcurrentMDA(double liveTime, int peakBins, int backgroundBins, KAlpha1T kAlpha, KAlpha1T kBeta, double background, ref double mda, double countRate, double countRateError)
  {
    double lc = CriticalLimitCounts(peakBins, backgroundBins, kAlpha, background);
    double kb = kBeta.Value;
    double ld = lc + kb * kb / 2 + kb * Math.Sqrt(kb * kb / 4 + lc + BackgroundVariance(peakBins, backgroundBins, background));
    double relative = countRate > 0 ? countRateError / countRate : 0;
    double divisor = 1 - kb * kb * relative * relative;
    if (divisor > 0)
    {
      mda = ld * countRate / (liveTime * divisor);
    }
  }

  /// <summary>k standard deviations of the net counts (net plus the background's variance), as an activity.</summary>
  public static double CalculateConcurrentActivityError(double liveTime, int peakBins, int backgroundBins, KAlpha2T k, double background, double net, double countRate)
  {
    return k.Value * Math.Sqrt(Math.Max(net, 0) + BackgroundVariance(peakBins, backgroundBins, background)) * countRate / liveTime;
  }

  /// <summary>Upper limit of a peak under the critical limit: the net counts (at least 0) plus k standard deviations.</summary>
  public static double CalculateConcurrentActivityUpperLimit(double liveTime, int peakBins, int backgroundBins, KAlpha1T k, double background, double net, double countRate)
  {
    net = Math.Max(net, 0);
    return (net + k.Value * Math.Sqrt(net + BackgroundVariance(peakBins, backgroundBins, background))) * countRate / liveTime;
  }

  static double CriticalLimitCounts(int peakBins, int backgroundBins, KAlpha1T k, double background)
  {
    return k.Value * Math.Sqrt(BackgroundVariance(peakBins, backgroundBins, background));
  }

  /// <summary>
  /// Variance of the net counts when there are none: the background's own counts plus the
  /// uncertainty of scaling it from the 2 × backgroundBins window bins to the peak bins.
  /// </summary>
  static double BackgroundVariance(int peakBins, int backgroundBins, double background)
  {
    background = Math.Max(background, 0);
    return backgroundBins > 0 ? background * (1 + peakBins / (2.0 * backgroundBins)) : background;
  }
}

}
