using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using BruTile;
using BruTile.Cache;
using DotSpatial.Controls;
using DotSpatial.Plugins.PelsaVex.Configuration;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using DotSpatial.Data;

namespace DotSpatial.Plugins.PelsaVex
{
    /// <summary>
    /// A map layer that draws the tiles of its configuration's tile source for the map's view.
    /// </summary>
    public class BruTileLayer : Layer, IMapLayer
    {
        #region Fields

        private readonly MemoryCache<byte[]> _memoryCache = new MemoryCache<byte[]>(100, 200);

        #endregion

        #region Constructors

        /// <summary>Makes the layer; its projection is the tile schema's EPSG code.</summary>
        public BruTileLayer(IConfiguration configuration)
        {
            Configuration = configuration;
            LegendText = configuration.LegendText;
            string srs = configuration.TileSource?.Schema?.Srs ?? "";
            if (srs.StartsWith("EPSG:", StringComparison.OrdinalIgnoreCase) && int.TryParse(srs.Substring(5), out int code))
            {
                Projection = ProjectionInfo.FromEpsgCode(code);
            }
        }

        #endregion

        #region Properties

        /// <summary>The tile source, legend text and file cache the layer is made from.</summary>
        public IConfiguration Configuration { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Draws the tiles of the view at the schema's resolution nearest the map's; a tile that cannot be had is left out.
        /// </summary>
        public void DrawRegions(MapArgs args, List<Extent> regions, bool selected)
        {
            ITileSchema schema = Configuration.TileSource?.Schema;
            Extent view = args.GeographicExtents;
            Rectangle image = args.ImageRectangle;
            if (schema == null || schema.Resolutions.Count == 0 || image.Width <= 0 || image.Height <= 0 || view.Width <= 0)
            {
                return;
            }
            double perPixelX = view.Width / image.Width, perPixelY = view.Height / image.Height;
            int level = schema.Resolutions.OrderBy(r => Math.Abs(Math.Log(r.Value.UnitsPerPixel / perPixelX))).First().Key;
            foreach (TileInfo tile in schema.GetTileInfos(new TileExtent(view.MinX, view.MinY, view.MaxX, view.MaxY), level))
            {
                try
                {
                    using (var bitmap = Image.FromStream(new MemoryStream(getTile(tile))))
                    {
                        args.Device.DrawImage(bitmap, new RectangleF(
                            image.X + (float)((tile.Extent.MinX - view.MinX) / perPixelX), image.Y + (float)((view.MaxY - tile.Extent.MaxY) / perPixelY),
                            (float)(tile.Extent.Width / perPixelX), (float)(tile.Extent.Height / perPixelY)));
                    }
                }
                catch (Exception)
                {
                    // An unreachable service or a broken tile leaves a gap rather than stopping the map.
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>The tile from the memory cache, else the file cache, else the tile source (then kept in both).</summary>
        private byte[] getTile(TileInfo tile)
        {
            byte[] bytes = _memoryCache.Find(tile.Index);
            if (bytes != null)
            {
                return bytes;
            }
            string format = Configuration.TileSource.Schema.Format ?? "png";
            string file = Path.Combine(Configuration.FileCacheRoot ?? Path.GetTempPath(), tile.Index.Level.ToString(),
                tile.Index.Col + "_" + tile.Index.Row + "." + format.Substring(format.IndexOf('/') + 1));
            if (File.Exists(file))
            {
                bytes = File.ReadAllBytes(file);
            }
            else
            {
                bytes = Configuration.TileSource.GetTile(tile);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, bytes);
            }
            _memoryCache.Add(tile.Index, bytes);
            return bytes;
        }

        #endregion
    }
}
