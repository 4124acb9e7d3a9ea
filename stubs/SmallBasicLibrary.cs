// Stand-in for Small Basic's runtime library (Microsoft.SmallBasic.Library), with only the members
// that src/_SmallBasicProgram.cs calls. A Primitive holds its value as text, as Small Basic does.
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
	public struct Primitive
	{
		private readonly string text;

		private Primitive(string text)
		{
			this.text = text;
		}

		private decimal Number
		{
			get
			{
				decimal number;
				return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0m;
			}
		}

		public static implicit operator Primitive(string text)
		{
			return new Primitive(text);
		}

		public static implicit operator Primitive(decimal number)
		{
			return new Primitive(number.ToString("0.############################", CultureInfo.InvariantCulture));
		}

		private static Primitive Boolean(bool value)
		{
			return value ? "True" : "False";
		}

		/// <summary>
		/// Text that is not a number counts as 0 here, so + never joins text, unlike Small Basic,
		/// where + concatenates when either side is not a number.
		/// </summary>
		public static Primitive operator +(Primitive a, Primitive b) { return a.Number + b.Number; }
		public static Primitive operator -(Primitive a, Primitive b) { return a.Number - b.Number; }
		public static Primitive operator *(Primitive a, Primitive b) { return a.Number * b.Number; }
		public static Primitive operator /(Primitive a, Primitive b) { return a.Number / b.Number; }
		public static Primitive operator -(Primitive a) { return -a.Number; }
		public static Primitive operator <(Primitive a, Primitive b) { return Boolean(a.Number < b.Number); }
		public static Primitive operator >(Primitive a, Primitive b) { return Boolean(a.Number > b.Number); }
		public static Primitive operator <=(Primitive a, Primitive b) { return Boolean(a.Number <= b.Number); }
		public static Primitive operator >=(Primitive a, Primitive b) { return Boolean(a.Number >= b.Number); }

		public static Primitive op_And(Primitive a, Primitive b)
		{
			return Boolean(ConvertToBoolean(a) && ConvertToBoolean(b));
		}

		public static bool ConvertToBoolean(Primitive value)
		{
			return string.Equals(value.text, "true", System.StringComparison.OrdinalIgnoreCase);
		}

		public override string ToString()
		{
			return text ?? "";
		}
	}

	// This program never opens the text window or any other window, so these have nothing to do.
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

		public static void EndProgram()
		{
		}
	}
}
