/*
 * Tests PelsaVex plug-in parts that need no tile server. It covers tile-cache settings
 * round-tripping through a saved project, the list of web-map names, and the enum-backed combo
 * box. It also covers BrutileLayerManager keeping its layer infos and the drop-down's selection in
 * step as layers enter and leave a bare Map.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BruTile;
using BruTile.Web;
using DotSpatial.Controls;
using DotSpatial.Controls.Header;
using DotSpatial.Plugins.BruTileLayer;
using DotSpatial.Plugins.PelsaVex;
using DotSpatial.Plugins.PelsaVex.Configuration;
using Xunit;

namespace Tests
{
    /// <summary>Jobs P8, P9, P10 and the rules BrutileLayerManager rests on.</summary>
    public class PelsaVexCoreTests
    {
        #region Tests

        [Fact]
        public void P8_TileCacheSettingsGoIntoTheProjectAndComeBack()
        {
            using var form = new Host.MainForm();
            var settings = PelsaVexPlugin.Settings;
            // before keeps the shared static setting so that finally can restore it, even when an
            // assertion fails.
            string project = Path.GetTempFileName(), before = settings.PermaCacheRoot;
            string saved = Path.Combine(Path.GetTempPath(), "P8TileCache");
            try
            {
                settings.PermaCacheRoot = saved;
                form.App.SerializationManager.SaveProject(project);
                Assert.Contains(saved, File.ReadAllText(project));
                // Changed so that OpenProject has to bring the saved value back.
                settings.PermaCacheRoot = "elsewhere";
                form.App.SerializationManager.OpenProject(project);
                Assert.Equal(saved, settings.PermaCacheRoot);
            }
            finally
            {
                settings.PermaCacheRoot = before;
                File.Delete(project);
            }
        }

        [Fact]
        public void P9_GetAvailableWebMapsGivesTheEightBuiltInNames()
        {
            // The eight built-in maps in enum order, without None and Other layer; Topowebb is
            // listed here even though the drop-down hides it without a key.
            Assert.Equal(new[] { "Contorta cultivation", "Mountain map", "Montane", "Orthophoto", "Road map", "Terrain map", "Natura 2000", "Topowebb" },
                PelsaVexPlugin.GetAvailableWebMaps());
        }

        [Fact]
        public void P10_EnumToolStripComboBoxListsLocalizedNamesAndFollowsTheSelection()
        {
            using var box = new KeyedComboBox { EnumType = typeof(PelsaVexEnums) };
            // Every enum value's localized string in order, so index 9 is Other layer.
            Assert.Equal(ResourceEnumConverter.GetValues(typeof(PelsaVexEnums)).Select(v => v.Value), box.Items.Cast<string>());
            Assert.Equal("Other layer", box.Items[9]);
            // An enum without resource strings converts to null.
            Assert.Null(ResourceEnumConverter.ConvertToString(FileAccess.Read));

            // Index 4 is Orthophoto, after None, Contorta cultivation, Mountain map and Montane.
            box.SelectedIndex = 4;
            Assert.Equal(PelsaVexEnums.Orthophoto, box.SelectedValue);
            box.SelectedValue = PelsaVexEnums.Natura2000;
            Assert.Equal("Natura 2000", box.SelectedItem);
            box.SelectedValues = new object[] { PelsaVexEnums.Montane, PelsaVexEnums.Roadmap };
            // With several values set, no single index applies, and SelectedValue is the first of
            // them.
            Assert.Equal(-1, box.SelectedIndex);
            Assert.Equal(PelsaVexEnums.Montane, box.SelectedValue);
            box.SelectedIndex = 1;
            // Delete with an item selected clears the selection.
            box.Press(Keys.Delete);
            Assert.Null(box.SelectedValue);
            Assert.Equal(-1, box.SelectedIndex);
        }

        [Fact]
        public void BrutileLayerManager_KeepsInfosAndSelectionInStepWithTheMap()
        {
            using var map = new Map();
            var dropDown = new DropDownActionItem();
            // The manager follows the map's layer list and the drop-down's selection; each layer's
            // info is added before the layer enters the map.
            var manager = new BrutileLayerManager(map, dropDown);

            BruTileLayer ortho = layer("Orthophoto");
            manager.AddBrutileLayerInfo(ortho, "o", PelsaVexEnums.Orthophoto);
            map.Layers.Insert(0, ortho);

            // The group's info is added before its children's infos, and each child names the
            // group.
            var group = new BrutileLayerMapGroup(PelsaVexEnums.Natura2000) { LegendText = "Natura2000" };
            manager.AddMapGroupBrutileLayerInfo(group, PelsaVexEnums.Natura2000);
            foreach (BruTileLayer child in new[] { layer("SPA"), layer("SCI") })
            {
                group.Layers.Add(child);
                manager.AddBrutileLayerInfo(child, child.LegendText, PelsaVexEnums.Natura2000, group);
            }
            map.Layers.Insert(0, group);

            BruTileLayer topo = layer("Topowebb");
            manager.AddBrutileLayerInfo(topo, "t", PelsaVexEnums.Topowebb);
            map.Layers.Insert(0, topo);

            // The group's info comes before its layers' infos.
            Assert.Equal(new[] { true, false, false }, manager.GetBrutileLayerInfos(PelsaVexEnums.Natura2000).Select(i => i.IsMapGroup));

            // Removing the selected layer selects the last remaining background map.
            dropDown.SelectedItem = "Topowebb";
            // Layers are now Topowebb, the Natura2000 group and Orthophoto, and Orthophoto, the
            // last, is selected once Topowebb goes.
            map.Layers.Remove(topo);
            Assert.Equal("Orthophoto", dropDown.SelectedItem);

            // Removing a group removes its infos and those of its layers.
            map.Layers.Remove(group);
            Assert.Equal(new IMapLayer[] { ortho }, manager.GetInfos().Select(i => i.GetLayer()));

            // Removing the last one clears the selection.
            map.Layers.Remove(ortho);
            Assert.False(manager.HasData());
            Assert.Null(dropDown.SelectedItem);

            // A background map that the user moved above the data layers: the next ones are still tracked.
            foreach (string data in new[] { "a", "b", "c" }) map.Layers.Add(new MapGroup { LegendText = data });
            // Data layers come first and Orthophoto goes above them; Topowebb and the group get
            // infos without being in the map, yet all three infos count.
            manager.AddBrutileLayerInfo(ortho, "o", PelsaVexEnums.Orthophoto);
            map.Layers.Add(ortho);
            manager.AddBrutileLayerInfo(topo, "t", PelsaVexEnums.Topowebb);
            manager.AddMapGroupBrutileLayerInfo(group, PelsaVexEnums.Natura2000);
            Assert.Equal(3, manager.GetInfos().Count);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A layer whose configuration and tile source both take the given text as their name, over
        /// an empty tile schema.
        /// </summary>
        private static BruTileLayer layer(string legendText) =>
            new BruTileLayer(new WmtsLayerConfiguration(Path.GetTempPath(), legendText, new HttpTileSource(new TileSchema(), null, legendText)));

        /// <summary>Lets a test press a key in the box.</summary>
        private sealed class KeyedComboBox : EnumToolStripComboBox
        {
            /// <summary>
            /// OnKeyDown is protected, so this exposes it to the test.
            /// </summary>
            public void Press(Keys key) => OnKeyDown(new KeyEventArgs(key));
        }

        #endregion
    }
}
