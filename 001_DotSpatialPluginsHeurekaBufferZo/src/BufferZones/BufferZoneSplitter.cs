using DotSpatial.Data;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.Operation.Union;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Teldevex.Heureka.Geoprocessing.BufferZones
{
    /// <summary>
    /// Splits stand polygons into their edge zones and main parts and writes the new stand
    /// shapefile and stand register.
    /// </summary>
    /// <remarks>
    /// Rules:
    /// <list type="bullet">
    /// <item>A buffer layer's zone is the union of its features, each buffered by the layer's width
    /// (width 0: the layer's polygons as they are; lines and points then give no zone).</item>
    /// <item>Layers of the same <see cref="BufferType"/> make one zone.</item>
    /// <item>Zones are taken in list order (a type's place is that of its first layer): where zones
    /// overlap, the earlier one takes the overlap, so the parts of a stand never overlap.</item>
    /// <item>A stand gets one part per zone it touches and its main part (what no zone covers);
    /// a stand outside every zone is one main part. Parts with no area (below
    /// <see cref="MinPartArea"/>, i.e. slivers) are dropped.</item>
    /// <item>Shapefile: the stand id column (as in the stand file) and the integer field
    /// <c>Edgezone</c>: 0 for a main part, (int)<see cref="BufferType"/> for an edge zone; the
    /// stand file's .prj is kept.</item>
    /// <item>Register (CSV, separator ';', tab or ',' as in its header line; no quoted separators):
    /// the stand id column is the one named like the shapefile's id column, else the first one;
    /// the area column is the first whose header starts with "Area" (e.g. Area, Areal, Area_ha),
    /// written in hectares with '.' as decimal point. Each part gets a copy of its stand's row with
    /// the part's own area, in the order of the shapefile's parts. Parts of stands missing from the
    /// register get no row.</item>
    /// </list>
    /// </remarks>
    public class BufferZoneSplitter
    {
        #region Fields

        /// <summary>Name of the field telling the part's zone.</summary>
        public const string EdgezoneFieldName = "Edgezone";

        /// <summary>Parts smaller than this (square metres) are dropped as empty.</summary>
        public const double MinPartArea = 0.001;

        const string ProgressKey = "BufferZones";

        readonly IProgressHandler _progressHandler;

        #endregion

        #region Constructors

        /// <summary>Makes a splitter that reports progress to the given handler (may be null).</summary>
        public BufferZoneSplitter(IProgressHandler progressHandler)
        {
            _progressHandler = progressHandler;
        }

        #endregion

        #region Methods

        /// <summary>Gives the attribute field names of a shapefile.</summary>
        public static IList<string> GetFieldNames(string shapeFileName)
        {
            using (var reader = Shapefile.OpenRead(shapeFileName))
            {
                return reader.Fields.Select(f => f.Name).ToList();
            }
        }

        /// <summary>The union of the geometries, each buffered by <paramref name="width"/>.</summary>
        public static Geometry MakeZone(IEnumerable<Geometry> geometries, double width)
        {
            var buffered = geometries.Select(g => g.Buffer(width)).Where(g => !g.IsEmpty).ToList();
            return buffered.Count == 0 ? GeometryFactory.Default.CreatePolygon() : UnaryUnionOp.Union(buffered);
        }

        /// <summary>Reads the buffer layers and makes their zones, one per <see cref="BufferType"/>, in list order.</summary>
        public static IList<KeyValuePair<BufferType, Geometry>> MakeZones(IEnumerable<BufferFileItem> items)
        {
            var zones = new List<KeyValuePair<BufferType, Geometry>>();
            foreach (var item in items)
            {
                var zone = MakeZone(Shapefile.ReadAllGeometries(item.ShapeFileName), item.Width);
                int index = zones.FindIndex(z => z.Key == item.BufferType);
                if (index < 0)
                {
                    zones.Add(new KeyValuePair<BufferType, Geometry>(item.BufferType, zone));
                }
                else
                {
                    zones[index] = new KeyValuePair<BufferType, Geometry>(item.BufferType, zones[index].Value.Union(zone));
                }
            }
            return zones;
        }

        /// <summary>
        /// Cuts one stand into its parts: the main part first (Edgezone 0), then a part per zone
        /// (Edgezone (int)BufferType); earlier zones take overlaps; empty parts are dropped.
        /// </summary>
        public static IList<KeyValuePair<int, Geometry>> SplitStand(Geometry stand, IEnumerable<KeyValuePair<BufferType, Geometry>> zones)
        {
            var parts = new List<KeyValuePair<int, Geometry>>();
            var rest = stand.IsValid ? stand : stand.Buffer(0);
            foreach (var zone in zones)
            {
                if (zone.Value.IsEmpty || !rest.EnvelopeInternal.Intersects(zone.Value.EnvelopeInternal))
                {
                    continue;
                }
                AddPart(parts, (int)zone.Key, rest.Intersection(zone.Value));
                rest = rest.Difference(zone.Value);
            }
            AddPart(parts, 0, rest);
            // The main part was added last; move it first.
            if (parts.Count > 0 && parts[parts.Count - 1].Key == 0)
            {
                parts.Insert(0, parts[parts.Count - 1]);
                parts.RemoveAt(parts.Count - 1);
            }
            return parts;
        }

        /// <summary>Splits the stands by the buffer layers and writes the new shapefile and CSV; gives the number of parts.</summary>
        public int Run(string standShapeFile, string standIdColumn, string standRegisterCsv,
            IList<BufferFileItem> items, string newShapeFile, string newCsvFile)
        {
            Report(0, "Making buffer zones");
            var zones = MakeZones(items);

            string projection;
            Feature[] stands;
            using (var reader = Shapefile.OpenRead(standShapeFile))
            {
                projection = reader.Projection;
                stands = reader.ToArray();
            }

            var features = new List<IFeature>();
            for (int i = 0; i < stands.Length; i++)
            {
                Report(10 + 80 * i / stands.Length, "Splitting stands");
                var id = stands[i].Attributes[standIdColumn];
                foreach (var part in SplitStand(stands[i].Geometry, zones))
                {
                    features.Add(new Feature(part.Value, new AttributesTable { { standIdColumn, id }, { EdgezoneFieldName, part.Key } }));
                }
            }

            Report(90, "Writing " + Path.GetFileName(newShapeFile));
            Shapefile.WriteAllFeatures(features, newShapeFile, projection);
            WriteRegister(standRegisterCsv, standIdColumn, features, newCsvFile);
            Report(100, $"Buffer zones done: {features.Count} parts");
            return features.Count;
        }

        static void AddPart(List<KeyValuePair<int, Geometry>> parts, int edgezone, Geometry geometry)
        {
            var polygons = PolygonExtracter.GetPolygons(geometry);
            var part = geometry.Factory.BuildGeometry(polygons);
            if (polygons.Count > 0 && part.Area >= MinPartArea)
            {
                parts.Add(new KeyValuePair<int, Geometry>(edgezone, part));
            }
        }

        static void WriteRegister(string standRegisterCsv, string standIdColumn, List<IFeature> parts, string newCsvFile)
        {
            var lines = File.ReadAllLines(standRegisterCsv).Where(l => l.Trim().Length > 0).ToList();
            if (lines.Count == 0)
            {
                throw new InvalidDataException("The stand register is empty.");
            }
            char separator = lines[0].Contains(';') ? ';' : lines[0].Contains('\t') ? '\t' : ',';
            var header = lines[0].Split(separator).Select(h => h.Trim().Trim('"')).ToList();

            int idIndex = Math.Max(0, header.FindIndex(h => h.Equals(standIdColumn, StringComparison.OrdinalIgnoreCase)));
            int areaIndex = header.FindIndex(h => h.StartsWith("area", StringComparison.OrdinalIgnoreCase));
            if (areaIndex < 0)
            {
                throw new InvalidDataException("The stand register has no area column (a header starting with \"Area\").");
            }
            var output = new List<string> { lines[0] };

            var rows = new Dictionary<string, string[]>();
            foreach (var line in lines.Skip(1))
            {
                var row = line.Split(separator);
                Array.Resize(ref row, Math.Max(row.Length, header.Count));
                string id = row[idIndex]?.Trim().Trim('"');
                if (id != null && !rows.ContainsKey(id))
                {
                    rows.Add(id, row);
                }
            }

            foreach (var part in parts)
            {
                string id = Convert.ToString(part.Attributes[standIdColumn], CultureInfo.InvariantCulture)?.Trim();
                if (id == null || !rows.TryGetValue(id, out var standRow))
                {
                    continue;
                }
                var row = (string[])standRow.Clone();
                row[areaIndex] = (part.Geometry.Area / 10000).ToString("0.####", CultureInfo.InvariantCulture);
                output.Add(string.Join(separator.ToString(), row));
            }
            File.WriteAllLines(newCsvFile, output);
        }

        void Report(int percent, string message)
        {
            _progressHandler?.Progress(ProgressKey, percent, message);
        }

        #endregion
    }
}
