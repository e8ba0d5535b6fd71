/*
 * A single shared instance holds parameter names and values loaded from ConfigParameters.xml.
 * UpdateConfigParameters loads the file on first use, then replaces each %Name% token with the
 * XML-escaped value. When the file is missing, the earlier values stay and the instance remains
 * uninitialized, so each later update tries the load again.
 */
using System.Collections.Generic;
using System.IO;
using System.Security;
using lorlaTra.Client.Interface.Model.XmlConfiguration;

namespace lorlaTra.Client.Core.Util
{
	/// <summary>
	/// Values of ConfigParameters\ConfigParameters.xml (Parameter/Name, Parameter/Value); each %Name% in a
	/// configuration text is replaced by its value.
	/// </summary>
	public class ConfigPrmHelper
	{
		static readonly ConfigPrmHelper _instance = new ConfigPrmHelper();
		readonly Dictionary<string, string> _values = new Dictionary<string, string>();
		bool _initialized;

		public static ConfigPrmHelper Instance
		{
			get { return _instance; }
		}

		public void Initialize(string directory)
		{
			lock (_values)
			{
				var file = Path.Combine(directory, "ConfigParameters.xml");
				if (!File.Exists(file))
					return;

				// Cleared before a reload; when a name appears twice, its last value wins.
				_values.Clear();
				foreach (var parameter in SerializerHelper.XmlDeserialize<ConfigParameters>(File.ReadAllText(file)).Parameter)
					_values[parameter.Name] = parameter.Value;
				_initialized = true;
			}
		}

		public bool ConfigInitialized()
		{
			return _initialized;
		}

		/// <summary>Null when the name is not defined.</summary>
		public string FindValue(string name)
		{
			lock (_values)
			{
				string value;
				return _values.TryGetValue(name, out value) ? value : null;
			}
		}

		public string UpdateConfigParameters(string xml, string directory)
		{
			if (!_initialized)
				Initialize(directory);

			lock (_values)
			{
				foreach (var parameter in _values)
					xml = xml.Replace("%" + parameter.Key + "%", SecurityElement.Escape(parameter.Value));
			}
			return xml;
		}
	}
}
