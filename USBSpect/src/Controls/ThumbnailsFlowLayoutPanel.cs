/*
 * A flow layout panel holds thumbnails and tracks a single selected one. Thumbnails added through
 * AddThumbnail have their Selected event routed to the Selected property, which unhighlights the
 * old selection, highlights the new one and raises SelectionChanged. RemoveThumbnail detaches that
 * handler before taking the control out.
 */
using System;
using System.Windows.Forms;

namespace USBSpect.Controls
{
    public class ThumbnailsFlowLayoutPanel : FlowLayoutPanel
    {
        public IThumbnail Selected
        {
            get { return _selected; }

            set
            {
                // Assigning the current selection again does nothing, so SelectionChanged fires
                // only on a real change; assigning null clears the highlight and the selection.
                if (!ReferenceEquals(value, _selected))
                {
                    if (_selected != null)
                        _selected.Highlighted = false;

                    _selected = value;

                    if (_selected != null)
                        _selected.Highlighted = true;

                    if (SelectionChanged != null)
                        SelectionChanged(this, EventArgs.Empty);
                }
            }
        }

        private IThumbnail _selected;




        public event EventHandler SelectionChanged;

        public void AddThumbnail(IThumbnail thumbnail)
        {
            Controls.Add(thumbnail as Control);
            thumbnail.Selected += thumbnail_Selected;
        }

        private void thumbnail_Selected(IThumbnail sender)
        {
            Selected = sender;
        }

        public void RemoveThumbnail(IThumbnail thumbnail)
        {
            thumbnail.Selected -= thumbnail_Selected;
            Controls.Remove(thumbnail as Control);
        }

        public IThumbnail GetThumbnailBySpectrumGraph(IMeasurementGraph measurementGraph)
        {
            IThumbnail result = null;

            // Each child control is cast to IThumbnail, and the first whose graph is the same
            // instance as the argument wins; null if none matches.
            foreach (IThumbnail thumbnail in Controls)
                if (thumbnail != null && ReferenceEquals(thumbnail.MeasurementGraph, measurementGraph))
                {
                    result = thumbnail;
                    break;
                }

            return result;
        }
    }
}
