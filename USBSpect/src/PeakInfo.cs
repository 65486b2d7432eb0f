/*
 * Stores the analysis results and display settings for one peak, tied for life to the
 * EnergyLineAnalysis given at construction. Most setters only store a value when it differs from
 * the current one. Only changes to LowX, HighX and Text raise events: BoundChanged for the two
 * bounds and TextChanged for the text. PeakInfoSet subscribes to these two events and forwards
 * them with the peak attached, so nothing else in this class notifies anyone.
 */
using System;
using System.Drawing;

namespace USBSpect
{
	/// <summary>
	/// Encapsulation of the drawing and storage of peak information
	/// </summary>
	public class PeakInfo
	{
		/// <summary>
		/// Raised once for each setter call that actually changes LowX or HighX; setting the same
		/// value again raises nothing.
		/// </summary>
		public event EventHandler BoundChanged;
		public event EventHandler TextChanged;

		private string _title = string.Empty;
		private string _subTitle = string.Empty;
		private string _text = string.Empty;
		/// <summary>
		/// Set only in the constructor and never replaced; PeakInfoSet uses it as the dictionary
		/// key, so it must stay fixed while the peak is in a set.
		/// </summary>
		private EnergyLineAnalysis _energyLineAnalysis;
		private double _centreX;
		/// <summary>
		/// Bounds are integers while CentreX and PeakX are doubles; no setter checks that LowX is
		/// at most HighX.
		/// </summary>
		private int _lowX;
		private int _highX;
		private double _peakY;
		private double _peakX;
		private double _backgroundSlope;
		private double _backgroundOffset;
		private bool _isValid;
		private bool _boundsVisible = true;
		private bool _highlightedBoundsVisible = true;
		private bool _textVisible = true;
		private Color _centreColor = Color.CornflowerBlue;
		private Color _boundColor = Color.CornflowerBlue;
		private Color _textColor = Color.CornflowerBlue;
		/// <summary>
		/// Unlike the other properties, TextArea is assigned without a change check and raises no
		/// event.
		/// </summary>
		private Rectangle _textArea = Rectangle.Empty;

		public PeakInfo(EnergyLineAnalysis energyLineAnalysis)
		{
			_energyLineAnalysis = energyLineAnalysis;
		}

		public EnergyLineAnalysis EnergyLineAnalysis
		{
			get { return _energyLineAnalysis; }
		}
		public string Title
		{
			get { return _title; }
			set
			{
				if (_title != value)
				{
					_title = value;
				}
			}
		}
		public string SubTitle
		{
			get { return _subTitle; }
			set
			{
				if (_subTitle != value)
				{
					_subTitle = value;
				}
			}
		}
		public string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					OnTextChanged();
				}
			}
		}
		/// <summary>
		/// Starts from Title and appends SubTitle and then Text, each on a new line and only when
		/// not null or whitespace; for example Title "A", an empty SubTitle and Text "b" give
		/// "A\nb".
		/// </summary>
		public string GetFullString()
		{
			string fullString = Title;
			if (!string.IsNullOrWhiteSpace(SubTitle))
				fullString += string.Format("\n{0}", SubTitle);
			if (!string.IsNullOrWhiteSpace(Text))
				fullString += string.Format("\n{0}", Text);
			return fullString;
		}
		public double CentreX
		{
			get { return _centreX; }
			set
			{
				if (_centreX != value)
				{
					_centreX = value;
				}
			}
		}
		public int LowX
		{
			get { return _lowX; }
			set
			{
				if (_lowX != value)
				{
					_lowX = value;

					// Moving both bounds takes two setter calls and so raises BoundChanged twice,
					// and the first handler sees a half-updated pair.
					OnBoundChanged();
				}
			}
		}
		public int HighX
		{
			get { return _highX; }
			set
			{
				if (_highX != value)
				{
					_highX = value;

					OnBoundChanged();
				}
			}
		}
		public double PeakX
		{
			get { return _peakX; }
			set
			{
				if (_peakX != value)
				{
					_peakX = value;
				}
			}
		}
		public double PeakY
		{
			get { return _peakY; }
			set
			{
				if (_peakY != value)
				{
					_peakY = value;
				}
			}
		}
		public double BackgroundSlope
		{
			get { return _backgroundSlope; }
			set
			{
				if (_backgroundSlope != value)
				{
					_backgroundSlope = value;
				}
			}
		}
		public double BackgroundOffset
		{
			get { return _backgroundOffset; }
			set
			{
				if (_backgroundOffset != value)
				{
					_backgroundOffset = value;
				}
			}
		}
		public bool IsValid
		{
			get { return _isValid; }
			set
			{
				if (_isValid != value)
				{
					_isValid = value;
				}
			}
		}
		public bool BoundsVisible
		{
			get { return _boundsVisible; }
			set
			{
				if (_boundsVisible != value)
				{
					_boundsVisible = value;
				}
			}
		}
		public bool HighlightedBoundsVisible
		{
			get { return _highlightedBoundsVisible; }
			set
			{
				if (_highlightedBoundsVisible != value)
				{
					_highlightedBoundsVisible = value;
				}
			}
		}
		public bool TextVisible
		{
			get { return _textVisible; }
			set
			{
				if (_textVisible != value)
				{
					_textVisible = value;
				}
			}
		}
		public Color CentreColor
		{
			get { return _centreColor; }
			set
			{
				if (_centreColor != value)
				{
					_centreColor = value;
				}
			}
		}
		public Color BoundColor
		{
			get { return _boundColor; }
			set
			{
				if (_boundColor != value)
				{
					_boundColor = value;
				}
			}
		}
		public Color TextColor
		{
			get { return _textColor; }
			set
			{
				if (_textColor != value)
				{
					_textColor = value;
				}
			}
		}
		public Rectangle TextArea
		{
			get { return _textArea; }
			set { _textArea = value; }
		}

		/// <summary>
		/// Handlers run synchronously before the setter returns, so they already see the new value.
		/// </summary>
		private void OnBoundChanged()
		{
			if (BoundChanged != null)
				BoundChanged(this, EventArgs.Empty);
		}

		private void OnTextChanged()
		{
			if (TextChanged != null)
				TextChanged(this, EventArgs.Empty);
		}
	}
}
