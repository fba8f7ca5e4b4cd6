using System.Runtime.InteropServices;
namespace AlvoDor
{
    enum Errors
    {
        CM_OPEN,
        CM_PIPE,
        CM_VIEW,
        CM_MUTEX
    }
    enum MessageType : int
    {
        /// <summary>
        /// Values start at 10 and are read by the other side of the pipe, so they must not be
        /// renumbered.
        /// </summary>
        MSG_CLOSE_PIPE = 10,
        MSG_RELOAD_FILE = 11,
        MSG_OPEN_FILE = 12
    }
    struct MessageSet
    {
        public int numMessages;
        /// <summary>
        /// Marshalled as a single ANSI string pointer, not an array.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
    public string messages;
    };
}
