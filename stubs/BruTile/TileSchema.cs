// A small working replacement for the BruTile tile library: the tile schema and tile source
// contracts, and a schema that hands out the tiles of an extent. Own code, written from its callers.
using System;
using System.Collections.Generic;

namespace BruTile
{
    /// <summary>
    /// Describes how a tile service cuts the world into tiles.
    /// </summary>
    public interface ITileSchema
    {
        string Name { get; }

        string Srs { get; }

        string Format { get; }

        TileExtent Extent { get; }

        IDictionary<int, Resolution> Resolutions { get; }

        IList<string> LayerTitles { get; }

        IList<object> Styles { get; }

        IEnumerable<TileInfo> GetTileInfos(TileExtent extent, int level);
    }

    /// <summary>
    /// Gives the bytes of a tile.
    /// </summary>
    public interface ITileProvider
    {
        byte[] GetTile(TileInfo tileInfo);
    }

    /// <summary>
    /// A named tile provider with its schema.
    /// </summary>
    public interface ITileSource : ITileProvider
    {
        ITileSchema Schema { get; }

        string Name { get; }
    }

    /// <summary>
    /// A tile schema whose rows count downwards from each resolution's top left corner.
    /// </summary>
    public class TileSchema : ITileSchema
    {
        public string Name { get; set; }

        public string Srs { get; set; }

        public string Format { get; set; }

        public TileExtent Extent { get; set; }

        public IDictionary<int, Resolution> Resolutions { get; set; } = new SortedDictionary<int, Resolution>();

        public IList<string> LayerTitles { get; set; }

        public IList<object> Styles { get; set; }

        /// <summary>
        /// The tiles of the level that cover the extent, within the schema's own extent.
        /// </summary>
        public IEnumerable<TileInfo> GetTileInfos(TileExtent extent, int level)
        {
            Resolution resolution = Resolutions[level];
            double tileWidth = resolution.TileWidth * resolution.UnitsPerPixel;
            double tileHeight = resolution.TileHeight * resolution.UnitsPerPixel;
            TileExtent area = Extent == null ? extent : new TileExtent(Math.Max(extent.MinX, Extent.MinX), Math.Max(extent.MinY, Extent.MinY),
                Math.Min(extent.MaxX, Extent.MaxX), Math.Min(extent.MaxY, Extent.MaxY));
            if (area.Width <= 0 || area.Height <= 0)
            {
                yield break;
            }

            int firstCol = (int)Math.Floor((area.MinX - resolution.Left) / tileWidth);
            int lastCol = (int)Math.Ceiling((area.MaxX - resolution.Left) / tileWidth) - 1;
            int firstRow = (int)Math.Floor((resolution.Top - area.MaxY) / tileHeight);
            int lastRow = (int)Math.Ceiling((resolution.Top - area.MinY) / tileHeight) - 1;
            for (int row = firstRow; row <= lastRow; row++)
            {
                for (int col = firstCol; col <= lastCol; col++)
                {
                    double minX = resolution.Left + col * tileWidth;
                    double maxY = resolution.Top - row * tileHeight;
                    yield return new TileInfo
                    {
                        Index = new TileIndex(col, row, level),
                        Extent = new TileExtent(minX, maxY - tileHeight, minX + tileWidth, maxY)
                    };
                }
            }
        }
    }
}
