/// \file MultiOptimisation.cs
///
/// \brief File containing MultiOptimisation class definition.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace USBSpect
{
    /// \brief Provides a GUI for running multiple different optimisations concurrently.
    public class MultiOptimisation : Form
    {
#region Private Variables
        /// \brief Holds details of the Attached Devices.
        private Detector[] _deviceInfo;
        /// \brief The currently selected button's ID.
        private int _currentButtonID;
        private Point buttonStartLocation = new Point(5, 31);
        private class optimisationFormSettings
        {
            private int _deviceInfoID;
            private Point _formLocation = new Point(0, 0);
            /// \brief Constructor of the OptimisationFormSettings helper class.
            public optimisationFormSettings() { }
            public Point FormLocation { get { return _formLocation; } set { _formLocation = value; } }
            public int DeviceInfoID { get { return _deviceInfoID; } set { _deviceInfoID = value; } }
        }
#endregion
#region Constructor
        /// \brief Constructor of the MultiOptimisation form.
        ///
        /// \param AttachedDevices a list of details about the Attached Detectors.
        public MultiOptimisation(List<Detector> AttachedDevices)
        {
            InitializeComponent();
            int cnt = 0;
            _deviceInfo = new Detector[AttachedDevices.Count];
            foreach (Detector device in AttachedDevices)
            {
                Button newButton = new Button();
                newButton.Location = new Point(buttonStartLocation.X,
                    buttonStartLocation.Y + cnt * 25);
                newButton.Name = "buttonCPG" + cnt.ToString();
                newButton.Height = 23;
                newButton.Width = 223;
                newButton.Text = device.DisplayName + " Optimise";
                Controls.Add(newButton);
                newButton.MouseClick += new MouseEventHandler(buttonCPG_Click);
                _deviceInfo[cnt] = device;
                cnt++;
            }
        }
#endregion
#region Public Methods
        /// <summary>
        /// Event handler for when a GUI button is clicked.
        /// It disables the button and runs thread to open the optimisation form.
        /// </summary>
        private void buttonCPG_Click(Object sender, EventArgs e)
        {
            string buttonName = ((Button)sender).Name;
            ((Button)sender).Enabled = false;
            _currentButtonID = Convert.ToInt32(buttonName.Substring("buttonCPG".Length));
            Thread newThreadNewForm =
                new Thread(new ParameterizedThreadStart(StartNewStaThread));
            newThreadNewForm.SetApartmentState(ApartmentState.STA);
            optimisationFormSettings settings = new optimisationFormSettings();
            settings.DeviceInfoID = _currentButtonID;
            newThreadNewForm.Start(settings);
            buttonOptimiseAll.Enabled = false;
        }

        private void MultiOptimisation_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (OptimisationVisibleFormsCount() == 1)
            {
                Application.Exit();
            }
        }

        private int OptimisationVisibleFormsCount()
        {
            int count = 0;
            foreach (Form f in Application.OpenForms)
            {
                if (f.Visible)
                    count += 1;
            }
            return count;
        }

        /// <summary>
        /// Creates a new Optimisation form showing details of the selected device.
        /// Runs in its own thread.
        /// </summary>
        /// <param name="settings">An instance of optimisationFormSettings.</param>
        private void StartNewStaThread(object settings)
        {
            optimisationFormSettings sp = (optimisationFormSettings)settings;
            Point formloc = sp.FormLocation;
            int deviceInfoID = sp.DeviceInfoID;
            Application.Run(new OptimisationForm(_deviceInfo[deviceInfoID], formloc));
        }
        /// \brief Calculates the allocation of Optimisation form to the available display screens.
        /// \return An array of the x positions of the Optimisation forms.
        private int[] MultiScreenPositions()
        {
            int workingAreaPos = 0;
            int devArrayPos = 0;
            int[] screenPositions = new int[_deviceInfo.Length];
            foreach (Screen screen in Screen.AllScreens)
            {
                int formWidth = 467;
                workingAreaPos = screen.WorkingArea.X;
                while (devArrayPos < _deviceInfo.Length && (workingAreaPos + formWidth < screen.WorkingArea.Right))
                {
                    screenPositions[devArrayPos] = workingAreaPos;
                    workingAreaPos += formWidth;
                    devArrayPos += 1;
                }
            }
            return screenPositions;
        }
        private void buttonOptimiseAll_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            this.Enabled = false;
            int[] positions = MultiScreenPositions();
            for (int cnt = 0; cnt < _deviceInfo.Length; cnt++)
            {
                optimisationFormSettings settings = new optimisationFormSettings();
                settings.DeviceInfoID = cnt;
                settings.FormLocation = new Point(positions[cnt], settings.FormLocation.Y);
                Thread newThreadNewForm = new Thread(new ParameterizedThreadStart(StartNewStaThread));
                newThreadNewForm.SetApartmentState(ApartmentState.STA);
                newThreadNewForm.Start(settings);
                Thread.Sleep(100);
            }
            Cursor = Cursors.Arrow;
            Close();
        }

        #endregion
        #region Form Controls
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button buttonOptimiseAll;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When this is the only visible form, closing it calls Application.Exit and ends the
            // application; if optimisation forms are still showing, they keep running.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the Optimise All button at (5, 5) and sets the form to grow and shrink to fit
        /// its contents, so the device buttons added by the constructor stay visible.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiOptimisation));
            this.buttonOptimiseAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonOptimiseAll
            // 
            this.buttonOptimiseAll.Location = new System.Drawing.Point(5, 5);
            this.buttonOptimiseAll.Name = "buttonOptimiseAll";
            this.buttonOptimiseAll.Size = new System.Drawing.Size(223, 23);
            this.buttonOptimiseAll.TabIndex = 0;
            this.buttonOptimiseAll.Text = "Optimise All Devices";
            this.buttonOptimiseAll.UseVisualStyleBackColor = true;
            this.buttonOptimiseAll.Click += new System.EventHandler(this.buttonOptimiseAll_Click);
            // 
            // MultiOptimisation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(244, 32);
            this.Controls.Add(this.buttonOptimiseAll);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(260, 70);
            this.Name = "MultiOptimisation";
            this.Text = "Multi Optimisation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MultiOptimisation_FormClosing);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
