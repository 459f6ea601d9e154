/*
 * Draws an icon of any size onto an intermediate bitmap at its own size, then scales that bitmap
 * into a new 16 by 16 bitmap that the caller owns and must dispose.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Lannorix.CF.Drawing
{
    class Images
    {
        public static Bitmap ResizedBitmapFromIcon(Icon icon)
        {
            var newbitmap = new Bitmap(16, 16);
            int sW = icon.Width, sH = icon.Height;

            using (var original = new Bitmap(sW, sH))
            {
                using (Graphics g = Graphics.FromImage(original))
                {
                    // Clears the intermediate bitmap to transparent before the icon is drawn at
                    // its own size.
                    using (var brush = new SolidBrush(Color.Transparent))
                        g.FillRectangle(brush, 0, 0, sW, sH);
                    g.DrawIcon(icon, 0, 0);
                }
                using (Graphics gNew = Graphics.FromImage(newbitmap))
                {
                    // Maps the whole source rectangle onto 16 by 16 pixels, so a 32 pixel icon is
                    // halved in each direction.
                    gNew.DrawImage(original, new Rectangle(0, 0, 16, 16), new Rectangle(0, 0, sW, sH), GraphicsUnit.Pixel);
                }
            }
            return newbitmap;
        }
    }
}
