/*
 * Hosts a Windows Forms PropertyGrid inside a WPF user control and keeps the grid's edited object
 * in step with a bindable dependency property: assigning PropertyGridObject, directly or through a
 * binding, runs the change callback, which passes the new value to the grid.
 */
using System.Windows;
using System.Windows.Controls;

namespace Garvotix.Controls
{
    public partial class ucSettings : UserControl
    {
        private System.Windows.Forms.PropertyGrid _propertygrid;

        public System.Windows.Forms.PropertyGrid PropertyGrid
        {
            get
            {
                return _propertygrid;
            }
        }

        public ucSettings()
        {
            InitializeComponent();

            // Built after InitializeComponent, since the grid is shown through the winformhost
            // element that the markup creates.
            _propertygrid = new System.Windows.Forms.PropertyGrid();
            winformhost.Child=_propertygrid;
        }

        public object PropertyGridObject
        {
            get { return GetValue(PropertyGridObjectProperty); }
            set { SetValue(PropertyGridObjectProperty, value); }
        }

        public static DependencyProperty PropertyGridObjectProperty =
            DependencyProperty.Register("PropertyGridObject", typeof(object), typeof(ucSettings), new PropertyMetadata(null, OnPropertyGridObjectPropertyChanged));

        //detect changes in property and set belonging propertygrid
        private static void OnPropertyGridObjectPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            ((ucSettings)source).PropertyGrid.SelectedObject = e.NewValue;
        }
    }
}
