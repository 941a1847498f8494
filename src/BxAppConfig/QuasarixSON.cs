using System;
using System.Collections.Generic;

namespace BxAppConfig
{
	/// <summary>
	/// Used to parse or seriailze QuasarixSON formatted String.
	/// Data Format is:
	/// {@code [TAGNAME = INT(string type), TAGNAME = INT(key value), TAGNAME = STRING, TAGNAME = [Inner Array Tags]]}
	/// 
	/// Colon is not allowed because it is values are continuosly written w/o any markers.
	/// </summary>
	public class QuasarixSON
	{
		public QuasarixSON()
		{
		}

		/// <summary>
		/// Parses the specified data.
		/// Data can be 'suppossed' to be into one-object form.
		/// </summary>
		/// <param name="data">Data.</param>
		public static Dictionary<string, string> Parse(string data)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			string valueBuffer = string.Empty;
			string key = string.Empty;
			int bracketLevel = 0;

			for (int i = 0; i < data.Length; i++)
			{
				if (data[i].Equals('='))
				{
					if (bracketLevel == 0)
					{
						// Registers the key with an empty value first, so a key with nothing after
						// it still shows up.
						values[valueBuffer] = string.Empty; // add blank to distinct inner values.
						key = valueBuffer;
						valueBuffer = string.Empty;
					}
					else
					{
						valueBuffer += data[i];
					}
				}
				else if (data[i].Equals(','))
				{
					if (bracketLevel == 0)
					{
						if (!string.IsNullOrEmpty(key))
						{
							// Text before a ',' with no '=' has no key and is dropped.
							values[key] = valueBuffer;
						}
						key = string.Empty;
						valueBuffer = string.Empty;
					}
					else
					{
						valueBuffer += data[i]; // [2 inner, value];
					}
				}
				else if (data[i].Equals('['))
				{		
					bracketLevel++;
					if (bracketLevel > 1)
					{
						// Only the outer bracket is stripped; deeper brackets stay in the value so
						// it can be parsed again.
						valueBuffer += data[i];
					}
				}
				else if (data[i].Equals(']'))
				{
					bracketLevel--;
					if (bracketLevel == 0)
					{
						// Closing the outer bracket stores the value, so a ',' right after it
						// resets an already empty buffer and stores nothing more.
						values[key] = valueBuffer;
						valueBuffer = string.Empty;
						key = string.Empty;
					}
					else
					{
						valueBuffer += data[i];
					}
				}
				else
				{
					valueBuffer += data[i];
					// The last pair has no trailing ',', so it is stored when the final character
					// is read; a trailing ']' is handled by the branch above instead.
					if (i == data.Length - 1 && !string.IsNullOrEmpty(key))
					{
						values[key] = valueBuffer;
					}
				}
			}
			return values;
		}


		/// <summary>
		/// Parses the array.
		/// e.g. 
		/// If a string staring [TAG=[1,2,3,4],TAG2=[123, 123, 11]] comes, it divides every array and parses into list.
		/// </summary>
		/// <returns>The array.</returns>
		/// <param name="data">Data.</param>
		public static List<string> ParseArray(string data)
		{
			List<string> values = new List<string>();
			string valueBuffer = string.Empty;
			int bracketLevel = 0;

			for (int i = 0; i < data.Length; i++)
			{
				if (data[i].Equals(','))
				{
					if (bracketLevel != 0)
					{
						valueBuffer += data[i];
					}
				}
				else if (data[i].Equals('['))
				{
					bracketLevel++;
					if (bracketLevel > 1)
					{
						valueBuffer += data[i];
					}
				}
				else if (data[i].Equals(']'))
				{
					bracketLevel--;
					if (bracketLevel != 0)
					{
						valueBuffer += data[i];
					}
					else
					{
						values.Add(valueBuffer);
						valueBuffer = string.Empty;
					}
				}
				else
				{
					valueBuffer += data[i];
				}
			}
			return values;
		}

		public static List<Dictionary<string, string>> ParseArrayMap(string data)
		{
			List<string> rawArray = ParseArray(data);
			List<Dictionary<string, string>> maps = new List<Dictionary<string, string>>();
			for (int i = 0; i < rawArray.Count; i++)
			{
				maps.Add(QuasarixSON.Parse(rawArray[i]));
			}
			return maps;
		}

		/// <summary>
		/// Serializes dictionary.
		/// </summary>
		/// <param name="values">Values.</param>
		public static string Serialize(Dictionary<string, string> values)
		{
			List<string> list = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
			{
				list.Add(SerializeKeyValue(pair.Key, pair.Value));
			}

			return string.Join(",", list.ToArray());
		}

		/// <summary>
		/// Serializes a key value pair.
		/// </summary>
		/// <returns>The key value pair.</returns>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static string SerializeKeyValue(string key, string value)
		{
			return key + "=" + value;
		}

		/// <summary>
		/// Serializes array.
		/// </summary>
		/// <returns>The array.</returns>
		/// <param name="values">Values.</param>
		public static string SerializeArray(List<string> values)
		{
			// Changes the caller's list in place: each element is wrapped in brackets.
			for (int i = 0; i < values.Count; i++)
			{
				values[i] = "[" + values[i] + "]";
			}

			return "[" + string.Join(",", values.ToArray()) + "]";
		}

		/// <summary>
		/// Serializes array of dictionaries.
		/// </summary>
		/// <returns>The array.</returns>
		/// <param name="map">Map.</param>
		public static string SerializeArrayMap(List<Dictionary<string, string>> map)
		{
			List<string> rawArray = new List<string>();
			for (int i = 0; i < map.Count; i++)
			{
				rawArray.Add(Serialize(map[i]));
			}
			// Yields "[A=1,B=2],[C=3]", the shape ParseArrayMap reads back.
			return string.Join(",", rawArray.ConvertAll(Encapsulate).ToArray());
		}

		/// <summary>
		/// Serializes dictionary to capsuled format.
		/// e.g.) result : [TAG1=AAA,TAG2=BBB,...]
		/// </summary>
		/// <param name="values">Values.</param>
		public static string Encapsulate(Dictionary<string, string> values)
		{
			return "[" + Serialize(values) + "]";
		}

		/// <summary>
		/// Wraps a value to capsuled format.
		/// e.g.) result : [TAG1=[1,2,3],TAG2=BBB,...]
		/// </summary>
		/// <param name="value">Value.</param>
		public static string Encapsulate(string value)
		{
			return "[" + value + "]";
		}

		/// <summary>
		/// Parses a capsuled QuasarixSON to dictionary.
		/// </summary>
		/// <returns>The dictionary.</returns>
		/// <param name="data">Data.</param>
		public static Dictionary<string, string> Descapsulate(string data)
		{
			if (data.Length > 1)
			{
				// Drops the first and last characters without checking they are brackets; an input
				// of length 1 or 0 gives an empty dictionary.
				return QuasarixSON.Parse(data.Substring(1, data.Length - 2));
			}
			return new Dictionary<string, string>();
		}

		/// <summary>
		/// Encode the specified data.
		/// e.g.)
		/// 0. '%' to '%037', so that Decode gives back a '%' that the text already had
		/// 1. '[' to '%091'
		/// 2. ']' to '%093'
		/// 3. ',' to '%044'
		/// 4. '=' to '%061'
		/// </summary>
		/// <param name="data">Data.</param>
		public static string Encode(string data)
		{
			return data.Replace("%", "%037")
				 .Replace("[", "%091")
				 .Replace("]", "%093")
				 .Replace(",", "%044")
				 .Replace("=", "%061");
		}

		/// <summary>
		/// Decode the specified data.
		/// e.g.)
		/// 1. '%091' to '['
		/// 2. '%093' to ']'
		/// 3. '%044' to ','
		/// 4. '%061' to '='
		/// 5. '%037' to '%'
		/// </summary>
		/// <returns>The decode.</returns>
		/// <param name="data">Data.</param>
		public static string Decode(string data)
		{
			return data.Replace("%091", "[")
				 .Replace("%093", "]")
				 .Replace("%044", ",")
				 .Replace("%061", "=")
				 .Replace("%037", "%");
		}
	 }
}
