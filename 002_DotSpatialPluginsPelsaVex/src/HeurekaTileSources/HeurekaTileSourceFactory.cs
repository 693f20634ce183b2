using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BruTile;
using BruTile.Web;
using BruTile.Wms;
using DotSpatial.Plugins.PelsaVex;
using DotSpatial.Plugins.PelsaVex.WMS;

namespace DotSpatial.Plugins.HeurekaTileSources
{
    /// <summary>
    /// Makes tile sources for the built-in background maps from the WMS services that serve them.
    /// </summary>
    public static class HeurekaTileSourceFactory
    {
        #region Fields

        private const int TimeoutMilliseconds = 10000;

        #endregion

        #region Methods

        /// <summary>
        /// Tells whether the address answers a GET request with success.
        /// </summary>
        /// <param name="url">The address, e.g. a GetCapabilities request.</param>
        /// <returns>True when the service answers; false for an empty address, an error status or no answer.</returns>
        public static bool VerifyConnection(string url)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = TimeoutMilliseconds;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return (int)response.StatusCode < 300;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A tile source asking the schema's WMS GetMap for each tile of the schema.
        /// </summary>
        /// <param name="schema">The schema; it gives the GetMap address, CRS, format and styles.</param>
        /// <param name="layerNames">The WMS layers drawn in each tile.</param>
        /// <param name="transparent">Whether the tiles are asked with a transparent background.</param>
        /// <returns>The tile source, named as the schema.</returns>
        public static ITileSource TileSource(WmsSchemaFromCapabilities schema, IList<string> layerNames, bool transparent)
        {
            var styles = schema.Styles?.OfType<Style>().Select(s => s.Name);
            var parameters = new Dictionary<string, string> { { "TRANSPARENT", transparent ? "TRUE" : "FALSE" } };
            return new HttpTileSource(schema, new WmscRequest(schema.GetMapUrl, schema, layerNames, styles, parameters), schema.Name);
        }

        /// <summary>
        /// Reads the service's capabilities and makes the tile source of the layers in the CRS, or an
        /// <see cref="EmptyTileSource"/> saying why there is none.
        /// </summary>
        /// <param name="capabilitiesUrl">The service's GetCapabilities address.</param>
        /// <param name="authorityCode">The map's CRS, e.g. "EPSG:3006".</param>
        /// <param name="mapName">The map's name, used in messages and, for a single layer, as its title.</param>
        /// <param name="layerNames">The WMS layers of the map.</param>
        internal static ITileSource Create(string capabilitiesUrl, string authorityCode, string mapName, params string[] layerNames)
        {
            WmsCapabilities capabilities;
            try
            {
                capabilities = new WmsCapabilities(new Uri(capabilitiesUrl));
            }
            catch (Exception ex)
            {
                return new EmptyTileSource($"{mapName}: the map service did not answer ({ex.Message}).");
            }

            var named = WmsInfo.AllLayers(capabilities.Capability.Layer).Where(l => !string.IsNullOrEmpty(l.Name)).ToList();
            var layers = layerNames.Select(n => named.FirstOrDefault(l => l.Name == n)).ToList();
            if (layers.Any(l => l == null))
            {
                return new EmptyTileSource($"{mapName}: the map service no longer offers the layer {string.Join(", ", layerNames)}.");
            }
            if (layers.Any(l => !l.CRS.Contains(authorityCode)))
            {
                return new EmptyTileSource($"{mapName}: the map service does not offer the map's coordinate system {authorityCode}.");
            }

            var getMapUrl = capabilities.Capability.GetMapUrl ?? capabilitiesUrl.Split('?')[0];
            var schema = new WmsSchemaFromCapabilities(capabilities, layers, authorityCode, new Uri(getMapUrl));
            if (layers.Count == 1)
            {
                schema.LayerTitles = new List<string> { mapName };
            }
            return TileSource(schema, schema.LayerNames, false);
        }

        #endregion
    }
}
