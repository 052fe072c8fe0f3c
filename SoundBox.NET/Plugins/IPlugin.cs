using System;


namespace SoundBox.NET.Plugins
{
    /// <summary>
    /// SoundBox plugin interface
    /// </summary>
    public interface IPlugin : IDisposable
    {
        /// <summary>
        /// Called at plugin start up
        /// </summary>
        /// <returns>true if tool successfully initializes, otherwise false</returns>
        bool Initialize();

        /// <summary>
        /// Retrieve the plugin name
        /// </summary>
        /// <returns>String containing plugin name</returns>
        string GetPluginName();

        /// <summary>
        /// Retrieve the plugin author
        /// </summary>
        /// <returns>String containing plugin author</returns>
        string GetPluginAuthor();

        /// <summary>
        /// Retrieve the plugin description
        /// </summary>
        /// <returns>String containing plugin description</returns>
        string GetPluginDescription();

        /// <summary>
        /// Returns true if plugin should be listed as providing a custom settings dialog
        /// </summary>
        /// <returns></returns>
        bool HasSettingsDialog();

        /// <summary>
        /// If HasSettingsDialog() is true, the implementing plugin should
        /// support this function by providing an implementation
        /// </summary>
        void DisplaySettingsDialog();

        /// <summary>
        /// Settings object the host and the plugin exchange. Both get and set are required.
        /// </summary>
        PluginSettings Settings
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Pairs a loaded plugin instance with the DLL it came from.
    /// </summary>
    public struct PluginData
    {
        public string DllName;
        public IPlugin Instance;
    }

}
