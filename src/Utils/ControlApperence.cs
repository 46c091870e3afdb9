/*
 * Appearance helper for the lock tab's buttons.
 */
using System.Windows.Forms;

namespace USBDongleTool.Utils
{
    public static class ControlApperence
    {
        /// <summary>
        /// Turns the control on or off.
        /// </summary>
        public static void SetControlEnabled(Control control, bool isEnabled)
        {
            control.Enabled = isEnabled;
        }
    }
}
