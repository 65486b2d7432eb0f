/*
 * Tracks the analysis of one radiation source. It holds an analysis state and a set of
 * EnergyLineAnalysis objects, one per energy line, created the first time the indexer is read.
 * Each is kept both in a list, in creation order, and in a dictionary for lookup. Changing State
 * notifies listeners and, for any state other than Included, clears the results of every line.
 * Reset, Invalidate, Clean and Remove all act on that shared collection, so the list and the
 * dictionary must always be updated together.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace USBSpect
{
    public class RadiationSourceAnalysis : INotifyPropertyChanged
    {
        public readonly RadiationSource RadiationSource;

        private AnalysisState _state;

        public event EventHandler Changed;
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds the same objects as _energyLinesLookup; every add or remove below touches both so
        /// the two stay in step.
        /// </summary>
        private List<EnergyLineAnalysis> _energyLines = new List<EnergyLineAnalysis>();
        private Dictionary<EnergyLine, EnergyLineAnalysis> _energyLinesLookup = new Dictionary<EnergyLine, EnergyLineAnalysis>();

        public RadiationSourceAnalysis(RadiationSource radiationSource)
        {
            RadiationSource = radiationSource;
        }

        public string NuclideName
        {
            get
            {
                return RadiationSource.Name;
            }
        }

        public List<EnergyLineAnalysis> EnergyLines
        {
            get
            {
                return _energyLines;
            }
        }

        /// <summary>
        /// Get-or-create: a line seen for the first time gets a new analysis appended to the end of
        /// EnergyLines, so merely reading this indexer can grow the collection.
        /// </summary>
        public EnergyLineAnalysis this[EnergyLine energyLine]
        {
            get
            {
                EnergyLineAnalysis energyLineAnalysis;
                if (!_energyLinesLookup.TryGetValue(energyLine, out energyLineAnalysis))
                {
                    energyLineAnalysis = new EnergyLineAnalysis(energyLine);
                    _energyLines.Add(energyLineAnalysis);
                    _energyLinesLookup.Add(energyLine, energyLineAnalysis);
                }
                return energyLineAnalysis;
            }
        }

        public AnalysisState State
        {
            get
            {
                return _state;
            }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(State)));
                    // PropertyChanged has already fired, before the clear; results are cleared
                    // before Changed fires, so Changed handlers see the emptied results.
                    if (_state != AnalysisState.Included)
                    {
                        ResetResults();
                    }
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Writes the field directly, so unlike the State setter it raises no events and does not
        /// reset any results.
        /// </summary>
        public void Reset()
        {
            _state = AnalysisState.Excluded;
            foreach (var energyLine in _energyLines)
            {
                energyLine.State = AnalysisState.Excluded;
            }
        }

        public void Invalidate()
        {
            foreach (var energyLine in _energyLines)
            {
                energyLine.State = AnalysisState.NotAnalysed;
            }
        }

        public void ResetResults()
        {
            foreach (var energyLine in EnergyLines)
            {
                energyLine.ResetResults();
            }
        }

        public void Clean()
        {
            // Walks backwards so that RemoveAt does not shift the entries that are still to be
            // checked.
            for (int i = _energyLines.Count-1; i >= 0; i--)
            {
                var compEnergyLine = _energyLines[i];
                if (compEnergyLine.State == AnalysisState.MarkedForRemoval)
                {
                    _energyLines.RemoveAt(i);
                    _energyLinesLookup.Remove(compEnergyLine.EnergyLine);
                }
            }
        }

        public void Remove(EnergyLine energyLine)
        {
            EnergyLineAnalysis energyLineAnalysis;
            if (_energyLinesLookup.TryGetValue(energyLine, out energyLineAnalysis))
            {
                _energyLines.Remove(energyLineAnalysis);
                _energyLinesLookup.Remove(energyLine);
            }
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, eventArgs);
            }
        }
    }
}
