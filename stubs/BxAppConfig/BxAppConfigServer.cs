// Stand-in for the remote-config service: values are read from a file of key=value,key=value text
// (QuasarixSON, parsed by the project's own parser) that the setting GAME_REMOTE_CONFIG names;
// with no file or no key, the caller's default stands.
using System;
using System.Collections.Generic;
using System.IO;

namespace BxAppConfig
{
    public class BxAppConfigServer
    {
        static BxAppConfigServer s_instance;
        public static BxAppConfigServer instance { get { return s_instance ?? (s_instance = new BxAppConfigServer()); } }

        static Dictionary<string, string> Values()
        {
            string path = Environment.GetEnvironmentVariable("GAME_REMOTE_CONFIG");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return new Dictionary<string, string>();
            return QuasarixSON.Parse(File.ReadAllText(path).Trim());
        }

        public string GetString(string key, string defaultValue)
        {
            string v;
            return Values().TryGetValue(key, out v) ? v : defaultValue;
        }
        public int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return int.TryParse(GetString(key, null), out v) ? v : defaultValue;
        }
    }
}
