// Stand-in for the docking control behind NetStructPing's bcDockingmanager (not served here): lays
// out its panes side by side with splitters between them; Save/Load keep the pane sizes in an
// XML file.
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Docking
{
    public class DockingManager : Grid
    {
        public override void EndInit()
        {
            base.EndInit();
            UIElement[] panes = Children.OfType<UIElement>().ToArray();
            for (int i = 0; i < panes.Length; i++)
            {
                if (i > 0)
                {
                    ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                    var splitter = new GridSplitter() { Width = 5, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Stretch };
                    SetColumn(splitter, ColumnDefinitions.Count - 1);
                    Children.Add(splitter);
                }
                ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                SetColumn(panes[i], ColumnDefinitions.Count - 1);
            }
        }

        /// <summary>
        /// Writes each pane's width; they come back as star sizes, so the proportions stay.
        /// </summary>
        public void Save(string path)
        {
            new XElement("Layout", ColumnDefinitions.Where(c => c.Width.IsStar)
                .Select(c => new XElement("Pane", new XAttribute("Width", c.ActualWidth > 0 ? c.ActualWidth : c.Width.Value)))).Save(path);
        }

        /// <summary>
        /// Keeps the default layout when the file does not exist yet.
        /// </summary>
        public void Load(string path)
        {
            if (!File.Exists(path)) return;
            double[] widths = XElement.Load(path).Elements("Pane").Select(p => (double)p.Attribute("Width")).ToArray();
            ColumnDefinition[] panes = ColumnDefinitions.Where(c => c.Width.IsStar).ToArray();
            for (int i = 0; i < panes.Length && i < widths.Length; i++)
                panes[i].Width = new GridLength(widths[i], GridUnitType.Star);
        }
    }
}
