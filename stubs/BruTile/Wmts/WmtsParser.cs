// A small working replacement for BruTile.Wmts: reads a WMTS 1.0.0 capabilities document into tile
// sources and their schemas. Own code, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BruTile.Web;
using BruTile.Wms;

namespace BruTile.Wmts
{
    /// <summary>The schema of a WMTS layer in one style and tile matrix set (Name).</summary>
    public class WmtsTileSchema : TileSchema
    {
        /// <summary>The layer's identifier.</summary>
        public string Identifier { get; set; }
        /// <summary>The layer's title.</summary>
        public string Title { get; set; }
        /// <summary>The layer's abstract.</summary>
        public string Abstract { get; set; }
        /// <summary>The style's identifier.</summary>
        public string Style { get; set; }
    }

    /// <summary>Reads WMTS capabilities documents.</summary>
    public static class WmtsParser
    {
        /// <summary>
        /// A tile source per layer, style and tile matrix set. The axis order says how bounding boxes are read; this
        /// stand-in reads none. TopLeftCorner is read in its CRS's axis order (northing first for EPSG:3006 and geographic CRSs).
        /// </summary>
        public static IEnumerable<ITileSource> Parse(Stream source, BoundingBoxAxisOrderInterpretation axisOrder)
        {
            XElement root = XDocument.Load(source).Root, contents = Xml.Child(root, "Contents");
            string kvpUrl = Xml.Children(Xml.Child(root, "OperationsMetadata"), "Operation").Where(o => Xml.Attribute(o, "name") == "GetTile")
                .SelectMany(o => o.Descendants().Where(e => e.Name.LocalName == "Get")).Select(g => Xml.Attribute(g, "href")).FirstOrDefault();
            var matrixSets = Xml.Children(contents, "TileMatrixSet").ToDictionary(s => Xml.Text(s, "Identifier"));
            var result = new List<ITileSource>();
            foreach (XElement layer in Xml.Children(contents, "Layer"))
            {
                string template = Xml.Children(layer, "ResourceURL").Where(r => Xml.Attribute(r, "resourceType") == "tile")
                    .Select(r => Xml.Attribute(r, "template")).FirstOrDefault();
                var styles = Xml.Children(layer, "Style").Select(s => Xml.Text(s, "Identifier")).DefaultIfEmpty("default").ToList();
                var sets = Xml.Children(layer, "TileMatrixSetLink").Select(l => Xml.Text(l, "TileMatrixSet")).Where(matrixSets.ContainsKey).ToList();
                foreach (var (style, set) in styles.SelectMany(style => sets.Select(set => (style, set))))
                {
                    var schema = new WmtsTileSchema
                    {
                        Identifier = Xml.Text(layer, "Identifier"), Title = Xml.Text(layer, "Title"), Abstract = Xml.Text(layer, "Abstract"),
                        Style = style, Name = set, Format = Xml.Text(layer, "Format") ?? "image/png"
                    };
                    schema.LayerTitles = new List<string> { schema.Title };
                    List<string> matrixIds = readMatrixSet(matrixSets[set], schema);
                    string name = schema.Title + (styles.Count > 1 ? " " + style : "") + (sets.Count > 1 ? " " + set : "");
                    result.Add(new HttpTileSource(schema, new WmtsRequest(info => tileUri(template, kvpUrl, schema, matrixIds, info)), name));
                }
            }
            return result;
        }

        /// <summary>Fills Srs, Resolutions (scale * 0.28 mm a pixel), Extent; gives the matrix ids.</summary>
        private static List<string> readMatrixSet(XElement set, WmtsTileSchema schema)
        {
            string crs = Xml.Text(set, "SupportedCRS") ?? "";
            bool isEpsg = int.TryParse(crs.Split(':', '/').Last(s => s.Length > 0), out int epsg);
            schema.Srs = isEpsg ? "EPSG:" + epsg : crs;
            bool geographic = isEpsg && epsg >= 4000 && epsg < 5000;
            bool northingFirst = geographic || epsg == 3006;
            var ids = new List<string>();
            foreach (XElement matrix in Xml.Children(set, "TileMatrix"))
            {
                double unitsPerPixel = number(matrix, "ScaleDenominator", 0) * 0.00028 / (geographic ? 6378137 * 2 * Math.PI / 360 : 1);
                double[] corner = Xml.Text(matrix, "TopLeftCorner").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                double left = corner[northingFirst ? 1 : 0], top = corner[northingFirst ? 0 : 1];
                int width = (int)number(matrix, "TileWidth", 256), height = (int)number(matrix, "TileHeight", 256);
                if (ids.Count == 0 && Xml.Child(matrix, "MatrixWidth") != null)
                {
                    schema.Extent = new TileExtent(left, top - number(matrix, "MatrixHeight", 0) * height * unitsPerPixel,
                        left + number(matrix, "MatrixWidth", 0) * width * unitsPerPixel, top);
                }
                schema.Resolutions[ids.Count] = new Resolution(ids.Count, unitsPerPixel, width, height, left, top);
                ids.Add(Xml.Text(matrix, "Identifier"));
            }
            return ids;
        }

        /// <summary>The filled-in ResourceURL template, else a KVP GetTile request.</summary>
        private static Uri tileUri(string template, string kvpUrl, WmtsTileSchema schema, List<string> matrixIds, TileInfo info)
        {
            string matrix = matrixIds[info.Index.Level], row = info.Index.Row.ToString(), col = info.Index.Col.ToString();
            if (template != null)
            {
                return new Uri(template.Replace("{TileMatrixSet}", schema.Name).Replace("{TileMatrix}", matrix)
                    .Replace("{Style}", schema.Style).Replace("{TileRow}", row).Replace("{TileCol}", col));
            }
            return new Uri(kvpUrl + (kvpUrl.Contains("?") ? "&" : "?") + "SERVICE=WMTS&REQUEST=GetTile&VERSION=1.0.0&LAYER=" + Uri.EscapeDataString(schema.Identifier)
                + "&STYLE=" + Uri.EscapeDataString(schema.Style) + "&TILEMATRIXSET=" + Uri.EscapeDataString(schema.Name)
                + "&TILEMATRIX=" + Uri.EscapeDataString(matrix) + "&TILEROW=" + row + "&TILECOL=" + col + "&FORMAT=" + Uri.EscapeDataString(schema.Format));
        }

        private static double number(XElement e, string name, double fallback) =>
            Xml.Text(e, name) == null ? fallback : double.Parse(Xml.Text(e, name), CultureInfo.InvariantCulture);
    }

    /// <summary>Makes tile addresses with a function.</summary>
    internal class WmtsRequest : IRequest
    {
        private readonly Func<TileInfo, Uri> _getUri;

        internal WmtsRequest(Func<TileInfo, Uri> getUri) => _getUri = getUri;

        /// <inheritdoc/>
        public Uri GetUri(TileInfo info) => _getUri(info);
    }
}
