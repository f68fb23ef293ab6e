using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using GodLib;

namespace Aether.Csv
{
	/// <summary>
	/// A data table shipped as a CSV text asset (e.g. "Data/globaldata__globaldata").
	/// The first row holds the column names, every following row is one record.
	/// Fields are separated by commas; a field in double quotes may hold commas,
	/// line breaks and doubled quotes (""). Empty lines are skipped.
	/// </summary>
	public class Table
	{
		readonly string _path;
		readonly List<string> _columnNames = new List<string>();
		readonly Dictionary<string, int> _columnIndex = new Dictionary<string, int>();
		readonly List<Record> _records = new List<Record>();
		readonly HashSet<string> _warnedColumns = new HashSet<string>();

		/// <summary>Loads the table asset at a Resources-style path without extension.</summary>
		/// <exception cref="FileNotFoundException">the asset does not exist.</exception>
		public Table(string path)
		{
			_path = path;

			TextAsset asset = ResourceManager.Load<TextAsset>(path);
			if (asset == null)
			{
				throw new FileNotFoundException(string.Format("Aether.Csv.Table: table not found: {0}", path), path);
			}

			Parse(asset.text);
		}

		internal string TablePath
		{
			get { return _path; }
		}

		public IEnumerable<Record> GetRecords()
		{
			return _records;
		}

		internal int GetColumnIndex(string name)
		{
			int index;
			if (name != null && _columnIndex.TryGetValue(name, out index))
			{
				return index;
			}

			if (_warnedColumns.Add(name ?? string.Empty))
			{
				MLog.LogWarning(string.Format("Aether.Csv.Table: {0} has no column '{1}'", _path, name));
			}
			return -1;
		}

		void Parse(string text)
		{
			List<List<string>> rows = SplitRows(text);
			if (rows.Count == 0)
			{
				return;
			}

			List<string> header = rows[0];
			for (int i = 0; i < header.Count; ++i)
			{
				string name = header[i].Trim();
				_columnNames.Add(name);
				if (name.Length > 0 && !_columnIndex.ContainsKey(name))
				{
					_columnIndex.Add(name, i);
				}
			}

			for (int i = 1; i < rows.Count; ++i)
			{
				if (IsBlank(rows[i]))
				{
					continue;
				}
				_records.Add(new Record(this, rows[i], i + 1));
			}
		}

		static bool IsBlank(List<string> row)
		{
			for (int i = 0; i < row.Count; ++i)
			{
				if (row[i].Trim().Length > 0)
				{
					return false;
				}
			}
			return true;
		}

		// Splits CSV text into rows of fields. Handles quoted fields ("a,b", "say ""hi""",
		// line breaks inside quotes), CRLF / LF line ends and a leading byte order mark.
		static List<List<string>> SplitRows(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			if (string.IsNullOrEmpty(text))
			{
				return rows;
			}

			int pos = 0;
			if (text[0] == '\uFEFF')
			{
				pos = 1;
			}

			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool inQuotes = false;
			bool fieldStarted = false;

			while (pos < text.Length)
			{
				char c = text[pos];

				if (inQuotes)
				{
					if (c == '"')
					{
						if (pos + 1 < text.Length && text[pos + 1] == '"')
						{
							field.Append('"');
							pos += 2;
							continue;
						}
						inQuotes = false;
					}
					else
					{
						field.Append(c);
					}
					++pos;
					continue;
				}

				if (c == '"' && field.Length == 0)
				{
					inQuotes = true;
					fieldStarted = true;
				}
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Length = 0;
					fieldStarted = true;
				}
				else if (c == '\r' || c == '\n')
				{
					if (c == '\r' && pos + 1 < text.Length && text[pos + 1] == '\n')
					{
						++pos;
					}
					EndRow(rows, row, field, fieldStarted);
					row = new List<string>();
					fieldStarted = false;
				}
				else
				{
					field.Append(c);
					fieldStarted = true;
				}
				++pos;
			}

			EndRow(rows, row, field, fieldStarted);
			return rows;
		}

		static void EndRow(List<List<string>> rows, List<string> row, StringBuilder field, bool fieldStarted)
		{
			if (fieldStarted || row.Count > 0)
			{
				row.Add(field.ToString());
				rows.Add(row);
			}
			field.Length = 0;
		}
	}
}
