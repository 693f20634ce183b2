/*
 * Exercises the Other layer dialog that picking that drop-down entry opens, and the connections it
 * saves. Nested Ui.OnNextForm callbacks drive each form: each one is queued just before the click
 * that shows the form, and the outer callback ends with OK so that the pick can return. WMS
 * connections are saved to a binary file and WMTS connections to a text config in the base class's
 * folder; the tests check those files and the drop-down entries built from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DotSpatial.Plugins.PelsaVex;
using DotSpatial.Plugins.PelsaVex.Configuration.Forms;
using DotSpatial.Plugins.PelsaVex.WMS;
using DotSpatial.Plugins.PelsaVex.WMTS;
using Xunit;
using R = DotSpatial.Plugins.PelsaVex.Properties.Resources;

namespace Tests
{
    /// <summary>Jobs P5 and P6: Other layer's WMS and WMTS connections, and the saved ones in the drop-down.</summary>
    public class OtherLayerTests : MapServiceTests
    {
        [Fact]
        public void P5_OtherLayerMakesConnectionsAndAddsTheirLayers()
        {
            using var form = new Host.MainForm();
            string editedServer = null, details = null;
            Ui.OnNextForm(dialog =>
            {
                click(dialog, "btnAddWms"); // no connection yet: nothing to add
                Ui.OnNextForm(f => fillWms(f, "Vagkartan", "EPSG:3006"));
                click(dialog, "_btnNewWmsConnection");
                click(dialog, "_buttonDeleteWms"); // the only connection
                Ui.OnNextForm(f => fillWms(f, "Ortofoto", "EPSG:3006"));
                click(dialog, "_btnNewWmsConnection");
                // The edit form must come filled with the edited connection's server, and the CRS
                // is switched to EPSG:3857 here.
                Ui.OnNextForm(f => { editedServer = find(f, "tbServer").Text; fillWms(f, "Ortofoto", "EPSG:3857"); });
                click(dialog, "_btnEditWmsConnection");
                // Read after the edit, so the detail labels must already show the changed CRS.
                details = find(dialog, "_labelNameValue").Text + " " + find(dialog, "_labelCrsValue").Text;
                click(dialog, "btnAddWms");
                click(dialog, "btnOk");
            });
            // The first press fills the drop-down, and the second pick below reuses that list
            // without pressing again.
            press(form);
            pick(form, R.PelsaVexEnums_OtherLayer);
            Assert.Equal(_url + "lmv/wms", editedServer);
            Assert.Equal("Ortofoto EPSG:3857", details);
            Assert.Equal("EPSG:3857", Assert.IsType<BruTileLayer>(form.Map.Layers[0]).Configuration.TileSource.Schema.Srs);
            Assert.True(File.Exists(Path.Combine(_saved, "PelsaVexWms.bin")));

            int listed = 0;
            string failure = null, refilled = null;
            Ui.OnNextForm(dialog =>
            {
                ((TabControl)find(dialog, "_tabControlConfiguration")).SelectedIndex = 1;
                Ui.OnNextForm(f => { find(f, "tbName").Text = "Gone"; find(f, "tbUrl").Text = _url + "gone/wmts"; click(f, "btnOK"); });
                click(dialog, "btnNewWmts");
                Ui.OnNextForm(box => { failure = messageOf(box); box.Close(); });
                // waitFor pumps window messages for up to ten seconds, so the failure box, which
                // can appear after the click returns, is captured and closed before the next
                // connection.
                waitFor(() => failure != null);
                Ui.OnNextForm(f => { find(f, "tbName").Text = "Topo"; find(f, "tbUrl").Text = _url + "topowebb/key/wmts"; click(f, "btnOK"); });
                click(dialog, "btnNewWmts");
                var layers = (ListView)find(dialog, "lvwWmtsLayers");
                // A new connection's layer list fills after the click returns, so the test waits
                // for it.
                waitFor(() => layers.Items.Count > 0);
                click(dialog, "btnConnectWmts");
                // Taken after a second Connect on the same connection, so a repeated connect must
                // still leave exactly two layers listed.
                listed = layers.Items.Count;
                // The seventh column is searched for 3006, picking the layer whose tile schema is
                // in that system.
                layers.Items.Cast<ListViewItem>().First(i => i.SubItems[6].Text.Contains("3006")).Selected = true;
                click(dialog, "btnAddWmts");
                Ui.OnNextForm(box => { refilled = messageOf(box); box.Close(); });
                click(dialog, "btnOk");
            });
            pick(form, R.PelsaVexEnums_OtherLayer);
            waitFor(() => refilled != null);
            Assert.Equal("Something is wrong with the connection", failure);
            Assert.Contains("404", refilled); // the drop-down's refill tells of the saved connection that fails
            Assert.Equal(2, listed);
            Assert.Contains("3006", Assert.IsType<BruTileLayer>(form.Map.Layers[0]).Configuration.TileSource.Schema.Srs);
            form.Map.Layers[1].Checked = false; // the WMS layer added before
            Assert.True(drawsSomething(form.Map), "the WMTS tiles are drawn");
            Assert.Contains("Topo|" + _url + "topowebb/key/wmts", File.ReadAllText(Path.Combine(_saved, "wmts.config")));
        }

        [Fact]
        public void P5_OkOnNewWmsConnectionNamesWhatIsMissing()
        {
            // The connection form on its own: OK is pressed at three stages, and each time it
            // names the first thing still missing, first the server, then the layer, then the CRS.
            using var f = new WMSServerParameters(null);
            f.Show();
            // The box opens during the OK click, so its reader and closer are queued first.
            string okMessage()
            {
                string text = null;
                Ui.OnNextForm(box => { text = messageOf(box); box.Close(); });
                click(f, "btnOK");
                return text;
            }

            Assert.Equal(R.WMSServerParameters_btnOK_Click_Select_server_to_view_, okMessage());
            find(f, "tbServer").Text = _url + "lmv/wms";
            click(f, "btnGetCapabilities");
            Assert.Equal(R.WMSServerParameters_btnOK_Click_Select_layer_to_view_, okMessage());
            var tree = (TreeView)find(f, "tvLayers");
            tree.SelectedNode = tree.Nodes.Find("Vagkartan", true)[0];
            Assert.Equal(R.WMSServerParameters_btnOK_Click_Select_CRS_to_view_, okMessage());
        }

        [Fact]
        public void P6_SavedConnectionsAreListedAndAddTheirLayers()
        {
            // Capabilities are read straight from the server so that the saved entry holds a real
            // Vagkartan layer.
            var wms = new WmsInfo { ServerUrl = _url + "lmv/wms", CRS = "EPSG:3006", WmsCapabilities = WmsInfo.ReadCapabilities(_url + "lmv/wms", null) };
            wms.Layer = WmsInfo.AllLayers(wms.WmsCapabilities.Capability.Layer).First(l => l.Name == "Vagkartan");
            var topo = new WmtsConnectionInfo { Name = "Topo", Url = _url + "topowebb/key/wmts" };
            // The WMTS connection is on disk before any host form exists, so the first press lists
            // its layers.
            WmtsConnectionInfo.WriteToFile(topo, new[] { topo });

            using (var broken = new Host.MainForm())
            {
                string failure = null;
                // An unreadable connection file must end in a message on press, not in an error
                // that stops the test.
                File.WriteAllText(Path.Combine(_saved, "PelsaVexWms.bin"), "not a connection list");
                Ui.OnNextForm(box => { failure = messageOf(box); box.Close(); });
                press(broken);
                Assert.NotNull(failure);
            }
            // The bad file is replaced by a list of one saved WMS connection, serialized the way
            // the plug-in reads it.
            using (var file = File.Create(Path.Combine(_saved, "PelsaVexWms.bin")))
                new BinaryFormatter().Serialize(file, new List<WmsInfoInfo> { new WmsInfoInfo(wms) });

            using var form = new Host.MainForm();
            press(form);
            var items = combo(form).Items;
            // The WMTS entries arrive after the press returns, two for the Topo connection.
            waitFor(() => items.OfType<TileSourceContainer>().Count() == 2);
            Assert.Equal(wms.Layer.Title, items.OfType<WmsInfo>().Single().ToString());
            var wmts = items.OfType<TileSourceContainer>().First(t => t.TileSource.Schema.Srs.Contains("3006"));
            // A WMS entry shows its layer title; a WMTS entry shows the connection name, a dash
            // and the tile source name.
            Assert.Equal("Topo - " + wmts.TileSource.Name, wmts.ToString());

            pick(form, items.OfType<WmsInfo>().Single());
            Assert.Equal(wms.Layer.Title, Assert.IsType<BruTileLayer>(form.Map.Layers[0]).Configuration.TileSource.Name);
            pick(form, wmts);
            // The entry's own tile source object is put on the map, not a copy.
            Assert.Same(wmts.TileSource, Assert.IsType<BruTileLayer>(form.Map.Layers[0]).Configuration.TileSource);
            form.Map.Layers[1].Checked = false; // the WMS layer picked before
            Assert.True(drawsSomething(form.Map), "the saved WMTS layer's tiles are drawn");

            // OK on the WMS tab keeps the WMTS connections that the dialog never read.
            Ui.OnNextForm(dialog => click(dialog, "btnOk"));
            pick(form, R.PelsaVexEnums_OtherLayer);
            waitFor(() => items.OfType<TileSourceContainer>().Count() == 2);
            Assert.Contains("Topo|", File.ReadAllText(Path.Combine(_saved, "wmts.config")));
        }

        #region Helpers

        private static Control find(Control parent, string name) => parent.Controls.Find(name, true).Single();

        private static void click(Control parent, string name) => ((Button)find(parent, name)).PerformClick();

        /// <summary>Fills WMSServerParameters and presses OK.</summary>
        private void fillWms(Form f, string layer, string crs)
        {
            // Capabilities must be fetched before the layer tree is searched, since the tree is
            // filled from them.
            find(f, "tbServer").Text = _url + "lmv/wms";
            click(f, "btnGetCapabilities");
            var tree = (TreeView)find(f, "tvLayers");
            tree.SelectedNode = tree.Nodes.Find(layer, true)[0];
            ((ComboBox)find(f, "cbCRS")).SelectedItem = crs;
            click(f, "btnOK");
        }

        #endregion
    }
}
