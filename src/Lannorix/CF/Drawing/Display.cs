/*
 * Reports screen traits. GetResolution reads the vertical dots per inch from a short-lived
 * control's Graphics. VGA is true only when that value is exactly 192. Landscape compares the
 * primary screen's width with its height.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Lannorix.CF.Drawing
{
    /// <summary>
    /// Display characteristics
    /// </summary>
    public class Display
    {
        public static float GetResolution()
        {
            // The temporary control exists only to supply a Graphics for reading DpiY, and both
            // are disposed after the read.
            using (var control = new Control())
            using (Graphics graphics = control.CreateGraphics())
                return graphics.DpiY;
        }

        /// <summary>
        /// PocketPC Vga
        /// </summary>
        public static bool VGA
        {
            get
            {
                return GetResolution() == 192f;
            }
        }

        /// <summary>
        /// True if screen is Landscape
        /// </summary>
        public static bool Landscape
        {
            get
            {
                return Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height;
            }
        }
    }
}
