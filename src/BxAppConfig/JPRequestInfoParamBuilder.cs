using System.Collections.Generic;

namespace BxAppConfig
{
	/// <summary>
	/// Fluent builder for config request parameters; each setter overwrites any earlier value for
	/// the same key and returns this for chaining.
	/// </summary>
	public class JPRequestInfoParamBuilder
	{
		private Dictionary<string, string> m_params;

		public JPRequestInfoParamBuilder()
		{
			m_params = new Dictionary<string, string>();
		}

		public Dictionary<string, string> Build()
		{
			// Returns the live dictionary, not a copy, so later setter calls still change what the
			// caller holds.
			return m_params;
		}

		public JPRequestInfoParamBuilder Package(string p)
		{
			m_params["package"] = p;
			return this;
		}

		public JPRequestInfoParamBuilder Language(string language)
		{
			m_params["language"] = language;
			return this;
		}

		/// <summary>
		/// Specify the specified appversion
		/// </summary>
		/// <returns>The version code.</returns>
		/// <param name="version">Version.</param>
		public JPRequestInfoParamBuilder AppVersionCode(string version)
		{
			m_params["appversion"] = version;
			return this;
		}

		public JPRequestInfoParamBuilder RequestCountry()
		{
			m_params["getcountry"] = "Y";
			return this;
		}

		public JPRequestInfoParamBuilder CountryCode(string country)
		{
			m_params["countrycode"] = country;
			return this;
		}

		public JPRequestInfoParamBuilder Experiment(string experimentId)
		{
			m_params["experiment_id"] = experimentId;
			return this;
		}

		/// <summary>
		/// 사용자가 custom parameter 세팅할 경우에 사용
		/// Setting for custom request by the user
		/// </summary>
		/// <returns>The custom.</returns>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public JPRequestInfoParamBuilder Custom(string key, string value)
		{
			// Shares the key space with the named setters, so Custom("language", ...) replaces
			// Language and the reverse.
			m_params[key] = value;
			return this;
		}
	}
}
