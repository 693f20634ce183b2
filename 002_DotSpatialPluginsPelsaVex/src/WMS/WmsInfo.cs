namespace DotSpatial.Plugins.PelsaVex.WMS
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using BruTile;
    using BruTile.Wms;

    /// <summary>
    /// A WMS connection: the server, its capabilities, and the layer, CRS and style asked for.
    /// Shown in lists by the layer's title.
    /// </summary>
    public class WmsInfo
    {
        #region Constructors

        /// <summary>
        /// Creates an empty connection, to be filled through the properties.
        /// </summary>
        public WmsInfo()
        {
        }

        /// <summary>
        /// Restores a saved connection: reads the capabilities again from the saved server and finds
        /// the saved layer in them by name (by title for a layer without a name).
        /// </summary>
        /// <param name="info">The saved connection.</param>
        public WmsInfo(WmsInfoInfo info)
        {
            ServerUrl = info.ServerUrl;
            CRS = info.CRS;
            CustomParameters = info.CustomParameters ?? new Dictionary<string, string>();
            Style = info.Style ?? "";
            Credentials = info.UserName == null ? null : new NetworkCredential(info.UserName, info.Password);
            BoundingBoxAxisOrderInterpretation = info.BoundingBoxAxisOrderInterpretation;
            WmsCapabilities = ReadCapabilities(ServerUrl, Credentials);
            List<Layer> layers = AllLayers(WmsCapabilities.Capability.Layer).ToList();
            Layer = layers.FirstOrDefault(l => info.Name != null && l.Name == info.Name) ?? layers.FirstOrDefault(l => l.Title == info.Title);
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the layer to draw.</summary>
        public Layer Layer { get; set; }

        /// <summary>Gets or sets the server address as the user gave it.</summary>
        public string ServerUrl { get; set; }

        /// <summary>Gets or sets the CRS of the map images, e.g. "EPSG:3006".</summary>
        public string CRS { get; set; }

        /// <summary>Gets or sets the extra GetMap parameters.</summary>
        public Dictionary<string, string> CustomParameters { get; set; } = new Dictionary<string, string>();

        /// <summary>Gets or sets the style name, empty for the default style.</summary>
        public string Style { get; set; } = "";

        /// <summary>Gets or sets the credentials for the server, or null.</summary>
        public NetworkCredential Credentials { get; set; }

        /// <summary>Gets or sets how the axes of the capabilities' bounding boxes are read.</summary>
        public BoundingBoxAxisOrderInterpretation BoundingBoxAxisOrderInterpretation { get; set; }

        /// <summary>Gets or sets the server's capabilities.</summary>
        public WmsCapabilities WmsCapabilities { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Downloads and reads the capabilities of a WMS server.
        /// </summary>
        /// <param name="serverUrl">The server address, with or without the GetCapabilities query.</param>
        /// <param name="credentials">Credentials for the server, or null.</param>
        /// <returns>The capabilities.</returns>
        public static WmsCapabilities ReadCapabilities(string serverUrl, NetworkCredential credentials)
        {
            using (var client = new WebClient { Credentials = credentials })
            using (var stream = new MemoryStream(client.DownloadData(WmsUriFixer.ConstructCapabilitiesUri(serverUrl, "wms"))))
            {
                return new WmsCapabilities(stream);
            }
        }

        /// <summary>
        /// Gives the layer and all layers under it, parents first.
        /// </summary>
        /// <param name="layer">The top layer.</param>
        /// <returns>The layers.</returns>
        public static IEnumerable<Layer> AllLayers(Layer layer)
        {
            return new[] { layer }.Concat(layer.ChildLayers.SelectMany(AllLayers));
        }

        /// <summary>
        /// Gives the layer's title, which names the connection in lists.
        /// </summary>
        /// <returns>The layer's title.</returns>
        public override string ToString()
        {
            return Layer?.Title ?? "";
        }

        #endregion
    }
}
