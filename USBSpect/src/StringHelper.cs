/*
 * Formats one text value as a CSV field. Text containing a comma or a double quote is wrapped in
 * quotes with each inner quote doubled, and other text is returned unchanged.
 */
using System;
using System.Linq;
using System.Text;

namespace USBSpect
{
	public static class StringHelper
	{
		public static string QuoteForCsv(string text)
		{
            var builder = new StringBuilder();

            bool hasComma = text.Contains(',');

            // N quotes split the text into N+1 parts, and rejoining them with "" doubles each
            // quote, so a"b becomes "a""b".
            string[] strParts = text.Split('"');
            int strPartCount = strParts.Length;
            if (hasComma || strPartCount > 1)
            {
                builder.Append('"');
                for (int j = 0; j < strPartCount; ++j)
                {
                    if (j > 0)
                    {
                        builder.Append("\"\"");
                    }
                    builder.Append(strParts[j]);
                }

                builder.Append('"');
            }
            else
            {
                builder.Append(text);
            }

            return builder.ToString();
        }
	}
}
