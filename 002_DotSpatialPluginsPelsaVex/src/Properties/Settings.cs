using System.Configuration;

namespace DotSpatial.Plugins.PelsaVex.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Takes the user-scoped values that the program's configuration file gives, which Mono's
        /// settings provider loses; a value that was already changed from its default stays.
        /// </summary>
        protected override void OnSettingsLoaded(object sender, SettingsLoadedEventArgs e)
        {
            base.OnSettingsLoaded(sender, e);
            if (ConfigurationManager.GetSection("userSettings/" + GetType().FullName) is ClientSettingsSection section)
            {
                foreach (SettingElement element in section.Settings)
                {
                    if (Properties[element.Name] is SettingsProperty property && Equals(this[property.Name], property.DefaultValue)
                        && element.Value.ValueXml != null)
                    {
                        this[property.Name] = element.Value.ValueXml.InnerText;
                    }
                }
            }
        }
    }
}
