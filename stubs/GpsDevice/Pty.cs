// Stand-in for a GPS receiver on a serial line (a Garmin unit speaking the Garmin serial protocol,
// or an NMEA 0183 receiver) for the library's tests and example. This file holds the
// pseudo-terminal it serves on, reached through libc because Mono's System.IO.Ports cannot open a
// pty.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PelnoTia.GPSToolKit.Stubs
{
	/// <summary>
	/// A pseudo-terminal in raw mode whose slave side is reachable through a symbolic link.
	/// </summary>
	internal sealed class Pty
	{
		// The same values on x86-64 and arm64.
		private const int O_RDWR = 2;
		private const int O_NOCTTY = 0x100;
		private const int TCSANOW = 0;
		private const int EINTR = 4;

		private int m_master;
		private int m_slave;

		/// <summary>
		/// The path of the slave side (/dev/pts/N).
		/// </summary>
		public readonly string SlavePath;

		/// <summary>
		/// Opens a pty, sets both sides raw and links the slave side to <paramref name="link"/>,
		/// replacing whatever the link path held.
		/// </summary>
		public Pty(string link)
		{
			m_master = Check(posix_openpt(O_RDWR | O_NOCTTY), "posix_openpt");
			Check(grantpt(m_master), "grantpt");
			Check(unlockpt(m_master), "unlockpt");
			SlavePath = Marshal.PtrToStringAnsi(ptsname(m_master));
			MakeRaw(m_master);
			// Kept open for good, so the pty stays up while the library closes and reopens the port.
			m_slave = Check(open(SlavePath, O_RDWR | O_NOCTTY), "open " + SlavePath);
			MakeRaw(m_slave);
			unlink(link);
			Check(symlink(SlavePath, link), "symlink " + link);
		}

		/// <summary>
		/// Blocks until the host has written something, and returns how many bytes were read.
		/// </summary>
		public int Read(byte[] buffer)
		{
			while (true)
			{
				long n = (long)read(m_master, buffer, (UIntPtr)buffer.Length);
				if (n > 0)
				{
					return (int)n;
				}
				if (n == 0 || Marshal.GetLastWin32Error() != EINTR)
				{
					throw new IOException("read from the pty failed, errno " + Marshal.GetLastWin32Error());
				}
			}
		}

		/// <summary>
		/// Writes all of <paramref name="data"/> to the host.
		/// </summary>
		public void Write(byte[] data)
		{
			while (true)
			{
				long n = (long)write(m_master, data, (UIntPtr)data.Length);
				if (n == data.Length)
				{
					return;
				}
				if (n < 0 && Marshal.GetLastWin32Error() != EINTR)
				{
					throw new IOException("write to the pty failed, errno " + Marshal.GetLastWin32Error());
				}
				if (n > 0)
				{
					byte[] rest = new byte[data.Length - n];
					Array.Copy(data, n, rest, 0, rest.Length);
					data = rest;
				}
			}
		}

		private static void MakeRaw(int fd)
		{
			// struct termios is opaque here; 256 bytes hold it on every Linux.
			byte[] termios = new byte[256];
			Check(tcgetattr(fd, termios), "tcgetattr");
			cfmakeraw(termios);
			Check(tcsetattr(fd, TCSANOW, termios), "tcsetattr");
		}

		private static int Check(int result, string call)
		{
			if (result < 0)
			{
				throw new IOException(call + " failed, errno " + Marshal.GetLastWin32Error());
			}
			return result;
		}

		[DllImport("libc", SetLastError = true)]
		private static extern int posix_openpt(int flags);

		[DllImport("libc", SetLastError = true)]
		private static extern int grantpt(int fd);

		[DllImport("libc", SetLastError = true)]
		private static extern int unlockpt(int fd);

		[DllImport("libc", SetLastError = true)]
		private static extern IntPtr ptsname(int fd);

		[DllImport("libc", SetLastError = true)]
		private static extern int open(string path, int flags);

		[DllImport("libc", SetLastError = true)]
		private static extern int tcgetattr(int fd, byte[] termios);

		[DllImport("libc")]
		private static extern void cfmakeraw(byte[] termios);

		[DllImport("libc", SetLastError = true)]
		private static extern int tcsetattr(int fd, int actions, byte[] termios);

		[DllImport("libc", SetLastError = true)]
		private static extern IntPtr read(int fd, byte[] buffer, UIntPtr count);

		[DllImport("libc", SetLastError = true)]
		private static extern IntPtr write(int fd, byte[] buffer, UIntPtr count);

		[DllImport("libc", SetLastError = true)]
		private static extern int symlink(string target, string link);

		[DllImport("libc", SetLastError = true)]
		private static extern int unlink(string path);
	}
}
