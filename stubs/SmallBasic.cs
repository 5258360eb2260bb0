// Stand-in for the Small Basic library, which no registry here serves: only the members that
// src/_SmallBasicProgram.cs calls, written from those calls. The window runs on Windows Forms (under
// Mono); there is no sound device here, so Sound is silent.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

#pragma warning disable 660, 661

namespace Microsoft.SmallBasic.Library
{
	/// <summary>
	/// One value, text or number. An array is the text "1=COM3;2=COM4;". A value never set is "".
	/// </summary>
	public struct Primitive
	{
		private readonly string text;

		public Primitive(string text)
		{
			this.text = text;
		}

		internal Primitive(decimal number)
		{
			text = number.ToString("0.############################", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The value as a number, 0 when it is none.
		/// </summary>
		internal decimal Number
		{
			get
			{
				decimal number;
				IsNumber(out number);
				return number;
			}
		}

		public override string ToString()
		{
			return text ?? "";
		}

		private bool IsNumber(out decimal number)
		{
			return decimal.TryParse(ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		public static implicit operator Primitive(string text)
		{
			return new Primitive(text);
		}

		public static implicit operator Primitive(int number)
		{
			return new Primitive(number);
		}

		public static implicit operator Primitive(double number)
		{
			return new Primitive((decimal)number);
		}

		/// <summary>
		/// Adds two numbers; joins the texts when either side is none.
		/// </summary>
		public static Primitive operator +(Primitive a, Primitive b)
		{
			decimal x, y;
			return a.IsNumber(out x) && b.IsNumber(out y) ? new Primitive(x + y) : new Primitive(a.ToString() + b.ToString());
		}

		public static Primitive operator -(Primitive a, Primitive b)
		{
			return new Primitive(a.Number - b.Number);
		}

		public static Primitive operator *(Primitive a, Primitive b)
		{
			return new Primitive(a.Number * b.Number);
		}

		public static Primitive operator <(Primitive a, Primitive b)
		{
			return Truth(a.Number < b.Number);
		}

		public static Primitive operator >(Primitive a, Primitive b)
		{
			return Truth(a.Number > b.Number);
		}

		public static Primitive operator <=(Primitive a, Primitive b)
		{
			return Truth(a.Number <= b.Number);
		}

		public static Primitive operator >=(Primitive a, Primitive b)
		{
			return Truth(a.Number >= b.Number);
		}

		/// <summary>
		/// Compares as numbers when both sides are numbers, else as texts.
		/// </summary>
		public static Primitive operator ==(Primitive a, Primitive b)
		{
			decimal x, y;
			return Truth(a.IsNumber(out x) && b.IsNumber(out y) ? x == y : a.ToString() == b.ToString());
		}

		public static Primitive operator !=(Primitive a, Primitive b)
		{
			return Truth(!ConvertToBoolean(a == b));
		}

		public static Primitive op_And(Primitive a, Primitive b)
		{
			return Truth(ConvertToBoolean(a) && ConvertToBoolean(b));
		}

		public static Primitive op_Or(Primitive a, Primitive b)
		{
			return Truth(ConvertToBoolean(a) || ConvertToBoolean(b));
		}

		public static bool ConvertToBoolean(Primitive value)
		{
			return string.Equals(value.ToString(), "True", StringComparison.OrdinalIgnoreCase);
		}

		private static Primitive Truth(bool value)
		{
			return value ? "True" : "False";
		}

		public static Primitive GetArrayValue(Primitive array, Primitive index)
		{
			return Entries(array).Where(e => e[0] == index.ToString()).Select(e => e[1]).FirstOrDefault();
		}

		public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
		{
			List<string[]> entries = Entries(array);
			entries.RemoveAll(e => e[0] == index.ToString());
			entries.Add(new[] { index.ToString(), value.ToString() });
			return string.Concat(entries.Select(e => e[0] + "=" + e[1] + ";"));
		}

		private static List<string[]> Entries(Primitive array)
		{
			return array.ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split(new[] { '=' }, 2)).Where(e => e.Length == 2).ToList();
		}
	}

	public delegate void SmallBasicCallback();

	/// <summary>
	/// The one window: drawn texts stay on it; controls and shapes are its child controls, found by name.
	/// </summary>
	public static class GraphicsWindow
	{
		internal static Form Window;

		private static readonly List<Action<Graphics>> drawings = new List<Action<Graphics>>();

		private static string fontName = "Tahoma";

		private static decimal fontSize = 12;

		internal static Color Brush = Color.Black;

		internal static Font Font
		{
			get
			{
				return new Font(fontName, (float)fontSize, GraphicsUnit.Pixel);
			}
		}

		public static Primitive Title
		{
			set
			{
				Window.Text = value.ToString();
			}
		}

		public static Primitive Top
		{
			set
			{
				Window.Top = (int)value.Number;
			}
		}

		public static Primitive Left
		{
			set
			{
				Window.Left = (int)value.Number;
			}
		}

		public static Primitive Width
		{
			set
			{
				Window.ClientSize = new Size((int)value.Number, Window.ClientSize.Height);
			}
		}

		public static Primitive Height
		{
			set
			{
				Window.ClientSize = new Size(Window.ClientSize.Width, (int)value.Number);
			}
		}

		public static Primitive BackgroundColor
		{
			set
			{
				Window.BackColor = Color.FromName(value.ToString());
			}
		}

		public static Primitive BrushColor
		{
			set
			{
				Brush = Color.FromName(value.ToString());
			}
		}

		public static Primitive FontName
		{
			set
			{
				fontName = value.ToString();
			}
		}

		/// <summary>
		/// The font size in pixels.
		/// </summary>
		public static Primitive FontSize
		{
			set
			{
				fontSize = value.Number;
			}
		}

		public static Primitive CanResize
		{
			set
			{
				Window.FormBorderStyle = Primitive.ConvertToBoolean(value) ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
			}
		}

		public static void Show()
		{
			if (Window != null && !Window.IsDisposed)
			{
				return;
			}
			drawings.Clear();
			Window = new Form { StartPosition = FormStartPosition.Manual };
			Window.Paint += (sender, e) => drawings.ForEach(draw => draw(e.Graphics));
			Window.Show();
		}

		/// <summary>
		/// Draws the text in the brush colour and the current font; it stays until Clear.
		/// </summary>
		public static void DrawText(Primitive x, Primitive y, Primitive text)
		{
			Font font = Font;
			Color color = Brush;
			drawings.Add(graphics =>
			{
				using (SolidBrush brush = new SolidBrush(color))
				{
					graphics.DrawString(text.ToString(), font, brush, (float)x.Number, (float)y.Number);
				}
			});
			Window.Invalidate();
		}

		/// <summary>
		/// Removes the drawings, the controls and the shapes.
		/// </summary>
		public static void Clear()
		{
			drawings.Clear();
			Window.Controls.Clear();
			Window.Invalidate();
		}
	}

	public static class Controls
	{
		private static int textBoxes;

		private static int buttons;

		private static SmallBasicCallback buttonClicked;

		public static Primitive LastClickedButton { get; private set; }

		/// <summary>
		/// Raised on every button click. Small Basic gives an event one subroutine, so a new one
		/// takes the place of the last.
		/// </summary>
		public static event SmallBasicCallback ButtonClicked
		{
			add
			{
				buttonClicked = value;
			}
			remove
			{
				buttonClicked = null;
			}
		}

		public static Primitive AddTextBox(Primitive left, Primitive top)
		{
			return Add(new TextBox { Name = "TextBox" + ++textBoxes, Width = 160 }, left, top);
		}

		/// <summary>
		/// Adds a button sized to its caption.
		/// </summary>
		public static Primitive AddButton(Primitive caption, Primitive left, Primitive top)
		{
			Button button = new Button { Name = "Button" + ++buttons, Text = caption.ToString(), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
			button.Click += (sender, e) =>
			{
				LastClickedButton = button.Name;
				if (buttonClicked != null)
				{
					buttonClicked();
				}
			};
			return Add(button, left, top);
		}

		private static Primitive Add(Control control, Primitive left, Primitive top)
		{
			control.Font = GraphicsWindow.Font;
			control.Location = new Point((int)left.Number, (int)top.Number);
			GraphicsWindow.Window.Controls.Add(control);
			return control.Name;
		}

		public static void SetTextBoxText(Primitive textBox, Primitive text)
		{
			GraphicsWindow.Window.Controls[textBox.ToString()].Text = text.ToString();
		}

		public static Primitive GetTextBoxText(Primitive textBox)
		{
			return GraphicsWindow.Window.Controls[textBox.ToString()].Text;
		}
	}

	/// <summary>
	/// Texts and images that move and zoom. Move and Animate place a shape's top left corner as it
	/// stands unzoomed; Zoom scales it about its centre.
	/// </summary>
	public static class Shapes
	{
		private static int count;

		private sealed class Place
		{
			public double X;

			public double Y;

			public double ScaleX = 1;

			public double ScaleY = 1;

			public Size Size;
		}

		public static Primitive AddText(Primitive text)
		{
			Label label = new Label { Text = text.ToString(), Font = GraphicsWindow.Font, ForeColor = GraphicsWindow.Brush, BackColor = Color.Transparent };
			return Add(label, label.PreferredSize);
		}

		public static Primitive AddImage(Primitive path)
		{
			Image image = Image.FromFile(File.Local(path));
			return Add(new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.StretchImage }, image.Size);
		}

		private static Primitive Add(Control view, Size size)
		{
			view.Name = "Shape" + ++count;
			view.Tag = new Place { Size = size };
			view.Bounds = new Rectangle(Point.Empty, size);
			GraphicsWindow.Window.Controls.Add(view);
			return view.Name;
		}

		public static void Move(Primitive shape, Primitive x, Primitive y)
		{
			Control view = GraphicsWindow.Window.Controls[shape.ToString()];
			if (view != null)
			{
				((Place)view.Tag).X = (double)x.Number;
				((Place)view.Tag).Y = (double)y.Number;
				Apply(view);
			}
		}

		/// <summary>
		/// Moves the shape to x, y in even steps over the given milliseconds.
		/// </summary>
		public static void Animate(Primitive shape, Primitive x, Primitive y, Primitive duration)
		{
			Control view = GraphicsWindow.Window.Controls[shape.ToString()];
			Place place = (Place)view.Tag;
			double fromX = place.X;
			double fromY = place.Y;
			DateTime start = DateTime.Now;
			Timer timer = new Timer { Interval = 20 };
			timer.Tick += (sender, e) =>
			{
				double done = System.Math.Min(1, (DateTime.Now - start).TotalMilliseconds / (double)duration.Number);
				if (view.IsDisposed || done >= 1)
				{
					timer.Dispose();
				}
				if (!view.IsDisposed)
				{
					place.X = fromX + ((double)x.Number - fromX) * done;
					place.Y = fromY + ((double)y.Number - fromY) * done;
					Apply(view);
				}
			};
			timer.Start();
		}

		public static void Zoom(Primitive shape, Primitive scaleX, Primitive scaleY)
		{
			Control view = GraphicsWindow.Window.Controls[shape.ToString()];
			((Place)view.Tag).ScaleX = (double)scaleX.Number;
			((Place)view.Tag).ScaleY = (double)scaleY.Number;
			Apply(view);
		}

		/// <summary>
		/// Removes the shape; a name that is unset or unknown does nothing.
		/// </summary>
		public static void Remove(Primitive shape)
		{
			Control view = GraphicsWindow.Window.Controls[shape.ToString()];
			if (view != null)
			{
				GraphicsWindow.Window.Controls.Remove(view);
				view.Dispose();
			}
		}

		private static void Apply(Control view)
		{
			Place place = (Place)view.Tag;
			int width = (int)(place.Size.Width * place.ScaleX);
			int height = (int)(place.Size.Height * place.ScaleY);
			view.Bounds = new Rectangle((int)(place.X + (place.Size.Width - width) / 2.0), (int)(place.Y + (place.Size.Height - height) / 2.0), width, height);
		}
	}

	public static class Text
	{
		public static Primitive GetCharacter(Primitive code)
		{
			return ((char)code.Number).ToString();
		}

		public static Primitive GetLength(Primitive text)
		{
			return text.ToString().Length;
		}

		/// <summary>
		/// The 1-based place of the first sub text, 0 when it is absent.
		/// </summary>
		public static Primitive GetIndexOf(Primitive text, Primitive subText)
		{
			return text.ToString().IndexOf(subText.ToString(), StringComparison.Ordinal) + 1;
		}

		/// <summary>
		/// Up to length characters from the 1-based start, cut at the end of the text.
		/// </summary>
		public static Primitive GetSubText(Primitive text, Primitive start, Primitive length)
		{
			string all = text.ToString();
			int from = (int)start.Number - 1;
			if (from < 0 || from >= all.Length)
			{
				return "";
			}
			return all.Substring(from, System.Math.Min((int)length.Number, all.Length - from));
		}

		public static Primitive Append(Primitive text1, Primitive text2)
		{
			return text1.ToString() + text2.ToString();
		}
	}

	public static class Math
	{
		public static Primitive Max(Primitive number1, Primitive number2)
		{
			return new Primitive(System.Math.Max(number1.Number, number2.Number));
		}

		public static Primitive Round(Primitive number)
		{
			return new Primitive(decimal.Round(number.Number, MidpointRounding.AwayFromZero));
		}
	}

	/// <summary>
	/// Text files read and written by line number. A backslash in a path is a folder separator.
	/// </summary>
	public static class File
	{
		internal static string Local(Primitive path)
		{
			return path.ToString().Replace('\\', System.IO.Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// The 1-based line, "" when the file or the line is missing.
		/// </summary>
		public static Primitive ReadLine(Primitive path, Primitive line)
		{
			string file = Local(path);
			return System.IO.File.Exists(file) ? System.IO.File.ReadAllLines(file).ElementAtOrDefault((int)line.Number - 1) : "";
		}

		/// <summary>
		/// Replaces the 1-based line, creating the file and adding lines as needed.
		/// </summary>
		public static void WriteLine(Primitive path, Primitive line, Primitive text)
		{
			string file = Local(path);
			List<string> lines = System.IO.File.Exists(file) ? System.IO.File.ReadAllLines(file).ToList() : new List<string>();
			while (lines.Count < line.Number)
			{
				lines.Add("");
			}
			lines[(int)line.Number - 1] = text.ToString();
			System.IO.File.WriteAllLines(file, lines);
		}
	}

	public static class Program
	{
		/// <summary>
		/// The exe's folder, with no separator at the end.
		/// </summary>
		public static Primitive Directory
		{
			get
			{
				return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
			}
		}

		/// <summary>
		/// Waits while the window goes on painting and taking input.
		/// </summary>
		public static void Delay(Primitive milliseconds)
		{
			DateTime until = DateTime.Now.AddMilliseconds((double)milliseconds.Number);
			while (DateTime.Now < until)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			}
		}

		/// <summary>
		/// Closes the window, so that the program ends.
		/// </summary>
		public static void End()
		{
			GraphicsWindow.Window.Close();
		}
	}

	/// <summary>
	/// Silent: these machines have no sound device.
	/// </summary>
	public static class Sound
	{
		public static void PlayClick()
		{
		}

		public static void PlayChime()
		{
		}
	}

	/// <summary>
	/// This program never shows a text window, so there is nothing to wait for.
	/// </summary>
	public static class TextWindow
	{
		public static void PauseIfVisible()
		{
		}
	}
}

namespace Microsoft.SmallBasic.Library.Internal
{
	public static class SmallBasicApplication
	{
		public static void BeginProgram()
		{
		}

		/// <summary>
		/// Keeps the program running while its window is open.
		/// </summary>
		public static void EndProgram()
		{
			if (GraphicsWindow.Window != null && !GraphicsWindow.Window.IsDisposed)
			{
				Application.Run(GraphicsWindow.Window);
			}
		}
	}
}
