using System;
using System.Collections.Generic;
using System.Linq;
using BruTile;
using BruTile.Wms;

namespace DotSpatial.Plugins.PelsaVex
{
    /// <summary>
    /// The tile schema of WMS layers in one CRS, made from the service's capabilities: square 256 pixel tiles over the
    /// layers' bounding box in that CRS, with a pyramid of resolutions halving from the whole box down to below a metre.
    /// </summary>
    public class WmsSchemaFromCapabilities : TileSchema
    {
        #region Fields

        private const int TileSize = 256;
        private const int Levels = 20;

        #endregion

        #region Constructors

        /// <summary>
        /// Makes the schema of the layers (which must offer the CRS) in the CRS, e.g. "EPSG:3006", asking GetMap at the address.
        /// </summary>
        /// <param name="capabilities">The service's capabilities.</param>
        /// <param name="layers">The named layers the tiles show, drawn in this order.</param>
        /// <param name="crs">The CRS of the tiles.</param>
        /// <param name="getMapUrl">The GetMap address.</param>
        /// <param name="format">The image format.</param>
        public WmsSchemaFromCapabilities(WmsCapabilities capabilities, IList<Layer> layers, string crs, Uri getMapUrl, string format = "image/png")
        {
            Srs = crs;
            Format = format;
            GetMapUrl = getMapUrl;
            LayerNames = layers.Select(l => l.Name).ToList();
            LayerTitles = layers.Select(l => l.Title).ToList();
            Styles = layers.Select(l => (object)(l.Style.FirstOrDefault() ?? new Style { Name = "" })).ToList();
            Name = $"{capabilities.Service?.Title}_{string.Join("_", LayerNames)}_{crs}";

            var boxes = layers.SelectMany(l => l.BoundingBox).Where(b => b.CRS == crs).ToList();
            if (boxes.Count == 0)
            {
                boxes = capabilities.Capability.Layer.BoundingBox.Where(b => b.CRS == crs).ToList();
            }
            double minX = boxes.Min(b => b.MinX), maxY = boxes.Max(b => b.MaxY);
            double side = Math.Max(boxes.Max(b => b.MaxX) - minX, maxY - boxes.Min(b => b.MinY));
            Extent = new TileExtent(minX, maxY - side, minX + side, maxY);
            for (int level = 0; level < Levels; level++)
            {
                Resolutions[level] = new Resolution(level, side / TileSize / (1 << level), TileSize, TileSize, minX, maxY);
            }
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the names of the WMS layers in the tiles.</summary>
        public IList<string> LayerNames { get; set; }

        /// <summary>Gets the GetMap address of the service.</summary>
        public Uri GetMapUrl { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy whose layer names, titles and styles can be changed without changing this schema.
        /// </summary>
        public WmsSchemaFromCapabilities Clone()
        {
            var clone = (WmsSchemaFromCapabilities)MemberwiseClone();
            clone.LayerNames = LayerNames.ToList();
            clone.LayerTitles = LayerTitles.ToList();
            clone.Styles = Styles.ToList();
            return clone;
        }

        #endregion
    }
}
