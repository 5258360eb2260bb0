using System;

/// <summary>
/// Entry point of the exe: runs the program kept from Small Basic.
/// </summary>
internal static class Start
{
	[STAThread]
	private static void Main()
	{
		_SmallBasicProgram._Main();
	}
}
