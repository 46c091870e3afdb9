/*
 * Parses the hex report data typed into the HID Talk boxes.
 */
using System;
using System.Globalization;

namespace USBDongleTool.Utils
{
    public static class ReportDataUtil
    {
        /// <summary>
        /// The bytes of hex text whose tokens are separated by spaces or commas, for example
        /// "01,02 03" gives {0x01,0x02,0x03}. Empty text, or a token that is not one or two hex
        /// digits, gives null.
        /// </summary>
        public static byte[] RetrieveDataBlock(string text)
        {
            string[] tokens = text.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 0)
            {
                return null;
            }
            byte[] data = new byte[tokens.Length];
            for (int i = 0; i < tokens.Length; ++i)
            {
                if (tokens[i].Length > 2 ||
                    !byte.TryParse(tokens[i], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out data[i]))
                {
                    return null;
                }
            }
            return data;
        }
    }
}
