/*
 * Code-behind for a graph user control: it keeps a reference to the running application object,
 * skipping it in a designer, and then builds its XAML content.
 */
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.C1Chart;
using Garvotix;
using Garvotix.Drawing;

namespace NetStruct.Ping.UI
{
    /// <summary>
    /// Interaction logic for ucGraph.xaml
    /// </summary>
    public partial class ucGraph : UserControl
    {
        #region Data

        private App _app;

        #endregion Data

        #region Constructor

        public ucGraph()
        {
            // In a designer, Application.Current is not this program's App, so the cast is skipped
            // there and _app stays null.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                this._app = (App)Application.Current;

            this.InitializeComponent();
        }

        #endregion Constructor
    }
}
