/*
 * Lets platform invoke pass strings to and from native code as UTF-8 bytes ending in a zero byte.
 * Outgoing strings are copied into a block from AllocHGlobal, which CleanUpNativeData frees.
 * Incoming pointers are read one byte at a time up to the first zero.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace CmImageService
{
    /// <summary>
    /// UTF-8 字符串封送
    /// </summary>
    public class UTF_8MarshalerHelper : ICustomMarshaler
    {
        /// <summary>
        /// GetInstance hands out this one shared object whatever cookie it is given.
        /// </summary>
        private static UTF_8MarshalerHelper instance = new UTF_8MarshalerHelper();

        public UTF_8MarshalerHelper() { }

        public void CleanUpManagedData(object managedObj)
        {
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            Marshal.FreeHGlobal(pNativeData);
        }

        public int GetNativeDataSize()
        {
            // Returning -1 signals that there is no fixed native size, since strings vary in
            // length.
            return -1;
        }

        public IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
            {
                return IntPtr.Zero;
            }
            if (!(managedObj is string))
            {
                throw new InvalidOperationException();
            }

            byte[] bytes = Encoding.UTF8.GetBytes(managedObj as string);
            // One extra byte holds the terminating zero: "héllo" encodes to 6 bytes, so 7 are
            // allocated.
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length + 1);
            Marshal.Copy(bytes, 0, buffer, bytes.Length);
            Marshal.WriteByte(buffer, bytes.Length, 0);
            return buffer;
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            List<byte> bytes = new List<byte>();
            int offset = 0;
            // Scanning stops only at a zero byte, so the native text must be terminated, and an
            // empty native string gives an empty managed string.
            while (true)
            {
                byte value = Marshal.ReadByte(pNativeData, offset);
                if (value == 0)
                {
                    break;
                }
                bytes.Add(value);
                offset++;
            }
            return Encoding.UTF8.GetString(bytes.ToArray(), 0, bytes.Count);
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return instance;
        }
    }
}
