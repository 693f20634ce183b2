using BruTile;

namespace DotSpatial.Plugins.PelsaVex.Configuration
{
    /// <summary>
    /// What a BruTileLayer is made from: its tile source, its legend text and its file cache folder.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>Where the tiles come from.</summary>
        ITileSource TileSource { get; }

        /// <summary>The layer's legend text.</summary>
        string LegendText { get; }

        /// <summary>The folder the tiles are cached in.</summary>
        string FileCacheRoot { get; }
    }
}
