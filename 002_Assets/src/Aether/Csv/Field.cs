using System;
using System.Globalization;

namespace Aether.Csv
{
	/// <summary>One cell of a <see cref="Record"/>, read as the type the caller asks for.</summary>
	public class Field
	{
		readonly string _tablePath;
		readonly string _column;
		readonly int _row;
		readonly string _value;

		internal Field(string tablePath, string column, int row, string value)
		{
			_tablePath = tablePath;
			_column = column;
			_row = row;
			_value = value;
		}

		/// <summary>
		/// The cell as T: string as written (empty cell = string.Empty), numbers and enums
		/// parsed with the invariant culture (empty cell = 0), bool from 1/0/true/false.
		/// </summary>
		/// <exception cref="FormatException">the cell does not hold a T.</exception>
		public T Get<T>()
		{
			Type type = typeof(T);

			if (type == typeof(string))
			{
				return (T)(object)_value;
			}

			if (_value == null)
			{
				return default(T);
			}

			string text = _value.Trim();
			if (text.Length == 0)
			{
				return default(T);
			}

			try
			{
				return (T)Convert(text, type);
			}
			catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException || ex is ArgumentException)
			{
				throw new FormatException(string.Format("Aether.Csv: {0} row {1} column '{2}': '{3}' is not a {4}", _tablePath, _row, _column, _value, type.Name), ex);
			}
		}

		static object Convert(string text, Type type)
		{
			if (type == typeof(int))
			{
				return (int)ParseInteger(text, int.MinValue, int.MaxValue);
			}
			if (type == typeof(long))
			{
				return ParseInteger(text, long.MinValue, long.MaxValue);
			}
			if (type == typeof(bool))
			{
				if (text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
				if (text == "0" || string.Equals(text, "false", StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}
				throw new FormatException();
			}
			if (type == typeof(float))
			{
				return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			if (type == typeof(double))
			{
				return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text, true);
			}
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		// Whole numbers; a value written as a whole decimal ("3.0") is accepted too.
		static long ParseInteger(string text, long min, long max)
		{
			long value;
			if (!long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				decimal d = decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
				if (d != decimal.Truncate(d))
				{
					throw new FormatException();
				}
				value = (long)d;
			}
			if (value < min || value > max)
			{
				throw new OverflowException();
			}
			return value;
		}
	}
}
