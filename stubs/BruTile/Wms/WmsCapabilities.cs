// A small working replacement for BruTile.Wms: reads a WMS 1.1.1 / 1.3.0 capabilities document with
// System.Xml.Linq, by local names only. Own code, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace BruTile.Wms
{
    /// <summary>A WMS capabilities document.</summary>
    public class WmsCapabilities
    {
        /// <summary>Reads the document from a stream.</summary>
        public WmsCapabilities(Stream stream)
        {
            XElement root = XDocument.Load(stream).Root;
            Version = (string)root.Attribute("version");
            XElement service = Xml.Child(root, "Service");
            Service = new Service { Title = Xml.Text(service, "Title"), Abstract = Xml.Text(service, "Abstract") };
            XElement capability = Xml.Child(root, "Capability");
            XElement getMap = Xml.Child(Xml.Child(capability, "Request"), "GetMap");
            Capability = new Capability
            {
                GetMapFormats = Xml.Children(getMap, "Format").Select(f => f.Value.Trim()).ToList(),
                GetMapUrl = getMap?.Descendants().Where(e => e.Name.LocalName == "Get").Select(e => Xml.Attribute(Xml.Child(e, "OnlineResource"), "href")).FirstOrDefault(),
                Layer = Layer.Read(Xml.Child(capability, "Layer"), null)
            };
        }

        /// <summary>Downloads the document from the address.</summary>
        public WmsCapabilities(Uri uri) : this(new MemoryStream(new WebClient().DownloadData(uri))) { }

        /// <summary>The document's version.</summary>
        public string Version { get; set; }
        /// <summary>The service's description.</summary>
        public Service Service { get; set; }
        /// <summary>GetMap and the layers.</summary>
        public Capability Capability { get; set; }
    }

    /// <summary>The service's description.</summary>
    public class Service
    {
        /// <summary>The service's title.</summary>
        public string Title { get; set; }
        /// <summary>The service's abstract.</summary>
        public string Abstract { get; set; }
    }

    /// <summary>GetMap and the root layer.</summary>
    public class Capability
    {
        /// <summary>The root layer.</summary>
        public Layer Layer { get; set; }
        /// <summary>The image formats GetMap gives.</summary>
        public List<string> GetMapFormats { get; set; } = new List<string>();
        /// <summary>The OnlineResource href of GetMap's HTTP Get.</summary>
        public string GetMapUrl { get; set; }
    }

    /// <summary>A layer of the tree, with its children.</summary>
    public class Layer
    {
        /// <summary>The name used in requests.</summary>
        public string Name { get; set; }
        /// <summary>The title.</summary>
        public string Title { get; set; }
        /// <summary>The abstract.</summary>
        public string Abstract { get; set; }
        /// <summary>The child layers.</summary>
        public List<Layer> ChildLayers { get; set; } = new List<Layer>();
        /// <summary>The styles the layer offers.</summary>
        public List<Style> Style { get; set; } = new List<Style>();
        /// <summary>Its CRSs (SRSs in 1.1.1), then its parents'.</summary>
        public List<string> CRS { get; set; } = new List<string>();
        /// <summary>Its bounding boxes, else its parent's.</summary>
        public List<BoundingBox> BoundingBox { get; set; } = new List<BoundingBox>();
        /// <summary>Whether it is queryable.</summary>
        public bool Queryable { get; set; }
        /// <summary>Times cascaded.</summary>
        public int Cascaded { get; set; }
        /// <summary>Whether it covers what is below it.</summary>
        public bool Opaque { get; set; }
        /// <summary>Whether only its whole extent is served.</summary>
        public bool NoSubsets { get; set; }
        /// <summary>A fixed image width, 0 when any.</summary>
        public int FixedWidth { get; set; }
        /// <summary>A fixed image height, 0 when any.</summary>
        public int FixedHeight { get; set; }

        internal static Layer Read(XElement element, Layer parent)
        {
            if (element == null) return null;
            var layer = new Layer
            {
                Name = Xml.Text(element, "Name"), Title = Xml.Text(element, "Title"), Abstract = Xml.Text(element, "Abstract"),
                Style = Xml.Children(element, "Style").Select(s => new Style { Name = Xml.Text(s, "Name") }).ToList(),
                CRS = Xml.Children(element, "CRS").Concat(Xml.Children(element, "SRS"))
                    .SelectMany(c => c.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    .Concat(parent?.CRS ?? new List<string>()).Distinct().ToList(),
                BoundingBox = Xml.Children(element, "BoundingBox").Select(b => new BoundingBox
                {
                    CRS = (string)b.Attribute("CRS") ?? (string)b.Attribute("SRS"),
                    MinX = Xml.Number(b, "minx"), MinY = Xml.Number(b, "miny"), MaxX = Xml.Number(b, "maxx"), MaxY = Xml.Number(b, "maxy")
                }).ToList(),
                Queryable = Xml.Flag(element, "queryable"), Cascaded = (int)Xml.Number(element, "cascaded"), Opaque = Xml.Flag(element, "opaque"),
                NoSubsets = Xml.Flag(element, "noSubsets"), FixedWidth = (int)Xml.Number(element, "fixedWidth"), FixedHeight = (int)Xml.Number(element, "fixedHeight")
            };
            if (layer.BoundingBox.Count == 0 && parent != null) layer.BoundingBox = parent.BoundingBox;
            layer.ChildLayers = Xml.Children(element, "Layer").Select(c => Read(c, layer)).ToList();
            return layer;
        }
    }

    /// <summary>A layer's bounding box, as written.</summary>
    public class BoundingBox
    {
        /// <summary>Its CRS (SRS in 1.1.1).</summary>
        public string CRS { get; set; }
        /// <summary>The minx attribute.</summary>
        public double MinX { get; set; }
        /// <summary>The miny attribute.</summary>
        public double MinY { get; set; }
        /// <summary>The maxx attribute.</summary>
        public double MaxX { get; set; }
        /// <summary>The maxy attribute.</summary>
        public double MaxY { get; set; }
    }

    /// <summary>A style a layer offers.</summary>
    public class Style
    {
        /// <summary>The name used in requests.</summary>
        public string Name { get; set; }
    }

    /// <summary>Finds elements and attributes by local name.</summary>
    internal static class Xml
    {
        internal static IEnumerable<XElement> Children(XElement e, string name) =>
            e == null ? Enumerable.Empty<XElement>() : e.Elements().Where(c => c.Name.LocalName == name);

        internal static XElement Child(XElement e, string name) => Children(e, name).FirstOrDefault();

        internal static string Text(XElement e, string name) => Child(e, name)?.Value.Trim();

        internal static string Attribute(XElement e, string name) => e?.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;

        internal static double Number(XElement e, string name) =>
            double.TryParse(Attribute(e, name), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0;

        internal static bool Flag(XElement e, string name) => Attribute(e, name) == "1" || string.Equals(Attribute(e, name), "true", StringComparison.OrdinalIgnoreCase);
    }
}
