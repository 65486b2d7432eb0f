/*
 * Lets the user pick which other spectra feed an aggregated spectrum. Setting ActiveSpectrum
 * retitles the window and, for an aggregated spectrum, rebuilds one AggregationInputItem row per
 * available input taken from the spectrometer, ticking the rows already among the spectrum's
 * inputs. Ticking or unticking a row changes ActiveSpectrum's inputs at once, with no separate
 * apply step. UpdateControlVisibility chooses between the list, the no-inputs message and the
 * not-an-aggregate message, and hides the form when no spectrum is active. Window position is
 * restored on load and saved when closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using USBSpect.Controls;

namespace USBSpect
{
    public partial class SelectAggregationInputsForm : DialogWindowBase
    {
        Spectrum m_activeSpectrum;

        public SelectAggregationInputsForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Restores the bounds that OnFormClosing saved, so the window reopens where it was
            // left.
            InitialisePosition(AppSettings.Instance.AggregateInputsFormPosition);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            AppSettings.Instance.AggregateInputsFormPosition = new Rectangle(this.Location, this.Size);
            base.OnFormClosing(e);
        }

        void UpdateList()
        {
            // Clearing comes before the null check, so a null spectrum leaves an empty list and a
            // rebuild never stacks rows on top of old ones.
            flowInputs.Controls.Clear();

            if (ActiveSpectrum == null)
                return;

            List<GammaThumbnail> available = USBSpectrometer.USBSpectrometerInstance.AvailableAggregationInputs();

            // Copied into a List so that each thumbnail can be checked with Contains.
            List<Spectrum> active = new List<Spectrum>(ActiveSpectrum.AggregationInputs);

            foreach (GammaThumbnail input in available)
            {
                // A spectrum is never offered as an input to itself.
                if (input.Spectrum == ActiveSpectrum)
                    continue;

                // AddInput skips a graph that already has a row, so duplicate thumbnails give one
                // row.
                AddInput(input, active.Contains(input.Spectrum));
            }
        }

        public Spectrum ActiveSpectrum
        {
            get
            {
                return m_activeSpectrum;
            }
            set
            {
                // Only a real change rebuilds; assigning the same spectrum again keeps the
                // existing rows and their ticks.
                if (m_activeSpectrum != value)
                {
                    m_activeSpectrum = value;
                    UpdateControls();
                }
            }
        }

        /// <summary>
        /// Adds a row only when no row shows this graph yet; an existing row keeps its current tick
        /// even if selected differs. The thumbnail is a 32 by 32 snapshot.
        /// </summary>
        public void AddInput(GammaThumbnail thumbnail, bool selected)
        {
            GammaGraph gammaGraph = thumbnail.SpectrumGraph;
            AggregationInputItem ctrl = GetAggregationInputItem(gammaGraph);
            if (ctrl == null)
            {
                ctrl = new AggregationInputItem();

                string captionText = gammaGraph.Name;
                int bitmapWidth = 32;
                int bitmapHeight = 32;
                Image image = thumbnail.GetSnapshot(bitmapWidth, bitmapHeight);
                ctrl.pictureBoxThumbnail.Image = image;

                ctrl.labelCaption.Text = captionText;
                ctrl.checkBoxSelected.Checked = selected;
                ctrl.SpectrumGraph = gammaGraph;
                // Checked is set before subscribing, so setting the initial value reaches no
                // handler here.
                ctrl.SelectedChanged += aggregationInputItem_SelectedChanged;

                flowInputs.Controls.Add(ctrl);

                // Re-run after each add so the first row replaces the no-inputs message and
                // enables the toolbar buttons.
                UpdateControlVisibility();
            }
        }

        /// <summary>
        /// Does nothing when no row shows this graph. Otherwise the visibility refresh lets
        /// removing the last row bring back the no-inputs message.
        /// </summary>
        public void RemoveInput(GammaGraph spectrumGraph)
        {
            AggregationInputItem ctrl = GetAggregationInputItem(spectrumGraph);

            if (ctrl != null)
            {
                flowInputs.Controls.Remove(ctrl);

                UpdateControlVisibility();
            }
        }

        /// <summary>
        /// Matches rows by the graph reference and returns null when none matches. The foreach
        /// casts every control, so flowInputs must hold only AggregationInputItem rows.
        /// </summary>
        AggregationInputItem GetAggregationInputItem(GammaGraph spectrumGraph)
        {
            AggregationInputItem computedResultItem = null;
            foreach (AggregationInputItem ctrl in flowInputs.Controls)
            {
                if (ctrl != null && ctrl.SpectrumGraph == spectrumGraph)
                {
                    computedResultItem = ctrl;
                    break;
                }
            }
            return computedResultItem;
        }

        void UpdateControlVisibility()
        {
            if (ActiveSpectrum == null)
            {
                Hide();
            }
            else if (ActiveSpectrum.SpectrumType == SpectrumType.Aggregated)
            {
                // With zero rows the message shows instead of the list and both toolbar buttons
                // are disabled.
                bool spectraAvailable = flowInputs.Controls.Count > 0;
                flowInputs.Visible = spectraAvailable;
                labelNoInputsMessage.Visible = !spectraAvailable;
                labelNotAnAggregate.Visible = false;
                buttonSelectAll.Enabled = spectraAvailable;
                buttonSelectNone.Enabled = spectraAvailable;
            }
            else
            {
                flowInputs.Visible = false;
                labelNoInputsMessage.Visible = false;
                labelNotAnAggregate.Visible = true;
                buttonSelectAll.Enabled = false;
                buttonSelectNone.Enabled = false;
            }
        }

        void UpdateControls()
        {
            if (ActiveSpectrum == null)
            {
                Text = "Aggregation Inputs - <None>";
            }
            else
            {
                Text = string.Format("Aggregation Inputs - {0}", ActiveSpectrum.Name);

                if (ActiveSpectrum.SpectrumType == SpectrumType.Aggregated)
                {
                    // The list is rebuilt before UpdateControlVisibility runs, because visibility
                    // depends on the row count.
                    UpdateList();
                }
            }

            UpdateControlVisibility();
        }

        /// <summary>
        /// Writes straight to ActiveSpectrum, so the inputs change as soon as a row is toggled.
        /// </summary>
        void aggregationInputItem_SelectedChanged(object sender, EventArgs e)
        {
            AggregationInputItem ctrl = sender as AggregationInputItem;
            if (ctrl.checkBoxSelected.Checked)
            {
                ActiveSpectrum.AddAggregationInput(ctrl.SpectrumGraph.Spectrum);
            }
            else
            {
                ActiveSpectrum.RemoveAggregationInput(ctrl.SpectrumGraph.Spectrum);
            }
        }

        #region Toolbar events

        /// <summary>
        /// Only the checkboxes are set here. The spectrum's inputs follow only if each row raises
        /// SelectedChanged when its checkbox changes.
        /// </summary>
        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            foreach (AggregationInputItem ctrl in flowInputs.Controls)
            {
                ctrl.checkBoxSelected.Checked = true;
            }
        }

        private void buttonSelectNone_Click(object sender, EventArgs e)
        {
            foreach (AggregationInputItem ctrl in flowInputs.Controls)
            {
                ctrl.checkBoxSelected.Checked = false;
            }
        }
        #endregion

    }
}
