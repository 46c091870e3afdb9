/*
 * The HID report console, run through the HID Talk form the way Program starts it, with the
 * stand-in's two devices behind it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace USBDongleTool.Tests
{
    [Collection("forms")]
    public class HidTalkTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own form, shown and
        /// pumped once, in the no-argument HID Talk mode that Program opens.
        /// </summary>
        private readonly HIDToolMainForm m_form = Ui.Show(new HIDToolMainForm());

        /// <summary>
        /// Stops listening as the user does, so that the listener is not left waiting on the form.
        /// </summary>
        public void Dispose()
        {
            // m_isStarted is read through reflection; clicking only while listening keeps a test
            // that never started from starting a listen here.
            if (Ui.Get<bool>(m_form, "m_isStarted"))
            {
                Ui.Click(m_form, "startStopButton");
            }
            // Waits, for at most PumpUntil's 10 seconds, until the button is enabled again before
            // the form is disposed.
            Ui.PumpUntil(() => Ui.Get<Button>(m_form, "startStopButton").Enabled);
            m_form.Dispose();
            // Both files sit beside the process, outside the work folder the fixture deletes, so
            // each test removes them to keep its buttons or image out of the next test.
            File.Delete(Ui.BesideProcess("udButton.json"));
            File.Delete(Ui.BesideProcess("CFU.bin"));
        }

        private string Log
        {
            // Line breaks become "\n" so the assertions can match entries that span several lines.
            get { return Ui.Text(m_form, "logTextBox").Replace("\r\n", "\n"); }
        }

        private void Start(int device)
        {
            // The selected row picks the device the next Start click listens to; the tests use
            // rows 0 and 1.
            Ui.Get<ListView>(m_form, "deviceListView").Items[device].Selected = true;
            Ui.Click(m_form, "startStopButton");
        }

        private void Send(string button, string data)
        {
            // The form reads the report bytes from the send box, so the text is set there before
            // the button is clicked.
            Ui.Get<TextBox>(m_form, "sendDataTextBox").Text = data;
            Ui.Click(m_form, button);
        }

        private ToolStripItemCollection Strip
        {
            get { return Ui.Get<ToolStrip>(m_form, "buttonToolStrip").Items; }
        }

        /// <summary>
        /// A click on a strip item under Mono: the item's MouseDown, then the strip's at a point inside the item.
        /// </summary>
        private static void MouseDown(HIDToolMainForm form, ToolStripItem item, MouseButtons button)
        {
            Ui.Call(form, "TsItem_MouseDown", item, new MouseEventArgs(button, 1, 0, 0, 0));
            // The point is 2 pixels inside the item's bounds so that it falls on the item.
            Ui.Call(form, "ButtonToolStrip_MouseDown", item.Owner, new MouseEventArgs(button, 1, item.Bounds.X + 2, item.Bounds.Y + 2, 0));
        }

        private static void Menu(object form, string item, params Action<Form>[] answers)
        {
            // The click runs inside Answering, so each dialog the item opens gets the next answer
            // and each message box gets OK.
            Ui.Answering(Ui.Get<ToolStripMenuItem>(form, item).PerformClick, answers);
        }

        [Fact]
        public void DevicesAreListedWithTheirMergedReportIDs()
        {
            ListView list = Ui.Get<ListView>(m_form, "deviceListView");

            Assert.Equal(2, list.Items.Count);
            // Row 0 holds the index, the product text and the report IDs merged into one list,
            // "24, 27".
            Assert.Equal(new[] { "0", "HidD", "24, 27" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(i => i.Text));
            Assert.Equal("01, 02, 05", list.Items[1].SubItems[2].Text);
            // The fourth column must tell the two devices apart.
            Assert.NotEqual(list.Items[0].SubItems[3].Text, list.Items[1].SubItems[3].Text);
            Assert.Equal(2, Ui.Get<ComboBox>(m_form, "indexComboBox").Items.Count);

            // The variable is set only around the refresh and cleared in finally, so later tests
            // see two devices again; with it set, a third device with an empty report ID column is
            // listed.
            Environment.SetEnvironmentVariable("RTKHID_STUB_EMPTY_DEVICE", "1");
            try
            {
                Ui.Click(m_form, "refreshButton");
            }
            finally
            {
                Environment.SetEnvironmentVariable("RTKHID_STUB_EMPTY_DEVICE", null);
            }
            Assert.Equal(3, list.Items.Count);
            Assert.Equal("", list.Items[2].SubItems[2].Text);
        }

        [Fact]
        public void RefreshWhileListeningStopsAfterAskingAndListsAgain()
        {
            Start(1);
            Assert.Equal(1, Ui.Get<ComboBox>(m_form, "indexComboBox").SelectedIndex);

            // Exactly one message box must appear; Answering presses its first button and the
            // listen is then expected to stop.
            Assert.Equal(new[] { "Listening HID device. Do you want to stop to refresh?" },
                Ui.Answering(() => Ui.Click(m_form, "refreshButton")));

            // After the refresh the combo selection is cleared and both devices are listed again.
            Assert.Equal(-1, Ui.Get<ComboBox>(m_form, "indexComboBox").SelectedIndex);
            Assert.Equal(2, Ui.Get<ListView>(m_form, "deviceListView").Items.Count);
            // The button text may change after the click returns, so it is pumped for.
            Ui.PumpUntil(() => Ui.Text(m_form, "startStopButton") == "Start");
            Assert.False(Ui.Get<bool>(m_form, "m_isStarted"));
        }

        [Fact]
        public void StartListensAndDumpsTheInputReportUntilStop()
        {
            // With no row selected Start only warns.
            Assert.Equal(new[] { "Please select at least 1 device to listen!" },
                Ui.Answering(() => Ui.Click(m_form, "startStopButton")));
            Start(0);
            Assert.Equal("Stop", Ui.Text(m_form, "startStopButton"));

            Send("outReportButton", "27 41 42");
            Ui.PumpUntil(() => Log.Contains("InputHidD"));
            // The dump shows report 0x27 as "1 * 64", then the bytes 27 41 42 padded with zeros.
            Assert.Contains("Device[0]: InputHidD ID# 0x27  1 * 64\n27 41 42 00 ", Log);
            // In the character column 0x41 and 0x42 print as "AB" and the zero bytes as dots.
            Assert.Contains("'AB.............", Log);

            Ui.Click(m_form, "startStopButton");
            Ui.PumpUntil(() => Ui.Text(m_form, "startStopButton") == "Start");
            // Once stopped, an output report is refused with a message.
            Assert.Equal(new[] { "Please click \"Start\" beforehand." },
                Ui.Answering(() => Send("outReportButton", "27")));
        }

        [Fact]
        public void OutReportIsPaddedToTheOutputLength()
        {
            Start(1);
            // Commas and spaces both separate bytes, giving 01 02 03.
            Send("outReportButton", "01,02 03");

            string entry = Log.Substring(Log.IndexOf("Device[1]: OutReport() ID# 0x01  Success"));
            string[] lines = entry.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // The entry is printed 16 bytes to a line; the three bytes are zero-padded to the
            // output length, so its lines hold 16, 16 and 1 byte.
            Assert.StartsWith("01 02 03 00 00 00 00 00 00 00 00 00 00 00 00 00 ", lines[1]);
            Assert.StartsWith("00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 ", lines[2]);
            Assert.StartsWith("00    ", lines[3]);
            // The short third line is padded with spaces, so its first '.', where the character
            // column starts because 0x01 and 0x00 print as dots, lines up with the full line's.
            Assert.Equal(lines[1].IndexOf('.'), lines[3].IndexOf('.'));
        }

        [Fact]
        public void GetFeatureReadsBackWhatSetFeatureStored()
        {
            Start(0);
            // Report 0x24 stores 0A 0B, which GetFeature reads back zero-padded.
            Send("setFeatureButton", "24 0A 0B");
            Send("getFeatureButton", "24");

            string entry = Log.Substring(Log.IndexOf("GetFeature() ID# 0x24  Success"));
            Assert.Contains("\n24 0A 0B 00 00", entry);
            // Both inputs must be rejected with the same message.
            Assert.Equal(new[] { "Please enter the correct data block", "Please enter the correct data block" },
                Ui.Answering(() => { Send("getFeatureButton", "24  0A"); Send("getFeatureButton", "4,"); }));

            // Bytes past the feature report length (64 here) are cut off.
            Send("setFeatureButton", "24 " + string.Join(" ", Enumerable.Repeat("0C", 64)));
            Send("getFeatureButton", "24 " + string.Join(" ", Enumerable.Repeat("00", 64)));
            Assert.Contains("GetFeature() ID# 0x24  Success\n24 0C 0C", Log);
        }

        [Fact]
        public void CommandButtonsAreCreatedEditedDeletedAndKept()
        {
            string json = Ui.BesideProcess("udButton.json");
            // The first answer has a blank label; "ping" only ends up on the strip if that label
            // is refused and the dialog stays open for the second answer.
            Menu(m_form, "createButtonToolStripMenuItem",
                Ui.Fill("okButton", "labelTextBox", " ", "dataTextBox", "01 02"),
                Ui.Fill("okButton", "labelTextBox", "ping", "dataTextBox", "01 02"));
            Assert.Equal("ping", Strip[0].Text);
            // The new button is written to udButton.json at once.
            Assert.Contains("\"ping\"", File.ReadAllText(json));

            // A right mouse down on the item enables the edit and delete menu items.
            MouseDown(m_form, Strip[0], MouseButtons.Right);
            Assert.True(Ui.Get<ToolStripMenuItem>(m_form, "editButtonToolStripMenuItem").Enabled);
            Menu(m_form, "editButtonToolStripMenuItem", Ui.Fill("okButton", "dataTextBox", "0A"));
            // A second form loads udButton.json when it starts, showing that the edit was saved.
            using (HIDToolMainForm again = Ui.Show(new HIDToolMainForm()))
            {
                ToolStripItem item = Ui.Get<ToolStrip>(again, "buttonToolStrip").Items[0];
                Assert.Equal("ping", item.Text);
                MouseDown(again, item, MouseButtons.Left);
                Assert.Equal("0A", Ui.Text(again, "sendDataTextBox"));
            }

            MouseDown(m_form, Strip[0], MouseButtons.Right);
            Assert.True(Ui.Get<ToolStripMenuItem>(m_form, "deleteButtonToolStripMenuItem").Enabled);
            // Delete opens no dialog; the strip empties and the file is rewritten as an empty
            // array.
            Menu(m_form, "deleteButtonToolStripMenuItem");
            Assert.Empty(Strip);
            Assert.Equal("[]", File.ReadAllText(json));
        }

        [Fact]
        public void LeftClickOnACommandButtonFillsTheSendBox()
        {
            // The data "1,a0" is shown back in the send box as "01 A0".
            Menu(m_form, "createButtonToolStripMenuItem", Ui.Fill("okButton", "labelTextBox", "ping", "dataTextBox", "1,a0"));

            MouseDown(m_form, Strip[0], MouseButtons.Left);

            Assert.Equal("01 A0", Ui.Text(m_form, "sendDataTextBox"));
        }

        [Fact]
        public void CfuDownloadNeedsTheImage()
        {
            // Without CFU.bin beside the process the menu item only shows a failure message.
            Assert.Equal(new[] { "Loading CFU Download Form Fail!" },
                Ui.Answering(Ui.Get<ToolStripMenuItem>(m_form, "cFUDownloadToolStripMenuItem").PerformClick));

            // A three-byte image, so the dialog's size label should read "Size: 3 bytes".
            File.WriteAllBytes(Ui.BesideProcess("CFU.bin"), new byte[] { 1, 2, 3 });
            string shown = null;
            Menu(m_form, "cFUDownloadToolStripMenuItem", dialog =>
            {
                shown = dialog.Controls.Find("fileNameLabel", true)[0].Text + " " + dialog.Controls.Find("fileSizeLabel", true)[0].Text;
                // With no box texts, Fill only presses the dialog's close button.
                Ui.Fill("closeButton")(dialog);
            });
            Assert.EndsWith("CFU.bin Size: 3 bytes", shown);
        }

        [Fact]
        public void AboutShowsNameAndVersion()
        {
            string shown = null;
            Menu(m_form, "aboutUSBDongleToolToolStripMenuItem", dialog =>
            {
                shown = dialog.Controls.Find("productLabel", true)[0].Text;
                Ui.Fill("okButton")(dialog);
            });
            // The about dialog's product label joins the name and the version.
            Assert.Equal("USBDongleTool 1.0.0.0", shown);
        }
    }
}
