/*
 * The user-defined command buttons of the HID Talk strip and their JSON file.
 */
using System.IO;
using System.Runtime.Serialization.Json;

namespace USBDongleTool.Utils
{
    /// <summary>
    /// A command button: its label and the report bytes it puts in the send box.
    /// </summary>
    public class UserDefinedButtonInfo
    {
        public string buttonLabel;
        public byte[] reportData;
    }

    public static class JsonUtil
    {
        private static readonly DataContractJsonSerializer m_serializer =
            new DataContractJsonSerializer(typeof(UserDefinedButtonInfo[]));

        /// <summary>
        /// The buttons saved at path, or null when there is no file.
        /// </summary>
        public static UserDefinedButtonInfo[] ImportJson(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return (UserDefinedButtonInfo[])m_serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Writes the whole list of buttons to path.
        /// </summary>
        public static void GenerateJson(string path, UserDefinedButtonInfo[] buttons)
        {
            using (FileStream stream = File.Create(path))
            {
                m_serializer.WriteObject(stream, buttons);
            }
        }
    }
}
