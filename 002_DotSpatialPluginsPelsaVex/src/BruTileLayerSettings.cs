using System.IO;
using DotSpatial.Controls;

namespace DotSpatial.Plugins.BruTileLayer
{
    /// <summary>
    /// The tile cache settings, kept in the project file.
    /// </summary>
    public class BruTileLayerSettings
    {
        #region Fields

        private const string PermaCacheRootKey = "BruTileLayer.PermaCacheRoot";

        #endregion

        #region Properties

        /// <summary>The folder the tile file caches are under.</summary>
        public string PermaCacheRoot { get; set; } = Path.Combine(Path.GetTempPath(), "BruTileCache");

        #endregion

        #region Public Methods

        /// <summary>Puts the settings into the project's custom settings.</summary>
        public void Serialize(SerializationManager manager)
        {
            manager.SetCustomSetting(PermaCacheRootKey, PermaCacheRoot);
        }

        /// <summary>Takes the settings from the project's custom settings; those missing stay as they are.</summary>
        public void Deserialize(SerializationManager manager)
        {
            PermaCacheRoot = manager.GetCustomSetting(PermaCacheRootKey, PermaCacheRoot);
        }

        #endregion
    }
}
