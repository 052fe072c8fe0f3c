using System.Collections.Generic;
using System.Xml;

namespace SoundBox.NET.Plugins
{
    /// <summary>
    /// One setting as a name and value pair; the name doubles as its key in PluginSettings.
    /// </summary>
    public struct PluginSetting
    {
        public string name;
        public string value;

        public PluginSetting(string settingName, string settingValue)
        {
            name = settingName;
            value = settingValue;
        }
    }

    /// <summary>
    /// Settings of one plugin keyed by name; a later write to the same name replaces the earlier
    /// value.
    /// </summary>
    public class PluginSettings
    {
        private Dictionary<string, PluginSetting> _settings;

        // Constructor
        public PluginSettings()
        {
            _settings = new Dictionary<string, PluginSetting>();
        }

        /// <summary>
        /// Loads settings from an XmlDocument of the settings
        /// </summary>
        /// <param name="settingsDoc"></param>
        /// <param name="plugin"></param>
        public void LoadFromXml(XmlDocument settingsDoc, PluginData plugin)
        {
            // Find the plugin "folder" to get all the plugins' settings.
            XmlNode settingsNode = settingsDoc.SelectSingleNode("//" + plugin.DllName);

            // If the plugin has no settings file, exit the function.
            if (settingsNode == null)
            {
                return;
            }

            // Each child node of that is a setting
            XmlNodeList nodes = settingsNode.ChildNodes;

            // A child without "name" or "value" attributes, such as a text or comment node, is
            // passed over.
            foreach (XmlNode node in nodes)
            {
                if (node.Attributes == null || node.Attributes["name"] == null || node.Attributes["value"] == null)
                    continue;
                this[node.Attributes["name"].Value] = node.Attributes["value"].Value;
            }
        }

        /// <summary>
        /// Reading an unknown name yields an empty string rather than null, so a stored empty value
        /// and a missing one look the same.
        /// </summary>
        public string this[string settingName]
        {
            get
            {
                if (_settings.ContainsKey(settingName))
                    return _settings[settingName].value;
                else
                    return "";
            }
            set
            {
                PluginSetting setting;

                if (_settings.ContainsKey(settingName))
                {
                    // PluginSetting is a struct, so the copy must be written back into the
                    // dictionary or the change is lost.
                    setting = _settings[settingName];
                    setting.value = value;
                    _settings[settingName] = setting;
                }
                else
                {
                    setting = new PluginSetting(settingName, value);
                    _settings.Add(settingName, setting);
                }
            }
        }

        /// <summary>
        /// Returning the dictionary enumerator lets foreach walk the pairs without exposing the
        /// dictionary itself.
        /// </summary>
        public Dictionary<string,PluginSetting>.Enumerator GetEnumerator()
        {
            return _settings.GetEnumerator();
        }
    }
}
