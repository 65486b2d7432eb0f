using System.Diagnostics;

namespace ZenreRel
{
	/// <summary>
	/// A monotonic clock for animations.
	/// </summary>
	public static class Timing
	{
		private static readonly Stopwatch _clock = Stopwatch.StartNew();

		/// <summary>
		/// Seconds since the clock started.
		/// </summary>
		public static double TotalSeconds
		{
			get { return _clock.Elapsed.TotalSeconds; }
		}
	}
}
