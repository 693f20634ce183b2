// A small working replacement for the BruTile tile library: the tile index, extent, resolution and
// tile info that a tile schema hands out. Own code, written from its callers.
using System;

namespace BruTile
{
    /// <summary>
    /// Column, row and level of a tile.
    /// </summary>
    public struct TileIndex
    {
        public TileIndex(int col, int row, int level)
        {
            Col = col;
            Row = row;
            Level = level;
        }

        public int Col { get; }

        public int Row { get; }

        public int Level { get; }
    }

    /// <summary>
    /// A rectangle in the coordinates of a tile schema.
    /// </summary>
    public class TileExtent
    {
        public TileExtent(double minX, double minY, double maxX, double maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        public double MinX { get; }

        public double MinY { get; }

        public double MaxX { get; }

        public double MaxY { get; }

        public double Width => MaxX - MinX;

        public double Height => MaxY - MinY;
    }

    /// <summary>
    /// One zoom level: its units per pixel, tile size and the top left corner of its tile matrix.
    /// </summary>
    public class Resolution
    {
        public Resolution(int level, double unitsPerPixel, int tileWidth = 256, int tileHeight = 256, double left = 0, double top = 0)
        {
            Level = level;
            UnitsPerPixel = unitsPerPixel;
            TileWidth = tileWidth;
            TileHeight = tileHeight;
            Left = left;
            Top = top;
        }

        public int Level { get; }

        public double UnitsPerPixel { get; }

        public int TileWidth { get; }

        public int TileHeight { get; }

        public double Left { get; }

        public double Top { get; }
    }

    /// <summary>
    /// A tile's index and the extent it covers.
    /// </summary>
    public class TileInfo
    {
        public TileIndex Index { get; set; }

        public TileExtent Extent { get; set; }
    }

    /// <summary>
    /// How the axes of a bounding box in a capabilities document are read.
    /// </summary>
    public enum BoundingBoxAxisOrderInterpretation
    {
        Natural,
        CRS
    }
}

namespace BruTile.Predefined
{
    /// <summary>
    /// Tile sources that the library knows by name.
    /// </summary>
    public enum KnownTileSource
    {
    }
}
