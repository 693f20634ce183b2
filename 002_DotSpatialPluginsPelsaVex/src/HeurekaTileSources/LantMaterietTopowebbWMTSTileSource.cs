using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using BruTile;
using BruTile.Wmts;
using DotSpatial.Plugins.PelsaVex.Properties;

namespace DotSpatial.Plugins.HeurekaTileSources
{
    /// <summary>
    /// The Topowebb map of Lantmäteriet's WMTS, which needs an API key in its address.
    /// </summary>
    public static class LantMaterietTopowebbWMTSTileSource
    {
        #region Methods

        /// <summary>
        /// The GetCapabilities address with the API key put in the setting's {0}.
        /// </summary>
        /// <param name="apiKey">The API key; the service refuses an empty one.</param>
        public static string GetCapabilitiesUrl(string apiKey) => string.Format(Settings.Default.Topowebb_GetCapabilities_Url, apiKey);

        /// <summary>
        /// The Topowebb tile source in the CRS, or an <see cref="EmptyTileSource"/> saying why there is none.
        /// </summary>
        /// <param name="apiKey">The API key.</param>
        /// <param name="authorityCode">The map's CRS, e.g. "EPSG:3006".</param>
        public static ITileSource Create(string apiKey, string authorityCode)
        {
            string mapName = Resources.PelsaVexEnums_Topowebb;
            try
            {
                using (var client = new WebClient())
                using (var stream = new MemoryStream(client.DownloadData(GetCapabilitiesUrl(apiKey))))
                {
                    var source = WmtsParser.Parse(stream, BoundingBoxAxisOrderInterpretation.CRS).FirstOrDefault(s => s.Schema.Srs == authorityCode);
                    if (source == null)
                    {
                        return new EmptyTileSource($"{mapName}: the map service does not offer the map's coordinate system {authorityCode}.");
                    }
                    ((TileSchema)source.Schema).LayerTitles = new List<string> { mapName };
                    return source;
                }
            }
            catch (Exception ex)
            {
                return new EmptyTileSource($"{mapName}: the map service did not answer ({ex.Message}).");
            }
        }

        #endregion
    }
}
