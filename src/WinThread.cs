using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace AlvoDor
{
	#region Pausing Process/Threads

	/// <summary>
	/// Pauses or resumes a whole process by suspending or resuming each of its threads through
	/// kernel32; each thread handle from OpenThread is closed once used.
	/// </summary>
	public class WinThread
	{
		[DllImport("kernel32.dll")]
		private static extern IntPtr OpenThread(ThreadAccess dwDesiredAccess, bool bInheritHandle, uint dwThreadId);

		[DllImport("kernel32.dll")]
		private static extern uint SuspendThread(IntPtr hThread);

		[DllImport("kernel32.dll")]
		private static extern int ResumeThread(IntPtr hThread);

		[DllImport("kernel32.dll")]
		private static extern bool CloseHandle(IntPtr hObject);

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
					// A thread that cannot be opened, such as one that has just exited, is skipped.
					continue;
				}

				SuspendThread(pOpenThread);
				CloseHandle(pOpenThread);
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
					continue;
				}

				ResumeThread(pOpenThread);
				CloseHandle(pOpenThread);
			}
		}
	}

	#endregion
}
