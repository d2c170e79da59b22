using System.Globalization;

namespace ALSAZO.Base
{
	/// <summary>
	/// Splits one text line at the separator into items numbered from 1; a blank line has no items.
	/// </summary>
	class ParserLine
	{
		private string[] items = new string[0];

		public char Separator = '\t';

		/// <summary>
		/// When set, GetItemDouble reads a comma as the decimal mark.
		/// </summary>
		public bool AllowCommaAsDecimalSeparator;

		public void ParseLine(string sLine)
		{
			if (sLine == null || sLine.Trim().Length == 0)
				items = new string[0];
			else
				items = sLine.Split(Separator);
		}

		public int Count()
		{
			return items.Length;
		}

		/// <summary>
		/// The piece as it stands between the separators, spaces included.
		/// </summary>
		public string GetItem(int n)
		{
			return items[n - 1];
		}

		public string GetItemString(int n)
		{
			return items[n - 1].Trim();
		}

		public double GetItemDouble(int n)
		{
			string sItem = GetItemString(n);
			if (AllowCommaAsDecimalSeparator)
				sItem = sItem.Replace(',', '.');
			return double.Parse(sItem, CultureInfo.InvariantCulture);
		}
	}
}
