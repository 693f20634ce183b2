// A small working replacement for the BruTile tile library: a tile source that fetches each tile
// over HTTP, and the WMS GetMap request for a tile. Own code, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

namespace BruTile.Web
{
    /// <summary>
    /// Makes the address of a tile.
    /// </summary>
    public interface IRequest
    {
        Uri GetUri(TileInfo info);
    }

    /// <summary>
    /// A tile source that downloads each tile from the address its request makes.
    /// </summary>
    public class HttpTileSource : ITileSource
    {
        private readonly IRequest _request;
        private readonly Func<Uri, byte[]> _tileFetcher;

        /// <summary>
        /// The tile fetcher defaults to a plain download of the address.
        /// </summary>
        public HttpTileSource(ITileSchema schema, IRequest request, string name = null, Func<Uri, byte[]> tileFetcher = null)
        {
            Schema = schema;
            Name = name ?? schema.Name;
            _request = request;
            _tileFetcher = tileFetcher ?? (uri =>
            {
                using (var client = new WebClient())
                {
                    return client.DownloadData(uri);
                }
            });
        }

        public ITileSchema Schema { get; }

        public string Name { get; }

        public byte[] GetTile(TileInfo tileInfo)
        {
            return _tileFetcher(_request.GetUri(tileInfo));
        }
    }

    /// <summary>
    /// The WMS GetMap request of a tile: its extent as the box, the tile size as the image size.
    /// </summary>
    public class WmscRequest : IRequest
    {
        private readonly Uri _baseUrl;
        private readonly ITileSchema _schema;
        private readonly string _query;

        public WmscRequest(Uri baseUrl, ITileSchema schema, IEnumerable<string> layers, IEnumerable<string> styles = null,
            IDictionary<string, string> customParameters = null, string version = "1.3.0")
        {
            _baseUrl = baseUrl;
            _schema = schema;
            var parameters = new List<string>
            {
                "SERVICE=WMS", "REQUEST=GetMap", "VERSION=" + version,
                (version == "1.3.0" ? "CRS=" : "SRS=") + schema.Srs,
                "LAYERS=" + Uri.EscapeDataString(string.Join(",", layers)),
                "STYLES=" + Uri.EscapeDataString(string.Join(",", styles ?? Enumerable.Empty<string>())),
                "FORMAT=" + Uri.EscapeDataString(schema.Format)
            };
            if (customParameters != null)
            {
                parameters.AddRange(customParameters.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
            }
            _query = string.Join("&", parameters);
        }

        public Uri GetUri(TileInfo info)
        {
            Resolution resolution = _schema.Resolutions[info.Index.Level];
            string box = string.Join(",", new[] { info.Extent.MinX, info.Extent.MinY, info.Extent.MaxX, info.Extent.MaxY }
                .Select(v => v.ToString(CultureInfo.InvariantCulture)));
            string separator = _baseUrl.Query.Length > 1 ? "&" : (_baseUrl.Query.Length == 1 ? "" : "?");
            return new Uri(_baseUrl + separator + _query + "&BBOX=" + box + "&WIDTH=" + resolution.TileWidth + "&HEIGHT=" + resolution.TileHeight);
        }
    }
}
