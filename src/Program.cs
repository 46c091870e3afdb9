/*
 * Start of the tool: the first argument "hid" opens the HID report console, anything else or no
 * argument the dongle-headset lock workflow.
 */
using System;
using System.Windows.Forms;

namespace USBDongleTool
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            bool isHidTalk = args.Length > 0 && string.Equals(args[0], "hid", StringComparison.OrdinalIgnoreCase);
            Application.Run(isHidTalk ? new HIDToolMainForm() : new HIDToolMainForm((int)Scenario.USB_LOCK));
        }
    }
}
