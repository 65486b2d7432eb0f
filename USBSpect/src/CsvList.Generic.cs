/*
 * List<T> whose ToString joins each item's text with Separator (", " unless changed); an empty
 * list yields an empty string.
 */
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.Design.Serialization;

namespace USBSpect
{
	public class CsvList<T> : List<T>
	{
		private string _separator = ", ";

		public CsvList(IEnumerable<T> items)
			: base(items)
		{

		}

		public CsvList(int capacity)
			: base(capacity)
		{
		}

		public string Separator
		{
			get
			{
				return _separator;
			}
			set
			{
				_separator = value;
			}
		}

		public override string ToString()
		{
			// join the string values
			StringBuilder builder = new StringBuilder();

			foreach (T item in this)
			{
				// The test looks at the text built so far, not at the item index, so empty leading
				// items add no separator: items "" and "a" give "a".
				if (builder.Length > 0)
					builder.Append(Separator);
				builder.Append(item.ToString());
			}

			return builder.ToString();

		}
	}
}
