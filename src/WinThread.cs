using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace AlvoDor
{
	#region Pausing Process/Threads

	/// <summary>
	/// Pauses or resumes a whole process by suspending or resuming each of its threads through
	/// kernel32; thread handles from OpenThread are never closed.
	/// </summary>
	public class WinThread
	{
		[DllImport("kernel32.dll")]
		private static extern IntPtr OpenThread(ThreadAccess dwDesiredAccess, bool bInheritHandle, uint dwThreadId);

		[DllImport("kernel32.dll")]
		private static extern uint SuspendThread(IntPtr hThread);

		[DllImport("kernel32.dll")]
		private static extern int ResumeThread(IntPtr hThread);

		/// <summary>
		/// Must be paired with ResumeProcess, since suspend counts accumulate per thread; threads
		/// created later are unaffected.
		/// </summary>
		public static void SuspendProcess(int pid)
		{
			var process = Process.GetProcessById(pid);

			if (process.ProcessName == string.Empty)
				return;

			foreach (ProcessThread pT in process.Threads)
			{
				var pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)pT.Id);

				if (pOpenThread == IntPtr.Zero)
				{
					// The first thread that cannot be opened ends the loop, so later threads stay
					// in their current state.
					break;
				}

				SuspendThread(pOpenThread);
			}
		}

		public static void ResumeProcess(int pid)
		{
			var process = Process.GetProcessById(pid);

			if (process.ProcessName == string.Empty)
				return;

			foreach (ProcessThread pT in process.Threads)
			{
				var pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)pT.Id);

				if (pOpenThread == IntPtr.Zero)
				{
					break;
				}

				ResumeThread(pOpenThread);
			}
		}
	}

	#endregion
}
