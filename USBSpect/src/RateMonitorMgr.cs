/*
 * Keeps the set of rate monitors in memory, keyed by DBId. It loads monitors from the database and
 * saves them back, attaches each one to the live device whose detector matches, and raises
 * CollectionChanged on every add or remove. Every operation returns early when Enabled is false,
 * except RemoveMonitors and the private GetMonitors. A new monitor takes its interval times from a
 * monitor already held, and only the first monitor is started at the current UTC time. Every save
 * opens its own transaction for each monitor, so a failure does not undo monitors already
 * committed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Spect.DotNet;
using SpectDB;

namespace USBSpect
{
    public class RateMonitorMgr
    {
        /// <summary>
        /// The added argument is true when a monitor was registered and false when it was removed,
        /// by DeleteMonitor or RemoveMonitors.
        /// </summary>
        public delegate void MonitorCollectionChanged(RateMonitorMgr sender, RateMonitorEx monitor, bool added);
        public event MonitorCollectionChanged CollectionChanged;

        public bool Enabled { get; set; }
        /// <summary>
        /// A new array is built on each access, so callers may change the array they get without
        /// affecting others. Its length of six is the interval count that AddMonitor expects.
        /// </summary>
        public static int[] SupportedIntervals => new int[] { 1, 15, 30, 120, 360, 720 };
        public static int TotalIntervals => 122;

        public void AddMonitor(RateMonitorEx monitor)
        {
            if (!Enabled)
                return;

            // A monitor with the wrong number of interval collections is resized, not rejected.
            // For example, a count of 4 differs from 6, so a warning is shown and the monitor is
            // resized to the six supported intervals.
            if (monitor.NumIntervalCollections != SupportedIntervals.Length)
            {
                MessageBox.Show(string.Format("An error occured adding the rate monitor '{0}'. The number of time intervals has been corrected", monitor.Name));
                monitor.Resize(SupportedIntervals);
            }

            // Any monitor already held can serve as the time reference, so all registered monitors
            // share the same interval boundaries.
            var other = _rateMonitors.Count == 0 ? null : _rateMonitors.First().Value;
            if (other != null)
            {
                if (!monitor.AlignIntervalTimes(other))
                {
                    MessageBox.Show(string.Format("An error occured adding the rate monitor '{0}'. The rate monitor will not be displayed", monitor.Name));
                    return;
                }
            }
            else
            {
                monitor.SetCurrentTime(DateTime.UtcNow);
            }

            // Dictionary.Add throws if a monitor with the same DBId is already registered.
            _rateMonitors.Add(monitor.DBId, monitor);

            foreach (var device in DeviceMgr.Instance.DetectorsWithDevice)
            {
                if (device.DBId == monitor.Detector.DBId)
                    device.Device.AddRateMonitor(monitor);
            }

            if (CollectionChanged != null)
                CollectionChanged(this, monitor, true);
        }

        public RateMonitorEx AddDefaultMonitor(Detector detector)
        {
            if (!Enabled)
                return null;

            // The new monitor covers the full channel range, from 0 to DefaultNumberOfChannels -
            // 1, and is saved before AddMonitor registers it.
            var monitor = new RateMonitorEx(DateTime.UtcNow, SupportedIntervals, TotalIntervals)
            {
                Name = detector.Name,
                Detector = detector,
                StartChannel = 0,
                EndChannel = DeviceSpectrum.DefaultNumberOfChannels - 1
            };

            using (SpectDB.DBContext context = DB.CreateContext())
            {
                using (ScopedTransaction trans = new ScopedTransaction(context))
                {
                    monitor.SaveToDB(context);
                    trans.Commit();
                }
            }

            AddMonitor(monitor);
            // The monitor is returned and stays saved even if AddMonitor returns without
            // registering it.
            return monitor;
        }

        public RateMonitorEx[] AddMonitors(Detector detector)
        {
            // USBGamSpec detectors get no rate monitors, and an empty array is returned for them.
            if (!Enabled || detector.DeviceType.DetectorType == Spect.DotNet.DetectorType.USBGamSpec)
                return new RateMonitorEx[0];

            var ratemonitors = new List<RateMonitorEx>();
            using (SpectDB.DBContext context = DB.CreateContext())
            {
                var rate = context.GetRateMonitors(detector.DBId);
                foreach (var rateMonitor in rate)
                {
                    try
                    {
                        // A record that throws while loading or adding is skipped silently, so one
                        // bad row does not stop the others from loading.
                        var monitor = RateMonitorEx.Load(context, rateMonitor);
                        if (monitor != null)
                        {
                            AddMonitor(monitor);
                            ratemonitors.Add(monitor);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // A default monitor is created only when no stored monitor loaded, so every detector
            // handled here ends up with at least one.
            if (ratemonitors.Count == 0)
            {
                ratemonitors.Add(AddDefaultMonitor(detector));
            }

            return ratemonitors.ToArray();
        }

        public void DeleteMonitor(RateMonitorEx monitor)
        {
            if (!Enabled)
                return;

            _rateMonitors.Remove(monitor.DBId);

            if (CollectionChanged != null)
                CollectionChanged(this, monitor, false);

            // When DBId is -1, the monitor is only removed from memory. Both the database delete
            // and the detach from devices are skipped.
            if (monitor.DBId != -1)
            {
                using (SpectDB.DBContext context = DB.CreateContext())
                {
                    using (ScopedTransaction trans = new ScopedTransaction(context))
                    {
                        context.DeleteRateMonitor(monitor.DBId);
                        trans.Commit();
                    }
                }

                foreach (var device in DeviceMgr.Instance.DetectorsWithDevice)
                {
                    if (device.DBId == monitor.Detector.DBId)
                        device.Device.RemoveRateMonitor(monitor);
                }
            }
        }

        /// <summary>
        /// Detectors are compared with ==. The matches are copied into an array so that callers can
        /// remove them from _rateMonitors while looping over the result.
        /// </summary>
        private RateMonitorEx[] GetMonitors(Detector detector)
        {
            var monitors = new List<RateMonitorEx>();
            foreach (var item in _rateMonitors)
            {
                if (item.Value.Detector == detector)
                    monitors.Add(item.Value);
            }

            return monitors.ToArray();
        }

        /// <summary>
        /// Each monitor is saved before it leaves memory. It is not detached from its device, and
        /// Enabled is not checked.
        /// </summary>
        public void RemoveMonitors(Detector detector)
        {
            var monitors = GetMonitors(detector);
            using (SpectDB.DBContext context = DB.CreateContext())
            {
                foreach (var monitor in monitors)
                {
                    using (ScopedTransaction trans = new ScopedTransaction(context))
                    {
                        monitor.SaveToDB(context);
                        trans.Commit();
                    }

                    _rateMonitors.Remove(monitor.DBId);

                    if (CollectionChanged != null)
                        CollectionChanged(this, monitor, false);
                }
            }
        }

        public void SaveMonitors(Detector detector)
        {
            if (!Enabled)
                return;

            using (SpectDB.DBContext context = DB.CreateContext())
            {
                var monitors = GetMonitors(detector);
                foreach (var monitor in monitors)
                {
                    using (ScopedTransaction trans = new ScopedTransaction(context))
                    {
                        monitor.SaveToDB(context);
                        trans.Commit();
                    }
                }
            }
        }

        public void SaveMonitors()
        {
            if (!Enabled)
                return;

            using (SpectDB.DBContext context = DB.CreateContext())
            {
                foreach (var item in _rateMonitors)
                {
                    using (ScopedTransaction trans = new ScopedTransaction(context))
                    {
                        item.Value.SaveToDB(context);
                        trans.Commit();
                    }
                }
            }
        }

        public void SetVisible(Detector detector, bool visible)
        {
            if (!Enabled)
                return;

            var monitors = GetMonitors(detector);
            foreach (var m in monitors)
            {
                m.Visible = visible;
            }
        }

        /// <summary>
        /// Keyed by monitor DBId. Both AddMonitor and the delete and remove methods index into it
        /// with that key.
        /// </summary>
        private Dictionary<long, RateMonitorEx> _rateMonitors = new Dictionary<long, RateMonitorEx>();
    }
}
