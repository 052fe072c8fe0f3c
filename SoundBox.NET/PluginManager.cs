/*
 * Loads plugin DLLs from a folder and keeps at most one plugin instance per DLL, along with the
 * DLL's file name. Disposing the manager saves each plugin's settings. LoadPlugins creates every
 * instance and passes each the shared settings document, then calls Initialize on all of them in a
 * second pass. Dispose writes each plugin's settings under an element named after its DLL,
 * disposes the instance and saves the file. A failure in one plugin is shown in a message box and
 * does not stop the others.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using SoundBox.NET.Plugins;
using System.Xml;

namespace SoundBox.NET
{
    public class PluginManager : IDisposable
    {
        /// <summary>
        /// Filled only by LoadPlugins, and read by Dispose, which uses each DllName as an XML
        /// element name.
        /// </summary>
        private List<PluginData> _pluginList;

        public PluginManager()
        {
            _pluginList = new List<PluginData>();
        }

        public void LoadPlugins(string pluginFolder)
        {
            string[] pluginPaths;
            try
            {
                pluginPaths = Directory.GetFiles(pluginFolder, "*.dll", SearchOption.AllDirectories);
            }
            catch(Exception e)
            {
                MessageBox.Show("Plugins folder not found! - " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            XmlDocument document = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            document.XmlResolver = null;
            try
            {
                // If the settings file is missing or invalid, the document stays empty but is
                // still passed to each plugin's LoadFromXml.
                document.Load(Application.StartupPath + "\\PluginSettings.xml");
            }
            catch { }
            for(int i = 0 ; i < pluginPaths.Length ; i++)
            {
                Type pluginType = null;
                try
                {
                    Assembly assembly = Assembly.LoadFrom(pluginPaths[i]);
                    foreach (Type type in assembly.GetTypes())
                    {
                        // The interface is matched by name, and only the first matching
                        // non-abstract type is used.
                        if (!type.IsAbstract && type.GetInterface("IPlugin") != null)
                        {
                            pluginType = type;
                            break;
                        }
                    }
                    if (pluginType != null)
                    {
                        // Its fields are assigned without a constructor, which C# permits only for
                        // a struct.
                        PluginData pluginData;
                        pluginData.Instance = (IPlugin)Activator.CreateInstance(pluginType);
                        pluginData.DllName = Path.GetFileName(pluginPaths[i]);
                        pluginData.Instance.Settings.LoadFromXml(document, pluginData);
                        _pluginList.Add(pluginData);
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(pluginPaths[i] + " had an error while loading!\r\n\r\n" + 
                        e.Message, "Sounds.NET", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            // Initialization starts only after every plugin exists, and a plugin whose Initialize
            // throws stays in the list.
            for (int i = 0; i < _pluginList.Count; i++)
            {
                try
                {
                    _pluginList[i].Instance.Initialize();
                }
                catch (Exception e)
                {
                    MessageBox.Show("\"" + _pluginList[i].Instance.GetPluginName() + "\" had an error while initializing!\r\n\r\n" +
                        e.Message, "Sounds.NET", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }

        public List<PluginData> GetPluginList()
        {
            // This is the internal list itself, so callers' changes affect the manager.
            return _pluginList;
        }

        public PluginData GetPlugin(int index)
        {
            return _pluginList[index];
        }

        public void Dispose()
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            // A missing or unreadable settings file is written anew from an empty Plugins element.
            try
            {
                document.Load(Application.StartupPath + "\\PluginSettings.xml");
            }
            catch
            {
                document.LoadXml("<Plugins />");
            }
            XmlNode node;
            foreach (PluginData data in _pluginList)
            {
                // The lookup finds this DLL's element at any depth, and it is then emptied so that
                // only the current settings remain.
                node = document.SelectSingleNode("//" + data.DllName);
                if (node != null)
                {
                    node.RemoveAll();
                }
                else
                {
                    node = document.CreateElement(data.DllName);
                    // A new element is appended to the first Plugins element in the document.
                    document.SelectSingleNode("//Plugins").AppendChild(node);
                }
                var settingEnum = data.Instance.Settings.GetEnumerator();
                while (settingEnum.MoveNext())
                {
                    XmlElement e = document.CreateElement("Setting");
                    e.SetAttribute("name", settingEnum.Current.Key);
                    e.SetAttribute("value", settingEnum.Current.Value.value);
                    node.AppendChild(e);
                }
                // Each instance is disposed only after its settings are written.
                data.Instance.Dispose();
            }
            document.Save(Application.StartupPath + "\\PluginSettings.xml");
        }
    }
}
