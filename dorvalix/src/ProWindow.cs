/*
 * Base WPF window that restores its screen position from application settings, saves it back on
 * close and raises change notifications for its own properties. Given a settings object, the
 * constructor upgrades the settings and hooks SourceInitialized to restore the position stored
 * under the concrete type's name plus "Position". OnClosing writes the current position to that
 * key, and OnClosed saves the settings afterwards, so the order of the two hooks matters. Without
 * settings, none of these steps run.
 */
using System;
using System.Configuration;
using System.IO.Ports;
using System.ComponentModel;                // CancelEventArgs
using System.Globalization;                 // CultureInfo
using System.Windows;
using System.Windows.Markup;                // XmlLanguage
using System.Windows.Media;                 // Brush

using System.ComponentModel.DataAnnotations;// Required

namespace dorvalix
{
    public class ProWindow : Window, INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// The cast throws if the application's main window is not a ProWindow.
        /// </summary>
        public static ProWindow Instance => WPFUtilities.Invoke(() => (ProWindow)Application.Current.MainWindow);

        private ApplicationSettingsBase applicationSettings;
        protected ApplicationSettingsBase ApplicationSettings
        {
            get { return this.applicationSettings; }
            set
            {
                // Assigning an equal value raises no PropertyChanged event.
                if (Equals(this.applicationSettings, value)) { return; }
                this.applicationSettings = value;
                OnPropertyChanged(nameof(this.ApplicationSettings));
            }
        }

        public WindowPosition Position
        {
            get { return this.GetPosition(); }
            set
            {
                // The getter reads the live window state, so the comparison is made against where
                // the window is now.
                if (Equals(Position, value)) { return; }
                this.SetPosition(value);
                OnPropertyChanged(nameof(Position));
            }
        }
        #endregion

        #region Constructors
        public ProWindow() : this(null) { }
        public ProWindow(ApplicationSettingsBase settings)
        {
            // With null settings there is no upgrade, no restore and no saving on close.
            if (settings != null)
            {
                ApplicationSettings = settings;
                UpgradeSettings();
                // SourceInitialized fires before the window is shown, so a restored position is
                // applied before the first display.
                this.SourceInitialized += this.ProWindow_SetPosition;
            }
            // The window is its own DataContext, so XAML can bind to its properties.
            this.DataContext = this;                    // For XAML binding.
            this.Background = SystemColors.ControlBrush;
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
            this.Icon = Properties.Resources.Bellevex.ToBitmapSource();
            this.Loaded += this.ProWindow_Loaded;
        }
        private void ProWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.OnLoaded(e);
        }
        #endregion

        #region Methods
        private void ProWindow_SetPosition(object sender, EventArgs e)
        {
            if (this.ApplicationSettings != null)
            {   // Only persist/validate position for valid locations.
                // For a subclass named MainWindow the key is "MainWindowPosition"; a null value or
                // a value of another type restores nothing.
                if (this.ApplicationSettings[this.GetType().Name + "Position"] is WindowPosition pos)
                {
                    // The virtual screen spans all monitors, so a saved rectangle lying wholly on
                    // a monitor that is no longer attached fails the intersection test and is
                    // ignored.
                    var combined = new Rect(SystemParameters.VirtualScreenLeft,
                        SystemParameters.VirtualScreenTop,
                        SystemParameters.VirtualScreenWidth,
                        SystemParameters.VirtualScreenHeight);
                {   // Only restore position if original onscreen position is valid.
                    if (!pos.Rect.IsEmpty && combined.IntersectsWith(pos.Rect))
                        this.Position = pos;
                }
                }
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.ApplicationSettings != null)
            {   // Only update position settings if window is fully loaded.
                // A window closed before Loaded keeps the stored position instead of overwriting
                // it.
                if (this.IsLoaded)
                {   // GetPosition() doesn't work in OnClosed, so the position is stored here.
                    this.ApplicationSettings[this.GetType().Name + "Position"] = this.Position;
                }
            }
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            if (this.ApplicationSettings != null)
            {   // Persist userSettings before exiting.
                // Runs after OnClosing has stored the position, so the saved settings include it.
                this.ApplicationSettings.Save();
            }
            base.OnClosed(e);
        }

        protected virtual void OnLoaded(RoutedEventArgs e)
        {
        }

        public virtual void OnLogException(Object ex, Boolean popup)
        {
        }

        protected virtual void UpgradeSettings()
        {
            try
            {
                // The "as" cast yields null for a missing or non-bool value, and only true
                // triggers the upgrade.
                var value = this.ApplicationSettings["UpgradeRequired"] as bool?;
                if (value == true)
                {   // https://dzone.com/articles/updating-user-settings
                    this.ApplicationSettings.Upgrade();
                    // The cleared flag is persisted only when OnClosed saves the settings.
                    this.ApplicationSettings["UpgradeRequired"] = false;
                }
            }
            catch (Exception ex)
            {
                // Failures are passed on without a popup; the base OnLogException does nothing.
                this.OnLogException(ex, false);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
