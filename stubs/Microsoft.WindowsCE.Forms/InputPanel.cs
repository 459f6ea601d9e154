// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the Pocket PC soft input panel: a device
// this desktop lacks. It never takes room on the screen.
using System;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// Soft input panel: Enabled only changes when set, and Bounds stays empty.
    /// </summary>
    public class InputPanel
    {
        private bool enabled;

        public event EventHandler EnabledChanged;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    if (EnabledChanged != null)
                        EnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        public Rectangle Bounds
        {
            get { return Rectangle.Empty; }
        }
    }
}
