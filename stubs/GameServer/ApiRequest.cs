// Stand-in of the game's server: one API call as the client posts it: a form with "api" (the API's UID),
// "session_key" and the parameters, a list parameter as repeated "<name>[]" fields.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class ApiRequest
	{
		private List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();

		/// <summary>
		/// Reads an application/x-www-form-urlencoded body.
		/// </summary>
		public ApiRequest(string form)
		{
			foreach (string pair in form.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string name = (eq < 0) ? pair : pair.Substring(0, eq);
				string value = (eq < 0) ? string.Empty : pair.Substring(eq + 1);
				mFields.Add(new KeyValuePair<string, string>(Unescape(name), Unescape(value)));
			}
		}

		public string Api
		{
			get { return Get("api"); }
		}

		public string SessionKey
		{
			get { return Get("session_key"); }
		}

		/// <summary>
		/// The first value of the parameter, null if it was not sent.
		/// </summary>
		public string Get(string name)
		{
			foreach (KeyValuePair<string, string> field in mFields)
			{
				if (field.Key == name)
				{
					return field.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// The values of a list parameter ("<name>[]"), in the order sent.
		/// </summary>
		public List<string> GetList(string name)
		{
			List<string> values = new List<string>();
			foreach (KeyValuePair<string, string> field in mFields)
			{
				if (field.Key == name + "[]")
				{
					values.Add(field.Value);
				}
			}
			return values;
		}

		public override string ToString()
		{
			List<string> fields = new List<string>();
			foreach (KeyValuePair<string, string> field in mFields)
			{
				fields.Add(field.Key + "=" + field.Value);
			}
			return string.Join(" ", fields);
		}

		private static string Unescape(string text)
		{
			return Uri.UnescapeDataString(text.Replace('+', ' '));
		}
	}
}
