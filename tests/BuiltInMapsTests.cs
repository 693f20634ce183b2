/*
 * Drives the background-map drop-down in the example host through the base class's press and pick
 * helpers. It checks which entries the drop-down lists, where picked maps land in the layer list,
 * removal by None, rebuilding on a projection change, and the host-facing methods that choose a
 * map.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Plugins.PelsaVex;
using DotSpatial.Plugins.PelsaVex.Properties;
using DotSpatial.Projections;
using Xunit;
using static DotSpatial.Plugins.PelsaVex.PelsaVexEnums;

namespace Tests
{
    /// <summary>Jobs P2, P3, P4, P7, P9: the built-in background maps in the example host, served by the tile server stand-in.</summary>
    public class BuiltInMapsTests : MapServiceTests
    {
        #region Tests

        [Fact]
        public void P2_OpeningTheDropDownListsTheBuiltInMaps()
        {
            using (var form = new Host.MainForm())
            {
                press(form);
                // Take(8) checks the fixed head of the list in enum order without tying the test
                // to what follows; Topowebb stays out while no API key is set, and Other layer
                // comes last.
                Assert.Equal(new[] { None, ContortaCultivation, Mountainmap, Montane, Orthophoto, Roadmap, TerrainMap, Natura2000 }.Select(name),
                    combo(form).Items.Cast<object>().Select(i => i.ToString()).Take(8));
                Assert.DoesNotContain(name(Topowebb), combo(form).Items.Cast<object>());
                Assert.Equal(name(OtherLayer), combo(form).Items.Cast<object>().Last());
            }

            // The .invalid name never resolves, so the internet check fails; the base class's
            // constructor sets the host back to localhost for the next test.
            Settings.Default.InternetCheckHost = "no-such-host.invalid";
            using (var form = new Host.MainForm())
            {
                string caption = null, text = null;
                // The message box is read and closed inside the callback, since nothing else
                // answers it.
                Ui.OnNextForm(box => { caption = box.Text; text = messageOf(box); box.Close(); });
                press(form);
                Assert.Equal(Resources.PelsaVexPlugin_TryAgainLater, caption);
                Assert.Equal(Resources.PelsaVexPlugin_NoInternetAcces, text);
            }
        }

        [Fact]
        public void P3_PickingABuiltInMapAddsItsLayerAtTheBottom()
        {
            using (var form = new Host.MainForm())
            {
                int changes = 0;
                form.PelsaVexPlugin.WebMapChanged += (s, e) => changes++;
                // A data layer is there first, so each pick must land below it at Layers[0] while
                // "data" stays last.
                form.Map.Layers.Add(new MapGroup { LegendText = "data" });
                press(form);

                pick(form, name(Orthophoto));
                var orthophoto = Assert.IsType<BruTileLayer>(form.Map.Layers[0]);
                Assert.Equal(name(Orthophoto), orthophoto.LegendText);
                // The count is one WebMapChanged per pick.
                Assert.Equal(1, changes);
                Assert.True(drawsSomething(form.Map), "the orthophoto tiles are drawn");

                pick(form, name(Natura2000));
                // Natura2000 comes as one group holding two tile layers, not as loose layers.
                var group = Assert.Single(form.Map.Layers.OfType<BrutileLayerMapGroup>());
                Assert.Equal(2, group.Layers.OfType<BruTileLayer>().Count());
                Assert.Equal("data", form.Map.Layers.Last().LegendText);
                Assert.Equal(2, changes);

                // Skogsstyrelsen's service offers no EPSG:3857: the user is told, and no layer comes.
                form.Map.Projection = ProjectionInfo.FromEpsgCode(3857);
                // Counted after the projection change, because that change itself rebuilds the
                // background layers, as P7 shows.
                int count = form.Map.Layers.Count;
                string text = null;
                Ui.OnNextForm(box => { text = messageOf(box); box.Close(); });
                pick(form, name(Montane));
                Assert.Contains("EPSG:3857", text);
                Assert.Equal(count, form.Map.Layers.Count);
            }
        }

        [Fact]
        public void P4_NoneRemovesEveryBackgroundLayer()
        {
            using (var form = new Host.MainForm())
            {
                form.Map.Layers.Add(new MapGroup { LegendText = "data" });
                press(form);
                pick(form, name(Orthophoto));
                pick(form, name(Natura2000));
                // Orthophoto layer, Natura2000 group and the data group.
                Assert.Equal(3, form.Map.Layers.Count);

                pick(form, name(None));
                Assert.Equal("data", Assert.Single(form.Map.Layers).LegendText);
            }
        }

        [Fact]
        public void P7_ProjectionChangeMakesTheBackgroundLayersAgain()
        {
            using (var form = new Host.MainForm())
            {
                press(form);
                pick(form, name(Orthophoto));
                pick(form, name(Natura2000));
                var before = form.Map.Layers.ToList();

                // Setting the projection replaces the background layers with new objects whose
                // tile schemas use the new system, both for the single layer and for each layer in
                // the group.
                form.Map.Projection = ProjectionInfo.FromEpsgCode(3857);
                var orthophoto = Assert.Single(form.Map.Layers.OfType<BruTileLayer>());
                Assert.DoesNotContain(orthophoto, before);
                Assert.Equal("EPSG:3857", orthophoto.Configuration.TileSource.Schema.Srs);
                var group = Assert.Single(form.Map.Layers.OfType<BrutileLayerMapGroup>());
                Assert.DoesNotContain(group, before);
                Assert.All(group.Layers.Cast<BruTileLayer>(), l => Assert.Equal("EPSG:3857", l.Configuration.TileSource.Schema.Srs));
            }
        }

        [Fact]
        public void P9_HostCallsChooseTheWebMap()
        {
            using (var form = new Host.MainForm())
            {
                // With a key for Topowebb the next press lists it; P2 shows it missing without
                // one.
                form.PelsaVexPlugin.SetApiKeys(new Dictionary<string, string> { { "Topowebb", "test-key" } });
                press(form);
                Assert.Contains(name(Topowebb), combo(form).Items.Cast<object>());

                form.PelsaVexPlugin.SetCurrentWebMap(name(Topowebb));
                Assert.Equal(name(Topowebb), form.PelsaVexPlugin.GetCurrentWebMap());
                Assert.Equal(name(Topowebb), Assert.IsType<BruTileLayer>(form.Map.Layers[0]).LegendText);
                Assert.True(drawsSomething(form.Map), "the Topowebb tiles are drawn");

                // SetCurrentWebMap also takes the enum's number, and GetCurrentWebMap answers with
                // the display name either way.
                form.PelsaVexPlugin.SetCurrentWebMap((int)Roadmap);
                Assert.Equal(name(Roadmap), form.PelsaVexPlugin.GetCurrentWebMap());
                Assert.Contains(form.Map.Layers, l => l.LegendText == name(Roadmap));
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The localized display string of a map, the same text the drop-down lists, so names
        /// compare equal to its items.
        /// </summary>
        private static string name(PelsaVexEnums map) => ResourceEnumConverter.ConvertToString(map);

        #endregion
    }
}
