/*
 * Drives the USB dongle through a native HID library using a request-and-reply command protocol.
 * Init enumerates and opens the device with IDs from LoadDongleSettings and registers an error
 * callback, and DeInit undoes this. Each command method builds a fixed-layout frame with report ID
 * 0x24 and a command ID, and sends it with a callback that receives the reply. It returns 0 only
 * if that callback accepted the reply. Every reply starts with a COMMON_EVT_DATA header checked by
 * CheckEvtStatus, then a command-specific struct read by ParseEvent, and failures are recorded in
 * DongleOperateLastError instead of being thrown.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Utils;
using Utils.Logger;
using USBDongleTool.Dll;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace USBDongleTool.DeviceControl
{
    internal class DongleHIDControl
    {
        /// <summary>
        /// 上次操作错误
        /// </summary>
        internal DongleIOLastError DongleOperateLastError
        {
            // Nothing in this class clears this value, so it holds only the most recent failure
            // and keeps it after later successful calls.
            get;
            private set;
        }
        /// <summary>
        /// Passes MUTUAL_TYPE.USBLOCK to the native library to select the lock mode.
        /// </summary>
        internal void SetScenario()
        {
            ImportLib.RTKSeMutualType(MUTUAL_TYPE.USBLOCK);
        }
        internal DongleHIDControl()
        {
            m_logMgr = LogMgr.Instance;
        }

        /// <summary>
        /// Runs three steps in order: enumerate with the loaded settings, open the device, register
        /// the error callback. The first failing step records its last-error value and returns the
        /// native non-zero code. The registration result is returned as is.
        /// </summary>
        internal int Init()
        {
            //
            // 枚举设备, 初始化模块
            //
            int ret = ImportLib.RTKHIDEnumDevice(LoadDongleSettings());
            if (ret != 0)
            {
                DongleOperateLastError = DongleIOLastError.DongleIONoDevice;
                return ret;
            }

            // Opening is attempted only after enumeration returned 0.
            ret = ImportLib.RTKHIDOpenDevice();
            if (ret != 0)
            {
                DongleOperateLastError = DongleIOLastError.DongleIODeviceOpenFail;
                return ret;
            }

            //
            // 设置异常回调
            //
            m_disconnectNotify = new ImportLib.HIDReportErrCallbackDelegate(DongleExceptionCallback);
            // The delegate is kept in a static field before it is registered so it stays
            // referenced while native code may call it. A delegate held only by a local could be
            // garbage-collected.
            ret = ImportLib.RTKHIDRegisterErrCallback(m_disconnectNotify);
            return ret;

        }

        /// <summary>
        /// 载入@config.ini 配置参数
        /// </summary>
        /// <remarks>
        /// Report ID 不支持配置
        /// </remarks>
        /// <returns></returns>
        private USB_DONGLE_SETTINGS LoadDongleSettings()
        {
            // These built-in values are used as they stand when config.ini does not exist. The
            // report IDs always come from here.
            var setting = new USB_DONGLE_SETTINGS
            {
                vid = 0x0bda,
                pid = 0x875b,
                featureReportId = 0x24,
                inReportId = 0x27,
            };
            //
            // 如果有config.ini配置文件，则优先加载配置文件的参数
            //
            string cfgFilePath = $"{Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName)}\\config.ini";
            // One builder receives both ini reads, each limited to 0x20 characters, and the file
            // is looked for next to the running executable.
            StringBuilder tempStrBuilder = new StringBuilder();
            if (File.Exists(cfgFilePath))
            {
                IniFileManager.ReadIniItem("USB", "Vid", "0x0bda", tempStrBuilder, 0x20, cfgFilePath);
                // The conversion updates the field through ref only when the text can be read, so
                // the built-in value stays otherwise.
                TypeConvertUtil.ConvertToUshort(tempStrBuilder.ToString(), ref setting.vid);

                IniFileManager.ReadIniItem("USB", "Pid", "0x875b", tempStrBuilder, 0x20, cfgFilePath);
                TypeConvertUtil.ConvertToUshort(tempStrBuilder.ToString(), ref setting.pid);
            }
            return setting;
        }


        /// <summary>
        /// 反初始化
        /// </summary>
        /// <returns></returns>
        internal int DeInit()
        {
            // Both callbacks are unregistered before the device is closed and the listen event is
            // cleared. The method always returns 0.
            ImportLib.RTKHIDUnRegisterCallback();
            ImportLib.RTKHIDUnRegisterErrCallback();
            ImportLib.RTKHIDCloseDevice();
            ImportLib.RTKHIDClearListenEvent();
            return 0;
        }

        /// <summary>
        /// Sends command 0x20 and copies the parsed DETECT_EVT_DATA out. It returns 0 only if the
        /// callback ran and passed both the header check and the body parse before
        /// RTKHIDSendRequest returned; otherwise it returns -1.
        /// </summary>
        internal int DetectDeviceStatus(ref CmdEvent.DETECT_EVT_DATA detectData)
        {
            int rst = -1;
            // Captured by the callback, which fills it through ParseEvent's ref parameter.
            CmdEvent.DETECT_EVT_DATA detectEvt = default(CmdEvent.DETECT_EVT_DATA);
            ImportLib.HIDReportCallbackDelegate detectCb = new ImportLib.HIDReportCallbackDelegate((pBuf, len) =>
            {
                byte[] buf = TypeConvertUtil.IntPtrToBytes(pBuf, (int)len);
                int evtLen = Marshal.SizeOf(typeof(CmdEvent.COMMON_EVT_DATA)) + Marshal.SizeOf(typeof(CmdEvent.DETECT_EVT_DATA));
                m_logMgr.WriteLog(LogLevel.DEBUG, $"rcv: {BitConverter.ToString(buf, 0, evtLen)}");

                if (false == CheckEvtStatus(buf))
                {
                    return;
                }
                // The command-specific struct begins right after the common header, and everything
                // after the header is handed to ParseEvent.
                int evtOffset = Marshal.SizeOf(typeof(CmdEvent.COMMON_EVT_DATA));
                int ret = ParseEvent(buf, evtOffset, buf.Length - evtOffset, ref detectEvt);
                if (ret != 0)
                {
                    DongleOperateLastError = DongleIOLastError.DongleCmdErr;
                    return;
                }

                // This is the only place rst becomes 0.
                rst = 0;
            });

            // The command ID here is repeated as the second and sixth arguments of
            // RTKHIDSendRequest below.
            CmdEvent.NO_PAYLOAD_CMD_DATA detectCmd = new CmdEvent.NO_PAYLOAD_CMD_DATA
            {
                reportID = 0x24,
                commandID = 0x20,
                payloadLength = 0,
            };
            uint cmdLen = 0;
            IntPtr pCmd = TypeConvertUtil.StructToIntPtr(detectCmd, ref cmdLen);
            int sendRet = ImportLib.RTKHIDSendRequest(REQUEST_TYPE.REQ_COMMAND_WITH_COMPLETE, 0x20, pCmd, cmdLen, detectCb, 0x20, true, 10000);
            // A non-zero send result only sets the last error. rst keeps whatever the callback
            // left.
            if (sendRet != 0)
            {
                DongleOperateLastError = DongleIOLastError.DongleCmdTimeout;
            }
            // Assigned on every path, so after a failure the caller gets a default-valued struct.
            detectData = detectEvt;
            // The frame buffer is freed only after the send call has returned.
            Marshal.FreeHGlobal(pCmd);

            return rst;
        }

        /// <summary>
        /// Sends command 0x21 with the headset address type, the caller's address bytes and
        /// lockType 1 to lock or 0 to unlock. The reply is accepted only if it matches the request
        /// and reports success.
        /// </summary>
        internal int EnableLock(bool isEnable, byte addrType, byte[] addr)
        {
            int rst = -1;
            ImportLib.HIDReportCallbackDelegate lockCb = new ImportLib.HIDReportCallbackDelegate((pBuf, len) =>
            {
                byte[] buf = TypeConvertUtil.IntPtrToBytes(pBuf, (int)len);
                CmdEvent.LOCK_EVT_DATA lockEvt = default(CmdEvent.LOCK_EVT_DATA);
                int evtLen = Marshal.SizeOf(typeof(CmdEvent.COMMON_EVT_DATA)) + Marshal.SizeOf(typeof(CmdEvent.LOCK_EVT_DATA));
                m_logMgr.WriteLog(LogLevel.DEBUG, $"Lock: {isEnable.ToString()}, rcv: {BitConverter.ToString(buf, 0, evtLen)}");

                if (false == CheckEvtStatus(buf))
                {
                    return;
                }
                int evtOffset = Marshal.SizeOf(typeof(CmdEvent.COMMON_EVT_DATA));
                int ret = ParseEvent(buf, evtOffset, buf.Length - evtOffset, ref lockEvt);
                if (ret != 0)
                {
                    DongleOperateLastError = DongleIOLastError.DongleCmdErr;
                    return;
                }
                // XOR is true when the reply's lock type disagrees with the request. For example,
                // isEnable true with lockType 0 gives false ^ true = true, so the reply is
                // rejected as not compatible.
                if ((lockEvt.lockType == 1) ^ isEnable)
                {
                    DongleOperateLastError = DongleIOLastError.DongleCmdLockCmdEvtNotCompatible;
                    return;
                }
                // Status 1 means failure and status 2 means timeout. Any other status value
                // reaches rst = 0.
                if (lockEvt.status == 1)
                {
                    DongleOperateLastError = DongleIOLastError.DongleCmdLockCmdFail;
                    return;
                }
                if (lockEvt.status == 2)
                {
                    DongleOperateLastError = DongleIOLastError.DongleCmdLockCmdTimeout;
                    return;
                }

                rst = 0;
            });

            // payloadLength is fixed at 8 whatever the length of addr.
            CmdEvent.LOCK_CMD_DATA lockCmd = new CmdEvent.LOCK_CMD_DATA
            {
                reportID = 0x24,
                commandID = 0x21,
                payloadLength = 8,
                headsetAddrType = addrType,
                headsetAddr = addr,
                lockType = isEnable ? (byte)1 : (byte)0,
            };
            uint cmdLen = 0;
            IntPtr pCmd = TypeConvertUtil.StructToIntPtr(lockCmd, ref cmdLen);
            int sendRet = ImportLib.RTKHIDSendRequest(REQUEST_TYPE.REQ_COMMAND_WITH_COMPLETE, 0x21, pCmd, cmdLen, lockCb, 0x21, true, 10000);
            if (sendRet != 0)
            {
                DongleOperateLastError = DongleIOLastError.DongleCmdTimeout;
            }
            Marshal.FreeHGlobal(pCmd);

            return rst;
        }

        /// <summary>
        /// Sends command 0x22 and returns DONGLE_LOCK_STATUS_DATA through the ref parameter. It
        /// passes 5000 as the last argument, where the other commands pass 10000.
        /// </summary>
        internal int QueryDongleLockStatus(ref CmdEvent.DONGLE_LOCK_STATUS_DATA dongleLockData)
        {
            int rst = -1;
            CmdEvent.DONGLE_LOCK_STATUS_DATA data = default(CmdEvent.DONGLE_LOCK_STATUS_DATA);
            ImportLib.HIDReportCallbackDelegate lockStatusCb = new ImportLib.HIDReportCallbackDelegate((pBuf, len) =>
            {
                byte[] buf = TypeConvertUtil.IntPtrToBytes(pBuf, (int)len);
                int evtLen = Marshal.SizeOf(typeof(CmdEvent.COMMON_EVT_DATA)) + Marshal.SizeOf(typeof(CmdEvent.DONGLE_LOCK_STATUS_DATA));
                m_logMgr.WriteLog(LogLevel.DEBUG, $"rcv: {BitConverter.ToString(buf, 0, evtLen)}");

                if (false == CheckEvtStatus(buf))
                {
                    return;
                }
                int evtOffset = Marshal.SizeOf(typeof(CmdEvent.COMMON_EVT_DATA));
                int ret = ParseEvent(buf, evtOffset, buf.Length - evtOffset, ref data);
                if (ret != 0)
                {
                    DongleOperateLastError = DongleIOLastError.DongleCmdErr;
                    return;
                }

                rst = 0;
            });

            CmdEvent.NO_PAYLOAD_CMD_DATA lockStatusCmd = new CmdEvent.NO_PAYLOAD_CMD_DATA
            {
                reportID = 0x24,
                commandID = 0x22,
                payloadLength = 0,
            };
            uint cmdLen = 0;
            IntPtr pCmd = TypeConvertUtil.StructToIntPtr(lockStatusCmd, ref cmdLen);
            int sendRet = ImportLib.RTKHIDSendRequest(REQUEST_TYPE.REQ_COMMAND_WITH_COMPLETE, 0x22, pCmd, cmdLen, lockStatusCb, 0x22, true, 5000);
            if (sendRet != 0)
            {
                DongleOperateLastError = DongleIOLastError.DongleCmdTimeout;
            }
            dongleLockData = data;
            Marshal.FreeHGlobal(pCmd);

            return rst;
        }

        /// <summary>
        /// Sends command 0x23. Only the common header is checked, so any reply whose commandStatus
        /// is not 1 or 2 counts as success and the rest of the reply is not parsed.
        /// </summary>
        internal int DongleFactoryReset()
        {
            int rst = -1;
            ImportLib.HIDReportCallbackDelegate resetCb = new ImportLib.HIDReportCallbackDelegate((pBuf, len) =>
            {
                byte[] buf = TypeConvertUtil.IntPtrToBytes(pBuf, (int)len);
                int evtLen = Marshal.SizeOf(typeof(CmdEvent.COMMON_EVT_DATA)) + Marshal.SizeOf(typeof(CmdEvent.DETECT_EVT_DATA));
                m_logMgr.WriteLog(LogLevel.DEBUG, $"rcv: {BitConverter.ToString(buf, 0, evtLen)}");

                if (false == CheckEvtStatus(buf))
                {
                    return;
                }

                rst = 0;
            });

            CmdEvent.NO_PAYLOAD_CMD_DATA resetCmd = new CmdEvent.NO_PAYLOAD_CMD_DATA
            {
                reportID = 0x24,
                commandID = 0x23,
                payloadLength = 0,
            };
            uint cmdLen = 0;
            IntPtr pCmd = TypeConvertUtil.StructToIntPtr(resetCmd, ref cmdLen);
            int sendRet = ImportLib.RTKHIDSendRequest(REQUEST_TYPE.REQ_COMMAND_WITH_COMPLETE, 0x23, pCmd, cmdLen, resetCb, 0x23, true, 10000);
            if (sendRet != 0)
            {
                DongleOperateLastError = DongleIOLastError.DongleCmdTimeout;
            }
            Marshal.FreeHGlobal(pCmd);

            return rst;
        }

        /// <summary>
        /// 检查event状态
        /// </summary>
        /// <param name="buf">接收到的事件</param>
        /// <returns>
        /// 解析成功返回true。如果解析报错， 记录错误码，返回false
        /// </returns>
        private bool CheckEvtStatus(byte[] buf)
        {
            // Parses only the header's own size from offset 0. A parse failure records
            // DongleCmdErr.
            CmdEvent.COMMON_EVT_DATA data = default(CmdEvent.COMMON_EVT_DATA);
            int ret = ParseEvent(buf, 0, Marshal.SizeOf(data), ref data);
            if (ret != 0)
            {
                DongleOperateLastError = DongleIOLastError.DongleCmdErr;
                return false;
            }
            // commandStatus 1 is not accepted and 2 is a parameter error. Every other value,
            // including 0, passes.
            if (data.commandStatus == 1)
            {
                DongleOperateLastError = DongleIOLastError.DongleCmdNotAccepted;
                return false;
            }
            else if (data.commandStatus == 2)
            {
                DongleOperateLastError = DongleIOLastError.DongleCmdParameterErr;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies len bytes starting at offset into a fresh array and converts them to a T struct.
        /// It returns -1 and leaves evtData untouched when the conversion yields null.
        /// </summary>
        private int ParseEvent<T>(byte[] buf, int offset, int len, ref T evtData)
        {
            byte[] evtBytes = new byte[len];
            Array.Copy(buf, offset, evtBytes, 0, len);
            object evtObj = TypeConvertUtil.BytesToStruct(evtBytes, 0, len, typeof(T));
            if (null == evtObj)
            {
                return -1;
            }
            evtData = (T)evtObj;
            return 0;
        }

        /// <summary>
        /// Registered in Init for error reports from the native library. It only logs the reason
        /// code.
        /// </summary>
        private void DongleExceptionCallback(int reason)
        {
            m_logMgr.WriteLog(LogLevel.INFO, $"Dongle exception, reason: {reason:d}");
        }

        /// <summary>
        /// Static, so every instance shares this field and each Init call replaces the stored
        /// delegate.
        /// </summary>
        static ImportLib.HIDReportErrCallbackDelegate m_disconnectNotify;

        private LogMgr m_logMgr;
    }

}
