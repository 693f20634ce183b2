using BruTile;

namespace DotSpatial.Plugins.PelsaVex.Configuration
{
    /// <summary>
    /// The configuration of a layer of web map tiles.
    /// </summary>
    public class WmtsLayerConfiguration : IConfiguration
    {
        #region Constructors

        /// <summary>Makes the configuration.</summary>
        /// <param name="fileCacheRoot">The folder the tiles are cached in.</param>
        /// <param name="legendText">The layer's legend text.</param>
        /// <param name="tileSource">Where the tiles come from.</param>
        public WmtsLayerConfiguration(string fileCacheRoot, string legendText, ITileSource tileSource)
        {
            FileCacheRoot = fileCacheRoot;
            LegendText = legendText;
            TileSource = tileSource;
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public ITileSource TileSource { get; }

        /// <inheritdoc/>
        public string LegendText { get; }

        /// <inheritdoc/>
        public string FileCacheRoot { get; }

        #endregion
    }
}
