/*
 * Window whose constructor only loads the content defined in its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Garvotix.Controls
{
    public partial class wdAbout : Window
    {
        public wdAbout()
        {
            InitializeComponent();
        }
    }
}
