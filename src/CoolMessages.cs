/*
 * Builds short text messages that start with a numeric type, and binds the native CoolMessaging
 * calls that set up, send, receive and close pipe messaging. Sender and receiver setup each take a
 * pipe name and a mutex name, and MessageSend takes one string such as those the Gen methods
 * return.
 */
using System;
using System.Runtime.InteropServices;

namespace AlvoDor
{
    static class CoolMessages
    {
        /// <summary>
        /// Calls here and below use stdcall, and every string argument is marshaled as an ANSI C
        /// string.
        /// </summary>
        [DllImport("CoolMessaging", CallingConvention = CallingConvention.StdCall)]
        public static extern int SetupSender([MarshalAs(UnmanagedType.LPStr)] string pipe_name, [MarshalAs(UnmanagedType.LPStr)] string mutex_name);
        [DllImport("CoolMessaging", CallingConvention = CallingConvention.StdCall)]
        public static extern int SetupReceiver([MarshalAs(UnmanagedType.LPStr)] string pipe_name, [MarshalAs(UnmanagedType.LPStr)] string mutex_name);
        [DllImport("CoolMessaging", CallingConvention = CallingConvention.StdCall)]
        public static extern int MessageSend([MarshalAs(UnmanagedType.LPStr)] string message);
        [DllImport("CoolMessaging", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr ReceiveMessages();
        [DllImport("CoolMessaging", CallingConvention = CallingConvention.StdCall)]
        public static extern void CloseSender();
        [DllImport("CoolMessaging", CallingConvention = CallingConvention.StdCall)]
        public static extern void CloseReceiver();

        public static string GenMessage(int type, string message)
        {
            // Limiting the type to 10 through 99 keeps the prefix at exactly two digits; for
            // example, type 42 with "hi" gives "42hi".
            if (type < 10 || type >= 100)
            {
                throw new ArgumentException("Invalid type.");
            }

            // This caps the payload at 99 characters, so a result is at most 101 characters long;
            // a null message throws here.
            if (message.Length >= 100)
            {
                throw new ArgumentException("Message length is too long.");
            }

            return string.Format("{0}{1}", type, message);
        }

        public static string GenOpenMessage(string file)
        {
            // The same 99-character cap applies to the path, and a null path throws here.
            if (file.Length >= 100)
            {
                throw new ArgumentException("File path length is too long");
            }

            // The result is the number of MSG_OPEN_FILE, "12", followed by the path.
            return string.Format("{0}{1}", (int)MessageType.MSG_OPEN_FILE, file);
        }

        public static string GenReloadMessage()
        {
            // This message has no payload, only the formatted enum value.
            return string.Format("{0}", MessageType.MSG_RELOAD_FILE);
        }

        public static string GenCloseMessage()
        {
            return string.Format("{0}", MessageType.MSG_CLOSE_PIPE);
        }
 
    }
}
