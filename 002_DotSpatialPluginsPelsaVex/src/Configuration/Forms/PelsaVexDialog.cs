/*
 * Runs a configuration dialog that lets the user keep lists of WMS and WMTS server connections and
 * turn a chosen entry into a BruTileLayer, exposed through Layer. On load, the saved WMS
 * connections are read from a binary file under the user's local app data folder. They are bound
 * to the WMS combo, and picking an entry rebuilds TileSource and fills the read-only description
 * fields. WMTS connections are reloaded each time the WMTS tab is opened; choosing one fetches its
 * tile sources into the list view. OK writes both connection lists back before closing, and Cancel
 * closes without saving.
 */
namespace DotSpatial.Plugins.PelsaVex.Configuration.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using global::BruTile;
    using global::BruTile.Cache;
    using DotSpatial.Controls;
    using DotSpatial.Plugins.PelsaVex.WMS;
    using DotSpatial.Plugins.PelsaVex.WMTS;

    /// <summary>
    /// Main Config GUI for PelsaVex
    /// </summary>
    public partial class PelsaVexDialog : Form
    {
        /// <summary>
        /// Parallel to _wmsInfoInfoList and to the WMS combo's items, index for index: every add,
        /// edit and delete touches both lists at the same position. This list is the combo's data
        /// source once fillCboWms binds it.
        /// </summary>
        internal BindingList<WmsInfo> _wmsInfoList;
        /// <summary>
        /// Serializable form of the WMS connections, written to and read from PelsaVexWms.bin; each
        /// WmsInfo in _wmsInfoList is rebuilt from the entry at the same index.
        /// </summary>
        internal List<WmsInfoInfo> _wmsInfoInfoList;
        /// <summary>
        /// The WMS connection most recently created or selected; connectWms reloads it from
        /// _wmsInfoList at the combo's selected index.
        /// </summary>
        private WmsInfo _data;
        /// <summary>
        /// Set to true once btnAddWms has produced a layer.
        /// </summary>
        private bool _wmsAdded;
        /// <summary>
        /// Set to true once btnAddWmts has produced a layer.
        /// </summary>
        private bool _wmtsAdded;

        /// <summary>
        /// Creates a new instance of PelsaVexDialog
        /// </summary>
        public PelsaVexDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the map
        /// </summary>
        public IMap Map { get; set; }

        /// <summary>
        /// Gets or sets the tile source
        /// </summary>
        public ITileSource TileSource { get; set; }

        /// <summary>
        /// Gets or sets the tilecache
        /// </summary>
        protected ITileCache<byte[]> TileCache { get; set; }

        /// <summary>
        /// Both connection lists are saved before Close; the button's DialogResult is OK, so the
        /// caller sees OK after closing.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            this.SaveSettingsWms();
            this.SaveSettingsWmts();
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Gets the created wms instance
        /// </summary>
        public WmsInfo WmsInfo { get; private set; }

        /// <summary>
        /// Gets the created layer
        /// </summary>
        public BruTileLayer Layer { get; private set; }


        private void btnAddWms_Click(object sender, EventArgs e)
        {
            // When getWms returns null because Map or TileSource is missing, Layer is overwritten
            // with null.
            this.Layer = this.getWms();
        }

        private BruTileLayer getWms()
        {
            // A TileSource exists only after a WMS connection has been created or selected.
            if (this.Map == null || this.TileSource == null)
            {
                return null;
            }

            // The layer wraps the configuration from CreateWms, built from the current TileSource
            // and the shown layer name.
            BruTileLayer brutileLayer = new BruTileLayer(this.CreateWms());

            this._wmsAdded = true;
            return brutileLayer;
        }

        /// <summary>
        /// Create Wms
        /// </summary>
        /// <returns>IConfiguration implementation</returns>
        public IConfiguration CreateWms()
        {
            // The schema name becomes a folder name of the tile cache path, so it starts empty and
            // stays empty when the schema or its name is missing.
            string name = "";
            if (this.TileSource?.Schema != null)
            {
                name = this.TileSource.Schema.Name ?? "";
            }
            // Keeps the part after the slash of a MIME type, e.g. "image/png" gives "png", which
            // becomes the last folder of the cache path.
            string format = this.TileSource.Schema.Format.Split('/')[1];

            foreach (var invalidFileNameChar in Path.GetInvalidFileNameChars())
            {
                // Each character not allowed in a file name becomes '$', e.g. a schema name "a/b"
                // gives the folder "a$b".
                name = name.Replace(invalidFileNameChar, '$');
            }

            // With name "a$b" and format "png", the cache folder is PermaCacheRoot\Wmts\a$b\png.
            return new WmtsLayerConfiguration(Path.Combine(PelsaVexPlugin.Settings.PermaCacheRoot, "Wmts", name, format), this._labelNameValue.Text, this.TileSource);
        }


        /// <summary>
        /// Saves the Wms connections
        /// </summary>
        public void SaveSettingsWms()
        {
            this.writeSettingsWms();
        }

        private void _btnNewWmsConnection_Click(object sender, EventArgs e)
        {
            this._data = null;
            // The parameters dialog gets a null WmsInfo here, so it opens for a brand-new
            // connection.
            using (WMSServerParameters dlg = new WMSServerParameters(this._data))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this._data = dlg.WmsInfo;

                    // Both parallel lists grow together so their indexes keep matching the combo
                    // items.
                    this._wmsInfoList.Add(this._data);
                    WmsInfoInfo wmsInfoInfo = new WmsInfoInfo(this._data);
                    this._wmsInfoInfoList.Add(wmsInfoInfo);

                    if (this._data != null)
                    {
                        this.TileSource = WmsTileSource.Create(this._data);
                        this.TileCache = new MemoryCache<byte[]>(50, 100);

                        // Selects the newly added last entry, then persists the whole list at
                        // once.
                        this._cboWms.SelectedIndex = this._cboWms.Items.Count - 1;
                        this.writeSettingsWms();
                    }
                    // When this is the first connection, the combo may not be bound to the list
                    // yet, because fillCboWms only binds when entries exist; fillCboWms reloads
                    // the file just written and binds it.
                    if (this._wmsInfoList.Count == 1)
                    {
                        this.fillCboWms();
                    }
                }
            }
        }

        private void _btnEditWmsConnection_Click(object sender, EventArgs e)
        {
            // Without a selection there is no index to replace in the two parallel lists.
            if (this._cboWms.SelectedIndex < 0)
            {
                MessageBox.Show(
                    "You need to define/select a Wms connection first",
                    "Can't conntect",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            bool connect = false;

            using (WMSServerParameters dlg = new WMSServerParameters((WmsInfo)this._cboWms.SelectedItem))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The edited connection replaces the old one at the same index in both lists.
                    this._wmsInfoList[this._cboWms.SelectedIndex] = dlg.WmsInfo;
                    WmsInfoInfo wmsInfoInfo = new WmsInfoInfo(dlg.WmsInfo);
                    this._wmsInfoInfoList[this._cboWms.SelectedIndex] = wmsInfoInfo;
                    connect = true;
                }
            }
            // connectWms runs after the parameters dialog is disposed, refreshing TileSource and
            // the description fields from the edited entry.
            if (connect)
            {
                this.connectWms();
            }
        }

        private void readSettingsWms()
        {
            // Only clears the combo; the saved connections are loaded afterwards by fillCboWms,
            // which the Load handler calls next.
            this._cboWms.Items.Clear();

            string path = Path.Combine(Application.LocalUserAppDataPath, "BruTileLayer");
            string file = Path.Combine(path, "PelsaVexWms.bin");

            if (!File.Exists(file))
            {
                return;
            }

            if (this._cboWms.Items.Count > 0)
            {
                this._cboWms.SelectedIndex = 0;
            }
        }

        private void writeSettingsWms()
        {
            string path = Path.Combine(Application.LocalUserAppDataPath, "BruTileLayer");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string file = Path.Combine(path, "PelsaVexWms.bin");

            // The file is deleted and then created again, so it always holds just the current
            // list.
            if (File.Exists(file))
            {
                File.Delete(file);
            }

            BinaryFormatter bf = new BinaryFormatter();

            Stream outFile = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None);
            // Only the serializable WmsInfoInfo list is written; fillCboWms turns it back into
            // WmsInfo objects.
            bf.Serialize(outFile, this._wmsInfoInfoList);
            outFile.Close();
        }

        private void connectWms()
        {
            // Also returns quietly when the last connection has just been deleted, leaving the
            // description fields unchanged.
            if (this._cboWms.Items.Count == 0)
            {
                return;
            }

            if (this._cboWms.SelectedIndex < 0)
            {
                MessageBox.Show(
                    "You need to define/select a Wms connection first",
                    "Can't conntect",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // Get the associated _data class
            this._data = this._wmsInfoList[this._cboWms.SelectedIndex];

            if (this._data != null)
            {
                // Each selection builds a new tile source and a new in-memory tile cache,
                // discarding the ones from the previous selection.
                this.TileSource = WmsTileSource.Create(this._data);
                this.TileCache = new MemoryCache<byte[]>(50, 100);

                // Set the WMS description field
                if (this._data.Layer != null)
                {
                    this._labelNameValue.Text = this._data.Layer.Name ?? "";
                    this._labelLayerAbstractValue.Text = this._data.Layer.Abstract ?? "";
                    this._labelStyleValue.Text = this._data.Style;
                    this._labelAbstractValue.Text = this._data.WmsCapabilities.Service.Abstract ?? "";
                    this._labelCrsValue.Text = this._data.CRS ?? "";
                    this._labelServerValue.Text = this._data.ServerUrl ?? "";
                    // The enum value is shown by its ToString name.
                    this._labelBoundingBoxAxisOrderValue.Text = this._data.BoundingBoxAxisOrderInterpretation.ToString();
                }
            }
        }

        private void fillCboWms()
        {
            string path = Path.Combine(Application.LocalUserAppDataPath, "BruTileLayer");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string file = Path.Combine(path, "PelsaVexWms.bin");

            // Both lists are replaced with empty ones before the file check, so a missing file
            // still leaves lists that later adds can use.
            this._wmsInfoList = new BindingList<WmsInfo>();
            this._wmsInfoInfoList = new List<WmsInfoInfo>();

            if (!File.Exists(file))
            {
                return;
            }

            BinaryFormatter bf = new BinaryFormatter();

            Stream inFile = new FileStream(file, FileMode.Open, FileAccess.Read,
                                              FileShare.Read);
            this._wmsInfoInfoList = (List<WmsInfoInfo>)bf.Deserialize(inFile);
            inFile.Close();

            foreach (var wmsInfoInfo in this._wmsInfoInfoList)
            {
                // Rebuilds each WmsInfo from its stored form, keeping the same order so indexes
                // stay parallel.
                this._wmsInfoList.Add(new WmsInfo(wmsInfoInfo));
            }

            if (this._wmsInfoInfoList.Count > 0)
            {
                this._cboWms.DataSource = this._wmsInfoList;
                // With DisplayMember set to "Layer", each item's display value is its Layer
                // object, which cboWms_Format turns into text.
                this._cboWms.DisplayMember = "Layer";
                // Removing before adding keeps a single subscription when fillCboWms runs more
                // than once.
                this._cboWms.Format -= this.cboWms_Format;
                this._cboWms.Format += this.cboWms_Format;

                if (this._cboWms.Items.Count > 0)
                {
                    this._groupBoxWms.Visible = true;
                    // Fills the description fields for the entry the binding has just selected.
                    this.connectWms();
                }
            }
        }

        #region wms

        private void cboWms_Format(object s, ListControlConvertEventArgs e)
        {
            // Shows the layer's Title in the combo rather than the Layer object's default string.
            e.Value = ((BruTile.Wms.Layer)e.Value).Title;
        }

        private void pelsaVexDialog_Load(object sender, EventArgs e)
        {
            // readSettingsWms clears the combo first, and fillCboWms then loads and binds the
            // saved connections.
            this.readSettingsWms();
            this.fillCboWms();
        }

        private void _cboWms_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.connectWms();
        }

        private void _buttonDeleteWms_Click(object sender, EventArgs e)
        {
            this.deleteWms();
        }

        private void deleteWms()
        {
            if (this._cboWms.Items.Count == 0)
            {
                return;
            }

            if (this._cboWms.SelectedIndex < 0)
            {
                MessageBox.Show(
                    "You need to define/select a Wms connection first",
                    "Can't delete",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // Removing from the bound list moves the combo's selection, so the index is read first.
            int index = this._cboWms.SelectedIndex;
            this._wmsInfoList.RemoveAt(index);
            this._wmsInfoInfoList.RemoveAt(index);
            // The shortened list is written at once, so a deletion persists even if the dialog is
            // later cancelled.
            this.writeSettingsWms();
            // Refreshes TileSource and the fields for whichever entry the combo selects after the
            // removal.
            this.connectWms();
        }
        #endregion
        #region wmts

        private void btnAddWmts_Click(object sender, EventArgs e)
        {
            if (this.Map == null)
            {
                return;
            }

            // A layer can be built only from a list view row, since each row's Tag holds the tile
            // source that fillTree stored.
            if (this.lvwWmtsLayers.SelectedItems.Count == 0)
            {
                MessageBox.Show(
                    "You need to define/select a Wm(t)s connection first",
                    "Can't connect",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            var connectionInfo = this.cboWmts.SelectedItem as WmtsConnectionInfo;
            var tileSource = this.lvwWmtsLayers.SelectedItems[0].Tag as ITileSource;


            if (connectionInfo != null && tileSource != null)
            {
                // Layer is replaced only when both the connection and the row's tile source are
                // present; otherwise it keeps its earlier value.
                this.Layer = BrutileLayerHelper.CreateBrutileLayer(new TileSourceContainer(connectionInfo, tileSource));
                this._wmtsAdded = true;
            }
        }

        private void readSettingsWmts()
        {
            // Each call replaces the combo's contents with what is stored on disk.
            this.cboWmts.Items.Clear();

            foreach (var s in WmtsConnectionInfo.ReadFromFile())
            {
                this.cboWmts.Items.Add(s);
            }

            if (this.cboWmts.Items.Count > 0)
            {
                // Selecting the first entry raises SelectedIndexChanged, which starts connectWmts
                // for it.
                this.cboWmts.SelectedIndex = 0;
            }
        }

        private void writeSettingsWmts()
        {
            // The combo is filled only when the WMTS tab is opened, and no connection is ever taken
            // out of it, so an empty combo means the saved connections were never read.
            if (this.cboWmts.Items.Count == 0)
            {
                return;
            }

            var connectionInfos = new List<WmtsConnectionInfo>();
            foreach (var item in this.cboWmts.Items)
            {
                if (item is WmtsConnectionInfo connectionInfo)
                {
                    connectionInfos.Add(connectionInfo);
                }
            }

            // Passes the selected connection as well as the full list, both taken from the combo.
            WmtsConnectionInfo.WriteToFile(this.cboWmts.SelectedItem as WmtsConnectionInfo, connectionInfos);
        }

        private async Task fillTree(WmtsConnectionInfo connectionInfo)
        {
            // The list is cleared before the await, so rows from an earlier connection do not stay
            // beside the new ones.
            this.lvwWmtsLayers.Items.Clear();
            
            var tileSources = await connectionInfo.GetTileSources();
            foreach (var tileSource in tileSources)
            {
                // Every tile source is cast to a WMTS schema; a schema of another type throws,
                // which connectWmts reports as a connection error.
                var schema = (BruTile.Wmts.WmtsTileSchema)tileSource.Schema;
                var lvi = this.lvwWmtsLayers.Items.Add(schema.Identifier);

                // Sub-items follow the column order set in the designer: format, style, title,
                // abstract, tile set, CRS.
                lvi.SubItems.Add(schema.Format);
                lvi.SubItems.Add(schema.Style);
                lvi.SubItems.Add(tileSource.Name);
                lvi.SubItems.Add(schema.Abstract);
                lvi.SubItems.Add(schema.Name);
                lvi.SubItems.Add(schema.Srs);

                // btnAddWmts reads the tile source back from this Tag.
                lvi.Tag = tileSource;
            }
        }


        /// <summary>
        /// Saves the Wmts connections
        /// </summary>
        public void SaveSettingsWmts()
        {
            this.writeSettingsWmts();
        }

        private void btnConnectWmts_Click(object sender, EventArgs e)
        {
            this.connectWmts();
        }

        /// <summary>
        /// async void lets the event handlers start the fetch without awaiting it, so failures are
        /// handled by the try block below.
        /// </summary>
        private async void connectWmts()
        {
            if (this.cboWmts.Items.Count == 0)
            {
                return;
            }

            if (this.cboWmts.SelectedIndex < 0)
            {
                MessageBox.Show(
                    "You need to define/select a Wm(t)s connection first",
                    "Can't connect",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            var info = (WmtsConnectionInfo)this.cboWmts.SelectedItem;
            try
            {
                await this.fillTree(info);
                // Selecting the first row lets the user press Add at once without first clicking a
                // row.
                this.selectFirstWmtsLayer();
            }
            catch (UriFormatException)
            {
                MessageBox.Show(
                    "Something is wrong with the uri format",
                    "Can't conntect",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                MessageBox.Show(
                    "Something is wrong with the connection",
                    "Can't conntect",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void btnNewWmts_Click(object sender, EventArgs e)
        {
            using (var wmtsConnection = new WmtsConnection())
            {
                if (wmtsConnection.ShowDialog() == DialogResult.OK)
                {
                    // The new connection is added to the combo only; it reaches the file when OK
                    // calls SaveSettingsWmts. Selecting it raises SelectedIndexChanged, which
                    // connects to it.
                    this.cboWmts.Items.Add(wmtsConnection.WmtsConnectionInfo);
                    this.cboWmts.SelectedIndex = this.cboWmts.Items.Count - 1;
                }
            }

        }

        private void btnEditWmts_Click(object sender, EventArgs e)
        {
            if (this.cboWmts.SelectedIndex < 0)
            {
                MessageBox.Show(
                    "You need to define/select a Wm(t)s connection first",
                    "Can't connect",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            using (var wmtsConnection = new WmtsConnection())
            {
                // The edit dialog is preloaded with the selected connection, and its result
                // replaces that entry at the same position.
                wmtsConnection.WmtsConnectionInfo = (WmtsConnectionInfo)this.cboWmts.SelectedItem;
                if (wmtsConnection.ShowDialog() == DialogResult.OK)
                {
                    this.cboWmts.Items[this.cboWmts.SelectedIndex] = wmtsConnection.WmtsConnectionInfo;
                }
            }
        }

        private void cboWmts_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.connectWmts();
        }

        private void tabControlConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            // TabIndex is the page's tab order set from the resources, not its position in the tab
            // control.
            if (this._tabControlConfiguration.SelectedTab.TabIndex == 1)
            {
                this.readSettingsWmts();
            }
            // Runs on every tab change, so the first WMTS row is selected again whenever rows
            // exist.
            this.selectFirstWmtsLayer();
        }

        private void selectFirstWmtsLayer()
        {
            if (this.lvwWmtsLayers.Items.Count > 0)
            {
                // The list view takes focus first so the selection is shown as active.
                this.lvwWmtsLayers.Select();
                // With HideSelection off, the selected row stays highlighted after focus moves to
                // a button such as Add.
                this.lvwWmtsLayers.HideSelection = false;
                this.lvwWmtsLayers.Items[0].Selected = true;
                this.lvwWmtsLayers.Items[0].Focused = true;
            }
        }

        #endregion
    }
}
