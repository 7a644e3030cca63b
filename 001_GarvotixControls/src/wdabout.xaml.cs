using System.Windows;
using System.Windows.Controls;
using Garvotix.Base;

namespace Garvotix.Controls
{
    public partial class wdAbout : Window
    {
        public wdAbout()
        {
            // Only imgLogo is public; the text blocks are internal fields.
            InitializeComponent();
        }
    }
}
