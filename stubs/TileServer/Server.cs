// Stand-in for the public map services of the built-in maps (Skogsstyrelsen, Lantmäteriet, Naturvårdsverket WMS 1.3.0,
// Lantmäteriet Topowebb WMTS 1.0.0 KVP) on 127.0.0.1; capabilities made from a layer table, images drawn per request.
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace TileServer
{
    /// <summary>HTTP server at http://127.0.0.1:port/ for /sks/wms, /lmv/wms, /nv/wms and /topowebb/{apikey}/wmts.</summary>
    public class Server
    {
        #region Layer table

        /// <summary>Service path, layer name, title, CRSs offered.</summary>
        private static readonly string[][] _layers = new[]
        {
            "sks|GransFjallnaraSkog|Gräns för fjällnära skog|EPSG:3006", "sks|GransContortaOdling|Gräns för contortaodling|EPSG:3006",
            "lmv|Fjallkartan|Fjällkartan|EPSG:3006 EPSG:3857", "lmv|Ortofoto|Ortofoto|EPSG:3006 EPSG:3857",
            "lmv|Vagkartan|Vägkartan|EPSG:3006 EPSG:3857", "lmv|Terrangkartan|Terrängkartan|EPSG:3006 EPSG:3857",
            "nv|Natura2000_SPA|Natura 2000 Fågeldirektivet (SPA)|EPSG:3006 EPSG:3857", "nv|Natura2000_SCI|Natura 2000 Habitatdirektivet (SCI)|EPSG:3006 EPSG:3857",
        }.Select(l => l.Split('|')).ToArray();

        /// <summary>Bounds of Sweden (minx, miny, maxx, maxy) per CRS, else lon/lat.</summary>
        private static double[] bounds(string crs) =>
            crs == "EPSG:3857" ? new[] { 1110000d, 7360000, 2700000, 11120000 }
            : crs == "EPSG:3006" ? new[] { 180000d, 6090000, 1090000, 7700000 } : new[] { 10, 55, 24.2, 69.1 };

        /// <summary>Topowebb matrix sets: EPSG code, top-left x, y (3006 writes y first), level 0 resolution, levels.</summary>
        private static readonly double[][] _matrixSets = { new[] { 3006, -1200000d, 8500000, 4096, 10 }, new[] { 3857, -20037508.3428, 20037508.3428, 156543.0339, 16 } };

        #endregion

        #region Lifetime

        private static readonly object _drawing = new object();
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>Makes a server on the port.</summary>
        public Server(int port) => _listener.Prefixes.Add($"http://127.0.0.1:{port}/");

        /// <summary>Starts listening and answering requests on pool threads.</summary>
        public void Start()
        {
            _listener.Start();
            _listener.BeginGetContext(next, null);
        }

        /// <summary>Stops listening.</summary>
        public void Stop() => _listener.Close();

        #endregion

        #region Requests

        private void next(IAsyncResult result)
        {
            HttpListenerContext ctx = null;
            try { ctx = _listener.EndGetContext(result); } catch (Exception) { }
            try { _listener.BeginGetContext(next, null); } catch (Exception) { return; }
            if (ctx != null) answer(ctx);
        }

        private static void answer(HttpListenerContext ctx)
        {
            // Any failure while parsing or checking a request comes back as status 400 with the
            // exception's message as plain text. Such failures include a missing parameter, an
            // unknown tile matrix set or a number that does not parse. A WMS 1.3.0 server instead
            // answers errors by default with an XML service exception report.
            try
            {
                var url = ctx.Request.Url;
                var path = url.AbsolutePath.Trim('/').Split('/');
                var q = ctx.Request.QueryString;
                bool capabilities = eq(q["REQUEST"], "GetCapabilities");
                var self = $"http://{url.Authority}{url.AbsolutePath}?";
                if (path[0] == "topowebb")
                {
                    // The key segment only has to be non-empty, and its value is never checked.
                    // The real Topowebb service needs a valid key.
                    if (path.Length != 3 || path[1] == "" || path[2] != "wmts") reply(ctx, 403, "text/plain", "API key needed");
                    else if (capabilities) reply(ctx, 200, "text/xml", wmtsCapabilities(self));
                    else getTile(ctx, q);
                }
                else if (path.Length == 2 && path[1] == "wms" && _layers.Any(l => l[0] == path[0]))
                {
                    if (capabilities) reply(ctx, 200, "text/xml", wmsCapabilities(path[0], self));
                    else getMap(ctx, path[0], q);
                }
                else reply(ctx, 404, "text/plain", "Not found");
            }
            catch (Exception ex) { reply(ctx, 400, "text/plain", ex.Message); }
        }

        private static void getMap(HttpListenerContext ctx, string service, NameValueCollection q)
        {
            var crs = q["CRS"];
            var layers = q["LAYERS"].Split(',').Select(n => _layers.FirstOrDefault(l => l[0] == service && l[1] == n)).ToArray();
            // Only REQUEST, the layer names and the CRS are checked here. VERSION, STYLES and
            // FORMAT are ignored, although WMS 1.3.0 makes them mandatory for GetMap. The answer
            // is always PNG, whatever FORMAT asks for.
            if (!eq(q["REQUEST"], "GetMap") || layers.Any(l => l == null || !l[3].Split(' ').Contains(crs))) throw new ArgumentException("Bad map request");
            var b = q["BBOX"].Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            reply(ctx, 200, "image/png", draw(int.Parse(q["WIDTH"]), int.Parse(q["HEIGHT"]), q["LAYERS"], eq(q["TRANSPARENT"], "TRUE"), b,
                $"{crs}\n{b[0]:0} {b[1]:0}\n{b[2]:0} {b[3]:0}"));
        }

        private static void getTile(HttpListenerContext ctx, NameValueCollection q)
        {
            var m = _matrixSets.First(s => s[0].ToString() == q["TILEMATRIXSET"]);
            int level = int.Parse(q["TILEMATRIX"]), row = int.Parse(q["TILEROW"]), col = int.Parse(q["TILECOL"]);
            // SERVICE, VERSION, STYLE and FORMAT are not checked, and neither is the tile's row or
            // column against the matrix size. A WMTS server rejects a tile outside its matrix.
            if (!eq(q["REQUEST"], "GetTile") || q["LAYER"] != "topowebb" || level >= m[4]) throw new ArgumentException("Bad tile request");
            double size = 256 * m[3] / (1 << level), minX = m[1] + col * size, maxY = m[2] - row * size;
            reply(ctx, 200, "image/png", draw(256, 256, "topowebb", false, new[] { minX, maxY - size, minX + size, maxY }, $"{m[0]} {level}/{row}/{col}"));
        }

        private static bool eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static void reply(HttpListenerContext ctx, int status, string type, object body)
        {
            var bytes = body as byte[] ?? Encoding.UTF8.GetBytes((string)body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        #endregion

        #region Documents

        private static string f(string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

        private static string layerBody(string crsList)
        {
            var g = bounds("CRS:84");
            return string.Concat(crsList.Split(' ').Select(c => $"<CRS>{c}</CRS>")) +
                   f("<EX_GeographicBoundingBox><westBoundLongitude>{0}</westBoundLongitude><eastBoundLongitude>{2}</eastBoundLongitude><southBoundLatitude>{1}" +
                     "</southBoundLatitude><northBoundLatitude>{3}</northBoundLatitude></EX_GeographicBoundingBox>", g[0], g[1], g[2], g[3]) +
                   string.Concat(crsList.Split(' ').Select(c => f("<BoundingBox CRS=\"{0}\" minx=\"{1}\" miny=\"{2}\" maxx=\"{3}\" maxy=\"{4}\"/>",
                       c, bounds(c)[0], bounds(c)[1], bounds(c)[2], bounds(c)[3])));
        }

        private static string wmsCapabilities(string service, string self)
        {
            var layers = _layers.Where(l => l[0] == service).ToArray();
            var dcp = $"<DCPType><HTTP><Get><OnlineResource xlink:href=\"{self}\"/></Get></HTTP></DCPType>";
            var sb = new StringBuilder("<WMS_Capabilities version=\"1.3.0\" xmlns=\"http://www.opengis.net/wms\" xmlns:xlink=\"http://www.w3.org/1999/xlink\">")
                .Append($"<Service><Name>WMS</Name><Title>{service} (stand-in)</Title>")
                .Append($"<OnlineResource xlink:href=\"{self}\"/></Service><Capability><Request><GetCapabilities><Format>text/xml</Format>{dcp}</GetCapabilities>")
                .Append($"<GetMap><Format>image/png</Format>{dcp}</GetMap></Request><Exception><Format>XML</Format></Exception>")
                .Append($"<Layer><Title>{service}</Title>{layerBody(string.Join(" ", layers.SelectMany(l => l[3].Split(' ')).Distinct()))}");
            foreach (var l in layers)
                sb.Append($"<Layer queryable=\"0\"><Name>{l[1]}</Name><Title>{l[2]}</Title>{layerBody(l[3])}")
                  .Append("<Style><Name>default</Name><Title>Default</Title></Style></Layer>");
            return sb.Append("</Layer></Capability></WMS_Capabilities>").ToString();
        }

        private static string wmtsCapabilities(string self)
        {
            string op(string name) => $"<ows:Operation name=\"{name}\"><ows:DCP><ows:HTTP><ows:Get xlink:href=\"{self}\"><ows:Constraint name=\"GetEncoding\">" +
                                      "<ows:AllowedValues><ows:Value>KVP</ows:Value></ows:AllowedValues></ows:Constraint></ows:Get></ows:HTTP></ows:DCP></ows:Operation>";
            var g = bounds("CRS:84");
            var sb = new StringBuilder("<Capabilities xmlns=\"http://www.opengis.net/wmts/1.0\" xmlns:ows=\"http://www.opengis.net/ows/1.1\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" version=\"1.0.0\">")
                .Append("<ows:ServiceIdentification><ows:Title>Topowebb (stand-in)</ows:Title><ows:ServiceType>OGC WMTS</ows:ServiceType>")
                .Append($"<ows:ServiceTypeVersion>1.0.0</ows:ServiceTypeVersion></ows:ServiceIdentification><ows:OperationsMetadata>{op("GetCapabilities")}{op("GetTile")}")
                .Append("</ows:OperationsMetadata><Contents><Layer><ows:Title>Topowebb</ows:Title><ows:Identifier>topowebb</ows:Identifier>")
                .Append(f("<ows:WGS84BoundingBox><ows:LowerCorner>{0} {1}</ows:LowerCorner><ows:UpperCorner>{2} {3}</ows:UpperCorner></ows:WGS84BoundingBox>", g[0], g[1], g[2], g[3]))
                .Append("<Style isDefault=\"true\"><ows:Identifier>default</ows:Identifier></Style><Format>image/png</Format>")
                .Append(string.Concat(_matrixSets.Select(m => $"<TileMatrixSetLink><TileMatrixSet>{m[0]}</TileMatrixSet></TileMatrixSetLink>"))).Append("</Layer>");
            foreach (var m in _matrixSets)
            {
                sb.Append($"<TileMatrixSet><ows:Identifier>{m[0]}</ows:Identifier><ows:SupportedCRS>urn:ogc:def:crs:EPSG::{m[0]}</ows:SupportedCRS>");
                for (int z = 0; z < m[4]; z++)
                    sb.Append(f("<TileMatrix><ows:Identifier>{0}</ows:Identifier><ScaleDenominator>{1}</ScaleDenominator><TopLeftCorner>{2} {3}</TopLeftCorner>" +
                        "<TileWidth>256</TileWidth><TileHeight>256</TileHeight><MatrixWidth>{4}</MatrixWidth><MatrixHeight>{4}</MatrixHeight></TileMatrix>",
                        z, m[3] / (1 << z) / 0.00028, m[m[0] == 3006 ? 2 : 1], m[m[0] == 3006 ? 1 : 2], (int)Math.Ceiling(2 * Math.Abs(m[1]) / (256 * m[3] / (1 << z)))));
                sb.Append("</TileMatrixSet>");
            }
            return sb.Append("</Contents></Capabilities>").ToString();
        }

        #endregion

        #region Drawing

        /// <summary>Draws a PNG of box b: a tint per layer, a map-unit grid, the text.</summary>
        private static byte[] draw(int w, int h, string layers, bool transparent, double[] b, string text)
        {
            int hash = layers.Aggregate(17, (a, c) => a * 31 + c) & 0xffffff;
            lock (_drawing) // libgdiplus text is not thread-safe
            using (var bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                // The real services send map imagery, but this picture has no map content. Its
                // colour comes from a hash of the requested layer names, so each layer list always
                // gets the same tint. For example, the Topowebb tiles always hash the single name
                // "topowebb".
                g.Clear(Color.FromArgb(transparent ? 110 : 255, 90 + hash % 140, 90 + (hash >> 8) % 140, 90 + (hash >> 16) % 140));
                double step = Math.Pow(10, Math.Floor(Math.Log10(b[2] - b[0]))) / 2, sx = w / (b[2] - b[0]), sy = h / (b[3] - b[1]);
                for (double x = Math.Ceiling(b[0] / step) * step; x < b[2]; x += step) g.DrawLine(Pens.DimGray, (float)((x - b[0]) * sx), 0, (float)((x - b[0]) * sx), h);
                for (double y = Math.Ceiling(b[1] / step) * step; y < b[3]; y += step) g.DrawLine(Pens.DimGray, 0, (float)((b[3] - y) * sy), w, (float)((b[3] - y) * sy));
                g.DrawString(layers + "\n" + text, SystemFonts.DefaultFont, Brushes.Black, 3, 3);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        #endregion
    }
}
