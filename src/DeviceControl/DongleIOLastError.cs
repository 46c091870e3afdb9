/*
 * Failures that DongleHIDControl records in DongleOperateLastError; HIDToolMainForm turns each
 * into log text.
 */
namespace USBDongleTool.DeviceControl
{
    internal enum DongleIOLastError
    {
        DongleIOSuccess = 0,
        DongleIONoDevice,
        DongleIODeviceOpenFail,
        DongleCmdErr,
        DongleCmdNotAccepted,
        DongleCmdParameterErr,
        DongleCmdTimeout,
        DongleCmdLockCmdEvtNotCompatible,
        DongleCmdLockCmdFail,
        DongleCmdLockCmdTimeout,
    }
}
