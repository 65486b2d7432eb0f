namespace USBSpect
{
	/// <summary>
	/// The regions of interest of a spectrum, one flag per channel; a region is a run of set
	/// channels.
	/// </summary>
	public class ROIMask
	{
		private readonly bool[] _mask;

		public ROIMask(int channels)
		{
			_mask = new bool[channels];
		}

		public int Length
		{
			get { return _mask.Length; }
		}

		public bool this[int channel]
		{
			get { return channel >= 0 && channel < _mask.Length && _mask[channel]; }
		}

		/// <summary>
		/// Sets (or clears) the channels start to end inclusive; adjacent regions merge.
		/// </summary>
		public void SetROI(int start, int end, bool value)
		{
			if (start > end)
			{
				int t = start;
				start = end;
				end = t;
			}
			for (int i = System.Math.Max(0, start); i <= end && i < _mask.Length; i++)
				_mask[i] = value;
		}

		/// <summary>
		/// Clears the region that holds the channel; nothing when the channel is in none.
		/// </summary>
		public void ClearRoi(int channel)
		{
			if (!this[channel])
				return;
			int left, right;
			GetROILimits(channel, out left, out right);
			SetROI(left, right, false);
		}

		public void Clear()
		{
			System.Array.Clear(_mask, 0, _mask.Length);
		}

		/// <summary>
		/// The first and last channel of the region that holds the channel; both are the channel
		/// itself when it is in no region.
		/// </summary>
		public void GetROILimits(int channel, out int left, out int right)
		{
			left = right = channel;
			if (!this[channel])
				return;
			while (left > 0 && _mask[left - 1])
				left--;
			while (right < _mask.Length - 1 && _mask[right + 1])
				right++;
		}
	}
}
