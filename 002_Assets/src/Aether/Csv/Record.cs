using System.Collections.Generic;

namespace Aether.Csv
{
	/// <summary>One data row of a <see cref="Table"/>; its fields are looked up by column name.</summary>
	public class Record
	{
		readonly Table _table;
		readonly List<string> _values;
		readonly int _row;

		internal Record(Table table, List<string> values, int row)
		{
			_table = table;
			_values = values;
			_row = row;
		}

		/// <summary>
		/// The field of the named column. A column the table does not have gives a field
		/// without value (Get&lt;string&gt; returns null, numbers 0); a row shorter than the
		/// header gives empty fields.
		/// </summary>
		public Field GetField(string name)
		{
			int index = _table.GetColumnIndex(name);
			if (index < 0)
			{
				return new Field(_table.TablePath, name, _row, null);
			}
			string value = index < _values.Count ? _values[index] : string.Empty;
			return new Field(_table.TablePath, name, _row, value);
		}
	}
}
