/*
 * Conversions between text, byte arrays, structs and unmanaged memory used by the dongle commands
 * and the HID Talk report dump.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace Utils
{
    public static class TypeConvertUtil
    {
        /// <summary>
        /// Reads hex text with a 0x prefix, as config.ini holds, or decimal text into value; text
        /// that cannot be read leaves value as it was.
        /// </summary>
        public static bool ConvertToUshort(string text, ref ushort value)
        {
            string str = text.Trim();
            ushort result;
            bool ok = str.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? ushort.TryParse(str.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out result)
                : ushort.TryParse(str, NumberStyles.None, CultureInfo.InvariantCulture, out result);
            if (ok)
            {
                value = result;
            }
            return ok;
        }

        /// <summary>
        /// Copies the struct into a new unmanaged block, which the caller frees; len receives its
        /// size.
        /// </summary>
        public static IntPtr StructToIntPtr(object structure, ref uint len)
        {
            int size = Marshal.SizeOf(structure);
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(structure, ptr, false);
            len = (uint)size;
            return ptr;
        }

        /// <summary>
        /// The struct of the given type read from len bytes at offset, or null when len is shorter
        /// than the struct.
        /// </summary>
        public static object BytesToStruct(byte[] bytes, int offset, int len, Type type)
        {
            int size = Marshal.SizeOf(type);
            if (len < size)
            {
                return null;
            }
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes, offset, ptr, size);
                return Marshal.PtrToStructure(ptr, type);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        public static T IntPtrToStruct<T>(IntPtr ptr)
        {
            return (T)Marshal.PtrToStructure(ptr, typeof(T));
        }

        public static byte[] IntPtrToBytes(IntPtr ptr, int len)
        {
            byte[] bytes = new byte[len];
            Marshal.Copy(ptr, bytes, 0, len);
            return bytes;
        }

        /// <summary>
        /// Copies the bytes into a new unmanaged block, which the caller frees.
        /// </summary>
        public static IntPtr BytesToIntPtr(byte[] bytes)
        {
            IntPtr ptr = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, ptr, bytes.Length);
            return ptr;
        }

        /// <summary>
        /// The bytes as space-separated two-digit hex, padded with spaces to the width of width
        /// bytes, so that text appended after a short line stays in its column.
        /// </summary>
        public static string ToHexStrFromByteEx(byte[] bytes, int width)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < Math.Max(bytes.Length, width); ++i)
            {
                sb.Append(i < bytes.Length ? bytes[i].ToString("X2") + " " : "   ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Printable ASCII bytes as themselves, every other byte as '.'.
        /// </summary>
        public static string ToCharFromByte(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                sb.Append(b >= 0x20 && b < 0x7F ? (char)b : '.');
            }
            return sb.ToString();
        }
    }
}
