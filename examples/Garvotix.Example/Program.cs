using System;
using System.Windows.Forms;
using Garvotix;

namespace Garvotix.Example
{
    /// <summary>
    /// A PropertyGrid on a ByteStreamSettings: the Signature's "..." button opens the byte editor.
    /// When the window closes, the settings are printed.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var settings = new ByteStreamSettings();
            var form = new Form() { Text = "Garvotix example: ByteStreamSettings", Width = 420, Height = 300 };
            form.Controls.Add(new PropertyGrid() { Dock = DockStyle.Fill, SelectedObject = settings });
            Application.Run(form);
            Console.WriteLine("Signature: " + settings + ", CutOffSignature: " + settings.CutOffSignature + ", AppendSignature: " + settings.AppendSignature);
        }
    }
}
