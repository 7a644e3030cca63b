/*
 * Code-behind for a map view where network endpoints can be dragged around a background image,
 * scaled along with the map, and opened in external tools. A left-button press on an endpoint
 * records it and the grab offset. Mouse moves over the map then reposition it until the button is
 * released. Resizing the map rescales every endpoint's position by the size ratio, and each
 * context-menu item starts a process for the endpoint bound to that item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Garvotix;
using System.Windows.Media;
using NetStruct.Ping.UI;
using Garvotix.Drawing;
using System.Drawing;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace NetStruct.Ping.UI
{
    /// <summary>
    /// Interaction logic for ucMap.xaml
    /// </summary>
    public partial class ucMap : UserControl
    {
        #region Data

        private App _app;
        /// <summary>
        /// Grab offset inside the pressed element. It is subtracted on each move so the element
        /// keeps its place under the cursor instead of jumping its top-left corner to the pointer.
        /// </summary>
        private System.Windows.Point _firstpos;
        /// <summary>
        /// The endpoint being dragged. It is set on button-down and cleared on button-up; while it
        /// is null, mouse moves are ignored.
        /// </summary>
        private NetworkEndpoint _selected = null;

        #endregion Data

        #region Constructor

        public ucMap()
        {
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                this._app = (App)Application.Current;

            this.InitializeComponent();
        }

        #endregion Constructor

        #region Functions

        #region Events Endpoints

        private void bdEndpoint_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _selected = ((FrameworkElement)sender).DataContext as NetworkEndpoint;
            // Taken relative to the pressed element, not the map, so it measures how far into the
            // element the press landed.
            _firstpos = e.GetPosition((FrameworkElement)sender);
            Cursor = Cursors.Hand;
        }
        private void bdEndpoint_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _selected = null;
            Cursor = Cursors.Arrow;
        }

        #endregion Events Endpoints

        #region Events Map

        private void icMap_MouseMove(object sender, MouseEventArgs e)
        {
            if (_selected == null)
                return;

            System.Windows.Point mouseposition = e.GetPosition(icMap);
            // Example: pressing 10 px into an endpoint and moving to map point (210, 90) gives
            // PosX 200, PosY 80, measured from the map's origin.
            _selected.PosX = mouseposition.X - _firstpos.X;
            _selected.PosY = mouseposition.Y - _firstpos.Y;
        }
        private void icMap_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The first size change comes while the control is still loading; scaling then would
            // distort the stored positions.
            if (!IsLoaded)
                return;

            // Positions scale in proportion to the map. Example: a width going from 400 to 800
            // gives dwidth 2, so an endpoint at PosX 50 moves to 100 and keeps its relative place.
            var dwidth = e.NewSize.Width / e.PreviousSize.Width;
            var dheight = e.NewSize.Height / e.PreviousSize.Height;
            foreach (var endpoint in _app.Network.Endpoints) {
                endpoint.PosX *= dwidth;
                endpoint.PosY *= dheight;
            }
        }

        private void butChangeImage_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = "Image Files |*.jpeg;*.gif;*.png;*.jpg";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                // The image is loaded, and its file let go of, before the path is stored on the
                // network, so a file that fails to load keeps the old path; the error is reported.
                try {
                    using (Bitmap bitmap = (Bitmap)Bitmap.FromFile(dialog.FileName))
                        imgBrush.ImageSource = Imaging.CreateBitmapSourceFromBitmap(bitmap);
                    _app.Network.ImagePath = dialog.FileName;
                }
                catch (Exception ex) { Garvotix.Exceptions.ExceptionHandler.HandleException(ex, "Change map image", this); }
            }
        }

        #endregion Events Map

        #region Menu

        private void miVnc_Click(object sender, RoutedEventArgs e)
        {
            try {
                var endpoint = (NetworkEndpoint)((MenuItem)sender).DataContext;
                // The configured viewer executable is started with the endpoint's hostname as its
                // only argument.
                Process.Start(_app.Settings.VncViewer, endpoint.Hostname);
            }
            catch { }
        }
        private void miShare_Click(object sender, RoutedEventArgs e)
        {
            try {
                var endpoint = (NetworkEndpoint)((MenuItem)sender).DataContext;
                // Prefixing two backslashes makes a UNC path, so the shell opens the host's
                // network shares.
                Process.Start("\\\\" + endpoint.Hostname);
            }
            catch { }
        }
        private void miWeb_Click(object sender, RoutedEventArgs e)
        {
            try {
                var endpoint = (NetworkEndpoint)((MenuItem)sender).DataContext;
                Process.Start("IExplore.exe", endpoint.Hostname);
            }
            catch { }
        }
        private void miDetails_Click(object sender, RoutedEventArgs e)
        {
            try {
                var endpoint = (NetworkEndpoint)((MenuItem)sender).DataContext;
                // Any quotes in the hostname are stripped before it is wrapped in quotes, so it
                // stays one argument. The -t flag keeps ping running until it is stopped.
                Process.Start("ping.exe", "\"" + (endpoint.Hostname ?? string.Empty).Replace("\"", string.Empty) + "\" -t");
            }
            catch { }
        }

        #endregion Menu

        #endregion Functions
    }
}
