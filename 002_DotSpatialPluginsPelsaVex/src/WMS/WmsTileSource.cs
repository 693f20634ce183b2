namespace DotSpatial.Plugins.PelsaVex.WMS
{
    using System;
    using System.Linq;
    using System.Net;
    using BruTile;
    using BruTile.Web;
    using BruTile.Wms;

    /// <summary>
    /// Makes tile sources that ask a WMS server's GetMap for the tiles of a connection.
    /// </summary>
    public static class WmsTileSource
    {
        /// <summary>
        /// Makes a tile source for the connection's layer, style and CRS, its tiles cut from the layer's
        /// bounding box in the CRS (see <see cref="WmsSchemaFromCapabilities"/>).
        /// </summary>
        /// <param name="info">The connection.</param>
        /// <returns>The tile source.</returns>
        /// <exception cref="InvalidOperationException">The layer has no bounding box in the CRS.</exception>
        public static ITileSource Create(WmsInfo info)
        {
            Capability capability = info.WmsCapabilities.Capability;
            var getMapUrl = new Uri(capability.GetMapUrl ?? info.ServerUrl.Split('?')[0]);
            string format = capability.GetMapFormats.Contains("image/png") ? "image/png" : capability.GetMapFormats.FirstOrDefault() ?? "image/png";
            var schema = new WmsSchemaFromCapabilities(info.WmsCapabilities, new[] { info.Layer }, info.CRS, getMapUrl, format);
            var request = new WmscRequest(getMapUrl, schema, schema.LayerNames, new[] { info.Style }, info.CustomParameters,
                info.WmsCapabilities.Version ?? "1.3.0");
            return new HttpTileSource(schema, request, info.Layer.Title, uri =>
            {
                using (var client = new WebClient { Credentials = info.Credentials })
                {
                    return client.DownloadData(uri);
                }
            });
        }
    }
}
