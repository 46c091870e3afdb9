/*
 * Coloured appending for the lock tab's log box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace USBDongleTool.Utils
{
    public static class RichTextBoxExtension
    {
        /// <summary>
        /// Appends text in color, then a line break when addNewLine is true, and scrolls to the
        /// end.
        /// </summary>
        public static void AppendTextColorful(this RichTextBox richTextBox, string text, Color color, bool addNewLine)
        {
            richTextBox.SelectionStart = richTextBox.TextLength;
            richTextBox.SelectionLength = 0;
            richTextBox.SelectionColor = color;
            richTextBox.AppendText(addNewLine ? text + Environment.NewLine : text);
            richTextBox.SelectionColor = richTextBox.ForeColor;
            richTextBox.ScrollToCaret();
        }
    }
}
