/*
 * Shows an interactive map inside a Windows Forms control by loading an embedded HTML page into a
 * WebBrowser. Once the page finishes loading, a MapInterop object is exposed to the page's script
 * and the page's initialize function is called with the current zoom, coordinates, selection flag
 * and editable flag. Map clicks come back through MapInterop, update the location and selection,
 * and raise LocationSelected. The expand button moves the whole control between its own parent and
 * MapExpansionParent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace ZenreRel
{
    public class MapLocater : UserControl
    {
        private GeoLocation _mapLocation = GeoLocation.MyIPLocation;
        private int _zoom = 4;
        private MapInterop _mapInterop;
        private bool _isLocationSelected;
        private bool _editable = true;
        private Control _mapExpansionParent = null;
        /// <summary>
        /// Non-null only while the map is expanded; it holds the parent to return to.
        /// </summary>
        private Control restoredControl = null;

        private IContainer components = null;
        private WebBrowser webBrowserMap;
        private RoundedButton buttonExpand;

        public event EventHandler LocationSelected;

        public MapLocater()
        {
            this.InitializeComponent();
            this.webBrowserMap.DocumentCompleted += webBrowserMap_DocumentCompleted;
        }
        /// <summary>
        /// Like the other property setters here, this only stores the value; the page receives it
        /// only when a document load completes.
        /// </summary>
        public GeoLocation MapLocation
        {
            get
            {
                return _mapLocation;
            }
            set
            {
                if (this.MapLocation != value)
                {
                    _mapLocation = value;
                }
            }
        }

        public Control MapExpansionParent
        {
            get
            {
                return _mapExpansionParent;
            }
            set
            {
                if (this.MapExpansionParent != value)
                {
                    _mapExpansionParent = value;
                }
            }
        }
        
        public bool IsLocationSelected
        {
            get
            {
                return _isLocationSelected;
            }
            set
            {
                if (this.IsLocationSelected != value)
                {
                    _isLocationSelected = value;
                }
            }
        }

        public int Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {
                if (this.Zoom != value)
                {
                    _zoom = value;
                }
            }
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The map loads when the control loads, not in the constructor.
            LoadMap();
        }

        private string MapHtml
        {
            get
            {
                string content=null;
                // If no resource has this exact name, the stream is null and the StreamReader
                // constructor throws.
                using (StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("ZenreRel.Resources.GoogleMaps.htm")))
                {
                   content = sr.ReadToEnd();
                }
                return content;
            }
        }

        private void LoadMap()
        {
            // Assigning DocumentText starts a load, and webBrowserMap_DocumentCompleted finishes
            // the setup afterwards.
            this.webBrowserMap.DocumentText = this.MapHtml;
        }

        private void OnLocationSelected()
        {
            if (this.LocationSelected != null)
            {
                this.LocationSelected(this, EventArgs.Empty);
            }
        }

        void webBrowserMap_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // A new bridge is built on every completed load, and it is attached before the script
            // runs so the page can call back from initialize onward.
            _mapInterop = new MapInterop();
            _mapInterop.MapClick += new EventHandler<MapClickEventArgs>(_mapInterop_MapClick);
            this.webBrowserMap.ObjectForScripting = _mapInterop;
            //this is the init() script. This is necessary to get the Map up front.
            object[] initParams = new object[]{ this.Zoom, this.MapLocation.Latitude, this.MapLocation.Longitude, this.IsLocationSelected, this.Editable };
            // The argument order must match the page's initialize parameters: zoom, latitude,
            // longitude, selected, editable.
            this.webBrowserMap.Document.InvokeScript("initialize", initParams);
            

        }

        public bool Editable
        {
            get
            {
                return _editable;
            }
            set
            {
                if (value != _editable)
                {
                    _editable = value;
                }
            }
        }

        void _mapInterop_MapClick(object sender, MapClickEventArgs e)
        {
            // A click that reports GeoLocation.Empty changes nothing and raises no event.
            if (e.Location != GeoLocation.Empty)
            {
                this.MapLocation = e.Location;
                this.IsLocationSelected = true;
                // The event is raised only after both properties are updated, so handlers read the
                // new location.
                this.OnLocationSelected();
            }
        }

        private void buttonExpand_Click(object sender, EventArgs e)
        {
            //OK, no reason to ask, just steal the parent and expand the map control!
            if(restoredControl==null)
            {
                // The first click stores the current parent and reparents into MapExpansionParent;
                // the second click reverses this.
                restoredControl=this.Parent;
                this.Parent=this.MapExpansionParent;
                
                this.buttonExpand.Text="Min";
                // The parent is raised first and then the control itself, so the map shows above
                // sibling controls.
                this.Parent.BringToFront();
                this.BringToFront();
                
            }
            else
            {
                this.Parent=restoredControl;
                // Clearing the field makes the next click expand again.
                restoredControl=null;
                this.buttonExpand.Text="Max";
                this.Parent.BringToFront();
                this.BringToFront();
                
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The browser fills the control and the button is anchored top-right, so the button stays
        /// in the corner when the control is resized.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MapLocater));
            this.webBrowserMap = new WebBrowser();
            this.buttonExpand = new RoundedButton();
            this.SuspendLayout();
            // 
            // webBrowserMap
            // 
            this.webBrowserMap.Dock = DockStyle.Fill;
            this.webBrowserMap.Location = new Point(0, 0);
            this.webBrowserMap.Margin = new Padding(10, 60, 10, 10);
            this.webBrowserMap.MinimumSize = new Size(20, 20);
            this.webBrowserMap.Name = "webBrowserMap";
            this.webBrowserMap.ScriptErrorsSuppressed = true;
            this.webBrowserMap.ScrollBarsEnabled = false;
            this.webBrowserMap.Size = new Size(150, 150);
            this.webBrowserMap.TabIndex = 0;
            // 
            // buttonExpand
            // 
            this.buttonExpand.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonExpand.AutoCentreInParent = false;
            this.buttonExpand.BackColor = Color.White;
            this.buttonExpand.BackgroundBrush = null;
            this.buttonExpand.BorderColor = Color.FromArgb(101, 204, 245);
            this.buttonExpand.BorderStyle = BorderStyle.FixedSingle;
            this.buttonExpand.BorderWidth = 1F;
            this.buttonExpand.BottomColor = Color.FromArgb(0, 95, 137);
            this.buttonExpand.CornerBottomLeft = true;
            this.buttonExpand.CornerBottomRight = true;
            this.buttonExpand.CornerRadius = 4F;
            this.buttonExpand.CornerTopLeft = true;
            this.buttonExpand.CornerTopRight = true;
            this.buttonExpand.DialogResult = DialogResult.None;
            this.buttonExpand.Font = new Font("Microsoft Sans Serif", 7.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonExpand.ForeColor = Color.White;
            this.buttonExpand.HighLightAngle = 0F;
            this.buttonExpand.HighLightOpacity = 96;
            this.buttonExpand.HighLightWidth = 0F;
            this.buttonExpand.Image = null;
            this.buttonExpand.ImageMargin = 10F;
            this.buttonExpand.IsDefault = false;
            this.buttonExpand.Location = new Point(111, 0);
            this.buttonExpand.Margin = new Padding(1);
            this.buttonExpand.MouseHoverBorderColor = Color.OrangeRed;
            this.buttonExpand.MouseHoverBottomColor = Color.Yellow;
            this.buttonExpand.MouseHoverForeColor = Color.FromArgb(80, 80, 80);
            this.buttonExpand.MouseHoverStyleEnabled = false;
            this.buttonExpand.MouseHoverTopColor = Color.White;
            this.buttonExpand.Name = "buttonExpand";
            this.buttonExpand.Selected = false;
            this.buttonExpand.SelectedBottomColor = Color.FromArgb(0, 107, 233);
            this.buttonExpand.SelectedForeColor = Color.White;
            this.buttonExpand.SelectedImage = null;
            this.buttonExpand.SelectedShadowColor = Color.FromArgb(128, 0, 0, 0);
            this.buttonExpand.SelectedTopColor = Color.FromArgb(0, 143, 247);
            this.buttonExpand.ShadowColor = Color.FromArgb(128, 0, 0, 0);
            this.buttonExpand.ShadowOffset = ((PointF)(resources.GetObject("buttonExpand.ShadowOffset")));
            this.buttonExpand.ShowButtonFlare = true;
            this.buttonExpand.ShowButtonTextShift = false;
            this.buttonExpand.Size = new Size(39, 17);
            this.buttonExpand.TabIndex = 1;
            this.buttonExpand.Text = "Max";
            this.buttonExpand.TextAlign = ContentAlignment.TopCenter;
            this.buttonExpand.TopColor = Color.FromArgb(59, 194, 249);
            this.buttonExpand.Click += new EventHandler(this.buttonExpand_Click);
            // 
            // MapLocater
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.buttonExpand);
            this.Controls.Add(this.webBrowserMap);
            this.Name = "MapLocater";
            this.ResumeLayout(false);
        }
    }
}
