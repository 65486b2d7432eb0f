/*
 * Keeps one RateMonitorGraph per monitor of a RateMonitorMgr in monitorsPanel. Graphs are added
 * and disposed as the manager's CollectionChanged event reports monitors, with each call
 * marshalled to the UI thread. Once the ribbon drop-down is assigned, it is filled from
 * RateMonitorMgr.SupportedIntervals, with each item's seconds stored in its Tag. Its selection is
 * read through IntervalTime and pushed to every graph when it changes. Each graph's buttons call
 * back here to remove, clear, export or edit its monitor, and all these handlers rely on the
 * manager stored by Init.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using SpectDB;

namespace USBSpect.Controls
{
    /// <summary>
    /// The rate monitors tab: one count-rate trend per monitor of the rate monitor manager, all
    /// at the interval chosen in the ribbon drop-down. The active measurement's detector gets new
    /// monitors.
    /// </summary>
    public partial class RateMonitorControl : UserControl
    {
        /// <summary>
        /// Set by Init and null until then, which is why AddMonitorClicked checks it.
        /// </summary>
        private RateMonitorMgr _manager;
        private RibbonComboBox _intervalListDropDown;

        public RateMonitorControl()
        {
            InitializeComponent();
            // A graph only marks itself stale as counts come in: every second, the shortest
            // interval, the stale ones are redrawn.
            components = new System.ComponentModel.Container();
            Timer redraw = new Timer(components) { Interval = 1000 };
            redraw.Tick += (s, e) =>
            {
                foreach (RateMonitorGraph graph in monitorsPanel.Controls.OfType<RateMonitorGraph>())
                    graph.Update();
            };
            redraw.Start();
        }

        /// <summary>
        /// The measurement whose detector new monitors are for.
        /// </summary>
        public IMeasurementGraph ActiveMeasurement { get; set; }

        /// <summary>
        /// The ribbon drop-down of the intervals; it is filled here with the manager's intervals.
        /// </summary>
        public RibbonComboBox IntervalListDropDown
        {
            get { return _intervalListDropDown; }
            set
            {
                // The old drop-down is unhooked first, so a replaced drop-down no longer drives
                // the graphs.
                if (_intervalListDropDown != null)
                    _intervalListDropDown.SelectedIndexChanged -= IntervalListDropDown_SelectedIndexChanged;
                _intervalListDropDown = value;
                if (_intervalListDropDown != null)
                {
                    _intervalListDropDown.Items.Clear();
                    foreach (int seconds in RateMonitorMgr.SupportedIntervals)
                    {
                        RibbonConfigToolComboItem item = _intervalListDropDown.Items.Add(IntervalText(seconds));
                        item.Tag = seconds;
                    }
                    // The first item is selected before the handler is attached, so this initial
                    // selection pushes nothing to the graphs. New graphs read IntervalTime when
                    // they are created.
                    _intervalListDropDown.SelectedIndex = 0;
                    _intervalListDropDown.SelectedIndexChanged += IntervalListDropDown_SelectedIndexChanged;
                }
            }
        }

        private static string IntervalText(int seconds)
        {
            // For example, 30 gives "30 s" and 300 gives "5 min". Because of integer division, 90
            // gives "1 min".
            return seconds < 60 ? string.Format("{0} s", seconds) : string.Format("{0} min", seconds / 60);
        }

        private int IntervalTime
        {
            get
            {
                // Falls back to the first supported interval when there is no drop-down, no
                // selected item, or a Tag that is not a boxed int, as happens before
                // IntervalListDropDown is set.
                if (_intervalListDropDown != null && _intervalListDropDown.SelectedItem != null && _intervalListDropDown.SelectedItem.Tag is int)
                    return (int)_intervalListDropDown.SelectedItem.Tag;
                return RateMonitorMgr.SupportedIntervals[0];
            }
        }

        /// <summary>
        /// Shows the manager's monitors from now on, as they are added and removed.
        /// </summary>
        public void Init(RateMonitorMgr manager)
        {
            _manager = manager;
            // Graphs are created only from CollectionChanged events, so monitors already in the
            // manager before this call get no graph here. Calling Init twice would attach the
            // handler twice.
            _manager.CollectionChanged += Manager_CollectionChanged;
        }

        /// <summary>
        /// Adds a monitor of the whole spectrum for the active measurement's detector.
        /// </summary>
        public void AddMonitorClicked()
        {
            Detector detector = ActiveMeasurement != null ? ActiveMeasurement.Detector : null;
            // A missing manager, a disabled manager and a measurement without a detector all lead
            // to the same message and add nothing.
            if (_manager == null || !_manager.Enabled || detector == null)
            {
                MessageBox.Show(this, "Select the measurement of a connected detector to add a rate monitor for it.", "Rate Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            _manager.AddDefaultMonitor(detector);
        }

        private void Manager_CollectionChanged(RateMonitorMgr sender, RateMonitorEx monitor, bool added)
        {
            // The event may be raised off the UI thread. BeginInvoke posts the same call with the
            // same arguments to the UI thread and returns at once, without waiting for the graph
            // to be built.
            if (InvokeRequired)
            {
                BeginInvoke(new RateMonitorMgr.MonitorCollectionChanged(Manager_CollectionChanged), sender, monitor, added);
                return;
            }
            if (added)
            {
                RateMonitorGraph graph = new RateMonitorGraph(monitor, IntervalTime);
                // The width follows the panel's client width minus 25 pixels, with a floor of 200.
                // For example, a client width of 600 gives 575 and 180 gives 200.
                // monitorsPanel_Resize applies the same rule later.
                graph.Width = Math.Max(200, monitorsPanel.ClientSize.Width - 25);
                graph.Visible = monitor.Visible;
                graph.RemoveClicked += Graph_RemoveClicked;
                graph.ClearDataClicked += Graph_ClearDataClicked;
                graph.ExportDataClicked += Graph_ExportDataClicked;
                graph.ShowSettingsClicked += Graph_ShowSettingsClicked;
                // Subscribing here and unsubscribing on removal keeps the graph's visibility in
                // step with the monitor for as long as the graph exists.
                monitor.VisibleChanged += Monitor_VisibleChanged;
                monitorsPanel.Controls.Add(graph);
            }
            else
            {
                RateMonitorGraph graph = FindGraph(monitor);
                // The monitor is unhooked even when no matching graph is found.
                monitor.VisibleChanged -= Monitor_VisibleChanged;
                if (graph != null)
                {
                    monitorsPanel.Controls.Remove(graph);
                    // Removing a control from Controls does not dispose it, so the graph is
                    // disposed here.
                    graph.Dispose();
                }
            }
        }

        private RateMonitorGraph FindGraph(RateMonitorEx monitor)
        {
            // Matches by reference to the monitor and returns null when no graph shows it.
            return monitorsPanel.Controls.OfType<RateMonitorGraph>().FirstOrDefault(g => g.RateMonitor == monitor);
        }

        private void Monitor_VisibleChanged(RateMonitorEx sender)
        {
            RateMonitorGraph graph = FindGraph(sender);
            if (graph != null)
                graph.Visible = sender.Visible;
        }

        private void IntervalListDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (RateMonitorGraph graph in monitorsPanel.Controls.OfType<RateMonitorGraph>())
                graph.IntervalTime = IntervalTime;
        }

        private void monitorsPanel_Resize(object sender, EventArgs e)
        {
            // Applies to every child control of the panel, not only to graphs.
            foreach (Control graph in monitorsPanel.Controls)
                graph.Width = Math.Max(200, monitorsPanel.ClientSize.Width - 25);
        }

        private void Graph_RemoveClicked(RateMonitorGraph sender)
        {
            // The monitor is deleted from the manager only when the user answers Yes.
            if (MessageBox.Show(this, string.Format("Remove the rate monitor '{0}'?", sender.RateMonitor.Name), "Remove Rate Monitor", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                _manager.DeleteMonitor(sender.RateMonitor);
        }

        /// <summary>
        /// A monitor keeps all its history, so clearing replaces it with a new one of the same
        /// name and channels.
        /// </summary>
        private void Graph_ClearDataClicked(RateMonitorGraph sender)
        {
            RateMonitorEx old = sender.RateMonitor;
            if (MessageBox.Show(this, string.Format("Clear the data of the rate monitor '{0}'?", old.Name), "Clear Rate Monitor", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The replacement starts at the current UTC time with the manager's supported
            // intervals and total interval count, so none of the old history carries over.
            RateMonitorEx monitor = new RateMonitorEx(DateTime.UtcNow, RateMonitorMgr.SupportedIntervals, RateMonitorMgr.TotalIntervals)
            {
                Name = old.Name,
                Detector = old.Detector,
                StartChannel = old.StartChannel,
                EndChannel = old.EndChannel
            };
            using (DBContext context = DB.CreateContext())
            {
                using (ScopedTransaction trans = new ScopedTransaction(context))
                {
                    // The new monitor is committed to the database before the old one is deleted
                    // from the manager and the new one is added to it.
                    monitor.SaveToDB(context);
                    trans.Commit();
                }
            }
            _manager.DeleteMonitor(old);
            _manager.AddMonitor(monitor);
        }

        /// <summary>
        /// Writes the shown interval's count rates as CSV: start time (UTC) and counts per second.
        /// </summary>
        private void Graph_ExportDataClicked(RateMonitorGraph sender)
        {
            using (SaveFileDialog dialog = new SaveFileDialog() { Filter = "csv (*.csv)|*.csv", DefaultExt = "csv", FileName = sender.RateMonitor.Name })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                RateMonitorEx monitor = sender.RateMonitor;
                // The interval index the graph currently displays selects which series of count
                // rates is written, so the file matches the graph.
                int collection = sender.DisplayedIntervalIndex;
                StringBuilder csv = new StringBuilder();
                csv.AppendLine(string.Format("Rate monitor,{0}", monitor.Name));
                csv.AppendLine(string.Format("Interval (s),{0}", monitor.GetIntervalTime(collection)));
                csv.AppendLine("Start time (UTC),Count rate (cps)");
                // After three header lines, one row is written per interval index from 0 to
                // TotalIntervals - 1. Each start time is formatted to the second on a 24-hour
                // clock.
                for (int i = 0; i < monitor.TotalIntervals; i++)
                    csv.AppendLine(string.Format("{0:yyyy-MM-dd HH:mm:ss},{1}", monitor.GetIntervalStartTime(i), monitor.GetCountRate(collection, i)));
                // A write that fails with an IOException is reported in a message box instead of
                // being thrown on.
                try
                {
                    File.WriteAllText(dialog.FileName, csv.ToString(), Encoding.UTF8);
                }
                catch (IOException ex)
                {
                    MessageBox.Show(this, ex.Message, "Export Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The monitor's name and channel range.
        /// </summary>
        private void Graph_ShowSettingsClicked(RateMonitorGraph sender)
        {
            RateMonitorEx monitor = sender.RateMonitor;
            using (Form dialog = new Form() { Text = "Rate Monitor Settings", FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(260, 110) })
            {
                TextBox name = new TextBox() { Text = monitor.Name, Location = new System.Drawing.Point(100, 10), Width = 150 };
                // Both channel boxes accept values from 0 to 65535, and the monitor's current
                // channels must fall in that range when they are assigned.
                NumericUpDown start = new NumericUpDown() { Maximum = 65535, Value = monitor.StartChannel, Location = new System.Drawing.Point(100, 36), Width = 70 };
                NumericUpDown end = new NumericUpDown() { Maximum = 65535, Value = monitor.EndChannel, Location = new System.Drawing.Point(100, 62), Width = 70 };
                Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(175, 80) };
                dialog.Controls.AddRange(new Control[] {
                    new Label() { Text = "Name:", Location = new System.Drawing.Point(10, 13), AutoSize = true }, name,
                    new Label() { Text = "Start channel:", Location = new System.Drawing.Point(10, 39), AutoSize = true }, start,
                    new Label() { Text = "End channel:", Location = new System.Drawing.Point(10, 65), AutoSize = true }, end, ok });
                dialog.AcceptButton = ok;
                // Cancelling, a blank name, or an end channel below the start channel all leave
                // the monitor unchanged without a message. Equal start and end channels are
                // accepted, and the name is saved trimmed.
                if (dialog.ShowDialog(this) != DialogResult.OK || name.Text.Trim().Length == 0 || end.Value < start.Value)
                    return;
                monitor.Name = name.Text.Trim();
                monitor.StartChannel = (int)start.Value;
                monitor.EndChannel = (int)end.Value;
                // The edited monitor is saved through a new context, without the ScopedTransaction
                // that clearing uses.
                using (DBContext context = DB.CreateContext())
                {
                    monitor.SaveToDB(context);
                }
            }
        }
    }
}
