// A plain stand-in for DotSpatial.Controls' application, extension and project serialization: own code, not the maker's.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using DotSpatial.Controls.Header;
using DotSpatial.Data;

namespace DotSpatial.Controls
{
    /// <summary>Arguments of Serializing and Deserializing.</summary>
    public class SerializingEventArgs : EventArgs
    {
    }

    /// <summary>Saves and opens projects; keeps the plug-ins' custom settings in the project file.</summary>
    public class SerializationManager
    {
        private readonly Dictionary<string, string> _customSettings = new Dictionary<string, string>();

        /// <summary>Raised before a project is saved.</summary>
        public event EventHandler<SerializingEventArgs> Serializing;

        /// <summary>Raised after a project is opened.</summary>
        public event EventHandler<SerializingEventArgs> Deserializing;

        #region Methods

        /// <summary>Keeps a custom setting.</summary>
        public void SetCustomSetting<T>(string uniqueName, T value) =>
            _customSettings[uniqueName] = Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>Gives a custom setting, or defaultValue when there is none.</summary>
        public T GetCustomSetting<T>(string uniqueName, T defaultValue) =>
            _customSettings.TryGetValue(uniqueName, out var text)
                ? (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text)
                : defaultValue;

        /// <summary>Raises Serializing, then writes the custom settings to the project file.</summary>
        public void SaveProject(string fileName)
        {
            Serializing?.Invoke(this, new SerializingEventArgs());
            new XElement("Project", _customSettings.Select(s => new XElement("Setting", new XAttribute("Name", s.Key), s.Value)))
                .Save(fileName);
        }

        /// <summary>Reads the custom settings from the project file, then raises Deserializing.</summary>
        public void OpenProject(string fileName)
        {
            _customSettings.Clear();
            foreach (var setting in XElement.Load(fileName).Elements("Setting"))
                _customSettings[(string)setting.Attribute("Name")] = setting.Value;
            Deserializing?.Invoke(this, new SerializingEventArgs());
        }

        #endregion
    }

    /// <summary>What the host gives the plug-ins.</summary>
    public class AppManager
    {
        /// <summary>The header the plug-ins add their items to.</summary>
        public IHeaderControl HeaderControl { get; set; }

        /// <summary>The map.</summary>
        public IMap Map { get; set; }

        /// <summary>Where progress is reported.</summary>
        public IProgressHandler ProgressHandler { get; set; }

        /// <summary>Saves and opens projects.</summary>
        public SerializationManager SerializationManager { get; } = new SerializationManager();
    }

    /// <summary>A plug-in: the host sets App, calls Activate, and Deactivate to unload it.</summary>
    public abstract class Extension
    {
        /// <summary>The application.</summary>
        public AppManager App { get; set; }

        /// <summary>Whether the plug-in is active.</summary>
        public bool IsActive { get; private set; }

        /// <summary>Starts the plug-in.</summary>
        public virtual void Activate() => IsActive = true;

        /// <summary>Stops the plug-in.</summary>
        public virtual void Deactivate() => IsActive = false;
    }
}
