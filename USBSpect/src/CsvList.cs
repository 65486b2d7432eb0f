/*
 * Non-generic ArrayList counterpart of CsvList<T>: ToString joins each element's text with
 * Separator, which is ", " by default.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace USBSpect
{
	public class CsvList : ArrayList
	{
		private string _separator = ", ";

		public CsvList(ICollection items)
			: base(items)
		{

		}

		public CsvList(int capacity) : base(capacity)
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

			foreach (object o in this)
			{
				// The separator depends on the built length, so an empty element after the first
				// still gets separators: "x", "", "y" give "x, , y".
				if (builder.Length > 0)
					builder.Append(Separator);
				builder.Append(o.ToString());
			}

			return builder.ToString();

		}
	}

}
