using System;
using System.Runtime.InteropServices;
using System.Threading;
using PelnoTia.GPSToolKit.Exceptions;

namespace PelnoTia.GPSToolKit.Serial
{
	/// <summary>
	/// Serial port on a device path (such as /dev/ttyUSB0 or a pseudo-terminal), driven through
	/// libc: raw 8-bit mode at BaudRate, and a background thread that reports waiting input.
	/// </summary>
	internal class SerialPort
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct PollFd
		{
			public int fd;
			public short events;
			public short revents;
		}

		[DllImport("libc")]
		private static extern int open(string path, int flags);
		[DllImport("libc")]
		private static extern int close(int fd);
		[DllImport("libc")]
		private static extern int fcntl(int fd, int cmd, int arg);
		[DllImport("libc")]
		private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
		[DllImport("libc", SetLastError = true)]
		private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
		[DllImport("libc", SetLastError = true)]
		private static extern int poll([In, Out] PollFd[] fds, UIntPtr nfds, int timeoutMs);
		[DllImport("libc")]
		private static extern int ioctl(int fd, UIntPtr request, out int value);
		[DllImport("libc")]
		private static extern int tcgetattr(int fd, byte[] termios);
		[DllImport("libc")]
		private static extern void cfmakeraw(byte[] termios);
		[DllImport("libc")]
		private static extern int cfsetspeed(byte[] termios, uint speed);
		[DllImport("libc")]
		private static extern int tcsetattr(int fd, int optionalActions, byte[] termios);
		[DllImport("libc")]
		private static extern int tcflush(int fd, int queue);

		// Values shared by Linux on x86-64 and arm64.
		private const int O_RDWR = 0x2;
		private const int O_NOCTTY = 0x100;
		private const int O_NONBLOCK = 0x800;
		private const int F_SETFL = 4;
		private const short POLLIN = 1;
		private const short POLLERR = 8;
		private const short POLLHUP = 0x10;
		private const uint FIONREAD = 0x541B;
		private const int TCSANOW = 0;
		private const int TCIFLUSH = 0;
		private const int TCIOFLUSH = 2;
		private const int EINTR = 4;

		/// <summary>
		/// How long the reader thread waits in one poll, and so how long Close may wait for it.
		/// </summary>
		private const int PollIntervalMs = 100;

		/// <summary>
		/// The file descriptor of the open port; IntPtr.Zero while closed.
		/// </summary>
		public IntPtr m_hCom = IntPtr.Zero;

		/// <summary>
		/// The path given to Open.
		/// </summary>
		public string m_strPortName;

		private int m_BaudRate = 9600;
		private Thread m_ReadThread;
		private volatile bool m_StopReading;

		/// <summary>
		/// Raised from a background thread while input bytes are waiting. The handler runs before
		/// the port is polled again, so it is never raised twice at once.
		/// </summary>
		public event EventHandler DataReceived;

		/// <summary>
		/// Creates a closed port.
		/// </summary>
		public SerialPort()
		{
		}

		/// <summary>
		/// Bits per second; takes effect at the next Open. 4800, 9600, 19200 and 38400 are supported.
		/// </summary>
		public int BaudRate
		{
			get
			{
				return m_BaudRate;
			}
			set
			{
				m_BaudRate = value;
			}
		}

		/// <summary>
		/// Opens the device path in raw mode at BaudRate, discards anything queued and starts
		/// raising DataReceived.
		/// </summary>
		public void Open(string portName)
		{
			if (m_hCom != IntPtr.Zero)
			{
				throw new PortAlreadyOpenException();
			}

			// Opened non-blocking so that open does not wait for a modem's carrier line; reads and
			// writes then block as usual.
			int fd = open(portName, O_RDWR | O_NOCTTY | O_NONBLOCK);
			if (fd < 0)
			{
				throw new PortOpenException();
			}

			try
			{
				fcntl(fd, F_SETFL, 0);

				// struct termios is treated as an opaque buffer, larger than the C library's.
				byte[] termios = new byte[256];
				if (tcgetattr(fd, termios) != 0)
				{
					throw new GetCommStateException();
				}
				cfmakeraw(termios);
				if (cfsetspeed(termios, BaudConstant(m_BaudRate)) != 0 || tcsetattr(fd, TCSANOW, termios) != 0)
				{
					throw new SetCommStateException();
				}
				if (tcflush(fd, TCIOFLUSH) != 0)
				{
					throw new PurgeCommException();
				}
			}
			catch
			{
				close(fd);
				throw;
			}

			m_strPortName = portName;
			m_hCom = new IntPtr(fd);

			m_StopReading = false;
			m_ReadThread = new Thread(new ThreadStart(ReadLoop));
			m_ReadThread.IsBackground = true;
			m_ReadThread.Start();
		}

		/// <summary>
		/// Maps a rate to the termios speed constant.
		/// </summary>
		private static uint BaudConstant(int baudRate)
		{
			switch (baudRate)
			{
				case 4800:
					return 12;
				case 9600:
					return 13;
				case 19200:
					return 14;
				case 38400:
					return 15;
				default:
					throw new SetCommStateException();
			}
		}

		/// <summary>
		/// Stops the reader thread and closes the port; does nothing when the port is closed.
		/// </summary>
		public void Close()
		{
			if (m_hCom == IntPtr.Zero)
			{
				return;
			}

			m_StopReading = true;
			// A DataReceived handler may close the port itself; its thread ends once it returns.
			if (Thread.CurrentThread != m_ReadThread)
			{
				m_ReadThread.Join();
			}

			close(m_hCom.ToInt32());
			m_hCom = IntPtr.Zero;
		}

		/// <summary>
		/// Body of the reader thread: polls the port and raises DataReceived while input waits.
		/// </summary>
		private void ReadLoop()
		{
			int fd = m_hCom.ToInt32();
			PollFd[] fds = new PollFd[1];

			while (!m_StopReading)
			{
				fds[0].fd = fd;
				fds[0].events = POLLIN;
				fds[0].revents = 0;

				int ready = poll(fds, new UIntPtr(1), PollIntervalMs);
				if (ready <= 0 || m_StopReading)
				{
					continue;
				}

				if ((fds[0].revents & POLLIN) == 0 || (fds[0].revents & (POLLERR | POLLHUP)) != 0)
				{
					// A hang-up or error (Linux adds POLLIN to it) is reported at every poll; wait
					// instead of spinning.
					Thread.Sleep(PollIntervalMs);
					continue;
				}

				EventHandler handler = DataReceived;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}

				// A handler that leaves bytes waiting (such as part of a line) gets them again a
				// little later, not at once.
				int waiting;
				if (!m_StopReading && ioctl(fd, new UIntPtr(FIONREAD), out waiting) == 0 && waiting > 0)
				{
					Thread.Sleep(10);
				}
			}
		}

		/// <summary>
		/// The number of input bytes waiting to be read.
		/// </summary>
		public int BytesUsedRQ()
		{
			int waiting;

			if (ioctl(OpenDescriptor(), new UIntPtr(FIONREAD), out waiting) != 0)
			{
				throw new ClearCommErrorException();
			}
			return waiting;
		}

		/// <summary>
		/// Discards the waiting input.
		/// </summary>
		public void ClearRQ()
		{
			if (tcflush(OpenDescriptor(), TCIFLUSH) != 0)
			{
				throw new PurgeCommException();
			}
		}

		/// <summary>
		/// Blocks until count bytes came or timeoutMs ran out, and returns the bytes that came (an
		/// empty array when none did).
		/// </summary>
		public byte[] ReadBinary(int count, int timeoutMs)
		{
			int fd = OpenDescriptor();
			byte[] received = new byte[count];
			int length = 0;
			int deadline = Environment.TickCount + timeoutMs;
			PollFd[] fds = new PollFd[1];

			while (length < count)
			{
				int remaining = Math.Max(0, deadline - Environment.TickCount);

				fds[0].fd = fd;
				fds[0].events = POLLIN;
				fds[0].revents = 0;
				int ready = poll(fds, new UIntPtr(1), remaining);
				if (ready < 0 && Marshal.GetLastWin32Error() == EINTR)
				{
					// Mono's garbage collector stops threads with signals, which interrupt poll.
					continue;
				}
				if (ready <= 0 || (fds[0].revents & POLLIN) == 0)
				{
					break;
				}

				byte[] chunk = new byte[count - length];
				int n = read(fd, chunk, new IntPtr(chunk.Length)).ToInt32();
				if (n <= 0)
				{
					break;
				}
				Array.Copy(chunk, 0, received, length, n);
				length += n;
			}

			if (length < count)
			{
				Array.Resize(ref received, length);
			}
			return received;
		}

		/// <summary>
		/// Writes the bytes and returns how many were written.
		/// </summary>
		public int WriteBinary(byte[] data)
		{
			int fd = OpenDescriptor();
			int written = 0;

			// A signal may interrupt the write, before or after part of the bytes went out.
			while (written < data.Length)
			{
				byte[] rest = new byte[data.Length - written];
				Array.Copy(data, written, rest, 0, rest.Length);
				int n = write(fd, rest, new IntPtr(rest.Length)).ToInt32();
				if (n < 0 && Marshal.GetLastWin32Error() == EINTR)
				{
					continue;
				}
				if (n <= 0)
				{
					break;
				}
				written += n;
			}
			return written;
		}

		/// <summary>
		/// The file descriptor; throws PortClosedException while the port is closed.
		/// </summary>
		private int OpenDescriptor()
		{
			if (m_hCom == IntPtr.Zero)
			{
				throw new PortClosedException();
			}
			return m_hCom.ToInt32();
		}
	}
}
