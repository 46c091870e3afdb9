/*
 * The form's two modes, by the index of their tab page in mainTabControl.
 */
namespace USBDongleTool
{
    public enum Scenario
    {
        HID_TALK = 0,
        USB_LOCK = 1,
    }
}
