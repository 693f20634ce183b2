/*
 * Lets the user build a WMS connection by entering a server address and optional credentials,
 * reading the server's capabilities into a layer tree, then picking a layer, CRS and style. The
 * capabilities are kept in _wmsCapabilities. Each tree node carries its Layer in Tag, which the
 * selection and OK handlers read back. On OK, the choices are checked in order and a tile source
 * is built from them. Only if that succeeds is WmsInfo set and the dialog closed with OK.
 */
namespace DotSpatial.Plugins.PelsaVex.WMS
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Windows.Forms;
    using BruTile.Wms;
    using DotSpatial.Plugins.PelsaVex.Properties;

    /// <summary>
    /// Makes or edits a WMS connection: the server, one layer of its capabilities, the CRS, the style
    /// and the credentials.
    /// </summary>
    public partial class WMSServerParameters : Form
    {
        #region Fields

        /// <summary>
        /// Set only by showCapabilities. btnOK_Click treats null as "no server read yet".
        /// </summary>
        private WmsCapabilities _wmsCapabilities;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the form, filled from the connection when one is given.
        /// </summary>
        /// <param name="data">The connection to edit, or null for a new one.</param>
        public WMSServerParameters(WmsInfo data)
        {
            InitializeComponent();
            // With no connection, every field starts empty and WmsInfo stays null.
            if (data == null)
            {
                return;
            }

            tbServer.Text = data.ServerUrl;
            tbUserName.Text = data.Credentials?.UserName;
            tbPassword.Text = data.Credentials?.Password;
            // The tree must be built from the saved capabilities before the saved layer can be
            // found in it.
            showCapabilities(data.WmsCapabilities);
            // Find searches node Name keys through the whole tree and takes the first match. A
            // layer without a name is not searched for.
            TreeNode node = data.Layer?.Name == null ? null : tvLayers.Nodes.Find(data.Layer.Name, true).FirstOrDefault();
            if (node != null)
            {
                tvLayers.SelectedNode = node;
                // Fills the CRS and style lists first, because SelectedItem can only pick an item
                // already in a list.
                showLayer(data.Layer);
                cbCRS.SelectedItem = data.CRS;
                cbStyle.SelectedItem = data.Style;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the connection made when the form closed with OK.
        /// </summary>
        public WmsInfo WmsInfo { get; private set; }

        #endregion

        #region Private Methods

        private NetworkCredential credentials()
        {
            // An empty user name gives no credentials, even when a password is typed.
            return string.IsNullOrEmpty(tbUserName.Text) ? null : new NetworkCredential(tbUserName.Text, tbPassword.Text);
        }

        private void btnGetCapabilities_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The tree is replaced only after the read succeeds. On any exception the old tree
                // stays and the message is shown.
                showCapabilities(WmsInfo.ReadCapabilities(tbServer.Text, credentials()));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void showCapabilities(WmsCapabilities capabilities)
        {
            _wmsCapabilities = capabilities;
            tvLayers.Nodes.Clear();
            // Clears the properties text and lists so nothing from an earlier server or layer
            // remains.
            showLayer(null);
            tvLayers.Nodes.Add(makeNode(capabilities.Capability.Layer));
            tvLayers.ExpandAll();
        }

        private static TreeNode makeNode(Layer layer)
        {
            // Shows the title, or the name when there is no title. Unnamed layers get the key ""
            // so Find never matches them. Tag holds the Layer for AfterSelect and btnOK_Click.
            var node = new TreeNode(layer.Title ?? layer.Name) { Name = layer.Name ?? "", Tag = layer };
            // Recurses through ChildLayers so the tree mirrors the whole layer hierarchy.
            node.Nodes.AddRange(layer.ChildLayers.Select(makeNode).ToArray());
            return node;
        }

        private void tvLayers_AfterSelect(object sender, TreeViewEventArgs e)
        {
            showLayer(e.Node.Tag as Layer);
        }

        /// <summary>
        /// Shows the layer's properties and fills the CRS and style lists from it.
        /// </summary>
        private void showLayer(Layer layer)
        {
            // Cleared before the null check, so a node without a Layer leaves everything empty.
            cbCRS.Items.Clear();
            cbStyle.Items.Clear();
            tbLayerProperties.Text = "";
            if (layer == null)
            {
                return;
            }

            string yes = Resources.WMSServerParameters_tvLayers_AfterSelect_Yes, no = Resources.WMSServerParameters_tvLayers_AfterSelect_No;
            tbLayerProperties.Text = string.Join(Environment.NewLine, layer.Title, layer.Abstract, "",
                Resources.WMSServerParameters_tvLayers_AfterSelect_Queryable__ + (layer.Queryable ? yes : no),
                Resources.WMSServerParameters_tvLayers_AfterSelect_Cascaded__ + layer.Cascaded,
                Resources.WMSServerParameters_tvLayers_AfterSelect_Opaque__ + (layer.Opaque ? yes : no),
                Resources.WMSServerParameters_tvLayers_AfterSelect_NoSubsets__ + (layer.NoSubsets ? yes : no),
                Resources.WMSServerParameters_tvLayers_AfterSelect_Fixed_Width__ + layer.FixedWidth,
                Resources.WMSServerParameters_tvLayers_AfterSelect_Fixed_Height__ + layer.FixedHeight);
            cbCRS.Items.AddRange(layer.CRS.Cast<object>().ToArray());
            cbStyle.Items.AddRange(layer.Style.Select(s => (object)s.Name).ToArray());
            // Picks the first style by default. With no styles the box stays empty, and OK stores
            // "".
            if (cbStyle.Items.Count > 0)
            {
                cbStyle.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Checks that a server, a layer and a CRS are chosen, and closes with the connection.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            var layer = tvLayers.SelectedNode?.Tag as Layer;
            // The checks run in order, and only the first failing one is reported. A named layer
            // is required, so a nameless group layer is rejected.
            string message = _wmsCapabilities == null ? Resources.WMSServerParameters_btnOK_Click_Select_server_to_view_
                : layer?.Name == null ? Resources.WMSServerParameters_btnOK_Click_Select_layer_to_view_
                : cbCRS.SelectedItem == null ? Resources.WMSServerParameters_btnOK_Click_Select_CRS_to_view_ : null;
            if (message == null)
            {
                var info = new WmsInfo
                {
                    ServerUrl = tbServer.Text, WmsCapabilities = _wmsCapabilities, Layer = layer, CRS = (string)cbCRS.SelectedItem,
                    Style = cbStyle.SelectedItem as string ?? "", Credentials = credentials()
                };
                try
                {
                    // Used only as a check, and the tile source is discarded. The schema calls Min
                    // on the bounding boxes in the CRS. When neither the layer nor the top layer
                    // has one, Min throws InvalidOperationException.
                    WmsTileSource.Create(info);
                    WmsInfo = info;
                    // Setting DialogResult closes a modal form, so the caller reads WmsInfo after
                    // ShowDialog returns OK.
                    DialogResult = DialogResult.OK;
                    return;
                }
                catch (InvalidOperationException)
                {
                    message = Resources.WMSServerParameters_btnOK_Click_Unsupported_CRS__Select_another_CRS_;
                }
            }

            // Reached when a check fails or the CRS is unsupported. The dialog stays open for
            // another try.
            MessageBox.Show(message, Resources.WMSServerParameters_btnOK_Click_, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion
    }
}
