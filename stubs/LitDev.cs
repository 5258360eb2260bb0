// Stand-in for the LitDev extension of Small Basic, which no registry here serves: only the members
// that src/_SmallBasicProgram.cs calls. These machines have no serial port and no device, and Mono's
// SerialPort cannot open a pseudo-terminal, so LDCommPort works on files: a port is a file in the folder
// that the environment variable COMPORT_DIR names (no ports when it is unset). OpenPort opens that file
// ("FAILED" when there is none; the baud rate means nothing to a file), TXString appends to it, and
// RXAll gives what it holds beyond what has been read since the port was opened: the file stands for
// the line, so what a device writes to it shows up, and so does the echo of what was sent.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.SmallBasic.Library;

namespace LitDev
{
	public static class LDText
	{
		public static Primitive Replace(Primitive text, Primitive find, Primitive replacement)
		{
			return text.ToString().Replace(find.ToString(), replacement.ToString());
		}
	}

	public static class LDCommPort
	{
		private static string openPort;

		private static int read;

		private static Encoding encoding = Encoding.ASCII;

		/// <summary>
		/// The names of the ports as an array, in name order.
		/// </summary>
		public static Primitive AvailablePorts()
		{
			Primitive ports = "";
			string folder = Environment.GetEnvironmentVariable("COMPORT_DIR");
			if (Directory.Exists(folder))
			{
				int n = 0;
				foreach (string port in Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal))
				{
					ports = Primitive.SetArrayValue(port, ports, ++n);
				}
			}
			return ports;
		}

		/// <summary>
		/// Closes any open port and opens the named one: "SUCCESS", or "FAILED" when there is no such port.
		/// </summary>
		public static Primitive OpenPort(Primitive port, Primitive baudRate)
		{
			string folder = Environment.GetEnvironmentVariable("COMPORT_DIR");
			string file = folder != null ? Path.Combine(folder, port.ToString()) : null;
			openPort = System.IO.File.Exists(file) ? file : null;
			read = 0;
			return openPort != null ? "SUCCESS" : "FAILED";
		}

		public static void SetEncoding(Primitive name)
		{
			encoding = Encoding.GetEncoding(name.ToString());
		}

		/// <summary>
		/// Sends the text to the open port; does nothing when none is open.
		/// </summary>
		public static void TXString(Primitive text)
		{
			if (openPort != null)
			{
				System.IO.File.AppendAllText(openPort, text.ToString(), encoding);
			}
		}

		/// <summary>
		/// What the open port has received and not yet been read; "" when none is open.
		/// </summary>
		public static Primitive RXAll()
		{
			if (openPort == null)
			{
				return "";
			}
			byte[] data = System.IO.File.ReadAllBytes(openPort);
			string received = encoding.GetString(data, read, data.Length - read);
			read = data.Length;
			return received;
		}
	}
}
