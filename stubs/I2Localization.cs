// Replacement for I2 Localization: ScriptLocalization.Get looks a term up in the terms file that
// ships with the game (Localization/Terms.txt beside the program: one "term<TAB>text" a line).
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		private static Dictionary<string, string> _terms;

		/// <summary>The text of the term, or null when the term is unknown.</summary>
		public static string Get(string term)
		{
			if (_terms == null)
			{
				_terms = new Dictionary<string, string>();
				string path = Path.Combine(AppContext.BaseDirectory, "Localization", "Terms.txt");
				foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) _terms[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
				}
			}
			return term != null && _terms.TryGetValue(term, out var text) ? text : null;
		}
	}
}
