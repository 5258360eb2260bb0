using LitDev;
using Microsoft.SmallBasic.Library;

internal sealed class _SmallBasicProgram
{
	/// <summary>
	/// Path of the settings file. Line N holds setting N; _Main reads it at start and
	/// datenschreiben rewrites it.
	/// </summary>
	private static Primitive filename;

	private static Primitive configname;

	private static Primitive newline;

	private static Primitive i;

	/// <summary>
	/// Vertical positions of the eight setting rows, 1-based. Entry i is 100 + (i - 1) * 80, giving
	/// 100, 180 ... 660.
	/// </summary>
	private static Primitive zeile;

	private static Primitive c;

	/// <summary>
	/// Vertical positions of the six port rows, 1-based. Entry c is 108 + (c - 1) * 40, giving 108,
	/// 148 ... 308.
	/// </summary>
	private static Primitive pos;

	/// <summary>
	/// String returned by LDCommPort.AvailablePorts; portaufruf cuts the port names out of it.
	/// </summary>
	private static Primitive port;

	private static Primitive status;

	private static Primitive comport;

	private static Primitive gesamtlänge;

	/// <summary>
	/// Text boxes that show the port names p1 to p6, one per row of pos.
	/// </summary>
	private static Primitive comport1;

	private static Primitive comport2;

	private static Primitive comport3;

	private static Primitive comport4;

	private static Primitive comport5;

	private static Primitive comport6;

	/// <summary>
	/// The "*" buttons beside those boxes; each one makes the matching p value the new comport.
	/// </summary>
	private static Primitive portwahl1;

	private static Primitive portwahl2;

	private static Primitive portwahl3;

	private static Primitive portwahl4;

	private static Primitive portwahl5;

	private static Primitive portwahl6;

	private static Primitive speichern;

	private static Primitive senden;

	private static Primitive ende;

	private static Primitive bild;

	private static Primitive txt1;

	private static Primitive txt2;

	private static Primitive txt3;

	private static Primitive txt4;

	private static Primitive txt5;

	private static Primitive txt6;

	/// <summary>
	/// Port names cut from port by portaufruf. A p stays empty when its "n=" marker is not found.
	/// </summary>
	private static Primitive p1;

	private static Primitive p2;

	private static Primitive p3;

	private static Primitive p4;

	private static Primitive p5;

	private static Primitive p6;

	private static Primitive links;

	private static Primitive button1m;

	private static Primitive button1p;

	private static Primitive button1mm;

	private static Primitive button1pp;

	private static Primitive button2m;

	private static Primitive button2p;

	private static Primitive button2mm;

	private static Primitive button2pp;

	private static Primitive button3m;

	private static Primitive button3p;

	private static Primitive button3mm;

	private static Primitive button3pp;

	private static Primitive button4m;

	private static Primitive button4p;

	private static Primitive button5m;

	private static Primitive button5p;

	private static Primitive button6m;

	private static Primitive button6p;

	private static Primitive button6mm;

	private static Primitive button6pp;

	private static Primitive button7m;

	private static Primitive button7p;

	private static Primitive button7mm;

	private static Primitive button7pp;

	private static Primitive button8m;

	private static Primitive button8p;

	private static Primitive button8mm;

	private static Primitive button8pp;

	/// <summary>
	/// The eight setting boxes. dateneinlesen reads their text on every click.
	/// </summary>
	private static Primitive textbox1;

	private static Primitive textbox2;

	private static Primitive textbox3;

	private static Primitive textbox4;

	private static Primitive textbox5;

	private static Primitive textbox6;

	private static Primitive textbox7;

	private static Primitive textbox8;

	private static Primitive textu1;

	private static Primitive textu2;

	private static Primitive textu3;

	private static Primitive textu4;

	private static Primitive textu5;

	private static Primitive textu6;

	private static Primitive textu7;

	private static Primitive textu8;

	/// <summary>
	/// Bounded setting strings built by dateneinlesen. taster compares and steps them, and
	/// datenschreiben stores them.
	/// </summary>
	private static Primitive text1;

	private static Primitive text2;

	private static Primitive text3;

	private static Primitive text4;

	private static Primitive text5;

	private static Primitive text6;

	private static Primitive text7;

	private static Primitive text8;

	/// <summary>
	/// Handle of the button behind the current click; every branch of taster compares against it.
	/// </summary>
	private static Primitive buttonclicked;

	private static Primitive l1;

	private static Primitive l2;

	private static Primitive l3;

	private static Primitive l4;

	private static Primitive l5;

	private static Primitive l6;

	private static Primitive l7;

	private static Primitive l8;

	/// <summary>
	/// Zero-padded forms of text1..text8 that are joined into sendetext.
	/// </summary>
	private static Primitive textout1;

	private static Primitive textout2;

	private static Primitive textout3;

	private static Primitive textout4;

	private static Primitive textout5;

	private static Primitive textout6;

	private static Primitive textout7;

	private static Primitive textout8;

	private static Primitive sendetext;

	/// <summary>
	/// Shape showing the last line sent. It is removed and re-added on each send, so only one is
	/// ever shown.
	/// </summary>
	private static Primitive ir;

	/// <summary>
	/// Shape showing the chosen port name beside the "Comport:" heading.
	/// </summary>
	private static Primitive z1;

	private static Primitive x;

	/// <summary>
	/// Shape showing the last received text; rxanzeige replaces it.
	/// </summary>
	private static Primitive empfangen;

	/// <summary>
	/// Builds the window, lays out the controls from the zeile and pos tables, opens the stored
	/// port, fills the boxes from the settings file and attaches taster. All later work runs in
	/// taster, once per click.
	/// </summary>
	internal static void _Main()
	{
		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
		filename = Program.Directory + "\\VDSGL38.txt";
		configname = Program.Directory + "\\Config.txt";
		GraphicsWindow.Show();
		GraphicsWindow.Title = "VDSGL38 Infrarot Programmer";
		GraphicsWindow.Top = 100;
		GraphicsWindow.Left = 200;
		GraphicsWindow.Height = 800;
		GraphicsWindow.Width = 1080;
		GraphicsWindow.BackgroundColor = "LightYellow";
		GraphicsWindow.BrushColor = "Blue";
		GraphicsWindow.FontName = "Courier New";
		GraphicsWindow.FontSize = 20;
		GraphicsWindow.CanResize = "True";
		GraphicsWindow.DrawText(380, 0, "VDSGL38 Infrarot Programmer");
		GraphicsWindow.DrawText(320, 20, "Dralalix electronics GmbH V1.21.26.11");
		newline = Text.GetCharacter(13) + Text.GetCharacter(10);
		i = 1;
		// Fills zeile before any control is placed, because every setting row below takes its y
		// from it.
		while (Primitive.ConvertToBoolean(i <= 8))
		{
			zeile = Primitive.SetArrayValue(100 + (i - 1) * 80, zeile, i);
			i += 1;
		}
		c = 1;
		// Fills pos first as well, since the port boxes, the "*" buttons and the "Comport:"
		// heading take their y from it.
		while (Primitive.ConvertToBoolean(c <= 6))
		{
			pos = Primitive.SetArrayValue(108 + (c - 1) * 40, pos, c);
			c += 1;
		}
		port = LDCommPort.AvailablePorts();
		comport = File.ReadLine(configname, 1);
		status = LDCommPort.OpenPort(comport, 600);
		LDCommPort.SetEncoding("ASCII");
		gesamtlänge = Text.GetLength(port);
		comport1 = Controls.AddTextBox(650, Primitive.GetArrayValue(pos, 1));
		comport2 = Controls.AddTextBox(650, Primitive.GetArrayValue(pos, 2));
		comport3 = Controls.AddTextBox(650, Primitive.GetArrayValue(pos, 3));
		comport4 = Controls.AddTextBox(650, Primitive.GetArrayValue(pos, 4));
		comport5 = Controls.AddTextBox(650, Primitive.GetArrayValue(pos, 5));
		comport6 = Controls.AddTextBox(650, Primitive.GetArrayValue(pos, 6));
		portwahl1 = Controls.AddButton("*", 820, Primitive.GetArrayValue(pos, 1) - 2);
		portwahl2 = Controls.AddButton("*", 820, Primitive.GetArrayValue(pos, 2) - 2);
		portwahl3 = Controls.AddButton("*", 820, Primitive.GetArrayValue(pos, 3) - 2);
		portwahl4 = Controls.AddButton("*", 820, Primitive.GetArrayValue(pos, 4) - 2);
		portwahl5 = Controls.AddButton("*", 820, Primitive.GetArrayValue(pos, 5) - 2);
		portwahl6 = Controls.AddButton("*", 820, Primitive.GetArrayValue(pos, 6) - 2);
		speichern = Controls.AddButton("Speichern", 650, 450);
		senden = Controls.AddButton("Senden", 650, 500);
		ende = Controls.AddButton("Speichern + Ende", 650, 550);
		// The image is placed off-screen, then animated to 267, 470 over 2000 ms and scaled to 19%
		// of its width and 18% of its height.
		bild = Shapes.AddImage(Program.Directory + "\\braredor.bmp");
		Shapes.Move(bild, -420, -180);
		Shapes.Animate(bild, 267, 470, 2000);
		Shapes.Zoom(bild, 0.19, 0.18);
		// 1-based positions of "1=" to "6=" in port. Text.GetIndexOf gives 0 when a marker is
		// absent, and portaufruf uses that to skip the slot.
		txt1 = Text.GetIndexOf(port, "1=");
		txt2 = Text.GetIndexOf(port, "2=");
		txt3 = Text.GetIndexOf(port, "3=");
		txt4 = Text.GetIndexOf(port, "4=");
		txt5 = Text.GetIndexOf(port, "5=");
		txt6 = Text.GetIndexOf(port, "6=");
		// Has to run after txt1..txt6 are set and before the port boxes are filled, because it
		// produces p1..p6.
		portaufruf();
		Controls.SetTextBoxText(comport1, p1);
		Controls.SetTextBoxText(comport2, p2);
		Controls.SetTextBoxText(comport3, p3);
		Controls.SetTextBoxText(comport4, p4);
		Controls.SetTextBoxText(comport5, p5);
		Controls.SetTextBoxText(comport6, p6);
		// links is the x of the row labels; each label sits 25 above its row's y.
		links = 250;
		GraphicsWindow.DrawText(links, Primitive.GetArrayValue(zeile, 1) - 25, "     Duschzeit Sek.:");
		GraphicsWindow.DrawText(links, Primitive.GetArrayValue(zeile, 2) - 25, "    Hygienezeit Sek.:");
		GraphicsWindow.DrawText(links, Primitive.GetArrayValue(zeile, 3) - 25, " Hygiene Vorlaufzeit Std.:");
		GraphicsWindow.DrawText(links, Primitive.GetArrayValue(zeile, 4) - 25, "Hygienespülung Zykl./Folg.:");
		GraphicsWindow.DrawText(links, Primitive.GetArrayValue(zeile, 5) - 25, "Mischwasser /Beide Veltile");
		GraphicsWindow.DrawText(links, Primitive.GetArrayValue(zeile, 6) - 25, " Desinfektionszeit Sek:");
		GraphicsWindow.DrawText(links, Primitive.GetArrayValue(zeile, 7) - 25, "   Nachkühlzeit Sek.:");
		GraphicsWindow.DrawText(links, Primitive.GetArrayValue(zeile, 8) - 25, "    Sendekennung Nr:");
		GraphicsWindow.DrawText(650, Primitive.GetArrayValue(pos, 1) - 25, "Comport:");
		// Buttons are created at size 30, so their captions are larger than the labels. taster
		// sets the size back to 20 before it adds text shapes.
		GraphicsWindow.FontSize = 30;
		// Each numeric row has "--" at x 202, "-" at 250, the box at 310, "+" at 500 and "++" at
		// 530. Rows 4 and 5 have two choice buttons instead.
		button1m = Controls.AddButton("-", 250, Primitive.GetArrayValue(zeile, 1));
		button1p = Controls.AddButton("+", 500, Primitive.GetArrayValue(zeile, 1));
		button1mm = Controls.AddButton("--", 202, Primitive.GetArrayValue(zeile, 1));
		button1pp = Controls.AddButton("++", 530, Primitive.GetArrayValue(zeile, 1));
		button2m = Controls.AddButton("-", 250, Primitive.GetArrayValue(zeile, 2));
		button2p = Controls.AddButton("+", 500, Primitive.GetArrayValue(zeile, 2));
		button2mm = Controls.AddButton("--", 202, Primitive.GetArrayValue(zeile, 2));
		button2pp = Controls.AddButton("++", 530, Primitive.GetArrayValue(zeile, 2));
		button3m = Controls.AddButton("-", 250, Primitive.GetArrayValue(zeile, 3));
		button3p = Controls.AddButton("+", 500, Primitive.GetArrayValue(zeile, 3));
		button3mm = Controls.AddButton("--", 202, Primitive.GetArrayValue(zeile, 3));
		button3pp = Controls.AddButton("++", 530, Primitive.GetArrayValue(zeile, 3));
		button4m = Controls.AddButton("Alle", 200, Primitive.GetArrayValue(zeile, 4));
		button4p = Controls.AddButton("Nach", 500, Primitive.GetArrayValue(zeile, 4));
		button5m = Controls.AddButton(" MW ", 200, Primitive.GetArrayValue(zeile, 5));
		button5p = Controls.AddButton("MWHS", 500, Primitive.GetArrayValue(zeile, 5));
		button6m = Controls.AddButton("-", 250, Primitive.GetArrayValue(zeile, 6));
		button6p = Controls.AddButton("+", 500, Primitive.GetArrayValue(zeile, 6));
		button6mm = Controls.AddButton("--", 202, Primitive.GetArrayValue(zeile, 6));
		button6pp = Controls.AddButton("++", 530, Primitive.GetArrayValue(zeile, 6));
		button7m = Controls.AddButton("-", 250, Primitive.GetArrayValue(zeile, 7));
		button7p = Controls.AddButton("+", 500, Primitive.GetArrayValue(zeile, 7));
		button7mm = Controls.AddButton("--", 202, Primitive.GetArrayValue(zeile, 7));
		button7pp = Controls.AddButton("++", 530, Primitive.GetArrayValue(zeile, 7));
		button8m = Controls.AddButton("-", 250, Primitive.GetArrayValue(zeile, 8));
		button8p = Controls.AddButton("+", 500, Primitive.GetArrayValue(zeile, 8));
		button8mm = Controls.AddButton("--", 202, Primitive.GetArrayValue(zeile, 8));
		button8pp = Controls.AddButton("++", 530, Primitive.GetArrayValue(zeile, 8));
		textbox1 = Controls.AddTextBox(310, Primitive.GetArrayValue(zeile, 1) + 2);
		textbox2 = Controls.AddTextBox(310, Primitive.GetArrayValue(zeile, 2) + 2);
		textbox3 = Controls.AddTextBox(310, Primitive.GetArrayValue(zeile, 3) + 2);
		textbox4 = Controls.AddTextBox(310, Primitive.GetArrayValue(zeile, 4) + 2);
		textbox5 = Controls.AddTextBox(310, Primitive.GetArrayValue(zeile, 5) + 2);
		textbox6 = Controls.AddTextBox(310, Primitive.GetArrayValue(zeile, 6) + 2);
		textbox7 = Controls.AddTextBox(310, Primitive.GetArrayValue(zeile, 7) + 2);
		textbox8 = Controls.AddTextBox(310, Primitive.GetArrayValue(zeile, 8) + 2);
		// Each box starts with line N of the settings file as it is. Bounds are applied only when
		// dateneinlesen runs on the next click.
		Controls.SetTextBoxText(textbox1, File.ReadLine(filename, "1"));
		Controls.SetTextBoxText(textbox2, File.ReadLine(filename, "2"));
		Controls.SetTextBoxText(textbox3, File.ReadLine(filename, "3"));
		Controls.SetTextBoxText(textbox4, File.ReadLine(filename, "4"));
		Controls.SetTextBoxText(textbox5, File.ReadLine(filename, "5"));
		Controls.SetTextBoxText(textbox6, File.ReadLine(filename, "6"));
		Controls.SetTextBoxText(textbox7, File.ReadLine(filename, "7"));
		Controls.SetTextBoxText(textbox8, File.ReadLine(filename, "8"));
		// The handler is attached last, so a click cannot reach taster before every control and
		// field it uses exists.
		Controls.ButtonClicked += taster;
		TextWindow.PauseIfVisible();
		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
	}

	/// <summary>
	/// Builds text1..text8 from the boxes. Numeric rows are rounded, raised to at least 0 and cut
	/// to a fixed length. Non-numeric text rounds to 0 and gives "0", so these strings are never
	/// empty.
	/// </summary>
	internal static void dateneinlesen()
	{
		textu1 = Controls.GetTextBoxText(textbox1);
		textu2 = Controls.GetTextBoxText(textbox2);
		textu3 = Controls.GetTextBoxText(textbox3);
		textu4 = Controls.GetTextBoxText(textbox4);
		textu5 = Controls.GetTextBoxText(textbox5);
		textu6 = Controls.GetTextBoxText(textbox6);
		textu7 = Controls.GetTextBoxText(textbox7);
		textu8 = Controls.GetTextBoxText(textbox8);
		// Rounded first, raised to 0 if below it, then cut to 3 characters. For example, 12.6
		// becomes "13", -5 becomes "0", and 1234 becomes "123", not 999.
		text1 = Text.GetSubText(Math.Max(0, Math.Round(textu1)), 1, 3);
		text2 = Text.GetSubText(Math.Max(0, Math.Round(textu2)), 1, 3);
		// Rows 3 and 8 keep only 2 characters; for example 150 becomes "15".
		text3 = Text.GetSubText(Math.Max(0, Math.Round(textu3)), 1, 2);
		// Rows 4 and 5 are copied unchanged; taster checks them against their two allowed words.
		text4 = textu4;
		text5 = textu5;
		text6 = Text.GetSubText(Math.Max(0, Math.Round(textu6)), 1, 3);
		text7 = Text.GetSubText(Math.Max(0, Math.Round(textu7)), 1, 3);
		text8 = Text.GetSubText(Math.Max(0, Math.Round(textu8)), 1, 2);
	}

	internal static void datenschreiben()
	{
		File.WriteLine(filename, 1, text1);
		File.WriteLine(filename, 2, text2);
		File.WriteLine(filename, 3, text3);
		File.WriteLine(filename, 4, text4);
		File.WriteLine(filename, 5, text5);
		File.WriteLine(filename, 6, text6);
		File.WriteLine(filename, 7, text7);
		File.WriteLine(filename, 8, text8);
	}

	/// <summary>
	/// Click handler. It reads the boxes, forces rows 4 and 5 back to an allowed word, then runs at
	/// most one step or action from the else-if chain. The port choice and Ende are checked
	/// separately after that chain.
	/// </summary>
	internal static void taster()
	{
		buttonclicked = Controls.LastClickedButton;
		// Runs before every comparison below, so text1..text8 match the boxes at the moment of the
		// click.
		dateneinlesen();
		// Any other text in row 4 is replaced with "Zyklisch". text4 still holds the old text
		// until the next dateneinlesen, which is why Speichern, Senden and Ende read the boxes
		// again.
		if (Primitive.ConvertToBoolean(Primitive.op_Or(text4 == "Folgend", text4 == "Zyklisch")))
		{
		}
		else
		{
			Controls.SetTextBoxText(textbox4, "Zyklisch");
		}
		// Row 5 is corrected the same way, falling back to "MiWa".
		if (Primitive.ConvertToBoolean(Primitive.op_Or(text5 == "MiWa", text5 == "V1+V2")))
		{
		}
		else
		{
			Controls.SetTextBoxText(textbox5, "MiWa");
		}
		// A step fires only inside its bound; outside the bound the click plays no sound and
		// changes nothing. A 3-digit row has "-" above 0, "+" below 999, "--" above 10 and "++"
		// below 990, so it stays within 0..999. For example, 11 with "--" gives 1 while 10 stays,
		// and 989 with "++" gives 999 while 990 stays.
		if (Primitive.ConvertToBoolean(Primitive.op_And(button1m == buttonclicked, text1 > 0)))
		{
			Sound.PlayClick();
			// text1 is a digit string, so Primitive subtraction works on the number; for example
			// "13" - 1 gives 12.
			Controls.SetTextBoxText(textbox1, text1 - 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button1p == buttonclicked, text1 < 999)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox1, text1 + 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button1mm == buttonclicked, text1 > 10)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox1, text1 - 10);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button1pp == buttonclicked, text1 < 990)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox1, text1 + 10);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button2m == buttonclicked, text2 > 0)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox2, text2 - 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button2p == buttonclicked, text2 < 999)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox2, text2 + 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button2mm == buttonclicked, text2 > 10)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox2, text2 - 10);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button2pp == buttonclicked, text2 < 990)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox2, text2 + 10);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button3m == buttonclicked, text3 > 0)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox3, text3 - 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button3p == buttonclicked, text3 < 99)))
		{
			// Rows 3 and 8 use 99 and 90 as upper bounds, matching their 2-character cut in
			// dateneinlesen.
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox3, text3 + 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button3mm == buttonclicked, text3 > 10)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox3, text3 - 10);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button3pp == buttonclicked, text3 < 90)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox3, text3 + 10);
		}
		else if (Primitive.ConvertToBoolean(button4m == buttonclicked))
		{
			// Rows 4 and 5 have no bounds: each of their buttons writes one of the two allowed
			// words directly.
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox4, "Zyklisch");
		}
		else if (Primitive.ConvertToBoolean(button4p == buttonclicked))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox4, "Folgend");
		}
		else if (Primitive.ConvertToBoolean(button5m == buttonclicked))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox5, "MiWa");
		}
		else if (Primitive.ConvertToBoolean(button5p == buttonclicked))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox5, "V1+V2");
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button6m == buttonclicked, text6 > 0)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox6, text6 - 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button6p == buttonclicked, text6 < 999)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox6, text6 + 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button6mm == buttonclicked, text6 > 10)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox6, text6 - 10);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button6pp == buttonclicked, text6 < 990)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox6, text6 + 10);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button7m == buttonclicked, text7 > 0)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox7, text7 - 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button7p == buttonclicked, text7 < 999)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox7, text7 + 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button7mm == buttonclicked, text7 > 10)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox7, text7 - 10);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button7pp == buttonclicked, text7 < 990)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox7, text7 + 10);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button8m == buttonclicked, text8 > 0)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox8, text8 - 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button8p == buttonclicked, text8 < 99)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox8, text8 + 1);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button8mm == buttonclicked, text8 > 10)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox8, text8 - 10);
		}
		else if (Primitive.ConvertToBoolean(Primitive.op_And(button8pp == buttonclicked, text8 < 90)))
		{
			Sound.PlayClick();
			Controls.SetTextBoxText(textbox8, text8 + 10);
		}
		else if (Primitive.ConvertToBoolean(speichern == buttonclicked))
		{
			Sound.PlayClick();
			// Reads the boxes again after the correction above, so the file gets an allowed word
			// for rows 4 and 5.
			dateneinlesen();
			datenschreiben();
		}
		else if (Primitive.ConvertToBoolean(senden == buttonclicked))
		{
			Sound.PlayClick();
			// Senden saves first, then builds the line from those same values.
			dateneinlesen();
			datenschreiben();
			// Lengths are 1..3 for rows 1, 2, 6 and 7 and 1..2 for rows 3 and 8, because
			// dateneinlesen never leaves these rows empty. One padding case therefore always
			// applies.
			l1 = Text.GetLength(text1);
			l2 = Text.GetLength(text2);
			l3 = Text.GetLength(text3);
			l4 = Text.GetLength(text4);
			l5 = Text.GetLength(text5);
			l6 = Text.GetLength(text6);
			l7 = Text.GetLength(text7);
			l8 = Text.GetLength(text8);
			// Pads to 3 digits: "5" becomes "005", "30" becomes "030", and "120" stays as it is.
			if (Primitive.ConvertToBoolean(l1 == 1))
			{
				textout1 = Text.Append("00", text1);
			}
			else if (Primitive.ConvertToBoolean(l1 == 2))
			{
				textout1 = Text.Append("0", text1);
			}
			else if (Primitive.ConvertToBoolean(l1 == 3))
			{
				textout1 = Text.Append("", text1);
			}
			if (Primitive.ConvertToBoolean(l2 == 1))
			{
				textout2 = Text.Append("00", text2);
			}
			else if (Primitive.ConvertToBoolean(l2 == 2))
			{
				textout2 = Text.Append("0", text2);
			}
			else if (Primitive.ConvertToBoolean(l2 == 3))
			{
				textout2 = Text.Append("", text2);
			}
			// Rows 3 and 8 pad to 2 digits; for example "7" becomes "07".
			if (Primitive.ConvertToBoolean(l3 == 1))
			{
				textout3 = Text.Append("0", text3);
			}
			else if (Primitive.ConvertToBoolean(l3 == 2))
			{
				textout3 = Text.Append("", text3);
			}
			// Rows 4 and 5 become one digit each: "Folgend" 1 and "Zyklisch" 0, "MiWa" 0 and
			// "V1+V2" 1. The second dateneinlesen makes sure one of the two words always matches.
			if (Primitive.ConvertToBoolean(text4 == "Folgend"))
			{
				textout4 = "1";
			}
			else if (Primitive.ConvertToBoolean(text4 == "Zyklisch"))
			{
				textout4 = "0";
			}
			if (Primitive.ConvertToBoolean(text5 == "MiWa"))
			{
				textout5 = "0";
			}
			else if (Primitive.ConvertToBoolean(text5 == "V1+V2"))
			{
				textout5 = "1";
			}
			if (Primitive.ConvertToBoolean(l6 == 1))
			{
				textout6 = Text.Append("00", text6);
			}
			else if (Primitive.ConvertToBoolean(l6 == 2))
			{
				textout6 = Text.Append("0", text6);
			}
			else if (Primitive.ConvertToBoolean(l6 == 3))
			{
				textout6 = Text.Append("", text6);
			}
			if (Primitive.ConvertToBoolean(l7 == 1))
			{
				textout7 = Text.Append("00", text7);
			}
			else if (Primitive.ConvertToBoolean(l7 == 2))
			{
				textout7 = Text.Append("0", text7);
			}
			else if (Primitive.ConvertToBoolean(l7 == 3))
			{
				textout7 = Text.Append("", text7);
			}
			if (Primitive.ConvertToBoolean(l8 == 1))
			{
				textout8 = Text.Append("0", text8);
			}
			else if (Primitive.ConvertToBoolean(l8 == 2))
			{
				textout8 = Text.Append("", text8);
			}
			// Opens comport again, so a port picked with a "*" button since start is the one used
			// for this send.
			status = LDCommPort.OpenPort(comport, 600);
			// Joins the eight parts with commas in row order and adds no line ending. For example
			// 5, 30, 7, Folgend, MiWa, 120, 0, 3 gives "005,030,07,1,0,120,000,03".
			sendetext = Text.Append(textout1, "," + Text.Append(textout2, "," + Text.Append(textout3, "," + Text.Append(textout4, "," + Text.Append(textout5, "," + Text.Append(textout6, "," + Text.Append(textout7, "," + Text.Append(textout8, ""))))))));
			LDCommPort.TXString(sendetext);
			// Back to 20 before AddText, so the status line uses the label size and not the button
			// size.
			GraphicsWindow.FontSize = 20;
			Shapes.Remove(ir);
			ir = Shapes.AddText("Gesendet: " + sendetext);
			Shapes.Move(ir, 200, 720);
			// Called straight after TXString, with no delay in between.
			rxanzeige();
		}
		// Restores the label size for the port-name shape added below.
		GraphicsWindow.FontSize = 20;
		if (Primitive.ConvertToBoolean(portwahl1 == buttonclicked))
		{
			Sound.PlayClick();
			Shapes.Remove(z1);
			z1 = Shapes.AddText(p1);
			File.WriteLine(configname, 1, p1);
			comport = p1;
		}
		else if (Primitive.ConvertToBoolean(portwahl2 == buttonclicked))
		{
			Sound.PlayClick();
			Shapes.Remove(z1);
			z1 = Shapes.AddText(p2);
			File.WriteLine(configname, 1, p2);
			comport = p2;
		}
		else if (Primitive.ConvertToBoolean(portwahl3 == buttonclicked))
		{
			Sound.PlayClick();
			Shapes.Remove(z1);
			z1 = Shapes.AddText(p3);
			File.WriteLine(configname, 1, p3);
			comport = p3;
		}
		else if (Primitive.ConvertToBoolean(portwahl4 == buttonclicked))
		{
			Sound.PlayClick();
			Shapes.Remove(z1);
			z1 = Shapes.AddText(p4);
			File.WriteLine(configname, 1, p4);
			comport = p4;
		}
		else if (Primitive.ConvertToBoolean(portwahl5 == buttonclicked))
		{
			Sound.PlayClick();
			Shapes.Remove(z1);
			z1 = Shapes.AddText(p5);
			File.WriteLine(configname, 1, p5);
			comport = p5;
		}
		else if (Primitive.ConvertToBoolean(portwahl6 == buttonclicked))
		{
			Sound.PlayClick();
			Shapes.Remove(z1);
			z1 = Shapes.AddText(p6);
			File.WriteLine(configname, 1, p6);
			comport = p6;
		}
		// Runs on every click and puts z1 at x 750, 25 above the first port row (108 - 25 = 83).
		Shapes.Move(z1, 750, Primitive.GetArrayValue(pos, 1) - 25);
		// Ende saves like Speichern, waits 1 s and clears the window. It then redraws the message
		// 100 times, 15 ms apart (about 1.5 s), before ending the program.
		if (Primitive.ConvertToBoolean(ende == buttonclicked))
		{
			Sound.PlayChime();
			dateneinlesen();
			datenschreiben();
			Program.Delay(1000);
			GraphicsWindow.Clear();
			GraphicsWindow.FontSize = 100;
			x = 1;
			while (Primitive.ConvertToBoolean(x <= 100))
			{
				GraphicsWindow.DrawText(200, 300, "Gespeichert");
				Program.Delay(15);
				x += 1;
			}
			Program.End();
		}
	}

	/// <summary>
	/// Shows under the "Gesendet" line what the port has received, in place of the one before.
	/// </summary>
	internal static void rxanzeige()
	{
		// Removing first keeps a single reply shape. Its y of 750 puts it 30 below the sent line
		// at 720.
		Shapes.Remove(empfangen);
		empfangen = Shapes.AddText("Empfangen: " + LDCommPort.RXAll());
		Shapes.Move(empfangen, 200, 750);
	}

	/// <summary>
	/// For each slot whose marker was found, takes the 5 characters after "n=" and removes any ";".
	/// With port "1=COM3;2=COM12", txt1 is 1 and the cut "COM3;" gives "COM3"; txt2 is 8 and the
	/// cut gives "COM12". A slot with index 0 is skipped and keeps its earlier value.
	/// </summary>
	internal static void portaufruf()
	{
		if (Primitive.ConvertToBoolean(txt1 != 0))
		{
			p1 = LDText.Replace(Text.GetSubText(port, txt1 + 2, 5), ";", "");
		}
		if (Primitive.ConvertToBoolean(txt2 != 0))
		{
			p2 = LDText.Replace(Text.GetSubText(port, txt2 + 2, 5), ";", "");
		}
		if (Primitive.ConvertToBoolean(txt3 != 0))
		{
			p3 = LDText.Replace(Text.GetSubText(port, txt3 + 2, 5), ";", "");
		}
		if (Primitive.ConvertToBoolean(txt4 != 0))
		{
			p4 = LDText.Replace(Text.GetSubText(port, txt4 + 2, 5), ";", "");
		}
		if (Primitive.ConvertToBoolean(txt5 != 0))
		{
			p5 = LDText.Replace(Text.GetSubText(port, txt5 + 2, 5), ";", "");
		}
		if (Primitive.ConvertToBoolean(txt6 != 0))
		{
			p6 = LDText.Replace(Text.GetSubText(port, txt6 + 2, 5), ";", "");
		}
	}
}
