/*
 * The rules the jobs rest on: DongleHIDControl's checks of the dongle's replies and of a closed
 * device, and the form's parsing and formatting of report data and addresses.
 */
using System;
using System.IO;
using System.Windows.Forms;
using USBDongleTool.DeviceControl;
using Xunit;

namespace USBDongleTool.Tests
{
    /// <summary>
    /// Shares the "forms" collection so it never runs alongside the lock-mode tests that change the
    /// headset variable and reset the dongle.
    /// </summary>
    [Collection("forms")]
    public class DongleHIDControlRuleTests
    {
        private readonly DongleHIDControl m_dongle = new DongleHIDControl();

        public DongleHIDControlRuleTests()
        {
            // With the variable unset the dongle has a headset. Init returns 0 on success.
            Environment.SetEnvironmentVariable("RTKHID_STUB_NO_HEADSET", null);
            Assert.Equal(0, m_dongle.Init());
        }

        [Fact]
        public void ReplyHeaderStatusOneIsNotAcceptedAndTwoIsAParameterError()
        {
            // The fourth byte of the reply header is the status: 1 gives DongleCmdNotAccepted, 2
            // gives DongleCmdParameterErr, and 0 passes.
            Assert.False((bool)Ui.Call(m_dongle, "CheckEvtStatus", new byte[] { 0x27, 0x20, 0, 1 }));
            Assert.Equal(DongleIOLastError.DongleCmdNotAccepted, m_dongle.DongleOperateLastError);
            Assert.False((bool)Ui.Call(m_dongle, "CheckEvtStatus", new byte[] { 0x27, 0x20, 0, 2 }));
            Assert.Equal(DongleIOLastError.DongleCmdParameterErr, m_dongle.DongleOperateLastError);
            Assert.True((bool)Ui.Call(m_dongle, "CheckEvtStatus", new byte[] { 0x27, 0x20, 0, 0 }));
        }

        [Fact]
        public void LockOfAnotherAddressFails()
        {
            // The address given is not the linked headset's, so the lock is refused with -1 and
            // DongleCmdLockCmdFail. The raw reply is logged at debug level as hyphenated hex.
            Assert.Equal(-1, m_dongle.EnableLock(true, 0, new byte[] { 1, 2, 3, 4, 5, 6 }));

            Assert.Equal(DongleIOLastError.DongleCmdLockCmdFail, m_dongle.DongleOperateLastError);
            Assert.Contains("[DEBUG] Lock: True, rcv: 27-21-02-00-01-01",
                File.ReadAllText(Ui.DayLog()));
        }

        [Fact]
        public void CommandsToAClosedDongleFailWithoutReply()
        {
            // After DeInit no reply can arrive, so detect reports a timeout.
            m_dongle.DeInit();
            CmdEvent.DETECT_EVT_DATA detect = new CmdEvent.DETECT_EVT_DATA { dongleAddr = new byte[6] };

            Assert.Equal(-1, m_dongle.DetectDeviceStatus(ref detect));

            Assert.Equal(DongleIOLastError.DongleCmdTimeout, m_dongle.DongleOperateLastError);
            // A failed detect clears dongleAddr in the struct passed by ref, even though it came
            // in as a six-byte array.
            Assert.Null(detect.dongleAddr);
            // Factory reset also fails with -1 on a closed device.
            Assert.Equal(-1, m_dongle.DongleFactoryReset());
        }
    }

    [Collection("forms")]
    public class FormRuleTests : IDisposable
    {
        /// <summary>
        /// Built with the default constructor, since these checks only call the form's helpers.
        /// </summary>
        private readonly HIDToolMainForm m_form = new HIDToolMainForm();

        public void Dispose()
        {
            m_form.Dispose();
        }

        private byte[] Parse(string text)
        {
            Ui.Get<TextBox>(m_form, "sendDataTextBox").Text = text;
            // RetrieveDataBlock reads the text box and returns null for input it rejects.
            return (byte[])Ui.Call(m_form, "RetrieveDataBlock");
        }

        private string Dump(int length)
        {
            byte[] data = new byte[length];
            for (int i = 0; i < length; ++i)
            {
                // Bytes run 'A', 'B' and on, so each hex pair lines up with a readable letter in
                // the text column.
                data[i] = (byte)('A' + i);
            }
            return (string)Ui.Call(m_form, "ConvertDataToString", data);
        }

        [Fact]
        public void HexParsingRefusesEmptyAndLongTokens()
        {
            Assert.Equal(new byte[] { 0x01, 0xA0, 0xFF }, Parse(" 01 a0 FF "));
            // Tokens are split on single spaces after the ends are trimmed. A double space makes
            // an empty token and is refused, as is a token longer than two digits and empty input.
            Assert.Null(Parse("01  02"));
            Assert.Null(Parse("01 123"));
            Assert.Null(Parse(""));
        }

        [Fact]
        public void KeyFilterPassesHexDigitsAndSeparatorsOnly()
        {
            // Hex digits in either case, comma, space and backspace pass through. Any other key,
            // such as 'g', is marked handled and so dropped.
            foreach (char key in "0aF, \b")
            {
                KeyPressEventArgs e = new KeyPressEventArgs(key);
                Ui.Call(m_form, "SendDataTextBox_KeyPress", m_form, e);
                // The message gives the key's code, so the failing character shows even when it is
                // a control key.
                Assert.False(e.Handled, "key " + (int)key);
            }
            KeyPressEventArgs g = new KeyPressEventArgs('g');
            Ui.Call(m_form, "SendDataTextBox_KeyPress", m_form, g);
            Assert.True(g.Handled);
        }

        [Fact]
        public void AddressesOfZerosOrNoneShowEmpty()
        {
            Assert.Equal("11 22 33 44 55 66", Ui.Call(m_form, "ConvertToBTAddressString", new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66 }));
            // An all-zero address and a null one both show as empty text.
            Assert.Equal("", Ui.Call(m_form, "ConvertToBTAddressString", new byte[6]));
            Assert.Equal("", Ui.Call(m_form, "ConvertToBTAddressString", new object[] { null }));
        }

        [Fact]
        public void DumpSplitsSixteenBytesALineWithAlignedCharacters()
        {
            string nl = Environment.NewLine;
            string pad = "          ";
            // A full line is sixteen "XX " groups (48 characters), then ten spaces, then the
            // sixteen characters.
            string full = "41 42 43 44 45 46 47 48 49 4A 4B 4C 4D 4E 4F 50 " + pad + "ABCDEFGHIJKLMNOP";
            Assert.Equal(nl + full + nl + nl, Dump(16));

            // A short last line pads its hex to 48 characters: here 4 bytes take 12 and 36 spaces
            // follow. The dump opens with a newline, ends each line with one and adds one more at
            // the end, so even no data gives two.
            string[] lines = Dump(20).Split(new[] { nl }, StringSplitOptions.None);
            Assert.Equal(new[] { "", full, "51 52 53 54 " + new string(' ', 36) + pad + "QRST", "", "" }, lines);

            Assert.Equal(nl + nl, Dump(0));
        }
    }
}
