/*
 * Finds placeholders between {= and } in a connection string and fills them from a dictionary.
 * Each call walks the stored string, as returned by Path.Parse, with its own TemplateReader and
 * leaves it unchanged.
 */
using ValteNex.IO;
using System;
using System.Collections.Generic;

namespace ValteNex.Apps.Database
{
    public class ConnectionStringParser
    {
        private string connectionString = null;
        public ConnectionStringParser(string connectionString)
        {
            this.connectionString = Path.Parse(connectionString, false);
        }

		public IList<string> GetParameterNames()
		{
			List<string> ret = new List<string>();

			TemplateReader reader = new TemplateReader(connectionString, "{=", "}");
			while(reader.MoveNext())
			{
				ret.Add(reader.CurrentName);
			}
			return ret;
		}

		/// <summary>
		/// Throws on the first name missing from the dictionary. With no placeholders the loop
		/// never reads the dictionary, so null is accepted then.
		/// </summary>
		public string GetParsed(Dictionary<string, string> parameter)
		{
			TemplateReader reader = new TemplateReader(connectionString, "{=", "}");
			while (reader.MoveNext())
			{
				if (!parameter.ContainsKey(reader.CurrentName))
					throw new Exception("Missing Parameter: " + reader.CurrentName);
				reader.CurrentValue = parameter[reader.CurrentName];
			}
			return reader.Text;
		}
    }
}
