/*
 * Converts WPF colours to and from hex strings, makes random opaque colours and copies a
 * System.Drawing bitmap into a WPF BitmapSource.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Garvotix.Drawing
{
    /// <summary>
    /// Colour and bitmap helpers for WPF views.
    /// </summary>
    public static class Imaging
    {
        /// <summary>
        /// One Random is shared by all callers, and GetRandomColor locks it because Random is not
        /// thread-safe.
        /// </summary>
        private static readonly Random _random = new Random();

        /// <summary>
        /// Reads "#RRGGBB" or "#AARRGGBB".
        /// </summary>
        public static Color HexToColor(string hex)
        {
            // ColorConverter also accepts named colours such as "Red"; text it cannot read throws
            // instead of returning a default.
            return (Color)ColorConverter.ConvertFromString(hex);
        }

        /// <summary>
        /// Writes "#AARRGGBB".
        /// </summary>
        public static string ColorToHex(Color color)
        {
            // Alpha is always written, so opaque red gives "#FFFF0000", which HexToColor reads
            // back to the same colour.
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// An opaque colour with random red, green and blue.
        /// </summary>
        public static Color GetRandomColor()
        {
            lock (_random)
                return Color.FromRgb((byte)_random.Next(256), (byte)_random.Next(256), (byte)_random.Next(256));
        }

        public static BitmapSource CreateBitmapSourceFromBitmap(System.Drawing.Bitmap bitmap)
        {
            // GetHbitmap creates a GDI handle the caller owns; the finally deletes it after the
            // copy, and also when the conversion throws.
            IntPtr hbitmap = bitmap.GetHbitmap();
            try
            {
                // Int32Rect.Empty takes the whole bitmap.
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hbitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hbitmap);
            }
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hobject);
    }
}
