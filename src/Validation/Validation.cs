using System.Runtime.InteropServices;
namespace AlvoDor.Validation
{
    public static class Validation{
        /// <summary>
        /// Resolved at first call from a native library named Validation; a missing DLL throws
        /// then, not at load.
        /// </summary>
        [DllImport("Validation", EntryPoint = "StartupValidate", CallingConvention = CallingConvention.StdCall)]
        public static extern int StartupValidate(int msgbox);
    /// <summary>
    /// The serial code is passed as an ANSI string, so non-ASCII characters may not survive.
    /// </summary>
    [DllImport("Validation", EntryPoint="ReValidate",CallingConvention=CallingConvention.StdCall)]
    public static extern int ReValidate([MarshalAs(UnmanagedType.LPStr)]string serialCode);
    }
}
