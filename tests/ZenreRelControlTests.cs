/*
 * Tests ZenreRel controls through what they show or raise: the toggle button's text and colours,
 * the rounded button's size and dialog result, the line graph's drawn pixels, the beaker slider,
 * form placement, map-click parsing, and IP geolocation against a local stub service. The
 * geolocation test starts a Python stub on the port from `GeoLocationUrl`, queries it, then kills
 * it and queries again.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenreRel;
using ZenreRel.Graph;

namespace USBSpect.Tests
{
	public class ZenreRelControlTests
	{
		/// <summary>
		/// `OnMouseClick` is protected, so this subclass exposes a public `Click` that calls it.
		/// </summary>
		private class ClickableToggleButton : ToggleButton
		{
			public void Click()
			{
				// A single left click at (5, 5) inside the button.
				OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
			}
		}

		[Fact]
		public void ToggleClickAndSetterSwapLookAndText()
		{
			using (ClickableToggleButton button = new ClickableToggleButton { CheckedTrueText = "On", CheckedFalseText = "Off" })
			{
				// The colours are captured first because a click must swap `TopColor` and
				// `SelectedTopColor`.
				Color top = button.TopColor, selectedTop = button.SelectedTopColor;
				Assert.Equal("Off", button.Text);

				button.Click();
				Assert.True(button.IsChecked);
				Assert.Equal("On", button.Text);
				Assert.Equal(selectedTop, button.TopColor);
				Assert.Equal(top, button.SelectedTopColor);

				// Setting the property directly must restore both the text and the colours, just
				// as a click does.
				button.IsChecked = false;
				Assert.Equal("Off", button.Text);
				Assert.Equal(top, button.TopColor);
			}
		}

		[Fact]
		public void RoundedButtonFitsNewTextAndGivesItsResultToItsForm()
		{
			using (Form form = new Form())
			{
				RoundedButton button = new RoundedButton { AutoSize = true, DialogResult = DialogResult.OK };
				form.Controls.Add(button);
				form.Show();
				bool changed = false;
				button.TextChanged += (sender, e) => changed = true;
				button.Text = new string('W', 40);
				Assert.True(changed);
				// Forty wide `W` characters must make the auto-sized button wider than 150 pixels.
				Assert.True(button.Width > 150, "width " + button.Width);

				button.PerformClick();
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
		}

		/// <summary>
		/// Row of the reddest pixel in a column of the graph's image.
		/// </summary>
		private static int RedRow(LineGraphControl graph, int x)
		{
			// The graph draws into the image of its single `GraphBitmap` child.
			Bitmap image = (Bitmap)graph.Controls.OfType<GraphBitmap>().Single().Image;
			// Rows are ranked by red minus green, so the red line's pixels rank above white, black
			// or grey pixels, where red and green are about equal. Among equal scores, the topmost
			// row comes first.
			return Enumerable.Range(0, image.Height).OrderByDescending(y => image.GetPixel(x, y).R - image.GetPixel(x, y).G).First();
		}

		[Fact]
		public void LineGraphScalesAddedPointsAndRescalesAboveTheAxis()
		{
			using (LineGraphControl graph = new LineGraphControl { Size = new Size(545, 310) })
			{
				int line = graph.CreatePlottedLine(Color.Red, LineGraphControl.Axis.Left);
				graph.AddPoint(line, 0, 15);
				graph.AddPoint(line, 100, 15);
				graph.AddPoint(line, 200, 23.4f);
				graph.Refresh();
				// 23.4 rounds up to an axis of 0..30 over the 210 pixels between the margins: 15 is at
				// 310 - 50 - 105; x 50 is 50 + 50 pixels at scale 1.
				Assert.InRange(RedRow(graph, 100), 154, 156);

				// On a 0..60 axis, 15 lies 52.5 pixels above the bottom margin: `310 - 50 - 52.5 =
				// 207.5`.
				graph.AddPoint(line, 250, 60);
				graph.Refresh();
				// 60 is above the axis: the next refresh rebuilds it as 0..60.
				Assert.InRange(RedRow(graph, 100), 206, 208);
			}
		}

		[Fact]
		public void BeakerSliderSetsTenTimesItsValue()
		{
			using (Beaker beaker = new Beaker())
			{
				int scrolls = 0;
				beaker.ChildTrackBarScroll += (sender, e) => scrolls++;
				// The value is set in code, yet the beaker must report `8 × 10 = 80` percent and
				// raise its scroll event once.
				beaker.Controls.OfType<TrackBar>().Single().Value = 8;
				Assert.Equal(80, beaker.BeakerContentPercentage);
				Assert.Equal(1, scrolls);
			}
		}

		[Fact]
		public void InitialisePositionKeepsTheFormInTheWorkingArea()
		{
			using (Form form = new Form())
			{
				// The requested rectangle lies far to the right of and above any screen, so the
				// form must end up against the working area's right and top edges.
				form.InitialisePosition(new Rectangle(100000, -100000, 200, 150));
				Rectangle area = Screen.GetWorkingArea(form);
				Assert.Equal(area.Right, form.Right);
				Assert.Equal(area.Top, form.Top);
			}
		}

		[Fact]
		public void MapClickFromThePageTakesParenthesesAndRefusesThreeParts()
		{
			MapInterop map = new MapInterop();
			GeoLocation location = GeoLocation.Empty;
			map.MapClick += (sender, e) => location = e.Location;
			// Surrounding spaces and parentheses must be accepted.
			map.RaiseMapClick(" (51.7548, -2.95363) ");
			Assert.Equal(new GeoLocation(51.7548, -2.95363), location);
			// The location becomes empty rather than keeping the last value, so the event is still
			// raised for three parts, carrying an empty location.
			map.RaiseMapClick("1,2,3");
			Assert.True(location.IsEmpty);
		}

		[Fact]
		public void GeoLocationReadsTheLocationFromTheServiceAndIsEmptyWithout()
		{
			string directory = AppDomain.CurrentDomain.BaseDirectory;
			// The search climbs parent folders from the output directory until one contains
			// `stubs`.
			while (!Directory.Exists(Path.Combine(directory, "stubs")))
			{
				directory = Path.GetDirectoryName(directory.TrimEnd(Path.DirectorySeparatorChar));
			}
			// The port comes from the same `GeoLocationUrl` setting, so the stub listens where
			// `GeoLocation` sends its request.
			ProcessStartInfo start = new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1}", Path.Combine(directory, "stubs", "GeoService", "geo_service.py"), new Uri(ConfigurationManager.AppSettings["GeoLocationUrl"]).Port));
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			using (Process service = Process.Start(start))
			{
				try
				{
					// Reading one line waits until the stub has printed its first output before
					// the query runs.
					service.StandardOutput.ReadLine();
					// networks.txt places the loopback network here.
					Assert.Equal(new GeoLocation(51.7548, -2.95363), GeoLocation.GetMyIPLocation());
				}
				finally
				{
					service.Kill();
					// After the stub has exited, the same query must give an empty location.
					service.WaitForExit();
				}
				Assert.True(GeoLocation.GetMyIPLocation().IsEmpty);
			}
		}
	}
}
