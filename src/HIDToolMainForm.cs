/*
 * Runs both modes of the tool from one form, and the constructor picks the mode. The scenario
 * constructor detaches the HID tab and runs the dongle lock workflow; the parameterless
 * constructor detaches the lock tab and runs the HID report console. In lock mode, Detect queries
 * the dongle, shows both addresses and stores them in m_dongleHeadsetInfo, which Lock, Unlock and
 * Factory Reset then reuse. Each of these actions is timed and recorded through CSVMgr and LogMgr.
 * Dongle calls run on thread-pool tasks, so control updates go through helpers that marshal onto
 * the UI thread with Invoke. In HID mode, devices are listed through ImportLib, Start opens one of
 * them, typed hex is sent as output or feature reports, and incoming reports arrive on a callback
 * and are dumped to a text box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using USBDongleTool.CFU;
using USBDongleTool.DeviceControl;
using USBDongleTool.Dll;
using USBDongleTool.Utils;
using Utils.Logger;
using Utils;

namespace USBDongleTool
{
    /// <summary>
    /// One instance serves both modes. Each constructor sets up only its own tab, so the fields of
    /// the other mode stay unused for the life of the form.
    /// </summary>
    public class HIDToolMainForm : Form
    {
        /// <summary>
        /// Single dongle connection for the lock workflow. It is re-initialised by IsHwReady, used
        /// from worker tasks by the button handlers, and released by USBLockResetDongle when the
        /// form closes.
        /// </summary>
        private DongleHIDControl m_dongleCtrl = new DongleHIDControl();
        /// <summary>
        /// Turns DongleOperateLastError into log text. Every lookup uses the indexer, so each error
        /// value the dongle layer can report needs an entry here or the lookup throws.
        /// </summary>
        private Dictionary<DongleIOLastError, string> m_ErrLog =
            new Dictionary<DongleIOLastError, string>
            {
                { DongleIOLastError.DongleIOSuccess, "success." },
                { DongleIOLastError.DongleIONoDevice, "detect no device." },
                { DongleIOLastError.DongleIODeviceOpenFail, "open device fail." },
                { DongleIOLastError.DongleCmdErr, "command unknown error." },
                { DongleIOLastError.DongleCmdNotAccepted, "command is not accepted." },
                { DongleIOLastError.DongleCmdParameterErr, "command parameter is not correct." },
                { DongleIOLastError.DongleCmdTimeout, "command timeout" },
                { DongleIOLastError.DongleCmdLockCmdEvtNotCompatible, "command-event is not compatible." },
                { DongleIOLastError.DongleCmdLockCmdFail, "operation fail."},
                { DongleIOLastError.DongleCmdLockCmdTimeout, "command to headeset timeout." }
            };
        /// <summary>
        /// These labels are both the level prefix of each log line and the strings AddToLogListBox
        /// searches for when it picks the line colour.
        /// </summary>
        private Dictionary<LogLevel, string> m_dictLogLevelDesc = new Dictionary<LogLevel, string>
        {
            { LogLevel.Error, "Error" },
            { LogLevel.Warning, "Warning" },
            { LogLevel.Information , "Information"},
            { LogLevel.Verbose, "Verbose" }
        };
        private LogMgr m_logMgr;
        private CSVMgr m_csvMgr;
        /// <summary>
        /// Result of the last IsHwReady call. IsHwReady reads it before assigning it again, to
        /// decide whether DeInit must run before the next Init, so it starts as true.
        /// </summary>
        private bool m_isReady = true;
        /// <summary>
        /// Mode index given to the scenario constructor; WndProc and USBLockResetDongle compare it
        /// with Scenario.USB_LOCK and do nothing in any other mode.
        /// </summary>
        private int m_scenario;

        /// <summary>
        /// Addresses from the last successful Detect. Lock, Unlock and Factory Reset read it, so
        /// before any Detect it holds default values with null arrays.
        /// </summary>
        private DONGLE_HEADSET_INFO m_dongleHeadsetInfo;
        /// <summary>
        /// Pairs each address with its address-type byte as DetectDeviceStatus returns them. The
        /// six-byte marshalling size only matters if the struct is marshalled; here the arrays are
        /// assigned directly from the detect event.
        /// </summary>
        public struct DONGLE_HEADSET_INFO
        {
            public byte dongleAddrType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] dongleAddr;
            public byte headsetAddrType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] headsetAddr;
        }

        /// <summary>
        /// Lock-mode constructor. It shows the requested tab, loads logger and CSV singletons,
        /// disables lock, unlock and factory reset until a Detect succeeds, tries an initial Init
        /// without DeInit, and makes sure the password file exists.
        /// </summary>
        public HIDToolMainForm(int scenario)
        {
            InitializeComponent();
            mainTabControl.SelectedIndex = scenario;
            m_scenario = scenario;

            m_dongleCtrl.SetScenario();

            m_logMgr = LogMgr.Instance;
            m_csvMgr = CSVMgr.Instance;
            logFolderTextBox.Text = m_logMgr.LogFolder;

            cFUDownloadToolStripMenuItem.Visible = false;

            // Setting Parent to null removes the HID tab from the tab control, so the user sees
            // only the lock page.
            hidTalkTabPage.Parent = null;
            EnableUI(false);
            DisableButton(factoryResetButton);
            // Passing false skips DeInit, because no connection has been opened yet at this point.
            m_isReady = IsHwReady(false);

            CreatePasswordIniFile();
        }

        private bool m_isRunning = false;
        #region USBLock
        /// <summary>
        /// Fixed locations of the password ini file. PasswordForm and PasswordModifyForm receive
        /// m_pwIniFile, so all three use the same file.
        /// </summary>
        private string m_hiddenFolder = "C:\\ProgramData";
        private string m_pwFolder = "C:\\ProgramData\\Daltazo\\USBLockTool";
        private string m_pwIniFile = "C:\\ProgramData\\Daltazo\\USBLockTool\\internal.ini";

        /// <summary>
        /// Makes sure the password ini exists and holds a value. Missing folders are created. The
        /// base folder is marked hidden only when this method creates it. The Security/Password
        /// item is read with room for 32 characters and, when it comes back empty, is seeded with
        /// "1".
        /// </summary>
        private void CreatePasswordIniFile()
        {
            if (!Directory.Exists(m_hiddenFolder))
            {
                Directory.CreateDirectory(m_hiddenFolder);
                File.SetAttributes(m_hiddenFolder, FileAttributes.Hidden);
            }
            if (!Directory.Exists(m_pwFolder))
            {
                Directory.CreateDirectory(m_pwFolder);
            }
            if (!File.Exists(m_pwIniFile))
            {
                // File.Create returns an open stream; Close releases it so the ini read and write
                // calls that follow can open the file.
                File.Create(m_pwIniFile).Close();
            }

            StringBuilder value = new StringBuilder();
            IniFileManager.ReadIniItem("Security", "Password", "", value, 32, m_pwIniFile);
            if (value.ToString() == "")
            {
                IniFileManager.WriteIniItem("Security", "Password", "1", m_pwIniFile);
            }
        }
        /// <summary>
        /// Opens the dongle connection and reports the outcome to both logs. With isReset true and
        /// the previous state ready, DeInit runs first, so a replug or a new Detect starts from a
        /// fresh connection. On failure the lock and unlock buttons are disabled. On success the
        /// buttons are left as they are, and only Detect enables them.
        /// </summary>
        private bool IsHwReady(bool isReset = true)
        {
            if ((m_isReady == true) && (isReset == true))
            {
                m_dongleCtrl.DeInit();
            }

            if (m_dongleCtrl.Init() != 0)
            {
                AddToLogListBox(LogLevel.Error, m_ErrLog[m_dongleCtrl.DongleOperateLastError]);

                m_logMgr.WriteLog(LogLevel.Error, m_ErrLog[m_dongleCtrl.DongleOperateLastError]);
                EnableUI(false);
                return false;
            }
            else
            {
                string strLog = "Dongle is ready.";
                AddToLogListBox(LogLevel.Information, strLog);

                m_logMgr.WriteLog(LogLevel.Information, strLog);
                return true;
            }
        }

        #region events
        /// <summary>
        /// Full detect pass. The UI is cleared and the dongle re-initialised. If that fails, a FAIL
        /// row with null addresses is written to the CSV and nothing else happens. Otherwise the
        /// detect command runs on a worker task, and its timed result drives the CSV row, the
        /// address boxes, the lock and unlock buttons and the factory reset button.
        /// </summary>
        private async void detectButton_Click(object sender, EventArgs e)
        {
            ClearUI();
            m_isRunning = true;
            // Re-initialising on every Detect means a dongle plugged in since the last attempt is
            // picked up without restarting the tool.
            m_isReady = IsHwReady(true);

            if (!m_isReady)
            {
                // Even when the dongle cannot be opened, a header, a FAIL result with DISCONNECTED
                // link and zero duration, and a stop time are written, so every Detect leaves a
                // CSV record.
                m_csvMgr.UpdateGeneralHeader();
                DetectPattern detectPatt = new DetectPattern
                {
                    result = (byte)CSVDetectResultType.FAIL,
                    linkStatus = (byte)CSVLinkStatus.DISCONNECTED,
                    lockStatus = 0,
                    dongleAddr = null,
                    headsetAddr = null,
                    duration = 0
                };
                m_csvMgr.UpdateDetectResult(detectPatt);
                m_csvMgr.UpdateStopTime();
                m_isRunning = false;
                return;
            }
            // Detect stays disabled until DetectDeviceStatus returns inside the task, which blocks
            // a second click while the command is in flight.
            DisableButton(detectButton);
            CmdEvent.DETECT_EVT_DATA detectEvt;
            detectEvt = new CmdEvent.DETECT_EVT_DATA();
            // Awaiting the task keeps the click handler's later lines, including m_isRunning =
            // false, waiting until the whole detect pass has finished.
            await System.Threading.Tasks.Task.Run(() =>
            {
                // CSV order per action: general header, then the result row, then the stop time.
                m_csvMgr.UpdateGeneralHeader();

                Stopwatch sp = new Stopwatch();
                sp.Start();
                int ret = m_dongleCtrl.DetectDeviceStatus(ref detectEvt);
                sp.Stop();

                EnableButton(detectButton, SystemColors.MenuHighlight);
                // Link status is derived from the headset address: a null or all-zero address
                // gives DISCONNECTED. PASS or FAIL depends only on the return code, so a PASS row
                // can still show a disconnected headset.
                DetectPattern detectPatt = new DetectPattern
                {
                    result = (ret == 0) ? ((byte)CSVDetectResultType.PASS) : ((byte)CSVDetectResultType.FAIL),
                    linkStatus = (ConvertToBTAddressString(detectEvt.headsetAddr).Length == 0) ? ((byte)CSVLinkStatus.DISCONNECTED) : ((byte)CSVLinkStatus.CONNECTED),
                    lockStatus = detectEvt.lockStatus,
                    dongleAddr = detectEvt.dongleAddr,
                    headsetAddr = detectEvt.headsetAddr,
                    duration = (uint)sp.ElapsedMilliseconds
                };
                m_csvMgr.UpdateDetectResult(detectPatt);
                m_csvMgr.UpdateStopTime();

                if (ret != 0)
                {
                    string strLog = "Detect device, " + m_ErrLog[m_dongleCtrl.DongleOperateLastError];
                    AddToLogListBox(LogLevel.Error, strLog);
                    m_logMgr.WriteLog(LogLevel.Error, strLog);
                    EnableUI(false);
                }
                else
                {
                    // The dongle address is shown even when no headset is linked; the headset box
                    // is filled only in the linked branch.
                    FillBtAddress(true, detectEvt.dongleAddr);
                    if (ConvertToBTAddressString(detectEvt.headsetAddr).Length == 0)
                    {
                        string strLog = "Dongle-Headset link status - disconnected.";
                        AddToLogListBox(LogLevel.Error, strLog);
                        m_logMgr.WriteLog(LogLevel.Error, strLog);
                        // With no headset linked, lock and unlock stay disabled. Factory reset is
                        // offered only in this case, after the dongle's own lock record has been
                        // queried.
                        EnableUI(false);

                        QueryLonelyDongleStatus();
                        EnableButton(factoryResetButton, Color.LightSeaGreen);
                    }
                    else
                    {
                        DisableButton(factoryResetButton);
                        FillBtAddress(false, detectEvt.headsetAddr);
                        // A lockStatus of 1 means locked, so only Unlock is offered; any other
                        // value is treated as unlocked and only Lock is offered.
                        if (detectEvt.lockStatus == 1)
                        {
                            string strLog = "Headset status - Locked.";
                            AddToLogListBox(LogLevel.Information, strLog);
                            m_logMgr.WriteLog(LogLevel.Information, strLog);

                            DisableButton(lockButton);
                            EnableButton(unlockButton, SystemColors.MenuHighlight);
                        }
                        else
                        {
                            string strLog = "Headset status - UnLocked.";
                            AddToLogListBox(LogLevel.Information, strLog);
                            m_logMgr.WriteLog(LogLevel.Information, strLog);

                            EnableButton(lockButton, SystemColors.MenuHighlight);
                            DisableButton(unlockButton);
                        }
                    }
                }

                // Stored on every path, including failures, so a later Lock or Unlock uses
                // whatever this detect returned.
                m_dongleHeadsetInfo = new DONGLE_HEADSET_INFO
                {
                    dongleAddrType = detectEvt.dongleAddrType,
                    dongleAddr = detectEvt.dongleAddr,
                    headsetAddrType = detectEvt.headsetAddrType,
                    headsetAddr = detectEvt.headsetAddr
                };
            });
            m_isRunning = false;
        }

        /// <summary>
        /// Sends a lock request for the headset saved by the last Detect, then records PASS or FAIL
        /// with the elapsed time in the CSV and shows the result. Lock is disabled before the call
        /// and is not re-enabled here.
        /// </summary>
        private async void lockButton_Click(object sender, EventArgs e)
        {
            DisableButton(lockButton);
            FillLabel(resultLabel, "Locking...", true);
            m_isRunning = true;
            // The task is awaited, so m_isRunning, and with it the close guard, stays set until
            // the lock call has finished. Everything inside the task runs on a pool thread and
            // touches controls only through the Invoke-based helpers.
            await System.Threading.Tasks.Task.Run(() =>
            {
                Stopwatch sp = new Stopwatch();
                sp.Start();
                // Both the type and the address come from m_dongleHeadsetInfo, so Lock acts on the
                // headset seen by the last Detect, not on what is connected now.
                int ret = m_dongleCtrl.EnableLock(true, m_dongleHeadsetInfo.headsetAddrType,
                    m_dongleHeadsetInfo.headsetAddr);
                sp.Stop();

                OptionalActionPattern lockPattern = new OptionalActionPattern
                {
                    result = (ret == 0) ? ((byte)CSVDetectResultType.PASS) : ((byte)CSVDetectResultType.FAIL),
                    dongleAddr = m_dongleHeadsetInfo.dongleAddr,
                    headsetAddr = m_dongleHeadsetInfo.headsetAddr,
                    duration = (uint)sp.ElapsedMilliseconds
                };
                m_csvMgr.UpdateOptionalActionResult(lockPattern, LogOperationType.LOCK);
                m_csvMgr.UpdateStopTime();

                if (ret != 0)
                {
                    string strLog = "Lock, " + m_ErrLog[m_dongleCtrl.DongleOperateLastError];
                    AddToLogListBox(LogLevel.Error, strLog);
                    m_logMgr.WriteLog(LogLevel.Error, strLog);

                    FillLabel(resultLabel, "Lock Fail!", false);
                }
                else
                {
                    FillLabel(resultLabel, "Lock Success!", true);
                    AddToLogListBox(LogLevel.Information, "Lock Success!");
                    m_logMgr.WriteLog(LogLevel.Information, "Lock Success!");
                }
            });
            m_isRunning = false;
        }

        /// <summary>
        /// Mirror of lockButton_Click with EnableLock(false). The result is logged as UNLOCK, and
        /// Unlock stays disabled after the attempt.
        /// </summary>
        private async void unlockButton_Click(object sender, EventArgs e)
        {
            DisableButton(unlockButton);
            FillLabel(resultLabel, "UnLocking...", true);
            m_isRunning = true;
            await System.Threading.Tasks.Task.Run(() =>
            {
                Stopwatch sp = new Stopwatch();
                sp.Start();
                int ret = m_dongleCtrl.EnableLock(false, m_dongleHeadsetInfo.headsetAddrType,
                    m_dongleHeadsetInfo.headsetAddr);
                sp.Stop();

                OptionalActionPattern unlockPattern = new OptionalActionPattern
                {
                    result = (ret == 0) ? ((byte)CSVDetectResultType.PASS) : ((byte)CSVDetectResultType.FAIL),
                    dongleAddr = m_dongleHeadsetInfo.dongleAddr,
                    headsetAddr = m_dongleHeadsetInfo.headsetAddr,
                    duration = (uint)sp.ElapsedMilliseconds
                };
                m_csvMgr.UpdateOptionalActionResult(unlockPattern, LogOperationType.UNLOCK);
                m_csvMgr.UpdateStopTime();

                if (ret != 0)
                {
                    string strLog = "UnLock, " + m_ErrLog[m_dongleCtrl.DongleOperateLastError];
                    AddToLogListBox(LogLevel.Error, strLog);
                    m_logMgr.WriteLog(LogLevel.Error, strLog);

                    FillLabel(resultLabel, "UnLock Fail!", false);
                }
                else
                {
                    FillLabel(resultLabel, "UnLock Success!", true);
                    AddToLogListBox(LogLevel.Information, "UnLock Success!");
                    m_logMgr.WriteLog(LogLevel.Information, "UnLock Success!");
                }
            });
            m_isRunning = false;
        }

        /// <summary>
        /// Factory-resets the dongle on a worker task and records the result against the last
        /// detected addresses. On failure the button is turned back on so the reset can be retried;
        /// on success it stays disabled.
        /// </summary>
        private async void factoryResetButton_Click(object sender, EventArgs e)
        {
            DisableButton(factoryResetButton);
            FillLabel(resultLabel, "Factory reset...", true);
            m_isRunning = true;
            await System.Threading.Tasks.Task.Run(() =>
            {
                Stopwatch sp = new Stopwatch();
                sp.Start();
                int ret = m_dongleCtrl.DongleFactoryReset();
                sp.Stop();

                // The row reuses m_dongleHeadsetInfo. The reset is only offered when Detect found
                // no headset, so the headset address stored here is the unlinked one from that
                // pass.
                OptionalActionPattern resetPattern = new OptionalActionPattern
                {
                    result = (ret == 0) ? ((byte)CSVDetectResultType.PASS) : ((byte)CSVDetectResultType.FAIL),
                    dongleAddr = m_dongleHeadsetInfo.dongleAddr,
                    headsetAddr = m_dongleHeadsetInfo.headsetAddr,
                    duration = (uint)sp.ElapsedMilliseconds
                };
                m_csvMgr.UpdateOptionalActionResult(resetPattern, LogOperationType.FACTORY_RESET);
                m_csvMgr.UpdateStopTime();

                if (ret != 0)
                {
                    string strLog = "Factory reset, " + m_ErrLog[m_dongleCtrl.DongleOperateLastError];
                    AddToLogListBox(LogLevel.Error, strLog);
                    m_logMgr.WriteLog(LogLevel.Error, strLog);

                    FillLabel(resultLabel, "Factory Reset Fail!", false);
                    EnableButton(factoryResetButton, Color.LightSeaGreen);
                }
                else
                {
                    FillLabel(resultLabel, "Factory Reset Success!", true);
                    AddToLogListBox(LogLevel.Information, "Factory Reset Success!");
                    m_logMgr.WriteLog(LogLevel.Information, "Factory Reset Success!");
                }
            });
            m_isRunning = false;
        }

        private void clearLogButton_Click(object sender, EventArgs e)
        {
            logRichTextBox.Text = "";
        }
        #endregion

        #region Logger
        /// <summary>
        /// Appends a timestamped, levelled line to the rich-text log. The colour is chosen by
        /// searching the whole formatted line, message included, for "Error" then "Warning". For
        /// example, an Information message containing the word Error still shows in red.
        /// </summary>
        private void AddToLogListBox(LogLevel level, string log)
        {
            Action action = new Action(() =>
            {
                string timeStamp = DateTime.Now.ToString("yyyy/MM/dd-HH:mm:ss.fff");

                string strLog = string.Format("{0} {1}: {2}", timeStamp, m_dictLogLevelDesc[level], log);

                System.Drawing.Color c = Color.Black;
                if (strLog.IndexOf(m_dictLogLevelDesc[LogLevel.Error]) != -1)
                {
                    c = Color.Red;
                }
                else if (strLog.IndexOf(m_dictLogLevelDesc[LogLevel.Warning]) != -1)
                {
                    c = Color.Orange;
                }
                RichTextBoxExtension.AppendTextColorful(logRichTextBox, strLog, c, true);
            });
            // Worker tasks call this, so the append is marshalled to the UI thread when needed,
            // and runs directly when already on it.
            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }
        #endregion

        /// <summary>
        /// Used when Detect finds no linked headset: it asks the dongle for its stored lock record.
        /// If that record says locked, the headset address from the record is shown even though no
        /// headset is connected. The result label reports the lock state or the failure.
        /// </summary>
        private void QueryLonelyDongleStatus()
        {
            CmdEvent.DONGLE_LOCK_STATUS_DATA lockStatus;
            lockStatus = new CmdEvent.DONGLE_LOCK_STATUS_DATA();
            if (m_dongleCtrl.QueryDongleLockStatus(ref lockStatus) != 0)
            {
                string strLog = "Get dongle lock status, " + m_ErrLog[m_dongleCtrl.DongleOperateLastError];
                AddToLogListBox(LogLevel.Error, strLog);
                m_logMgr.WriteLog(LogLevel.Error, strLog);

                FillLabel(resultLabel, "Get dongle lock status Fail!", false);
            }
            else
            {
                if (lockStatus.lockStatus == 1)
                {
                    FillBtAddress(false, lockStatus.headsetAddr);
                }
                string data;
                data = string.Format("Get dongle lock status Success!\r\nDongle lock status: {0}",
                    lockStatus.lockStatus == 1 ? "Locked" : "Unlocked");
                FillLabel(resultLabel, data, true);
            }
        }

        #region Private Func
        /// <summary>
        /// Turns lock and unlock on or off together. Detect later enables just one of the two based
        /// on the lock state it reads.
        /// </summary>
        private void EnableUI(bool isEnable)
        {
            if (isEnable == true)
            {
                EnableButton(lockButton, SystemColors.MenuHighlight);
                EnableButton(unlockButton, SystemColors.MenuHighlight);
            }
            else
            {
                DisableButton(lockButton);
                DisableButton(unlockButton);
            }
        }

        /// <summary>
        /// Enables a button and sets its colours, marshalling to the UI thread when called from a
        /// worker. ControlApperence.SetControlEnabled is called before Enabled is set to true.
        /// </summary>
        private void EnableButton(Button button, Color enableBkpColor)
        {
            Action action = new Action(() =>
            {
                USBDongleTool.Utils.ControlApperence.SetControlEnabled(button, true);
                button.Enabled = true;

                button.BackColor = enableBkpColor;
                button.ForeColor = SystemColors.ControlLightLight;
            });
            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Counterpart of EnableButton. It greys the button with fixed system colours, so the
        /// caller of EnableButton must pass the colour to restore.
        /// </summary>
        private void DisableButton(Button button)
        {
            Action action = new Action(() =>
            {
                USBDongleTool.Utils.ControlApperence.SetControlEnabled(button, false);

                button.Enabled = false;
                button.BackColor = SystemColors.InactiveCaption;
                button.ForeColor = SystemColors.GrayText;
            });
            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Writes the formatted address into the dongle or headset box. A null or all-zero address
        /// clears the box, because the formatter returns an empty string.
        /// </summary>
        private void FillBtAddress(bool isDongle, byte[] addr)
        {
            Action action = new Action(() =>
            {
                if (isDongle == true)
                {
                    dongleMacTextBox.Text = ConvertToBTAddressString(addr);
                }
                else
                    headsetTextBox.Text = ConvertToBTAddressString(addr);
            });
            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Green text for success or progress messages, red for failures. It is marshalled like the
        /// other UI helpers.
        /// </summary>
        private void FillLabel(Label label, string text, bool isOK)
        {
            Action action = new Action(() =>
            {
                if (isOK == true)
                {
                    label.ForeColor = Color.Green;
                }
                else
                {
                    label.ForeColor = Color.Red;
                }
                label.Text = text;
            });
            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }
        /// <summary>
        /// Resets the two address boxes and the result label before a new Detect, so values from an
        /// earlier pass do not remain on screen.
        /// </summary>
        private void ClearUI()
        {
            Action action = new Action(() =>
            {
                dongleMacTextBox.Text = "";
                headsetTextBox.Text = "";
                resultLabel.Text = "";
            });
            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }
        /// <summary>
        /// Formats the first six bytes as space-separated hex in array order, or returns empty for
        /// null or all-zero input. Example: {0x11,0x22,0x33,0x44,0x55,0x66} gives "11 22 33 44 55
        /// 66", and six zero bytes give "". The input must hold at least six bytes for the copy.
        /// </summary>
        private string ConvertToBTAddressString(byte[] addr)
        {
            if (addr == null)
            {
                return string.Empty;
            }


            // The six address bytes are copied into a zeroed eight-byte buffer, so one 64-bit read
            // tells whether all six are zero.
            byte[] tmpArray = new byte[8];
            Array.Clear(tmpArray, 0, 8);
            Array.Copy(addr, tmpArray, 6);
            UInt64 hw_addr = BitConverter.ToUInt64(tmpArray, 0);
            if (hw_addr == 0)
            {
                return string.Empty;
            }

            return string.Format("{0:X2} {1:X2} {2:X2} {3:X2} {4:X2} {5:X2}",
                addr[0], addr[1], addr[2], addr[3], addr[4], addr[5]);
        }
        #endregion

        /// <summary>
        /// Windows device-change message and event codes, matching the Win32 DBT_ values of the
        /// same names; WndProc reads only the port device type.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const uint DBT_DEVTYP_DEVICEINTERFACE = 0x00000005;
        private const uint DBT_DEVTYP_PORT = 0x00000003;

        /// <summary>
        /// In lock mode, watches Windows device-change broadcasts. When a port-type device arrives
        /// or is removed, the dongle is re-initialised and m_isReady updated, so unplugging or
        /// replugging the dongle is tracked without pressing Detect. A device-change message with
        /// no broadcast header returns here without reaching base.WndProc.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m_scenario != (int)Scenario.USB_LOCK)
            {
                base.WndProc(ref m);
                return;
            }

            if (m.Msg == WM_DEVICECHANGE)
            {
                if (m.LParam == IntPtr.Zero)
                {
                    return;
                }
                // Only the common header is read, which is enough to tell the device type before
                // deciding whether to react.
                DEV_BROADCAST_HDR devBDHeader = TypeConvertUtil.IntPtrToStruct<DEV_BROADCAST_HDR>(m.LParam);

                if (m.WParam.ToInt32() == DBT_DEVICEARRIVAL)
                {
                    if (devBDHeader.dbchDeviceType == DBT_DEVTYP_PORT)
                    {
                        m_isReady = IsHwReady(true);
                    }
                }
                else if (m.WParam.ToInt32() == DBT_DEVICEREMOVECOMPLETE)
                {
                    if (devBDHeader.dbchDeviceType == DBT_DEVTYP_PORT)
                    {

                        m_isReady = IsHwReady(true);
                    }
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Close-time cleanup for lock mode: the CSV is closed and the dongle released. It does
        /// nothing in HID mode or when the last Init failed.
        /// </summary>
        private void USBLockResetDongle()
        {
            if (!m_isReady || m_scenario != (int)Scenario.USB_LOCK)
                return;

            m_csvMgr.Close();
            m_dongleCtrl.DeInit();
        }

        /// <summary>
        /// Opens the CFU download dialog only if its binary file loaded during construction;
        /// otherwise a message box is shown. The menu item is hidden by the lock-mode constructor.
        /// </summary>
        private void cFUDownloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CFUDownloadForm cFUDownloadForm = new CFUDownloadForm();
            if (cFUDownloadForm.LoadingResult == CFUDownloadForm.FormLoadingResult.FormLoadingBinFileError)
            {
                MessageBox.Show("Loading CFU Download Form Fail!");
                return;
            }
            cFUDownloadForm.ShowDialog();
        }
        #endregion

        #region HIDTalk
        /// <summary>
        /// The user-defined command buttons are saved as JSON next to the running executable, and
        /// this path is used for every load and save.
        /// </summary>
        private string m_jsonPath =
            Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName)
            + "\\udButton.json";

        /// <summary>
        /// Devices from the last RefreshHIDDevices. Rows of the list view and items of the index
        /// combo box use the same positions, so SelectedIndex indexes straight into this array.
        /// </summary>
        private HID_DEVICE_INFO[] m_hidDeviceInfos;
        private bool m_isStarted = false;
        /// <summary>
        /// Bytes shown per line in the report dump; MAX_BLOCK_NUM_IN_LINE * 8 works back out to
        /// this width (16 / 8 = 2, and 2 * 8 = 16).
        /// </summary>
        private const int LINE_DATA_NUM = 16;
        private const int MAX_BLOCK_NUM_IN_LINE = LINE_DATA_NUM / 8;

        /// <summary>
        /// The delegate handed to ImportLib is kept in a field, so it stays reachable for as long
        /// as the form and is not collected while registered.
        /// </summary>
        private ImportLib.HIDInputDelegate m_callback;

        /// <summary>
        /// HID-mode constructor. It hides the factory reset menu, builds the device list and saved
        /// command buttons, and removes the lock tab.
        /// </summary>
        public HIDToolMainForm()
        {
            InitializeComponent();
            openFactoryResetToolStripMenuItem.Visible = false;

            HIDTalkInit();
            usbLockTabPage.Parent = null;
        }

        /// <summary>
        /// The order matters: devices are enumerated before the list view is filled from
        /// m_hidDeviceInfos, and the callback delegate is created here but registered only when
        /// Start is pressed.
        /// </summary>
        private void HIDTalkInit()
        {
            RefreshHIDDevices();
            UpdateListView();
            InitDeviceListView();
            InitUserDefinedButton();
            m_callback = new ImportLib.HIDInputDelegate(HIDInputCallback);
        }

        /// <summary>
        /// Column order here matches the sub-item order added in UpdateListView: index, type,
        /// report IDs, path.
        /// </summary>
        private void InitDeviceListView()
        {
            deviceListView.View = View.Details;
            deviceListView.Columns.Add("Index", 50, HorizontalAlignment.Left);
            deviceListView.Columns.Add("Type", 60, HorizontalAlignment.Left);
            deviceListView.Columns.Add("Report IDs", 120, HorizontalAlignment.Left);
            deviceListView.Columns.Add("Device Path Name", 500, HorizontalAlignment.Left);
        }

        /// <summary>
        /// Saved command buttons, held in the same order as the items of buttonToolStrip. Handlers
        /// translate a strip item's position straight into this list, and every change is written
        /// back to the JSON file.
        /// </summary>
        private List<UserDefinedButtonInfo> m_udButtonList = new List<UserDefinedButtonInfo>();
        /// <summary>
        /// Restores saved buttons at start-up. A missing or empty JSON result leaves the list empty
        /// and adds no strip buttons.
        /// </summary>
        private void InitUserDefinedButton()
        {
            UserDefinedButtonInfo[] buttonArr = JsonUtil.ImportJson(m_jsonPath);
            if (buttonArr == null || buttonArr.Length == 0)
            {
                return;
            }
            m_udButtonList.AddRange(buttonArr);
            for (int i = 0; i < buttonArr.Length; ++i)
            {
                CreateToolStripButton(buttonArr[i].buttonLabel);
            }
        }

        /// <summary>
        /// Re-enumerates devices. While listening, the user must first agree to stop; choosing
        /// Cancel leaves both the listener and the list unchanged.
        /// </summary>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            if (m_isStarted)
            {
                if (MessageBox.Show(this, "Listening HID device. Do you want to stop to refresh?",
                    "warning", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    StopListen();
                    m_isStarted = false;
                }
                else
                {
                    return;
                }
            }

            RefreshHIDDevices();
            UpdateListView();
        }

        /// <summary>
        /// Stopping runs on a worker task; Start stays disabled until ImportLib reports the
        /// listener stopped, and is then relabelled "Start" through Invoke.
        /// </summary>
        private void StopListen()
        {
            Action action = new Action(() =>
            {
                startStopButton.Enabled = true;
                startStopButton.Text = "Start";
            });

            startStopButton.Enabled = false;
            System.Threading.Tasks.Task.Run(() =>
            {
                ImportLib.RTKHIDTalkStopListen();
                this.Invoke(action);
            });
        }

        /// <summary>
        /// Copies the device table out of ImportLib. One unmanaged block sized count × struct size
        /// is filled by the library, each entry is read at base + i × size into a managed struct,
        /// and the block is freed before returning.
        /// </summary>
        private void RefreshHIDDevices()
        {
            ImportLib.RTKHIDTalkDetectDevices();

            int devNumber = ImportLib.RTKHIDTalkGetDeviceNumber();

            IntPtr hidDevPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(HID_DEVICE_INFO)) * devNumber);

            ImportLib.RTKHIDTalkGetDevices(hidDevPtr);

            m_hidDeviceInfos = new HID_DEVICE_INFO[devNumber];
            for (int i = 0; i < devNumber; ++i)
            {
                // Entry i starts i struct-widths after the base pointer; the address is computed
                // as Int64 so the arithmetic also holds for 64-bit pointers.
                IntPtr ptr = new IntPtr(hidDevPtr.ToInt64() + Marshal.SizeOf(typeof(HID_DEVICE_INFO)) * i);

                m_hidDeviceInfos[i] = (HID_DEVICE_INFO)(Marshal.PtrToStructure(
                    ptr, typeof(HID_DEVICE_INFO)));
            }
            Marshal.FreeHGlobal(hidDevPtr);
        }

        /// <summary>
        /// Rebuilds the list view and combo box from m_hidDeviceInfos. Each device's report IDs are
        /// merged across all its reports, without duplicates and in first-seen order. Example:
        /// reports with IDs {01,02} and {02,05} show as "01, 02, 05".
        /// </summary>
        private void UpdateListView()
        {
            // The selection is cleared first, so a stale index cannot point past the end of a
            // shorter new device list.
            indexComboBox.SelectedIndex = -1;
            indexComboBox.Items.Clear();
            deviceListView.Items.Clear();
            for (int i = 0; i < m_hidDeviceInfos.Length; ++i)
            {
                ListViewItem lvi = new ListViewItem();

                lvi.ImageIndex = i;
                lvi.Text = i.ToString();
                lvi.SubItems.Add("HidD");

                ushort reportNum = m_hidDeviceInfos[i].ReportNumber;
                StringBuilder reportIDSB = new StringBuilder();
                Dictionary<byte, bool> reportIDDic = new Dictionary<byte, bool>();
                for (int j = 0; j < reportNum; ++j)
                {
                    HID_REPORT report = m_hidDeviceInfos[i].Report[j];
                    ushort idNum = report.IdNumber;
                    byte[] idArr = new byte[idNum];
                    Array.Copy(report.ReportIDs, idArr, idNum);
                    for (int k = 0; k < idNum; ++k)
                    {
                        if (!reportIDDic.Keys.Contains(idArr[k]))
                        {
                            reportIDDic.Add(idArr[k], true);
                            reportIDSB.Append(idArr[k].ToString("X2"));
                            reportIDSB.Append(", ");
                        }
                    }
                }

                indexComboBox.Items.Add(i.ToString());

                // Removes the trailing ", " left by the loop, if any report ID was added.
                if (reportIDSB.Length > 0)
                {
                    reportIDSB.Remove(reportIDSB.Length - 2, 2);
                }
                lvi.SubItems.Add(reportIDSB.ToString());

                lvi.SubItems.Add(m_hidDeviceInfos[i].DevicePathName);

                deviceListView.Items.Add(lvi);
                deviceListView.FullRowSelect = true;
            }
        }

        /// <summary>
        /// Toggles listening. Start needs a device selected in the combo box, registers the input
        /// callback, and opens the selected device's path; it sets m_isStarted only if that open
        /// returns 0. Stop runs StopListen and marks the state stopped at once.
        /// </summary>
        private void startStopButton_Click(object sender, EventArgs e)
        {
            if (!m_isStarted)
            {
                if (indexComboBox.SelectedIndex < 0)
                {
                    MessageBox.Show("Please select at least 1 device to listen!");
                    return;
                }

                ImportLib.RTKHIDTalkInputRegisterCallback(m_callback);

                int sIndex = indexComboBox.SelectedIndex;
                if (ImportLib.RTKHIDTalkStartListen(m_hidDeviceInfos[sIndex].DevicePathName) != 0)
                {
                    MessageBox.Show("Start Fail!");
                    return;
                }
                m_isStarted = true;
                startStopButton.Text = "Stop";
            }
            else
            {
                StopListen();
                m_isStarted = false;
            }
        }

        /// <summary>
        /// Called by ImportLib with each incoming report. The bytes are copied into a managed array
        /// before the UI work is queued. The status shows one report of len bytes, for example "1 *
        /// 64". Logging happens only through the Invoke branch.
        /// </summary>
        private void HIDInputCallback(IntPtr pBuf, ushort len)
        {
            byte[] datas = TypeConvertUtil.IntPtrToBytes(pBuf, len);
            string status = string.Format("1 * {0:D}", len);

            Action action = new Action(() =>
            {
                this.AddLogToTextBox(OperationType.InReport, datas, status);
            });

            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            logTextBox.Clear();
        }

        /// <summary>
        /// Sends the typed bytes as an output report on the listening device. The data is
        /// zero-padded or cut to that device's output report length. Example: a length of 65 with
        /// "01 02" typed gives 01 02 and then 63 zero bytes. On success the full padded buffer is
        /// logged; on failure the typed bytes are logged.
        /// </summary>
        private void outReportButton_Click(object sender, EventArgs e)
        {
            if (!CheckStartListen())
            {
                return;
            }

            // This handler parses with ReportDataUtil.RetrieveDataBlock, while the feature
            // handlers use this form's own RetrieveDataBlock.
            byte[] dataBlock = ReportDataUtil.RetrieveDataBlock(sendDataTextBox.Text);

            if (dataBlock == null || dataBlock.Length == 0)
            {
                ShowErrorMessageBox();
                return;
            }

            ushort outSize = m_hidDeviceInfos[indexComboBox.SelectedIndex].OutputReportByteLength;
            ushort inSize = m_hidDeviceInfos[indexComboBox.SelectedIndex].InputReportByteLength;

            byte[] outDataM = new byte[outSize];
            Array.Clear(outDataM, 0, outSize);
            Array.Copy(dataBlock, outDataM, Math.Min(dataBlock.Length, outSize));

            // The unmanaged copy belongs to this handler and is released with FreeHGlobal after
            // the call.
            IntPtr inOutDataPtr = TypeConvertUtil.BytesToIntPtr(outDataM);
            if (ImportLib.RTKHIDTalkSetOutputReport(inOutDataPtr, outSize, inSize) != 0)
            {
                this.AddLogToTextBox(OperationType.OutReport, dataBlock, "Fail");
            }
            else
            {
                this.AddLogToTextBox(OperationType.OutReport, outDataM, "Success");
            }
            Marshal.FreeHGlobal(inOutDataPtr);
        }

        /// <summary>
        /// Reads a feature report. The typed bytes, usually starting with the report ID, are
        /// zero-padded or cut to the feature report length. The library fills the same buffer,
        /// which is read back for size bytes and logged on success; on failure the request bytes
        /// are logged.
        /// </summary>
        private void getFeatureButton_Click(object sender, EventArgs e)
        {
            if (!CheckStartListen())
            {
                return;
            }

            byte[] dataBlock = this.RetrieveDataBlock();

            if (dataBlock == null || dataBlock.Length == 0)
            {
                ShowErrorMessageBox();
                return;
            }

            ushort size = m_hidDeviceInfos[indexComboBox.SelectedIndex].FeatureReportByteLength;
            ushort inSize = m_hidDeviceInfos[indexComboBox.SelectedIndex].InputReportByteLength;

            byte[] dataM = new byte[size];
            Array.Clear(dataM, 0, size);
            Array.Copy(dataBlock, dataM, Math.Min(dataBlock.Length, size));

            IntPtr dataPtr = TypeConvertUtil.BytesToIntPtr(dataM);
            int ret = ImportLib.RTKHIDTalkGetFeature(dataPtr, size, inSize);
            byte[] payload = TypeConvertUtil.IntPtrToBytes(dataPtr, size);

            if (ret != 0)
            {
                this.AddLogToTextBox(OperationType.GetFeature, dataBlock, "Fail");
            }
            else
            {
                this.AddLogToTextBox(OperationType.GetFeature, payload, "Success");
            }
            Marshal.FreeHGlobal(dataPtr);
        }

        /// <summary>
        /// Writes a feature report built the same way as GetFeature: typed bytes, zero-padded or
        /// cut to the feature report length. On success the padded buffer is logged, on failure the
        /// typed bytes.
        /// </summary>
        private void setFeatureButton_Click(object sender, EventArgs e)
        {
            if (!CheckStartListen())
            {
                return;
            }

            byte[] dataBlock = this.RetrieveDataBlock();

            if (dataBlock == null || dataBlock.Length == 0)
            {
                ShowErrorMessageBox();
                return;
            }

            ushort size = m_hidDeviceInfos[indexComboBox.SelectedIndex].FeatureReportByteLength;
            ushort inSize = m_hidDeviceInfos[indexComboBox.SelectedIndex].InputReportByteLength;

            byte[] dataM = new byte[size];
            Array.Clear(dataM, 0, size);
            Array.Copy(dataBlock, dataM, Math.Min(dataBlock.Length, size));

            IntPtr dataPtr = TypeConvertUtil.BytesToIntPtr(dataM);
            if (ImportLib.RTKHIDTalkSetFeature(dataPtr, size, inSize) != 0)
            {
                this.AddLogToTextBox(OperationType.SetFeature, dataBlock, "Fail");
            }
            else
            {
                this.AddLogToTextBox(OperationType.SetFeature, dataM, "Success");
            }
            Marshal.FreeHGlobal(dataPtr);
        }

        /// <summary>
        /// Parses the send box as hex bytes separated by single spaces. Example: "01 A0 ff" gives
        /// {0x01,0xA0,0xFF}. A token longer than two characters, an empty token from a double
        /// space, or a token that is not hex such as "4,", makes the whole result null, which the
        /// callers report as bad data.
        /// </summary>
        private byte[] RetrieveDataBlock()
        {
            if (sendDataTextBox.Text.Length == 0)
            {
                return null;
            }

            string[] dataArray = sendDataTextBox.Text.Trim().Split(' ');
            List<byte> valList = new List<byte>();
            for (int i = 0; i < dataArray.Length; ++i)
            {
                byte val;
                if (dataArray[i].Length > 2 || dataArray[i].Length == 0 ||
                    !byte.TryParse(dataArray[i], System.Globalization.NumberStyles.HexNumber, null, out val))
                {
                    return null;
                }

                valList.Add(val);
            }

            if (valList.Count == 0)
            {
                return null;
            }

            return valList.ToArray();
        }

        /// <summary>
        /// Report commands need an open device, so each one checks this first and shows a prompt
        /// instead of sending.
        /// </summary>
        private bool CheckStartListen()
        {
            if (!m_isStarted)
            {
                MessageBox.Show("Please click \"Start\" beforehand.");
                return false;
            }
            return true;
        }

        private void ShowErrorMessageBox()
        {
            MessageBox.Show("Please enter the correct data block");
        }

        /// <summary>
        /// Filters typing into the hex boxes. Backspace, comma, space, control keys and hex digits
        /// in either case pass; any other character is swallowed by setting Handled.
        /// </summary>
        private void SendDataTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (e.KeyChar != 8 && e.KeyChar != ',')
            {
                int index = "0123456789ABCDEF".IndexOf(Char.ToUpper(e.KeyChar));
                if ((!char.IsControl(e.KeyChar)) && index < 0 && e.KeyChar != ' ')
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Writes one log entry: timestamp line, device index, operation name, the first byte shown
        /// as the report ID, the status, then the hex dump. The array must hold at least one byte.
        /// The device index is the combo box's current selection, even for incoming reports.
        /// </summary>
        private void AddLogToTextBox(OperationType opType, byte[] array, string status)
        {
            string timestamp = string.Format("@ {0:yyyy/MM/dd HH:mm:ss.fff} \r\n", DateTime.Now);
            string devIndex = string.Format("Device[{0:D}]: ", indexComboBox.SelectedIndex);

            string optype = string.Empty;
            if (opType == OperationType.GetFeature)
            {
                optype = "GetFeature() ";
            }
            else if (opType == OperationType.SetFeature)
            {
                optype = "SetFeature() ";
            }
            else if (opType == OperationType.OutReport)
            {
                optype = "OutReport() ";
            }
            else if (opType == OperationType.InReport)
            {
                optype = "InputHidD ";
            }

            string reportID = string.Format("ID# 0x{0:X2}  ", array[0]);
            string valueStr = ConvertDataToString(array);
            logTextBox.AppendText(string.Format("{0}{1}{2}{3}{4}{5}", timestamp, devIndex, optype,
                reportID, status, valueStr));
        }

        /// <summary>
        /// Splits the data into 16-byte lines and prints each as hex padded to full line width
        /// followed by the character view. Example: 20 bytes give one line of 16 and one of 4. The
        /// last partial line is flushed when the final index is reached.
        /// </summary>
        private string ConvertDataToString(byte[] array)
        {
            List<byte[]> lineData = new List<byte[]>();
            List<byte> tmpData = new List<byte>();

            for (int i = 0; i < array.Length; ++i)
            {
                if (i % LINE_DATA_NUM < LINE_DATA_NUM)
                {
                    tmpData.Add(array[i]);
                }
                // A full line is emitted after every sixteenth byte; if the data ends exactly on a
                // line boundary, the else branch does not run, so no empty line is added.
                if ((i % LINE_DATA_NUM == LINE_DATA_NUM - 1))
                {
                    lineData.Add(tmpData.ToArray());
                    tmpData.Clear();
                }
                else if (i == (array.Length - 1))
                {
                    lineData.Add(tmpData.ToArray());
                }
            }

            StringBuilder strB = new StringBuilder();

            for (int i = 0; i < lineData.Count; ++i)
            {
                strB.AppendLine();
                strB.Append(TypeConvertUtil.ToHexStrFromByteEx(lineData[i], MAX_BLOCK_NUM_IN_LINE * 8));
                strB.Append("          ");
                strB.Append(TypeConvertUtil.ToCharFromByte(lineData[i]));
            }
            strB.AppendLine();
            strB.AppendLine();

            return strB.ToString();
        }

        /// <summary>
        /// Clicking a row selects that device in the combo box, but only while not listening, so
        /// the device in use cannot change underneath an open session.
        /// </summary>
        private void DeviceListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (deviceListView.SelectedIndices.Count > 0 && !m_isStarted)
            {
                indexComboBox.SelectedIndex = deviceListView.SelectedIndices[0];
            }
        }

        private void saveReportButton_Click(object sender, EventArgs e)
        {
        }

        private void loadReportButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Adds a command button from the definition dialog, saves the whole list to JSON, and then
        /// appends the strip button, keeping list and strip positions aligned.
        /// </summary>
        private void CreateButtonTSMenuItem_Clicked(object sender, EventArgs e)
        {
            ButtonDefineForm buttonDefForm = new ButtonDefineForm();
            if (buttonDefForm.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            m_udButtonList.Add(buttonDefForm.UserDefinedButton);
            JsonUtil.GenerateJson(m_jsonPath, m_udButtonList.ToArray());
            this.CreateToolStripButton(buttonDefForm.UserDefinedButton.buttonLabel);
        }

        private void CreateToolStripButton(string buttonLabel)
        {
            ToolStripButton tsButton = new ToolStripButton(buttonLabel);
            tsButton.MouseDown += new MouseEventHandler(TsItem_MouseDown);
            buttonToolStrip.Items.Add(tsButton);
        }

        /// <summary>
        /// Removes the right-clicked button from both the list and the strip, using its strip
        /// position as the list index, and rewrites the JSON. The selection is always cleared
        /// afterwards.
        /// </summary>
        private void deleteButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_curUdButton != null)
            {
                int deleteIndex = buttonToolStrip.Items.IndexOf(m_curUdButton);
                m_udButtonList.RemoveAt(deleteIndex);
                JsonUtil.GenerateJson(m_jsonPath, m_udButtonList.ToArray());
                buttonToolStrip.Items.Remove(m_curUdButton);
            }
            m_curUdButton = null;
        }

        /// <summary>
        /// Replaces the stored definition at the right-clicked button's position and saves it; the
        /// strip button's label is left unchanged.
        /// </summary>
        private void editStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_curUdButton != null)
            {
                int editIndex = buttonToolStrip.Items.IndexOf(m_curUdButton);
                ButtonDefineForm buttonDefForm = new ButtonDefineForm(m_udButtonList[editIndex]);
                if (buttonDefForm.ShowDialog() == DialogResult.OK)
                {
                    m_udButtonList[editIndex] = buttonDefForm.UserDefinedButton;
                    JsonUtil.GenerateJson(m_jsonPath, m_udButtonList.ToArray());
                }
            }
        }

        /// <summary>
        /// Strip item under the last right-click; the edit and delete menu items act on it.
        /// </summary>
        private ToolStripItem m_curUdButton = null;
        /// <summary>
        /// Right-click records the item and switches the context menu to edit and delete.
        /// Left-click copies that button's stored bytes into the send box as hex. Example:
        /// {0x01,0x0A} becomes "01 0A", ready for one of the report buttons.
        /// </summary>
        private void TsItem_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.Clicks == 1)
            {
                createButtonToolStripMenuItem.Enabled = false;
                editButtonToolStripMenuItem.Enabled = true;
                deleteButtonToolStripMenuItem.Enabled = true;
                m_curUdButton = (ToolStripItem)sender;
                return;
            }

            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                int index = buttonToolStrip.Items.IndexOf((ToolStripItem)sender);
                byte[] buffer = m_udButtonList[index].reportData;
                this.sendDataTextBox.Text = BitConverter.ToString(buffer, 0).Replace("-", " ");
            }
        }

        /// <summary>
        /// A right-click on the strip background offers only Create, since no item is targeted.
        /// </summary>
        private void ButtonToolStrip_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.Clicks == 1 && buttonToolStrip.GetItemAt(e.Location) == null)
            {
                createButtonToolStripMenuItem.Enabled = true;
                deleteButtonToolStripMenuItem.Enabled = false;
                editButtonToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Widens the device path column when maximised and restores it otherwise. The column-count
        /// check skips this in lock mode, where the columns are never added.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                if (deviceListView.Columns.Count >= 4)
                {
                    deviceListView.Columns[3].Width = 800;
                }
            }
            else
            {
                if (deviceListView.Columns.Count >= 4)
                {
                    deviceListView.Columns[3].Width = 500;
                }
            }
        }

        private void LogListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
        }

        /// <summary>
        /// Closing is refused while m_isRunning is set; otherwise a running HID listener is stopped
        /// and lock-mode cleanup runs before the form goes away.
        /// </summary>
        private void Main_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (m_isRunning)
            {
                e.Cancel = true;
                MessageBox.Show("Please wait until all the operations end.");
                return;
            }
            if (m_isStarted)
            {
                StopListen();
                m_isStarted = false;
            }
            USBLockResetDongle();
        }
        #endregion

        /// <summary>
        /// Chooses the operation label that AddLogToTextBox writes before each entry.
        /// </summary>
        enum OperationType
        {
            InReport = 0,
            OutReport = 1,
            GetFeature = 2,
            SetFeature = 3
        }

        #region struct and enum
        /// <summary>
        /// Managed layout of the Win32 device-broadcast header (size, device type, reserved), read
        /// from the lParam of WM_DEVICECHANGE; only the device type is used.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DEV_BROADCAST_HDR
        {
            public uint dbchSize;
            public uint dbchDeviceType;
            public uint dbchReserved;
        }
        #endregion

        /// <summary>
        /// Cancels every Selecting event, so the user cannot switch tabs; each mode stays on the
        /// tab its constructor set up.
        /// </summary>
        private void MainTabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Entering the HID tab runs the full HID set-up again: device refresh, list columns, saved
        /// buttons and the callback.
        /// </summary>
        private void MainTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mainTabControl.SelectedIndex == (int)Scenario.HID_TALK)
            {
                HIDTalkInit();
            }
        }

        private void aboutUSBDongleToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutForm aboutForm = new AboutForm();
            aboutForm.ShowDialog();
        }

        /// <summary>
        /// The factory reset button starts hidden in the designer and is shown only after the
        /// password dialog, checked against m_pwIniFile, returns OK.
        /// </summary>
        private void openFactoryResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PasswordForm pwForm = new PasswordForm();
            pwForm.AttachIniFilePath(m_pwIniFile);
            if (pwForm.ShowDialog() == DialogResult.OK)
            {
                factoryResetButton.Visible = true;
            }
        }

        /// <summary>
        /// Lets the user change the password stored in the same ini file that the unlock dialog
        /// checks.
        /// </summary>
        private void modifyPasswordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PasswordModifyForm pwModForm = new PasswordModifyForm();
            pwModForm.AttachIniFilePath(m_pwIniFile);
            pwModForm.ShowDialog();
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button startStopButton;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.TextBox logTextBox;
        private System.Windows.Forms.TextBox sendDataTextBox;
        private System.Windows.Forms.ComboBox indexComboBox;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.ListView deviceListView;
        private System.Windows.Forms.Button setFeatureButton;
        private System.Windows.Forms.Button getFeatureButton;
        private System.Windows.Forms.Button outReportButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button saveReportButton;
        private System.Windows.Forms.Button loadReportButton;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ToolStrip buttonToolStrip;
        private System.Windows.Forms.ContextMenuStrip buttonContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem createButtonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteButtonToolStripMenuItem;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolStripMenuItem editButtonToolStripMenuItem;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cFUDownloadToolStripMenuItem;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage hidTalkTabPage;
        private System.Windows.Forms.TabPage usbLockTabPage;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox headsetTextBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox dongleMacTextBox;
        private System.Windows.Forms.Button detectButton;
        private System.Windows.Forms.Button lockButton;
        private System.Windows.Forms.Button unlockButton;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TextBox logFolderTextBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button clearLogButton;
        private System.Windows.Forms.RichTextBox logRichTextBox;
        private System.Windows.Forms.Label resultLabel;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutUSBDongleToolToolStripMenuItem;
        private System.Windows.Forms.Button factoryResetButton;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem openFactoryResetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modifyPasswordToolStripMenuItem;

        /// <summary>
        /// Standard form disposal: container components are disposed when called from Dispose()
        /// rather than from a finaliser.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds both tab pages, the menus and the context menu, and wires every event handler
        /// used above. Factory reset starts hidden, the save and load report buttons are hidden,
        /// and both address boxes are read-only.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.startStopButton = new System.Windows.Forms.Button();
            this.refreshButton = new System.Windows.Forms.Button();
            this.logTextBox = new System.Windows.Forms.TextBox();
            this.sendDataTextBox = new System.Windows.Forms.TextBox();
            this.indexComboBox = new System.Windows.Forms.ComboBox();
            this.clearButton = new System.Windows.Forms.Button();
            this.deviceListView = new System.Windows.Forms.ListView();
            this.setFeatureButton = new System.Windows.Forms.Button();
            this.getFeatureButton = new System.Windows.Forms.Button();
            this.outReportButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.loadReportButton = new System.Windows.Forms.Button();
            this.saveReportButton = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonToolStrip = new System.Windows.Forms.ToolStrip();
            this.buttonContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.toolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cFUDownloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.openFactoryResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyPasswordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutUSBDongleToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.hidTalkTabPage = new System.Windows.Forms.TabPage();
            this.usbLockTabPage = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.factoryResetButton = new System.Windows.Forms.Button();
            this.resultLabel = new System.Windows.Forms.Label();
            this.detectButton = new System.Windows.Forms.Button();
            this.unlockButton = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.lockButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.dongleMacTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.headsetTextBox = new System.Windows.Forms.TextBox();
            this.logRichTextBox = new System.Windows.Forms.RichTextBox();
            this.clearLogButton = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.logFolderTextBox = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.buttonContextMenuStrip.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.hidTalkTabPage.SuspendLayout();
            this.usbLockTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // startStopButton
            // 
            this.startStopButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.startStopButton.Location = new System.Drawing.Point(741, 87);
            this.startStopButton.Name = "startStopButton";
            this.startStopButton.Size = new System.Drawing.Size(85, 23);
            this.startStopButton.TabIndex = 0;
            this.startStopButton.Text = "Start";
            this.startStopButton.UseVisualStyleBackColor = true;
            this.startStopButton.Click += new System.EventHandler(this.startStopButton_Click);
            // 
            // refreshButton
            // 
            this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.refreshButton.Location = new System.Drawing.Point(837, 87);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(85, 23);
            this.refreshButton.TabIndex = 1;
            this.refreshButton.Text = "Refresh";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // logTextBox
            // 
            this.logTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logTextBox.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.logTextBox.Location = new System.Drawing.Point(4, 7);
            this.logTextBox.Multiline = true;
            this.logTextBox.Name = "logTextBox";
            this.logTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.logTextBox.Size = new System.Drawing.Size(709, 358);
            this.logTextBox.TabIndex = 2;
            // 
            // sendDataTextBox
            // 
            this.sendDataTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sendDataTextBox.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.sendDataTextBox.Location = new System.Drawing.Point(108, 582);
            this.sendDataTextBox.Name = "sendDataTextBox";
            this.sendDataTextBox.Size = new System.Drawing.Size(659, 23);
            this.sendDataTextBox.TabIndex = 3;
            this.sendDataTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SendDataTextBox_KeyPress);
            // 
            // indexComboBox
            // 
            this.indexComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.indexComboBox.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.indexComboBox.FormattingEnabled = true;
            this.indexComboBox.Location = new System.Drawing.Point(742, 41);
            this.indexComboBox.Name = "indexComboBox";
            this.indexComboBox.Size = new System.Drawing.Size(179, 25);
            this.indexComboBox.TabIndex = 4;
            // 
            // clearButton
            // 
            this.clearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.clearButton.Location = new System.Drawing.Point(13, 545);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(80, 24);
            this.clearButton.TabIndex = 5;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // deviceListView
            // 
            this.deviceListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.deviceListView.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.deviceListView.Location = new System.Drawing.Point(4, 6);
            this.deviceListView.Name = "deviceListView";
            this.deviceListView.Size = new System.Drawing.Size(709, 132);
            this.deviceListView.TabIndex = 6;
            this.deviceListView.UseCompatibleStateImageBehavior = false;
            this.deviceListView.SelectedIndexChanged += new System.EventHandler(this.DeviceListView_SelectedIndexChanged);
            // 
            // setFeatureButton
            // 
            this.setFeatureButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.setFeatureButton.Location = new System.Drawing.Point(566, 15);
            this.setFeatureButton.Name = "setFeatureButton";
            this.setFeatureButton.Size = new System.Drawing.Size(85, 23);
            this.setFeatureButton.TabIndex = 7;
            this.setFeatureButton.Text = "SetFeature";
            this.setFeatureButton.UseVisualStyleBackColor = true;
            this.setFeatureButton.Click += new System.EventHandler(this.setFeatureButton_Click);
            // 
            // getFeatureButton
            // 
            this.getFeatureButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.getFeatureButton.Location = new System.Drawing.Point(475, 15);
            this.getFeatureButton.Name = "getFeatureButton";
            this.getFeatureButton.Size = new System.Drawing.Size(85, 23);
            this.getFeatureButton.TabIndex = 8;
            this.getFeatureButton.Text = "GetFeature";
            this.getFeatureButton.UseVisualStyleBackColor = true;
            this.getFeatureButton.Click += new System.EventHandler(this.getFeatureButton_Click);
            // 
            // outReportButton
            // 
            this.outReportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.outReportButton.Location = new System.Drawing.Point(384, 15);
            this.outReportButton.Name = "outReportButton";
            this.outReportButton.Size = new System.Drawing.Size(85, 23);
            this.outReportButton.TabIndex = 9;
            this.outReportButton.Text = "OutReport";
            this.outReportButton.UseVisualStyleBackColor = true;
            this.outReportButton.Click += new System.EventHandler(this.outReportButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.loadReportButton);
            this.groupBox1.Controls.Add(this.saveReportButton);
            this.groupBox1.Controls.Add(this.outReportButton);
            this.groupBox1.Controls.Add(this.setFeatureButton);
            this.groupBox1.Controls.Add(this.getFeatureButton);
            this.groupBox1.Location = new System.Drawing.Point(108, 530);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(662, 45);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Report Ctrl";
            // 
            // loadReportButton
            // 
            this.loadReportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.loadReportButton.Location = new System.Drawing.Point(107, 15);
            this.loadReportButton.Name = "loadReportButton";
            this.loadReportButton.Size = new System.Drawing.Size(85, 23);
            this.loadReportButton.TabIndex = 11;
            this.loadReportButton.Text = "LoadReport";
            this.loadReportButton.UseVisualStyleBackColor = true;
            this.loadReportButton.Visible = false;
            this.loadReportButton.Click += new System.EventHandler(this.loadReportButton_Click);
            // 
            // saveReportButton
            // 
            this.saveReportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveReportButton.Location = new System.Drawing.Point(16, 15);
            this.saveReportButton.Name = "saveReportButton";
            this.saveReportButton.Size = new System.Drawing.Size(85, 23);
            this.saveReportButton.TabIndex = 10;
            this.saveReportButton.Text = "SaveReport";
            this.saveReportButton.UseVisualStyleBackColor = true;
            this.saveReportButton.Visible = false;
            this.saveReportButton.Click += new System.EventHandler(this.saveReportButton_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(6, 11);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.deviceListView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.logTextBox);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.textBox1);
            this.splitContainer1.Panel2.Controls.Add(this.comboBox1);
            this.splitContainer1.Size = new System.Drawing.Size(716, 513);
            this.splitContainer1.SplitterDistance = 141;
            this.splitContainer1.TabIndex = 11;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 380);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 12);
            this.label2.TabIndex = 12;
            this.label2.Text = "Device:";
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.textBox1.Location = new System.Drawing.Point(-1, 405);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(680, 23);
            this.textBox1.TabIndex = 3;
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SendDataTextBox_KeyPress);
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBox1.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(56, 374);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(70, 25);
            this.comboBox1.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(740, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 12);
            this.label1.TabIndex = 12;
            this.label1.Text = "Current Device Index:";
            // 
            // buttonToolStrip
            // 
            this.buttonToolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonToolStrip.AutoSize = false;
            this.buttonToolStrip.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.buttonToolStrip.ContextMenuStrip = this.buttonContextMenuStrip;
            this.buttonToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.buttonToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.buttonToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.buttonToolStrip.Location = new System.Drawing.Point(735, 178);
            this.buttonToolStrip.Name = "buttonToolStrip";
            this.buttonToolStrip.Size = new System.Drawing.Size(209, 344);
            this.buttonToolStrip.TabIndex = 13;
            this.buttonToolStrip.Text = "toolStrip1";
            this.buttonToolStrip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButtonToolStrip_MouseDown);
            // 
            // buttonContextMenuStrip
            // 
            this.buttonContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createButtonToolStripMenuItem,
            this.editButtonToolStripMenuItem,
            this.deleteButtonToolStripMenuItem});
            this.buttonContextMenuStrip.Name = "buttonContextMenuStrip";
            this.buttonContextMenuStrip.Size = new System.Drawing.Size(157, 70);
            // 
            // createButtonToolStripMenuItem
            // 
            this.createButtonToolStripMenuItem.Name = "createButtonToolStripMenuItem";
            this.createButtonToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.createButtonToolStripMenuItem.Text = "Create Button";
            this.createButtonToolStripMenuItem.Click += new System.EventHandler(this.CreateButtonTSMenuItem_Clicked);
            // 
            // editButtonToolStripMenuItem
            // 
            this.editButtonToolStripMenuItem.Name = "editButtonToolStripMenuItem";
            this.editButtonToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.editButtonToolStripMenuItem.Text = "Edit Button";
            this.editButtonToolStripMenuItem.Click += new System.EventHandler(this.editStripMenuItem_Click);
            // 
            // deleteButtonToolStripMenuItem
            // 
            this.deleteButtonToolStripMenuItem.Name = "deleteButtonToolStripMenuItem";
            this.deleteButtonToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.deleteButtonToolStripMenuItem.Text = "Delete Button";
            this.deleteButtonToolStripMenuItem.Click += new System.EventHandler(this.deleteButtonToolStripMenuItem_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(773, 588);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 14;
            this.label3.Text = "(Hex)";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 588);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 15;
            this.label4.Text = "Report Data:";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(737, 157);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 12);
            this.label5.TabIndex = 16;
            this.label5.Text = "Commands:";
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolToolStripMenuItem,
            this.toolStripMenuItem1,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(984, 25);
            this.menuStrip.TabIndex = 17;
            this.menuStrip.Text = "menuStrip";
            // 
            // toolToolStripMenuItem
            // 
            this.toolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cFUDownloadToolStripMenuItem});
            this.toolToolStripMenuItem.Name = "toolToolStripMenuItem";
            this.toolToolStripMenuItem.Size = new System.Drawing.Size(46, 21);
            this.toolToolStripMenuItem.Text = "Tool";
            // 
            // cFUDownloadToolStripMenuItem
            // 
            this.cFUDownloadToolStripMenuItem.Name = "cFUDownloadToolStripMenuItem";
            this.cFUDownloadToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.cFUDownloadToolStripMenuItem.Text = "CFU Download";
            this.cFUDownloadToolStripMenuItem.Click += new System.EventHandler(this.cFUDownloadToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFactoryResetToolStripMenuItem,
            this.modifyPasswordToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(66, 21);
            this.toolStripMenuItem1.Text = "Settings";
            // 
            // openFactoryResetToolStripMenuItem
            // 
            this.openFactoryResetToolStripMenuItem.Name = "openFactoryResetToolStripMenuItem";
            this.openFactoryResetToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.openFactoryResetToolStripMenuItem.Text = "Open Factory Reset";
            this.openFactoryResetToolStripMenuItem.Click += new System.EventHandler(this.openFactoryResetToolStripMenuItem_Click);
            // 
            // modifyPasswordToolStripMenuItem
            // 
            this.modifyPasswordToolStripMenuItem.Name = "modifyPasswordToolStripMenuItem";
            this.modifyPasswordToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.modifyPasswordToolStripMenuItem.Text = "Modify Password";
            this.modifyPasswordToolStripMenuItem.Click += new System.EventHandler(this.modifyPasswordToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutUSBDongleToolToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(47, 21);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutUSBDongleToolToolStripMenuItem
            // 
            this.aboutUSBDongleToolToolStripMenuItem.Name = "aboutUSBDongleToolToolStripMenuItem";
            this.aboutUSBDongleToolToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.aboutUSBDongleToolToolStripMenuItem.Text = "About USBDongleTool";
            this.aboutUSBDongleToolToolStripMenuItem.Click += new System.EventHandler(this.aboutUSBDongleToolToolStripMenuItem_Click);
            // 
            // mainTabControl
            // 
            this.mainTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTabControl.Controls.Add(this.hidTalkTabPage);
            this.mainTabControl.Controls.Add(this.usbLockTabPage);
            this.mainTabControl.Location = new System.Drawing.Point(10, 27);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new System.Drawing.Size(963, 646);
            this.mainTabControl.TabIndex = 18;
            this.mainTabControl.SelectedIndexChanged += new System.EventHandler(this.MainTabControl_SelectedIndexChanged);
            this.mainTabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.MainTabControl_Selecting);
            // 
            // hidTalkTabPage
            // 
            this.hidTalkTabPage.Controls.Add(this.splitContainer1);
            this.hidTalkTabPage.Controls.Add(this.label1);
            this.hidTalkTabPage.Controls.Add(this.label4);
            this.hidTalkTabPage.Controls.Add(this.label5);
            this.hidTalkTabPage.Controls.Add(this.label3);
            this.hidTalkTabPage.Controls.Add(this.startStopButton);
            this.hidTalkTabPage.Controls.Add(this.refreshButton);
            this.hidTalkTabPage.Controls.Add(this.sendDataTextBox);
            this.hidTalkTabPage.Controls.Add(this.groupBox1);
            this.hidTalkTabPage.Controls.Add(this.clearButton);
            this.hidTalkTabPage.Controls.Add(this.indexComboBox);
            this.hidTalkTabPage.Controls.Add(this.buttonToolStrip);
            this.hidTalkTabPage.Location = new System.Drawing.Point(4, 22);
            this.hidTalkTabPage.Name = "hidTalkTabPage";
            this.hidTalkTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.hidTalkTabPage.Size = new System.Drawing.Size(955, 620);
            this.hidTalkTabPage.TabIndex = 0;
            this.hidTalkTabPage.Text = "HID Talk";
            this.hidTalkTabPage.UseVisualStyleBackColor = true;
            // 
            // usbLockTabPage
            // 
            this.usbLockTabPage.Controls.Add(this.splitContainer2);
            this.usbLockTabPage.Font = new System.Drawing.Font("宋体", 11F);
            this.usbLockTabPage.Location = new System.Drawing.Point(4, 22);
            this.usbLockTabPage.Name = "usbLockTabPage";
            this.usbLockTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.usbLockTabPage.Size = new System.Drawing.Size(955, 620);
            this.usbLockTabPage.TabIndex = 1;
            this.usbLockTabPage.Text = "Dongle-Headset Lock";
            this.usbLockTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.Location = new System.Drawing.Point(6, 6);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.factoryResetButton);
            this.splitContainer2.Panel1.Controls.Add(this.resultLabel);
            this.splitContainer2.Panel1.Controls.Add(this.detectButton);
            this.splitContainer2.Panel1.Controls.Add(this.unlockButton);
            this.splitContainer2.Panel1.Controls.Add(this.label9);
            this.splitContainer2.Panel1.Controls.Add(this.lockButton);
            this.splitContainer2.Panel1.Controls.Add(this.label6);
            this.splitContainer2.Panel1.Controls.Add(this.label8);
            this.splitContainer2.Panel1.Controls.Add(this.dongleMacTextBox);
            this.splitContainer2.Panel1.Controls.Add(this.label7);
            this.splitContainer2.Panel1.Controls.Add(this.headsetTextBox);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.logRichTextBox);
            this.splitContainer2.Panel2.Controls.Add(this.clearLogButton);
            this.splitContainer2.Panel2.Controls.Add(this.label11);
            this.splitContainer2.Panel2.Controls.Add(this.label10);
            this.splitContainer2.Panel2.Controls.Add(this.logFolderTextBox);
            this.splitContainer2.Size = new System.Drawing.Size(943, 608);
            this.splitContainer2.SplitterDistance = 504;
            this.splitContainer2.TabIndex = 9;
            // 
            // factoryResetButton
            // 
            this.factoryResetButton.BackColor = System.Drawing.Color.LightSeaGreen;
            this.factoryResetButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.factoryResetButton.FlatAppearance.BorderSize = 0;
            this.factoryResetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.factoryResetButton.Font = new System.Drawing.Font("宋体", 14F);
            this.factoryResetButton.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.factoryResetButton.Location = new System.Drawing.Point(34, 273);
            this.factoryResetButton.Name = "factoryResetButton";
            this.factoryResetButton.Size = new System.Drawing.Size(162, 40);
            this.factoryResetButton.TabIndex = 12;
            this.factoryResetButton.Text = "Factory Reset";
            this.factoryResetButton.UseVisualStyleBackColor = false;
            this.factoryResetButton.Visible = false;
            this.factoryResetButton.Click += new System.EventHandler(this.factoryResetButton_Click);
            // 
            // resultLabel
            // 
            this.resultLabel.AutoSize = true;
            this.resultLabel.Font = new System.Drawing.Font("宋体", 16F);
            this.resultLabel.Location = new System.Drawing.Point(126, 352);
            this.resultLabel.MaximumSize = new System.Drawing.Size(400, 100);
            this.resultLabel.Name = "resultLabel";
            this.resultLabel.Size = new System.Drawing.Size(0, 22);
            this.resultLabel.TabIndex = 10;
            // 
            // detectButton
            // 
            this.detectButton.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.detectButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.detectButton.FlatAppearance.BorderSize = 0;
            this.detectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.detectButton.Font = new System.Drawing.Font("宋体", 14F);
            this.detectButton.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.detectButton.Location = new System.Drawing.Point(34, 23);
            this.detectButton.Name = "detectButton";
            this.detectButton.Size = new System.Drawing.Size(100, 40);
            this.detectButton.TabIndex = 4;
            this.detectButton.Text = "Detect";
            this.detectButton.UseVisualStyleBackColor = false;
            this.detectButton.Click += new System.EventHandler(this.detectButton_Click);
            // 
            // unlockButton
            // 
            this.unlockButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.unlockButton.BackColor = System.Drawing.SystemColors.Info;
            this.unlockButton.FlatAppearance.BorderSize = 0;
            this.unlockButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.unlockButton.Font = new System.Drawing.Font("宋体", 14F);
            this.unlockButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.unlockButton.Location = new System.Drawing.Point(377, 197);
            this.unlockButton.Name = "unlockButton";
            this.unlockButton.Size = new System.Drawing.Size(100, 40);
            this.unlockButton.TabIndex = 6;
            this.unlockButton.Text = "Unlock";
            this.unlockButton.UseVisualStyleBackColor = false;
            this.unlockButton.Click += new System.EventHandler(this.unlockButton_Click);
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("宋体", 12F);
            this.label9.Location = new System.Drawing.Point(142, 137);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(24, 16);
            this.label9.TabIndex = 8;
            this.label9.Text = "0x";
            // 
            // lockButton
            // 
            this.lockButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lockButton.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.lockButton.FlatAppearance.BorderSize = 0;
            this.lockButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lockButton.Font = new System.Drawing.Font("宋体", 14F);
            this.lockButton.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lockButton.Location = new System.Drawing.Point(250, 197);
            this.lockButton.Name = "lockButton";
            this.lockButton.Size = new System.Drawing.Size(100, 40);
            this.lockButton.TabIndex = 5;
            this.lockButton.Text = "Lock";
            this.lockButton.UseVisualStyleBackColor = false;
            this.lockButton.Click += new System.EventHandler(this.lockButton_Click);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 12F);
            this.label6.Location = new System.Drawing.Point(31, 87);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(96, 16);
            this.label6.TabIndex = 0;
            this.label6.Text = "Dongle MAC:";
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("宋体", 12F);
            this.label8.Location = new System.Drawing.Point(144, 87);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(24, 16);
            this.label8.TabIndex = 7;
            this.label8.Text = "0x";
            // 
            // dongleMacTextBox
            // 
            this.dongleMacTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dongleMacTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.dongleMacTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dongleMacTextBox.Font = new System.Drawing.Font("宋体", 12F);
            this.dongleMacTextBox.Location = new System.Drawing.Point(174, 83);
            this.dongleMacTextBox.Name = "dongleMacTextBox";
            this.dongleMacTextBox.ReadOnly = true;
            this.dongleMacTextBox.Size = new System.Drawing.Size(303, 26);
            this.dongleMacTextBox.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("宋体", 12F);
            this.label7.Location = new System.Drawing.Point(31, 136);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(104, 16);
            this.label7.TabIndex = 2;
            this.label7.Text = "Headset MAC:";
            // 
            // headsetTextBox
            // 
            this.headsetTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.headsetTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.headsetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.headsetTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.headsetTextBox.Font = new System.Drawing.Font("宋体", 12F);
            this.headsetTextBox.Location = new System.Drawing.Point(174, 132);
            this.headsetTextBox.Name = "headsetTextBox";
            this.headsetTextBox.ReadOnly = true;
            this.headsetTextBox.Size = new System.Drawing.Size(303, 26);
            this.headsetTextBox.TabIndex = 3;
            // 
            // logRichTextBox
            // 
            this.logRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logRichTextBox.Location = new System.Drawing.Point(14, 137);
            this.logRichTextBox.Name = "logRichTextBox";
            this.logRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.logRichTextBox.Size = new System.Drawing.Size(405, 465);
            this.logRichTextBox.TabIndex = 13;
            this.logRichTextBox.Text = "";
            // 
            // clearLogButton
            // 
            this.clearLogButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.clearLogButton.BackColor = System.Drawing.SystemColors.Info;
            this.clearLogButton.FlatAppearance.BorderSize = 0;
            this.clearLogButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.clearLogButton.Font = new System.Drawing.Font("宋体", 13F);
            this.clearLogButton.Location = new System.Drawing.Point(336, 96);
            this.clearLogButton.Name = "clearLogButton";
            this.clearLogButton.Size = new System.Drawing.Size(83, 30);
            this.clearLogButton.TabIndex = 10;
            this.clearLogButton.Text = "Clear";
            this.clearLogButton.UseVisualStyleBackColor = false;
            this.clearLogButton.Click += new System.EventHandler(this.clearLogButton_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("宋体", 12F);
            this.label11.Location = new System.Drawing.Point(14, 101);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(40, 16);
            this.label11.TabIndex = 12;
            this.label11.Text = "Log:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("宋体", 12F);
            this.label10.Location = new System.Drawing.Point(15, 23);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 16);
            this.label10.TabIndex = 10;
            this.label10.Text = "Log Path:";
            // 
            // logFolderTextBox
            // 
            this.logFolderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logFolderTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.logFolderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.logFolderTextBox.Font = new System.Drawing.Font("宋体", 12F);
            this.logFolderTextBox.Location = new System.Drawing.Point(101, 19);
            this.logFolderTextBox.Multiline = true;
            this.logFolderTextBox.Name = "logFolderTextBox";
            this.logFolderTextBox.ReadOnly = true;
            this.logFolderTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.logFolderTextBox.Size = new System.Drawing.Size(318, 66);
            this.logFolderTextBox.TabIndex = 10;
            // 
            // HIDToolMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 681);
            this.Controls.Add(this.mainTabControl);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "HIDToolMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "USBDongleTool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.groupBox1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.buttonContextMenuStrip.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.mainTabControl.ResumeLayout(false);
            this.hidTalkTabPage.ResumeLayout(false);
            this.hidTalkTabPage.PerformLayout();
            this.usbLockTabPage.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
