using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program's own window, clicks its buttons and reads its boxes and files. Each control is
/// found where the program places it.
/// </summary>
public sealed class WindowTests
{
	private static readonly string folder = AppDomain.CurrentDomain.BaseDirectory;

	private static readonly string ports = Path.Combine(folder, "ports");

	private static readonly string[] settings = { "30", "180", "24", "Zyklisch", "MiWa", "60", "120", "5" };

	public WindowTests()
	{
		if (Directory.Exists(ports))
		{
			Directory.Delete(ports, true);
		}
		Directory.CreateDirectory(ports);
		File.WriteAllText(Path.Combine(ports, "COM3"), "");
		File.WriteAllText(Path.Combine(ports, "COM4"), "");
		File.Delete(Path.Combine(folder, "Config.txt"));
		Environment.SetEnvironmentVariable("COMPORT_DIR", ports);
	}

	/// <summary>
	/// Writes the settings file, starts the program and acts on its window once it is open; the
	/// window is closed afterwards unless the action ended the program.
	/// </summary>
	private static void Run(string[] lines, Action<Form> act)
	{
		File.WriteAllLines(Path.Combine(folder, "VDSGL38.txt"), lines);
		Exception failure = null;
		EventHandler idle = null;
		idle = (sender, e) =>
		{
			Application.Idle -= idle;
			Form window = Application.OpenForms[0];
			try
			{
				act(window);
			}
			catch (Exception exception)
			{
				failure = exception;
			}
			if (!window.IsDisposed)
			{
				window.Close();
			}
		};
		Application.Idle += idle;
		_SmallBasicProgram._Main();
		if (failure != null)
		{
			throw failure;
		}
	}

	private static Control At(Form window, int left, int top)
	{
		return window.Controls.Cast<Control>().Single(control => control.Left == left && control.Top == top);
	}

	/// <summary>
	/// The text box of setting row 1 to 8.
	/// </summary>
	private static Control Box(Form window, int row)
	{
		return At(window, 310, 102 + (row - 1) * 80);
	}

	[Fact]
	public void StartShowsSettingsAndPorts()
	{
		Run(settings, window =>
		{
			Assert.Equal(settings, Enumerable.Range(1, 8).Select(row => Box(window, row).Text));
			Assert.Equal("COM3", At(window, 650, 108).Text);
			Assert.Equal("COM4", At(window, 650, 148).Text);
			Assert.Equal("", At(window, 650, 188).Text);
			Assert.Equal("VDSGL38 Infrarot Programmer", window.Text);
		});
	}
}
