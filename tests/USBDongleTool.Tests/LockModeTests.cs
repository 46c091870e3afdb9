/*
 * The dongle-headset lock workflow, run through the lock-mode form the way Program starts it, with
 * the stand-in dongle behind it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using USBDongleTool.DeviceControl;
using Utils.Logger;
using Xunit;

namespace USBDongleTool.Tests
{
    /// <summary>
    /// Tests in the "forms" collection run one after another. These tests need that because they
    /// share the process-wide RTKHID_STUB_NO_HEADSET variable, the password file, the CSV log and
    /// config.ini.
    /// </summary>
    [Collection("forms")]
    public class LockModeTests : IDisposable
    {
        /// <summary>
        /// The form writes its password here. Several tests read the file to see which password is
        /// stored, and the password test deletes it afterwards so the next start seeds Password=1
        /// again.
        /// </summary>
        private const string PASSWORD_INI = "C:\\ProgramData\\Daltazo\\USBLockTool\\internal.ini";
        private readonly HIDToolMainForm m_form;

        /// <summary>
        /// Every test starts with a linked, unlocked headset and no lock record on the dongle.
        /// </summary>
        public LockModeTests()
        {
            // An unset variable means the dongle reports a linked headset. Tests that set it to
            // "1" rely on this reset and on the one in Dispose.
            Environment.SetEnvironmentVariable("RTKHID_STUB_NO_HEADSET", null);
            DongleHIDControl dongle = new DongleHIDControl();
            dongle.Init();
            // Clears any lock record left by an earlier test. It uses a separate DongleHIDControl
            // that is closed again before the form opens its own.
            dongle.DongleFactoryReset();
            dongle.DeInit();
            // The lock-mode form is created the way Program starts it, so its start-up log line
            // and password seeding have already happened when each test begins.
            m_form = Ui.Show(new HIDToolMainForm((int)Scenario.USB_LOCK));
        }

        public void Dispose()
        {
            // Undoes any "1" a test set, so the next fixture starts with a headset.
            Environment.SetEnvironmentVariable("RTKHID_STUB_NO_HEADSET", null);
            m_form.Dispose();
        }

        private string Log
        {
            // The whole text of the form's log box, read fresh on every access.
            get { return Ui.Text(m_form, "logRichTextBox"); }
        }

        private int ReadyCount()
        {
            // Splitting on the phrase gives one more piece than it has occurrences. For example,
            // "x Dongle is ready. y Dongle is ready." yields three pieces and a count of two.
            return Log.Split(new[] { "Dongle is ready." }, StringSplitOptions.None).Length - 1;
        }

        /// <summary>
        /// Sends the form the Windows message of a device of this type arriving.
        /// </summary>
        private void DeviceChange(uint deviceType)
        {
            // Twelve bytes hold the header's three 32-bit fields, the same size written into
            // dbchSize.
            IntPtr header = Marshal.AllocHGlobal(12);
            try
            {
                Marshal.StructureToPtr(new HIDToolMainForm.DEV_BROADCAST_HDR { dbchSize = 12, dbchDeviceType = deviceType }, header, false);
                // WndProc is called directly and returns before the finally block frees the
                // header, so the header is still allocated while the form reads it.
                Ui.Call(m_form, "WndProc", Message.Create(m_form.Handle, 0x0219, new IntPtr(0x8000), header));
            }
            finally
            {
                Marshal.FreeHGlobal(header);
            }
        }

        private void Detect()
        {
            Ui.Click(m_form, "detectButton");
            // The click starts the detect job. Pumping messages lets it finish and post its
            // updates, and the wait ends once m_isRunning drops back to false.
            Ui.PumpUntil(() => !Ui.Get<bool>(m_form, "m_isRunning"));
        }

        /// <summary>
        /// Presses a lock-tab button and waits for its result label.
        /// </summary>
        private string Press(string button)
        {
            Ui.Click(m_form, button);
            // Result texts such as "Lock Success!" and "Lock Fail!" end in "!", which is taken as
            // the sign that the job is done.
            Ui.PumpUntil(() => Ui.Text(m_form, "resultLabel").EndsWith("!"));
            return Ui.Text(m_form, "resultLabel");
        }

        /// <summary>
        /// The result row of the last record, the row before its STOP row.
        /// </summary>
        private static string ResultRow()
        {
            string[] rows = CsvRows();
            // The last row is the STOP row, so for a START, DETECT, STOP record the row returned
            // is the DETECT row.
            return rows[rows.Length - 2];
        }

        private static string[] CsvRows()
        {
            // CSVMgr's file is closed before it is read. Every row ever written is returned, so
            // callers index from the end to reach the latest record.
            CSVMgr.Instance.Close();
            return File.ReadAllLines(Path.Combine(LogMgr.Instance.LogFolder, "USBLockResult.csv"));
        }

        private bool Enabled(string button)
        {
            return Ui.Get<Button>(m_form, button).Enabled;
        }

        private bool OpenFactoryReset(string password)
        {
            // The first dialog gets the password and OK. Any dialog that opens after it is
            // cancelled.
            Ui.Answering(() => Ui.Get<ToolStripMenuItem>(m_form, "openFactoryResetToolStripMenuItem").PerformClick(),
                Ui.Fill("okButton", "passwordTextBox", password), Ui.Fill("cancelButton"));
            // The factory reset button turning visible is the sign that the password was accepted.
            return Ui.Get<Button>(m_form, "factoryResetButton").Visible;
        }

        [Fact]
        public void StartReportsTheDongleReadyAndSeedsThePassword()
        {
            // Start-up alone must log readiness, fill the log folder box, seed the password as "1"
            // and write the same line to the day's log file.
            Assert.Contains("Information: Dongle is ready.", Log);
            Assert.Equal(LogMgr.Instance.LogFolder, Ui.Text(m_form, "logFolderTextBox"));
            Assert.Contains("Password=1", File.ReadAllText(PASSWORD_INI));
            Assert.Contains("[Information] Dongle is ready.",
                File.ReadAllText(Ui.DayLog()));
            // Lock and unlock stay off until a detect has shown the headset state.
            Assert.False(Enabled("lockButton"));
            Assert.False(Enabled("unlockButton"));
        }

        [Fact]
        public void DetectShowsBothAddressesAndOffersLock()
        {
            Detect();

            Assert.Equal("00 E0 4C 11 22 33", Ui.Text(m_form, "dongleMacTextBox"));
            Assert.Equal("00 E0 4C 44 55 66", Ui.Text(m_form, "headsetTextBox"));
            Assert.Contains("Headset status - UnLocked.", Log);
            Assert.True(Enabled("lockButton"));
            Assert.False(Enabled("unlockButton"));
            // A detect writes three rows: START, the result row, then STOP. The result row carries
            // PASS, CONNECTED, 0 and both addresses.
            string[] rows = CsvRows();
            Assert.EndsWith(",STOP", rows[rows.Length - 1]);
            Assert.Contains(",DETECT,PASS,CONNECTED,0,00 E0 4C 11 22 33,00 E0 4C 44 55 66,", rows[rows.Length - 2]);
            Assert.EndsWith(",START", rows[rows.Length - 3]);
        }

        [Fact]
        public void LockThenDetectShowsTheHeadsetLocked()
        {
            Detect();
            Assert.Equal("Lock Success!", Press("lockButton"));
            // A lock's result row leaves the two columns after PASS empty.
            Assert.Contains(",LOCK,PASS,,,00 E0 4C 11 22 33,00 E0 4C 44 55 66,", ResultRow());

            // Only a second detect reads back the lock, which swaps which button is enabled.
            Detect();
            Assert.Contains("Headset status - Locked.", Log);
            Assert.False(Enabled("lockButton"));
            Assert.True(Enabled("unlockButton"));
        }

        [Fact]
        public void UnlockFreesALockedHeadset()
        {
            Detect();
            Press("lockButton");
            Detect();

            // Unlock disables itself at once, but lock comes back only after the next detect.
            Assert.Equal("UnLock Success!", Press("unlockButton"));
            Assert.False(Enabled("unlockButton"));
            Assert.Contains(",UNLOCK,PASS,", ResultRow());
            Detect();
            Assert.True(Enabled("lockButton"));
        }

        [Fact]
        public void LockFailsWhenTheHeadsetWentAwaySinceDetect()
        {
            Detect();
            // With the variable set, the port arrival sent next makes the form reinitialise the
            // dongle, which now has no headset. The lock button is still enabled from the earlier
            // detect, so the lock is tried and fails.
            Environment.SetEnvironmentVariable("RTKHID_STUB_NO_HEADSET", "1");
            DeviceChange(3);

            Assert.Equal("Lock Fail!", Press("lockButton"));
            Assert.Contains("Error: Lock, operation fail.", Log);
            Assert.Contains(",LOCK,FAIL,", ResultRow());
        }

        [Fact]
        public void DetectWithoutHeadsetShowsTheDonglesLockRecord()
        {
            Detect();
            Press("lockButton");
            Environment.SetEnvironmentVariable("RTKHID_STUB_NO_HEADSET", "1");

            // A detect without a headset falls back to the dongle's lock record. The headset box
            // shows the locked address from that record while the CSV row records zeros; lock and
            // unlock are off and factory reset is on.
            Detect();

            Assert.Contains("Error: Dongle-Headset link status - disconnected.", Log);
            Assert.Equal("00 E0 4C 11 22 33", Ui.Text(m_form, "dongleMacTextBox"));
            Assert.Equal("00 E0 4C 44 55 66", Ui.Text(m_form, "headsetTextBox"));
            Assert.Equal("Get dongle lock status Success!\r\nDongle lock status: Locked", Ui.Text(m_form, "resultLabel"));
            Assert.False(Enabled("lockButton"));
            Assert.False(Enabled("unlockButton"));
            Assert.True(Enabled("factoryResetButton"));
            Assert.Contains(",DETECT,PASS,DISCONNECTED,0,00 E0 4C 11 22 33,00 00 00 00 00 00,", ResultRow());
        }

        [Fact]
        public void FactoryResetClearsTheLockRecord()
        {
            Detect();
            Press("lockButton");
            Environment.SetEnvironmentVariable("RTKHID_STUB_NO_HEADSET", "1");
            // The factory reset button has to be opened with the password before the detect that
            // enables it.
            Assert.True(OpenFactoryReset("1"));
            Detect();

            Assert.Equal("Factory Reset Success!", Press("factoryResetButton"));
            Assert.False(Enabled("factoryResetButton"));
            Assert.Contains(",FACTORY_RESET,PASS,", ResultRow());
            // After the reset the record holds no address. The headset box is therefore empty,
            // since an all-zero address shows as empty, and the status reads Unlocked.
            Detect();
            Assert.Equal("", Ui.Text(m_form, "headsetTextBox"));
            Assert.EndsWith("Dongle lock status: Unlocked", Ui.Text(m_form, "resultLabel"));
        }

        [Fact]
        public void OpenFactoryResetNeedsThePassword()
        {
            // A wrong password and an empty one both leave the button hidden; the right one shows
            // it.
            Assert.False(OpenFactoryReset("2"));
            Assert.False(OpenFactoryReset(""));
            Assert.True(OpenFactoryReset("1"));
        }

        [Fact]
        public void ModifyPasswordChangesItOnlyWhenOldAndConfirmationMatch()
        {
            ToolStripMenuItem modify = Ui.Get<ToolStripMenuItem>(m_form, "modifyPasswordToolStripMenuItem");
            try
            {
                // A wrong old password brings up one message, and the cancel answer closes the
                // dialog. The same happens when the confirmation differs from the new password.
                Assert.Single(Ui.Answering(modify.PerformClick,
                    Ui.Fill("okButton", "oldPasswordTextBox", "9", "newPasswordTextBox", "abc", "confirmPasswordTextBox", "abc"),
                    Ui.Fill("cancelButton")));
                Assert.Single(Ui.Answering(modify.PerformClick,
                    Ui.Fill("okButton", "oldPasswordTextBox", "1", "newPasswordTextBox", "abc", "confirmPasswordTextBox", "abd"),
                    Ui.Fill("cancelButton")));
                // Neither refused attempt changed the stored password.
                Assert.Contains("Password=1", File.ReadAllText(PASSWORD_INI));

                // A matching change shows no message, and from then on only the new password opens
                // factory reset.
                Assert.Empty(Ui.Answering(modify.PerformClick,
                    Ui.Fill("okButton", "oldPasswordTextBox", "1", "newPasswordTextBox", "abc", "confirmPasswordTextBox", "abc")));
                Assert.False(OpenFactoryReset("1"));
                Assert.True(OpenFactoryReset("abc"));

                // A later start keeps the changed password.
                new HIDToolMainForm((int)Scenario.USB_LOCK).Dispose();
                Assert.Contains("Password=abc", File.ReadAllText(PASSWORD_INI));
            }
            finally
            {
                // Deleting the file lets the next form start seed "1" again, which other tests
                // expect.
                File.Delete(PASSWORD_INI);
            }
        }

        [Fact]
        public void DetectOpensTheDongleThatConfigIniNames()
        {
            // config.ini is placed beside the running process, where the form reads it when a
            // detect runs.
            string config = Ui.BesideProcess("config.ini");
            try
            {
                // Without a Pid key the built-in Pid stays.
                File.WriteAllText(config, "[USB]\r\nVid=0x0bda\r\n");
                Detect();
                Assert.Contains(",DETECT,PASS,CONNECTED,", ResultRow());

                File.WriteAllText(config, "[USB]\r\nVid=0x1234\r\nPid=0x875b\r\n");
                Detect();
            }
            finally
            {
                // The file is removed before the assertions run, so a failing assertion cannot
                // leave it behind to steer later detects.
                File.Delete(config);
            }

            Assert.Contains("Error: detect no device.", Log);
            // A detect that finds no device still writes a FAIL row, with DISCONNECTED and empty
            // addresses.
            Assert.Contains(",DETECT,FAIL,DISCONNECTED,0,,,0", ResultRow());
            Assert.False(Enabled("lockButton"));
        }

        [Fact]
        public void PortArrivalReinitialisesTheDongle()
        {
            // Arrival of a device of type 5 leaves the count at the one from start-up. Type 3
            // makes the form reinitialise and log readiness again.
            DeviceChange(5);
            Assert.Equal(1, ReadyCount());

            DeviceChange(3);
            Assert.Equal(2, ReadyCount());
        }

        [Fact]
        public void ClosingIsRefusedWhileADongleActionRuns()
        {
            // Clicks a job's button and closes the form while the job runs. The close must be
            // refused with exactly one message and the form kept, after which the job is allowed
            // to finish.
            Action<string> closeDuring = button =>
            {
                Ui.Click(m_form, button);
                Assert.Equal(new[] { "Please wait until all the operations end." }, Ui.Answering(m_form.Close));
                Assert.False(m_form.IsDisposed);
                Ui.PumpUntil(() => !Ui.Get<bool>(m_form, "m_isRunning"));
            };
            // The order walks every job: detect, lock, detect so unlock is offered, unlock, then
            // without a headset a detect again so factory reset is offered.
            closeDuring("detectButton");
            closeDuring("lockButton");
            closeDuring("detectButton");
            closeDuring("unlockButton");
            Assert.Equal("UnLock Success!", Ui.Text(m_form, "resultLabel"));
            Environment.SetEnvironmentVariable("RTKHID_STUB_NO_HEADSET", "1");
            Assert.True(OpenFactoryReset("1"));
            closeDuring("detectButton");
            closeDuring("factoryResetButton");
            Assert.Equal("Factory Reset Success!", Ui.Text(m_form, "resultLabel"));

            // Once no job is running, closing goes through and disposes the form.
            m_form.Close();
            Assert.True(m_form.IsDisposed);
        }

        [Fact]
        public void ClearEmptiesTheLog()
        {
            // The clear button empties the log box entirely, including the start-up line.
            Ui.Click(m_form, "clearLogButton");
            Assert.Equal("", Log);
        }
    }
}
