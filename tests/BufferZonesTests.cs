/*
 * Tests the buffer-zone job from the host's header button down to the splitting rules. The host
 * test writes two stand polygons, a register CSV and two buffer layers into a temporary folder. It
 * then fills and runs the dialog and checks the result event, the added map layer, the copied
 * projection file, and the split parts with their register rows. The other tests call
 * BufferZoneSplitter directly on small boxes, and one runs the dialog alone with nothing filled
 * in.
 */
using DotSpatial.Controls;
using DotSpatial.Projections;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.IO.Esri;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teldevex.Heureka.Geoprocessing.BufferZones;
using Teldevex.Heureka.Geoprocessing.UI.BufferZones;
using Xunit;
using static System.FormattableString;

namespace Tests
{
    /// <summary>Job B2 (create buffer zones) and the splitting rules of plug-in 001.</summary>
    public class BufferZonesTests
    {
        const double X = 500000, Y = 6500000;
        static readonly WKTReader _wkt = new WKTReader();

        /// <summary>
        /// Closed rectangle from two corners, with the first point repeated to close the ring; for
        /// example, Box(0, 0, 100, 100) has area 10000.
        /// </summary>
        static Geometry Box(double x0, double y0, double x1, double y1) =>
            _wkt.Read($"POLYGON(({x0} {y0},{x1} {y0},{x1} {y1},{x0} {y1},{x0} {y0}))");

        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Each geometry becomes a feature with one StandId attribute; the projection text given
        /// here is what the host test later expects to find copied unchanged into the output's
        /// projection file.
        /// </summary>
        static void Write(string path, params (Geometry g, int id)[] shapes) =>
            Shapefile.WriteAllFeatures(shapes.Select(s => new Feature(s.g, new AttributesTable { { "StandId", s.id } })), path, "PROJCS[\"SWEREF99 TM\"]");

        static KeyValuePair<BufferType, Geometry> Zone(BufferType type, Geometry g) => new KeyValuePair<BufferType, Geometry>(type, g);

        [Fact]
        public void B2_CreateBufferZonesFromHost()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string F(string name) => Path.Combine(dir, name);
            // Two adjacent 100 by 100 stands, stand 1 from X to X+100 and stand 2 from X+100 to
            // X+200, each 1 ha once areas are divided by 10000.
            Write(F("stands.shp"), (Box(X, Y, X + 100, Y + 100), 1), (Box(X + 100, Y, X + 200, Y + 100), 2));
            File.WriteAllText(F("stands.csv"), "StandId;Area;Volume\n1;1.0;150\n2;1.0;200\n");
            // The road runs along both stands' lower edge; buffered by 10 it covers a 100 by 10
            // strip of each stand, 0.1 ha, and the rest of its buffer falls outside them.
            Write(F("road.shp"), (_wkt.Read($"LINESTRING({X} {Y},{X + 200} {Y})"), 0));
            // The lake overlaps stand 2 in a 50 by 50 square, 0.25 ha, and with width 0 it is
            // taken as it is.
            Write(F("lake.shp"), (Box(X + 150, Y + 50, X + 250, Y + 150), 0));

            string[] result = null;
            using (var form = new Host.MainForm())
            {
                form.Show();
                form.BufferZonesPlugin.OnNewResult += (s, a) => result = a;
                Ui.OnNextForm(f =>
                {
                    Find<TextBox>(f, "_standShapeFileTextBox").Text = F("stands.shp");
                    Find<ComboBox>(f, "_standIdComboBox").SelectedItem = "StandId";
                    Find<TextBox>(f, "_registerTextBox").Text = F("stands.csv");
                    var grid = Find<DataGridView>(f, "_bufferGrid");
                    // Rows can remain from an earlier opening, as the second opening below shows,
                    // so the grid is emptied before exactly two rows are added.
                    grid.Rows.Clear();
                    Find<Button>(f, "_addButton").PerformClick();
                    Find<Button>(f, "_addButton").PerformClick();
                    // File, a second value left null, width and buffer type; ExternalEdge comes
                    // out as Edgezone 2 and VeryExternalEdge as 3.
                    grid.Rows[0].SetValues(F("road.shp"), null, "10", "ExternalEdge");
                    grid.Rows[1].SetValues(F("lake.shp"), null, "0", "VeryExternalEdge");
                    Find<TextBox>(f, "_newShapeFileTextBox").Text = F("zones.shp");
                    Find<TextBox>(f, "_newCsvTextBox").Text = F("zones.csv");
                    // Queued before Run so that the message box the run opens is answered Yes;
                    // otherwise the run would wait on it.
                    Ui.OnNextForm(box => box.Controls.OfType<Button>().Single(b => b.Text == "Yes").PerformClick());
                    Find<Button>(f, "_runButton").PerformClick();
                });
                form.HeaderStrip.Items["HeurekaBuffer"].PerformClick();

                Assert.Equal(new[] { F("zones.shp"), F("zones.csv"), "StandId" }, result);
                var layer = Assert.IsAssignableFrom<IMapPolygonLayer>(form.Map.Layers.Last());
                Assert.Equal(F("zones.shp"), layer.FileName);
                Assert.Equal(new[] { "[Edgezone] = 1", "[Edgezone] = 2", "[Edgezone] = 3" }, layer.Symbology.Categories.Select(c => c.FilterExpression));
                Assert.Equal(File.ReadAllText(F("stands.prj")), File.ReadAllText(F("zones.prj")));
                var parts = Shapefile.ReadAllFeatures(F("zones.shp"))
                    .Select(p => Invariant($"{p.Attributes["StandId"]}:{p.Attributes["Edgezone"]}:{p.Geometry.Area / 10000:0.####}"));
                // Each stand's main part has Edgezone 0 and comes before its zone parts: stand 1
                // keeps 1 - 0.1 = 0.9 ha and stand 2 keeps 1 - 0.1 - 0.25 = 0.65 ha.
                Assert.Equal(new[] { "1:0:0.9", "1:2:0.1", "2:0:0.65", "2:2:0.1", "2:3:0.25" }, parts);
                // Each stand's register row is repeated once per part, with Area replaced by the
                // part's hectares and Volume copied.
                Assert.Equal(new[] { "StandId;Area;Volume", "1;0.9;150", "1;0.1;150", "2;0.65;200", "2;0.1;200", "2;0.25;200" },
                    File.ReadAllLines(F("zones.csv")));

                // The next opening shows the buffer layers again; Cancel gives no result.
                result = null;
                int rows = 0;
                Ui.OnNextForm(f => { rows = Find<DataGridView>(f, "_bufferGrid").Rows.Count; Find<Button>(f, "_cancelButton").PerformClick(); });
                form.HeaderStrip.Items["HeurekaBuffer"].PerformClick();
                Assert.Equal(2, rows);
                Assert.Null(result);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void WidthZeroTakesThePolygonsAsTheyAre()
        {
            // At width 0 the line adds nothing and the box keeps its area of 10000, so polygons
            // pass through unbuffered.
            var zone = BufferZoneSplitter.MakeZone(new[] { Box(50, 0, 150, 100), _wkt.Read("LINESTRING(0 0,10 10)") }, 0);
            Assert.Equal(10000, zone.Area, 6);
            var parts = BufferZoneSplitter.SplitStand(Box(0, 0, 100, 100), new[] { Zone(BufferType.FriendlyEdge, zone) });
            // The stand from 0 to 100 meets the zone from x 50, giving 5000 in Edgezone 1 and 5000
            // left as the main part, which is listed first.
            Assert.Equal(new[] { "0:5000", "1:5000" }, parts.Select(p => Invariant($"{p.Key}:{p.Value.Area:0.###}")));
        }

        [Fact]
        public void OverlapGoesToTheFirstZone_AndEmptyMainPartIsDropped()
        {
            var zones = new[] { Zone(BufferType.VeryExternalEdge, Box(-10, -10, 60, 110)), Zone(BufferType.FriendlyEdge, Box(40, -10, 110, 110)) };
            var parts = BufferZoneSplitter.SplitStand(Box(0, 0, 100, 100), zones);
            // The first zone takes x from 0 to 60, which is 6000; the second covers 40 to 100, but
            // only 60 to 100 is left, 4000; nothing remains, so no Edgezone 0 part appears.
            Assert.Equal(new[] { "3:6000", "1:4000" }, parts.Select(p => Invariant($"{p.Key}:{p.Value.Area:0.###}")));
        }

        [Fact]
        public void StandOutsideEveryZoneIsOneMainPart()
        {
            // Buffered by 20, the line reaches down only to y 180, clear of the stand that ends at
            // 100.
            var line = BufferZoneSplitter.MakeZone(new[] { _wkt.Read("LINESTRING(0 200,100 200)") }, 20);
            var parts = BufferZoneSplitter.SplitStand(Box(0, 0, 100, 100), new[] { Zone(BufferType.ExternalEdge, line) });
            Assert.Equal(new[] { "0:10000" }, parts.Select(p => Invariant($"{p.Key}:{p.Value.Area:0.###}")));
        }

        [Fact]
        public void MissingInputIsNamedAndTheDialogStaysOpen()
        {
            using (var dialog = new BufferZonesDialog(null, null, ProjectionInfo.FromEpsgCode(3006)))
            {
                string message = null;
                bool open = false;
                Ui.OnNextForm(f =>
                {
                    Find<Button>(f, "_runButton").PerformClick();
                    message = Find<Label>(f, "_messageLabel").Text;
                    open = f.Visible;
                    Find<Button>(f, "_cancelButton").PerformClick();
                });
                // ShowDialog returns only after the queued callback presses Cancel, because Run
                // with nothing filled in left the dialog open and only wrote the message.
                Assert.Equal(DialogResult.Cancel, dialog.ShowDialog());
                Assert.Contains("the stand shapefile", message);
                Assert.Contains("a buffer layer", message);
                Assert.True(open);
                Assert.Null(dialog.NewShapeFileName);
            }
        }
    }
}
