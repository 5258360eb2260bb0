/*
 * Drives the program end to end through its real window. Each test writes the settings file,
 * starts the program's own message loop, and acts on the window when it first goes idle. The
 * constructor resets the shared state every test relies on: a fresh port folder with empty COM3
 * and COM4 files, no saved port choice, and COMPORT_DIR pointing at that folder. Controls are
 * found by their exact position, so Row and the coordinates in the tests must match the program's
 * layout. Port files stand for serial lines, so what the program sends can be read back from them.
 */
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
		// The files start empty, so RXAll has no earlier bytes to return and a send can be checked
		// against the whole file.
		File.WriteAllText(Path.Combine(ports, "COM3"), "");
		File.WriteAllText(Path.Combine(ports, "COM4"), "");
		// File.Delete does nothing when the file is absent; removing it means the program starts
		// with no port chosen.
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
		// The handler unhooks itself on its first run, so the action runs only once per start.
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
				// This exception is raised inside the message loop, so it is kept and rethrown
				// after _Main returns, which fails the test in the usual way.
				failure = exception;
			}
			if (!window.IsDisposed)
			{
				// Closing the window ends Application.Run in EndProgram, so _Main returns to Run.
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
		// Single throws when no control or more than one control sits at that point, so a control
		// that has moved fails the test.
		return window.Controls.Cast<Control>().Single(control => control.Left == left && control.Top == top);
	}

	/// <summary>
	/// The text box of setting row 1 to 8.
	/// </summary>
	private static Control Box(Form window, int row)
	{
		// The text box sits 2 pixels below its row's buttons.
		return At(window, 310, Row(row) + 2);
	}

	private static void Click(Form window, int left, int top)
	{
		((Button)At(window, left, top)).PerformClick();
	}

	/// <summary>
	/// The top of setting row 1 to 8, where its buttons sit: "--" at 202, "-" at 250, "+" at 500,
	/// "++" at 530; "Alle" and " MW " at 200, "Nach" and "MWHS" at 500.
	/// </summary>
	private static int Row(int row)
	{
		// Row 1 is at 100 and row 8 at 660, with each row 80 pixels below the one before.
		return 100 + (row - 1) * 80;
	}

	private static string[] Saved()
	{
		return File.ReadAllLines(Path.Combine(folder, "VDSGL38.txt"));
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

	[Fact]
	public void StepButtonsChangeByOneAndTen()
	{
		Run(settings, window =>
		{
			Click(window, 500, Row(1));
			Click(window, 530, Row(2));
			Click(window, 250, Row(6));
			Click(window, 202, Row(7));
			// Worked through: 30+1=31, 180+10=190, 60−1=59, 120−10=110.
			Assert.Equal(new[] { "31", "190", "59", "110" }, new[] { 1, 2, 6, 7 }.Select(row => Box(window, row).Text));
		});
	}

	[Fact]
	public void StepsStopAtTheirBounds()
	{
		Run(new[] { "999", "0", "99", "Zyklisch", "MiWa", "10", "990", "90" }, window =>
		{
			Click(window, 500, Row(1));
			Click(window, 250, Row(2));
			Click(window, 500, Row(3));
			Click(window, 202, Row(6));
			Click(window, 530, Row(7));
			Click(window, 530, Row(8));
			Assert.Equal(new[] { "999", "0", "99", "10", "990", "90" }, new[] { 1, 2, 3, 6, 7, 8 }.Select(row => Box(window, row).Text));
		});
	}

	[Fact]
	public void ModeButtonsSetRows4And5()
	{
		Run(settings, window =>
		{
			Click(window, 500, Row(4));
			Click(window, 500, Row(5));
			Assert.Equal("Folgend", Box(window, 4).Text);
			Assert.Equal("V1+V2", Box(window, 5).Text);
			Click(window, 200, Row(4));
			Click(window, 200, Row(5));
			Assert.Equal("Zyklisch", Box(window, 4).Text);
			Assert.Equal("MiWa", Box(window, 5).Text);
		});
	}

	[Fact]
	public void UnknownModeTextIsReplacedOnAnyClick()
	{
		Run(new[] { "30", "180", "24", "zyklisch", "", "60", "120", "5" }, window =>
		{
			Click(window, 202, Row(8));
			Assert.Equal("Zyklisch", Box(window, 4).Text);
			Assert.Equal("MiWa", Box(window, 5).Text);
		});
	}

	[Fact]
	public void SpeichernRoundsCutsAndWrites()
	{
		Run(settings, window =>
		{
			Box(window, 1).Text = "12.6";
			Box(window, 2).Text = "1234";
			Box(window, 3).Text = "123";
			Box(window, 6).Text = "";
			Click(window, 650, 450);
		});
		// Expected: 12.6 rounds to 13, 1234 keeps its first three characters and 123 its first
		// two, and the empty box becomes 0.
		Assert.Equal(new[] { "13", "123", "12", "Zyklisch", "MiWa", "0", "120", "5" }, Saved());
	}

	[Fact]
	public void SpeichernUndEndeSavesAndEnds()
	{
		Form closed = null;
		Run(settings, window =>
		{
			Click(window, 500, Row(1));
			Click(window, 650, 550);
			closed = window;
		});
		Assert.True(closed.IsDisposed);
		Assert.Equal("31", Saved()[0]);
	}

	private static string Port(string name)
	{
		return File.ReadAllText(Path.Combine(ports, name));
	}

	[Fact]
	public void StarChoosesPortAndSavesIt()
	{
		Run(settings, window =>
		{
			Click(window, 820, 146);
			Assert.Equal("COM4", At(window, 750, 83).Text);
		});
		Assert.Equal("COM4", File.ReadAllLines(Path.Combine(folder, "Config.txt"))[0]);
	}

	[Fact]
	public void SendenSendsLineToPortChosenBeforeAndShowsWhatCameBack()
	{
		// The first run chooses COM4 and saves it to Config.txt, so the second start must read
		// that choice back.
		Run(settings, window => Click(window, 820, 146));
		Run(settings, window =>
		{
			Click(window, 650, 500);
			Assert.Equal("030,180,24,0,0,060,120,05", Port("COM4"));
			Assert.Equal("", Port("COM3"));
			// The port file stands for the line, so the sent line comes back as received.
			Assert.Equal("Empfangen: 030,180,24,0,0,060,120,05", At(window, 200, 750).Text);
			Click(window, 530, Row(8));
			Click(window, 650, 500);
			// The ++ click takes row 8 from 5 to 15, and the last field of the line follows.
			Assert.Equal("Gesendet: 030,180,24,0,0,060,120,15", At(window, 200, 720).Text);
		});
	}

	[Fact]
	public void SendenWithNoPortOrAGoneOneWritesNothing()
	{
		Run(settings, window =>
		{
			Click(window, 650, 500);
			Click(window, 820, 106);
			// With its file gone, the chosen port can no longer be found when sending.
			File.Delete(Path.Combine(ports, "COM3"));
			Click(window, 650, 500);
			Assert.Equal("Gesendet: 030,180,24,0,0,060,120,05", At(window, 200, 720).Text);
		});
		// Neither send may recreate COM3 or write to COM4.
		Assert.Equal(new[] { "COM4" }, Directory.GetFiles(ports).Select(Path.GetFileName));
		Assert.Equal("", Port("COM4"));
	}
}
