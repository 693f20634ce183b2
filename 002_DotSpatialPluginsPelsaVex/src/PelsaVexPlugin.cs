/*
 * Adds a DotSpatial header drop-down of background maps and turns the chosen entry into BruTile
 * layers on the map. Pressing the mouse on the combo box checks internet access and runs
 * addServices, which lists built-in services whose capability URLs answer, then WMS connections
 * from a binary file and WMTS tile sources from the saved connection list. Selecting an entry goes
 * through serviceSelected to loadSelectedService, which picks a path by the item's type and name.
 * Layers are registered in _brutileLayerManager. A map projection change rebuilds or reprojects
 * them. Activate must run first because it creates _combo, _wmtsDropDown and the manager that the
 * other members use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BruTile;
using BruTile.Cache;
using BruTile.Predefined;
using BruTile.Wms;
using DotSpatial.Controls;
using DotSpatial.Controls.Header;
using DotSpatial.Data;
using DotSpatial.Plugins.BruTileLayer;
using DotSpatial.Plugins.PelsaVex.Configuration;
using DotSpatial.Plugins.PelsaVex.Configuration.Forms;
using DotSpatial.Plugins.PelsaVex.Properties;
using DotSpatial.Plugins.PelsaVex.WMS;
using DotSpatial.Plugins.PelsaVex.WMTS;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using Resources = DotSpatial.Plugins.PelsaVex.Properties.Resources;

namespace DotSpatial.Plugins.PelsaVex
{
    /// <summary>
    /// Heureka WebMapTileService DotSpatial Plugin.
    /// Based on the Brutile and TileDownloader sources.
    /// </summary>
    public class PelsaVexPlugin : Extension
    {
        /// <summary>
        /// Static and shared by every instance. PermaCacheRoot is the root of each tile cache
        /// folder built below, and the settings are saved and restored with the project through the
        /// serialization handlers.
        /// </summary>
        internal static readonly BruTileLayerSettings Settings = new BruTileLayerSettings();

        /// <summary>
        /// Placeholder only. addTileLayerDropDown replaces it with the item that is actually added
        /// to the header, and the event handlers attach to that item.
        /// </summary>
        private DropDownActionItem _wmtsDropDown = new DropDownActionItem();

        private const string PelsaVexDropDown = "PelsaVexDropDown";
        private int _comboBoxWidth = 240;
        private Assembly _assembly;
        private ProjectionInfo _currentProjection;
        /// <summary>
        /// When true, addServices returns at once, so the list is not rebuilt on every mouse press.
        /// addServices sets it after one rebuild, and it is cleared again after the custom-layer
        /// dialog and in Deactivate.
        /// </summary>
        private bool _ignore;
        private ToolStripComboBox _combo;
        /// <summary>
        /// When false, tile-source error messages are collected in _messageLog and shown together
        /// in one box instead of one box per layer.
        /// </summary>
        private bool _showMessage = true;
        private StringBuilder _messageLog = new StringBuilder();
        /// <summary>
        /// Starts empty and is filled by SetApiKeys. It is passed into both the availability check
        /// URL and the tile source for that service.
        /// </summary>
        private string _topoWebbApiKey = "";
        /// <summary>
        /// Maps each localized display name of PelsaVexEnums to its enum value, so combo strings
        /// can be turned back into map kinds.
        /// </summary>
        private IDictionary<string, PelsaVexEnums> _webMapDictStringToEnum;
        private BrutileLayerManager _brutileLayerManager;
        private WmsInfo _data;
        /// <summary>
        /// Holds the WMS entries from the last fill. A new list is assigned at the start of each
        /// fill, and that new reference lets a pending fill detect that it has been superseded.
        /// </summary>
        internal BindingList<WmsInfo> _wmsInfoList;
        internal List<WmsInfoInfo> _wmsInfoInfoList;

        /// <summary>
        /// Fires the web map changed event
        /// </summary>
        public event EventHandler<EventArgs> WebMapChanged;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PelsaVexPlugin"/> class.
        /// </summary>
        public PelsaVexPlugin()
        {

            Assembly.GetAssembly(typeof(KnownTileSource));
            Assembly.GetExecutingAssembly();
            // Lets a request for this plugin's own assembly, matched by simple name, resolve to
            // the loaded copy.
            AppDomain.CurrentDomain.AssemblyResolve += HandleAssemblyResolve;
            // Filled now so that SetCurrentWebMap can look names up even before any list rebuild.
            updateWebMapDict();
        }

        private void updateWebMapDict()
        {
            // ResourceEnumConverter supplies pairs of enum value and localized text. The text
            // becomes the key, so two members with the same text would make ToDictionary throw.
            this._webMapDictStringToEnum = ResourceEnumConverter.GetValues(typeof(PelsaVexEnums)).ToDictionary((s) => s.Value, (s) => (PelsaVexEnums)s.Key);
        }

        #endregion

        #region AssemblyResolve

        /// <summary>
        /// This is necessary to resolve this class to the correct
        /// current assembly.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">ResolveEventArgs</param>
        /// <returns>Current Assembly</returns>
        private Assembly HandleAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // The executing assembly is looked up once and then reused from _assembly.
            Assembly currentAssembly = _assembly ?? Assembly.GetExecutingAssembly();
            _assembly = currentAssembly;
            // Compares only the text before the first comma, so a request for this assembly's
            // simple name matches whatever version and culture it carries.
            if (args.Name.Split(',')[0] == currentAssembly.FullName.Split(',')[0]) return currentAssembly;
            return null;
        }

        #endregion

        #region Activate and Deactivate Methods

        ///<summary>
        /// Activate method is called when the extension is activated.
        ///</summary>
        public override void Activate()
        {
            // The handlers are subscribed here and removed again in Deactivate, so a repeated
            // activation does not add them twice.
            App.SerializationManager.Serializing += HandleSerializing;
            App.SerializationManager.Deserializing += HandleDeserializing;
            base.Activate();
            addTileLayerDropDown(App.HeaderControl);

            ((Map)App.Map).ProjectionChanged += projectionChanged;
            // Temporary tile files are removed on an unhandled exception and when the active form
            // closes, as well as on Deactivate.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            if (Form.ActiveForm != null)
            {
                Form.ActiveForm.Closing += ActiveFormOnClosing;
            }

            // Remembered so projectionChanged can tell whether the projection really changed.
            _currentProjection = App.Map.Projection;
       
            // Must follow addTileLayerDropDown, because the manager receives _wmtsDropDown and
            // only after that call does the field hold the drop-down that is actually shown.
            _brutileLayerManager = new BrutileLayerManager((Map)App.Map, _wmtsDropDown);
        }

        private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            BrutileLayerManager.RemoveTempfiles();
        }

        private void ActiveFormOnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            BrutileLayerManager.RemoveTempfiles();
        }

      

        /// <summary>
        /// Suspends the projection changed event. The changed event is added again when the user selects a new background map.
        /// </summary>
        public void SuspendProjectionChanged()
        {
            ((Map)App.Map).ProjectionChanged -= projectionChanged;
        }
        /// <summary>
        /// Resumes the projection changed event.
        /// </summary>
        public void ResumeProjectionChanged()
        {
            ((Map)App.Map).ProjectionChanged += projectionChanged;
        }

        /// <summary>
        /// Configures the required apikeys. Currently only the Topowebb is supported. This API key can be generated with the help of the <a href="http://geotorget.lantmateriet.se">Geotorget</a> website.
        /// </summary>
        /// <param name="apiKeys">apiKeys as Dictionary</param>
        public void SetApiKeys(IDictionary<string, string> apiKeys)
        {
            // A null dictionary leaves the current key unchanged.
            if (apiKeys == null)
            {
                return;
            }
            if (apiKeys.ContainsKey("Topowebb"))
            {
                _topoWebbApiKey = apiKeys["Topowebb"];
            }
            // The lowercase key is checked second, so it wins when both spellings are present.
            if (apiKeys.ContainsKey("topowebb"))
            {
                _topoWebbApiKey = apiKeys["topowebb"];
            }
        }

        /// <summary>
        /// Allows the user to switch between the available servers.
        /// </summary>
        /// <param name="webmap">webmap as integer</param>
        public void SetCurrentWebMap(int webmap)
        {
            // Any integer is accepted. A value with no matching dictionary entry falls through the
            // loop, and nothing is loaded.
            var selectedWebMap = (PelsaVexEnums) webmap;
            if (selectedWebMap == PelsaVexEnums.None)
            {
                return;
            }

            // Rebuilds the combo items first so that the name assigned to SelectedItem below
            // exists in the list. If _ignore is set, the list from the last rebuild stays.
            addServices();
            foreach (KeyValuePair<string, PelsaVexEnums> current in _webMapDictStringToEnum)
            {
                if (current.Value == selectedWebMap)
                {
                    // Only has an effect when a configured WMS has this title. Otherwise
                    // TileSource keeps its previous value.
                    ConnectWms(current.Key);
                    _combo.SelectedItem = current.Key;
                    // Called directly rather than through serviceSelected, so the 40 ms check
                    // against _lastClose does not apply.
                    loadSelectedService();
                    return;
                }
            }
        }

        /// <summary>
        /// Allows the user to switch between the available servers.
        /// </summary>
        /// <param name="name">The name.</param>
        public void SetCurrentWebMap(string name)
        {
            // Compared against the localized None text, so the caller must pass the display
            // string, not the enum name.
            if (name == Resources.PelsaVexEnums_None)
            {
                return;
            }
            addServices();
            PelsaVexEnums current;
            if (_webMapDictStringToEnum.TryGetValue(name, out current))
            {
                ConnectWms(name);
                _combo.SelectedItem = name;
                loadSelectedService();
            }
        }

        /// <summary>
        /// Gets the current selected BackgroundMAp
        /// </summary>
        /// <returns>The current selected background map as name string</returns>
        public string GetCurrentWebMap()
        {
            // Returns null when nothing is selected.
            return _combo.SelectedItem?.ToString();
        }

        /// <summary>
        /// Retrieves all named built-in maps.
        /// </summary>
        /// <returns>An array of all non-custom maps</returns>
        public static string[] GetAvailableWebMaps()
        {
            // Works from the enum alone, with no network check, so a listed map may still be
            // unreachable.
            List<string> mapNames = new List<string>();

            foreach (PelsaVexEnums webMap in Enum.GetValues(typeof(PelsaVexEnums)))
            {
                switch (webMap)
                {
                    case PelsaVexEnums.None:                   // "None" is not intended to be a background map name.
                        break;
                    case PelsaVexEnums.OtherLayer:
                        break;
                    default:
                        mapNames.Add(ResourceEnumConverter.ConvertToString(webMap));
                        break;
                }
            }

            return mapNames.ToArray();
        }

        /// <summary>
        /// Deactivate method is called when the extension is deactivated.
        /// </summary>
        public override void Deactivate()
        {
            // Remove all plugin related UI
            App.HeaderControl.RemoveAll();

            _ignore = false;
            RemoveAllBackgroundLayers();

            App.SerializationManager.Serializing -= HandleSerializing;
            App.SerializationManager.Deserializing -= HandleDeserializing;
            ((Map)App.Map).ProjectionChanged -= projectionChanged;
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomainOnUnhandledException;
            BrutileLayerManager.RemoveTempfiles();
            base.Deactivate();
        }

        private void addTileLayerDropDown(IHeaderControl header)
        {
            const string homeTabKey = "kHome";

            DropDownActionItem item = new DropDownActionItem
            {
                AllowEditingText = false,
                Caption = Resources.DropdownCaption,
                Width = _comboBoxWidth,
                Key = PelsaVexDropDown,
                GroupCaption = Resources.DropdownGroupcaption,
                RootKey = homeTabKey
            };
            _wmtsDropDown = item;
            _wmtsDropDown.Items.Add(Resources.PelsaVexEnums_None);
            _wmtsDropDown.Items.Add(Resources.PelsaVexEnums_OtherLayer);
            // The header control creates the real combo box for the action item. The plugin keeps
            // that returned control in _combo to edit its items directly.
            ToolStripComboBox tsComboBox = (ToolStripComboBox)App.HeaderControl.Add(_wmtsDropDown);

            tsComboBox.MouseDown += Combobox_MouseDown;
            // The close time is recorded so serviceSelected can tell a user pick from a
            // programmatic change.
            tsComboBox.DropDownClosed += dropDownClosed;
            tsComboBox.DroppedDown = false;

            // Hooks serviceSelected to the action item's SelectedValueChanged. updateComboBox and
            // the custom dialog detach it and attach it again around their own selection changes.
            addComboEventListener();

            _combo = tsComboBox;
        }

        public void Combobox_MouseDown(object sender, MouseEventArgs e)
        {
            string message;

            // DNS resolution of the configured host stands in for internet access. With no access,
            // the list is not opened or rebuilt, and the custom-layer entry is dropped.
            if (getIsInternetAccessAvailable(out message))
            {
                if (!_ignore)
                {
                    (sender as ToolStripComboBox).DroppedDown = true;

                    addServices();

                }
            }
            else
            {
                MessageBox.Show(message, Resources.PelsaVexPlugin_TryAgainLater, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _wmtsDropDown.Items.Remove(Resources.PelsaVexEnums_OtherLayer);
            }

        }

        private DateTime _lastClose = DateTime.MinValue;
        private void dropDownClosed(object sender, EventArgs e)
        {
            // Example: a close at time t followed by a selection event at t+25 ms loads the
            // service, while one at t+100 ms is ignored.
            _lastClose = DateTime.Now;
        }

        private bool getIsInternetAccessAvailable(out string message)
        {
            message = "";
            try
            {
                // Only SocketException counts as offline. Any other exception from the lookup
                // propagates to the caller.
                Dns.GetHostEntry(Properties.Settings.Default.InternetCheckHost);
                return true;
            }
            catch (SocketException)
            {
                message = Resources.PelsaVexPlugin_NoInternetAcces;
                return false;
            }

        }

        private async void addServices()
        {
            if (_ignore)
            {
                return;
            }
            try
            {
                // The dictionary is rebuilt so its keys match the localized strings added below.
                updateWebMapDict();
                Cursor.Current = Cursors.WaitCursor;
                // The list starts over with None. Built-in entries follow, then WMS entries, the
                // custom-layer entry, and WMTS sources, which fillDropDownWithConfiguredConnection
                // inserts just before the custom-layer entry.
                _combo.Items.Clear();
                _combo.Items.Add(Resources.PelsaVexEnums_None);
                // Each of these four connection checks runs in turn on the UI thread before
                // anything is awaited, so a slow server blocks the UI for that time.
                bool SKSServerIsAvaliable =
                    HeurekaTileSources.HeurekaTileSourceFactory.VerifyConnection(
                        HeurekaTileSources.SkogsstyrelsenWmsTileSourceFactory.SKS_Skogsdataportalen_GetCapabilities_Url);
                bool LMVServerIsAvaliable =
                    HeurekaTileSources.HeurekaTileSourceFactory.VerifyConnection(
                        HeurekaTileSources.LantmaterietWmsTileSourceFactory.Lmv_AllmannaKartor_SLU_GetCapabilties_Url);
                bool TOPWServerIsAvaliable =
                    HeurekaTileSources.HeurekaTileSourceFactory.VerifyConnection(
                        HeurekaTileSources.LantMaterietTopowebbWMTSTileSource.GetCapabilitiesUrl(this._topoWebbApiKey));
                bool NWServerIsAvaliable =
                    HeurekaTileSources.HeurekaTileSourceFactory.VerifyConnection(
                        HeurekaTileSources.NaturvardsVerketTileSourceFactory.NV_Natura2000_GetCapabilties_Url);

                if (SKSServerIsAvaliable)
                {
                    _combo.Items.Add(Resources.PelsaVexEnums_ContortaCultivation);
                }
                if (LMVServerIsAvaliable)
                {
                    _combo.Items.Add(Resources.PelsaVexEnums_Mountainmap);
                }
                if (SKSServerIsAvaliable)
                {
                    _combo.Items.Add(Resources.PelsaVexEnums_Montane);
                }
                if (LMVServerIsAvaliable)
                {
                    _combo.Items.Add(Resources.PelsaVexEnums_Orthophoto);
                    _combo.Items.Add(Resources.PelsaVexEnums_Roadmap);
                    _combo.Items.Add(Resources.PelsaVexEnums_TerrainMap);
                }
                if (NWServerIsAvaliable)
                {
                    _combo.Items.Add(Resources.PelsaVexEnums_Natura2000);
                }
                if (TOPWServerIsAvaliable)
                {
                    _combo.Items.Add(Resources.PelsaVexEnums_Topowebb);
                }



                // Set before the await, so mouse presses during the fill do not start another
                // rebuild.
                _ignore = true;
                await fillDropDownWithConfiguredConnection();
            }
            catch (Exception ex)
            {
                // Any failure is shown as a plain message box, and the cursor is reset in the
                // finally block either way.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void serviceSelected(object sender, EventArgs e)
        {
            // Ignores selection changes that come more than 40 ms after the drop-down closed, so
            // changes set by code do not load a layer.
            if ((DateTime.Now - _lastClose).TotalMilliseconds > 40)
            {
                return;
            }
            loadSelectedService();
        }

        private void loadSelectedService()
        {
            // Built as "Authority:Code" from the map projection and passed to the tile source
            // factories.
            string authorityCode = App.Map.Projection.Authority + ":" + App.Map.Projection.AuthorityCode;
            // Saved so the view can be put back after a new predefined layer is inserted.
            Extent currentExtent = App.Map.ViewExtents.Copy();
            // The selected item can be a WmsInfo, a TileSourceContainer or a display string. The
            // first type that matches picks the branch below.
            WmsInfo selectedWms = _combo.SelectedItem as WmsInfo;
            TileSourceContainer wmtsContainer = _combo.SelectedItem as TileSourceContainer;
            var selectedWebMap = _combo.SelectedItem?.ToString() ?? "";
            PelsaVexEnums enumItem;

            IMapLayer layer = null;
            if (selectedWms != null)
            {
                // Sets TileSource from the WMS info, and getWms then builds the layer from that
                // TileSource.
                ConnectWms(selectedWms.Layer.Title);
                layer = getWms(selectedWebMap);
                _brutileLayerManager.AddBrutileLayerInfo(
                    (BruTileLayer)layer, layer.LegendText,
                    PelsaVexEnums.None);
                // New layers go to index 0 of the map's layer collection.
                App.Map.Layers.Insert(0, layer);

            }
            else if (wmtsContainer != null)
            {
                // A null layer is skipped without a message.
                layer = BrutileLayerHelper.CreateBrutileLayer(wmtsContainer);

                if (layer != null)
                {
                    _brutileLayerManager.AddBrutileLayerInfo((BruTileLayer)layer, layer.LegendText,
                        PelsaVexEnums.None);
                    App.Map.Layers.Insert(0, layer);
                }               
            }
            else if (selectedWebMap == string.Empty)
            {
                // An empty selection clears and reloads the configured entries. The fill is
                // started but not awaited.
                removeConfiguredConnections();
                fillDropDownWithConfiguredConnection();
            }
            else if (!_webMapDictStringToEnum.TryGetValue(selectedWebMap, out enumItem))
            {
                ConnectWms(selectedWebMap);
                layer = getWms(selectedWebMap);
                _brutileLayerManager.AddBrutileLayerInfo((BruTileLayer)layer, layer.LegendText,
                    enumItem);
                App.Map.Layers.Insert(0, layer);
            }
            else
            {
                if (enumItem == PelsaVexEnums.None)
                {
                    // None removes every background layer the plugin added and raises
                    // WebMapChanged.
                    RemoveAllBackgroundLayers();
                    if (WebMapChanged != null) WebMapChanged(this, EventArgs.Empty);
                    return;
                }
                if (string.IsNullOrEmpty(selectedWebMap))
                {
                    return;
                }
                // Open custom map dialog
                if (enumItem == PelsaVexEnums.OtherLayer)
                {
                    using (PelsaVexDialog dialog = new PelsaVexDialog())
                    {
                        dialog.Map = App.Map;
                        dialog.ShowDialog();
                        layer = dialog.Layer;

                        // The listener is detached while the selection is cleared, so that
                        // clearing it does not run serviceSelected again.
                        removeComboEventListener();
                        try
                        {
                            _wmtsDropDown.SelectedItem = null;
                        }
                        finally
                        {
                            addComboEventListener();
                        }

                        if (layer != null)
                        {
                            _brutileLayerManager.AddBrutileLayerInfo((BruTileLayer)layer, layer.LegendText, enumItem);
                            App.Map.Layers.Insert(0, layer);
                        }

                        // Clearing the flag makes addServices rebuild the list once more, so the
                        // custom entry and any new connections appear.
                        _ignore = false;
                        addServices();
                    }
                }
                if (WebMapChanged != null) WebMapChanged(this, EventArgs.Empty);

                //this shortens the process ,because those Layer are not loaded repeatly
                try
                {
                    // A map kind the manager already holds is not built again. Only new kinds are
                    // fetched, inserted and moved up, and then the saved extent is restored.
                    if (!_brutileLayerManager.Contains(enumItem))
                    {
                        layer = getPredefinedLayer(enumItem, authorityCode);
                        if (layer != null)
                        {
                            App.Map.Layers.Insert(0, layer);
                        }

                        // Runs even when no layer was inserted. moveLayerToTopMostBackgroundLayer
                        // returns when the manager has no entry for this kind.
                        moveLayerToTopMostBackgroundLayer(enumItem);
                        App.Map.ViewExtents = currentExtent;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Resources.PelsaVexPlugin_TryAgainLater, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
    
            }

        }

        private IMapLayer getPredefinedLayer(PelsaVexEnums selectedItem, string authorityCode)
        {
            IList<BruTileLayer> brutileList = new List<BruTileLayer>();
            ITileSource tileSource = null;

            if (selectedItem == PelsaVexEnums.Topowebb)
            {
                tileSource = HeurekaTileSources.LantMaterietTopowebbWMTSTileSource.Create(_topoWebbApiKey, authorityCode);
            }
            else if (selectedItem == PelsaVexEnums.Mountainmap)
            {
                tileSource = HeurekaTileSources.LantmaterietWmsTileSourceFactory.CreateFjallkartan(authorityCode);
            }
            else if (selectedItem == PelsaVexEnums.Montane)
            {
                tileSource = HeurekaTileSources.SkogsstyrelsenWmsTileSourceFactory.CreateGransFjallnaraSkog(authorityCode);
            }
            else if (selectedItem == PelsaVexEnums.ContortaCultivation)
            {
                tileSource = HeurekaTileSources.SkogsstyrelsenWmsTileSourceFactory.CreateGransContortaOdling(authorityCode);
            }
            else if (selectedItem == PelsaVexEnums.Orthophoto)
            {
                tileSource = HeurekaTileSources.LantmaterietWmsTileSourceFactory.CreateOrtophoto(authorityCode);
            }
            else if (selectedItem == PelsaVexEnums.Roadmap)
            {
                tileSource = HeurekaTileSources.LantmaterietWmsTileSourceFactory.CreateVagkartan(authorityCode);
            }
            else if (selectedItem == PelsaVexEnums.TerrainMap)
            {
                tileSource = HeurekaTileSources.LantmaterietWmsTileSourceFactory.CreateTerrangkartan(authorityCode);
            }
            else if (selectedItem == PelsaVexEnums.Natura2000)
            {
                tileSource = HeurekaTileSources.NaturvardsVerketTileSourceFactory.CreateNatura2000TileSource(authorityCode);
            }

            // Errors from the possibly many per-title layers below are collected into one message
            // instead of one box each.
            _showMessage = false;
            _messageLog.Clear();

            if (tileSource != null && !(tileSource is HeurekaTileSources.EmptyTileSource))
            {
                // A source with several layer titles gives one BruTile layer per title. With no
                // titles, a single layer named after the enum is built.
                IList<string> titles = tileSource.Schema.LayerTitles;
                if (titles == null || tileSource.Schema.LayerTitles.Count == 0)
                {
                    titles = new List<string>() { selectedItem.ToString() };
                }
                foreach (string title in titles)
                {
                    BruTileLayer btile = getWmtsLayer(selectedItem, title, tileSource, selectedItem.ToString());
                    if (btile != null)
                        brutileList.Add(btile);
                }
            }
            else
            {
                // Reports the empty or missing source. A null tileSource leads to no message,
                // because setProjInfoErrorMessage reacts only to EmptyTileSource.
                setProjInfoErrorMessage(selectedItem.ToString(), tileSource);
            }

            if (_messageLog.Length > 0)
            {
                MessageBox.Show(_messageLog.ToString());
                _messageLog.Clear();
            }

            _showMessage = true;
            //If it is just one layer return it otherwise Resource does not handle
            //multiple layer addition in LayerManager correct;
            if (brutileList.Count == 1)
            {
                // One layer is returned as is. With several, the manager supplies the map group
                // that holds them, found by the first layer's legend text, and with none the
                // result is null.
                return brutileList[0];
            }
            if (brutileList.Count > 1)
            {
                return _brutileLayerManager.GetMapGroupForChildLayer(brutileList[0].LegendText);
            }
            return null;
        }

        private void moveLayerToTopMostBackgroundLayer(PelsaVexEnums comboBoxItem)
        {
            // Only the first recorded layer for this kind is repositioned.
            IList<BrutileLayerInfo> currentInfos = _brutileLayerManager.GetBrutileLayerInfos(comboBoxItem);

            if (currentInfos == null || currentInfos.Count == 0)
            {
                return;
            }
            BrutileLayerInfo info = currentInfos[0];
            _brutileLayerManager.AdjustLayerPosition(info.GetLayer());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Removes all background layers that this extension added from the map.
        /// </summary>
        private void RemoveAllBackgroundLayers()
        {
            _brutileLayerManager.RemoveAllBackgroundLayers();
        }

        private void projectionChanged(object sender, EventArgs e)
        {
            // Nothing is rebuilt when the plugin has no layers or when the new projection matches
            // the one last seen.
            if (_brutileLayerManager.HasData() && !GISHelpers.IsSameProjection(App.Map.Projection, _currentProjection))
            {
                // Copied to a list because refreshBrutileLayer changes the manager's entries
                // during the loop.
                List<BrutileLayerInfo> currentInfos = _brutileLayerManager.GetInfos().ToList(); 
                _showMessage = false;
                _messageLog.Clear();
                GISHelpers.UpdateAuthorityCodeForKnowCoordinateSystem(App.Map.Projection);

                foreach (BrutileLayerInfo info in currentInfos)
                {
                    IMapLayer layer = info.GetLayer();
                    if (info.IsMapGroup)
                    {
                        //reset the epsg codes to avoid problems like wgs84 and webmercator
                        layer.Projection = _currentProjection;
                    }
                    GISHelpers.UpdateAuthorityCodeForKnowCoordinateSystem(layer.Projection);

                    if (!GISHelpers.IsSameProjection(layer.Projection, App.Map.Projection))
                    {
                        // Layers that can reproject do so in place. Others, whether map groups or
                        // stand-alone layers, are removed and rebuilt with the new authority code.
                        if (layer.CanReproject)
                        {
                            layer.Reproject(App.Map.Projection);
                        }
                        else
                        {
                            string authorityCode = App.Map.Projection.Authority + ":" +
                                                   App.Map.Projection.AuthorityCode;

                            if (info.IsMapGroup || info.IsStandAloneLayer)
                            {
                                refreshBrutileLayer(info, authorityCode);
                            }
                        }
                    }
                }
                if (_messageLog.Length > 0)
                {
                    MessageBox.Show(_messageLog.ToString());
                    _messageLog.Clear();
                }
                _showMessage = true;
            }

            // Updated in every case, so the next change is compared against this projection.
            _currentProjection = App.Map.Projection;
            updateComboBox();
        }

        private BruTileLayer getWmtsLayer(PelsaVexEnums selectedComboItem, string wmsLayerTitle, ITileSource tileSource, string tempFileSubDir)
        {

            // Returns null for an EmptyTileSource after the error is reported or logged.
            if (setProjInfoErrorMessage(wmsLayerTitle, tileSource))
            {
                return null;
            }

            ITileSchema schema = tileSource.Schema;
            IList<string> wmsLayerNames = null;
            WmsSchemaFromCapabilities clonedSchema = null;
            string name = wmsLayerTitle;
            BrutileLayerMapGroup mapGroup = null;
            // For multi-layer WMS capabilities, the schema is cloned and reduced to the one layer
            // whose title matches. Each title then gets its own layer and cache folder inside one
            // shared map group.
            if (schema.LayerTitles != null && schema.LayerTitles.Count > 1)
            {
                WmsSchemaFromCapabilities schemaFromCap = schema as WmsSchemaFromCapabilities;
                if (schemaFromCap != null)
                {
                    clonedSchema = schemaFromCap.Clone();
                    wmsLayerNames = clonedSchema.LayerNames.ToList();
                    IList<string> clonedTitles = clonedSchema.LayerTitles.ToList();
                    // The title is assumed to be present. IndexOf returns -1 otherwise, and
                    // indexing with it throws.
                    int position = clonedTitles.IndexOf(wmsLayerTitle);
                    name = clonedTitles[position];
                    mapGroup = getOrCreateMapGroup(selectedComboItem);

                    //This allows to save the layers to the cachedirectory
                    tempFileSubDir += "_" + name;

                    //add one layer which is in posion of the original array
                    clonedSchema.LayerTitles = new List<string> { clonedTitles[position] };
                    clonedSchema.LayerNames = new List<string>() { wmsLayerNames[position] };

                    if (schema.Styles != null)
                    {

                        List<BruTile.Wms.Style> styleList = schema.Styles.Cast<BruTile.Wms.Style>().ToList();
                        // Styles are kept in step with names by position, so the style at the same
                        // index as the chosen layer is kept.
                        clonedSchema.Styles = new List<object>() { styleList[position] };
                    }
                }
            }

            // Takes the text after the first slash of the MIME format. For example "image/png"
            // gives "png".
            string tileFormat = schema.Format.Split('/')[1];

            foreach (char invalid in Path.GetInvalidFileNameChars())
            {
                // Characters that are not allowed in file names become '$'. For example "A/B"
                // gives "A$B".
                tempFileSubDir = tempFileSubDir.Replace(invalid, '$');
            }

            // Example: PermaCacheRoot\Wmts\Topowebb\png, with one folder per service or layer and
            // one per tile format.
            string tilePath = Path.Combine(Settings.PermaCacheRoot, "Wmts", tempFileSubDir, tileFormat);

            Directory.CreateDirectory(tilePath);
            WmtsLayerConfiguration wmtsLayerConfiguration = null;
            if (clonedSchema != null && wmsLayerNames != null)
            {
                // The reduced clone gets its own tile source, so this layer requests only its
                // single WMS layer.
                ITileSource clonedTileSource = HeurekaTileSources.HeurekaTileSourceFactory.TileSource(clonedSchema, clonedSchema.LayerNames, false);
                wmtsLayerConfiguration = new WmtsLayerConfiguration(tilePath, clonedTileSource.Name, clonedTileSource);
            }
            else
            {
                wmtsLayerConfiguration = new WmtsLayerConfiguration(tilePath, tileSource.Name, tileSource);
            }

            return createBrutileLayer(name, selectedComboItem, wmtsLayerConfiguration, tempFileSubDir, mapGroup);

        }

        private bool setProjInfoErrorMessage(string wmsLayerTitle, ITileSource tileSource)
        {
            // EmptyTileSource marks a source that could not be created and carries the reason in
            // Message.
            if (tileSource is HeurekaTileSources.EmptyTileSource emptyTileSource)
            {
                var message = emptyTileSource.Message;
                if (_showMessage)
                {
                    MessageBox.Show(message);
                }
                else
                {
                    // Only the first message text is kept. Later failures add only their titles,
                    // so errors for A and then B give "message for A" on one line followed by
                    // ",B".
                    if (_messageLog.Length == 0)
                    {
                        _messageLog.AppendLine(message);
                    }
                    else
                    {
                        _messageLog.Append("," + wmsLayerTitle);
                    }
                }
                return true;
            }
            return false;
        }


        private BrutileLayerMapGroup getOrCreateMapGroup(PelsaVexEnums comboBoxItem)
        {
            // An existing group for this kind is reused, so every title of one service ends up in
            // the same group.
            BrutileLayerMapGroup mapGroup = _brutileLayerManager.GetMapGroup(comboBoxItem);
            if (mapGroup == null)
            {
                mapGroup = new BrutileLayerMapGroup(comboBoxItem);
                mapGroup.LegendText = comboBoxItem.ToString();
            }
            // Registered on every call, including for a group that already existed.
            _brutileLayerManager.AddMapGroupBrutileLayerInfo(mapGroup, comboBoxItem);

            return mapGroup;
        }

        /// <summary>
        /// Creates the Brutile Layer
        /// </summary>
        /// <param name="legendText">Legend Text</param>
        /// <param name="comboBoxItem">comboBoxItem to be selected</param>
        /// <param name="bruTileLayerConfiguration">bruTileLayerConfiguration</param>
        /// <param name="tempFileSubDir">tempFileSubDir</param>
        /// <param name="mapGroup">mapGroup</param>
        /// <returns>Created Background Layer</returns>
        private BruTileLayer createBrutileLayer(string legendText, PelsaVexEnums comboBoxItem, WmtsLayerConfiguration bruTileLayerConfiguration, string tempFileSubDir, BrutileLayerMapGroup mapGroup = null)
        {
            BruTileLayer brutileLayer = new BruTileLayer(bruTileLayerConfiguration);
            brutileLayer.LegendText = legendText;
            if (mapGroup != null)
            {
                //add defined brutilelayer to group
                if (!mapGroup.Layers.Contains(brutileLayer))
                {
                    mapGroup.Layers.Add(brutileLayer);

                    // Child layers lose their "Remove Layer" menu entry, so they can only be
                    // removed through the group.
                    if (brutileLayer.ContextMenuItems.Any(s => s.Name == "Remove Layer"))
                    {
                        SymbologyMenuItem item = brutileLayer.ContextMenuItems.First(s => s.Name == "Remove Layer");
                        brutileLayer.ContextMenuItems.Remove(item);
                    }
                }
                //hide childlayer checkbox
                if (mapGroup.Layers.Count > 1)
                {
                    brutileLayer.Checked = false;
                }
            }

            // The layer is recorded in the manager with its cache folder name and map kind, and
            // with the group if there is one.
            _brutileLayerManager.AddBrutileLayerInfo(brutileLayer, tempFileSubDir, comboBoxItem, mapGroup);

            return brutileLayer;
        }

        private void refreshBrutileLayer(BrutileLayerInfo info, string authorityCode)
        {
            if (info == null)
            {
                return;
            }

            // Removing the layer first saves its old position in info.PreviousLayerIndex, and that
            // index is used to put the rebuilt layer back in the same place.
            removeBrutileLayer(info);
            IMapLayer layer = getPredefinedLayer(info.ComboBoxItem, authorityCode);
            // Checks the tile source stored in the old info, not the new one, before adding the
            // rebuilt layer.
            if (layer != null && !(info.TileSource is HeurekaTileSources.EmptyTileSource))
            {
                App.Map.Layers.Add(layer);
                if (info.PreviousLayerIndex >= 0)
                {
                    App.Map.MapFrame.Layers.Move(layer, info.PreviousLayerIndex);
                }
            }

            // Reselects this map kind in the combo box without loading it again.
            updateComboBox(info.ComboBoxItem);
        }

        private void updateComboBox(PelsaVexEnums item = PelsaVexEnums.None)
        {
            try
            {
                // serviceSelected is detached while the manager changes the selection. The finally
                // block attaches it again even if an exception is thrown.
                removeComboEventListener();
                _brutileLayerManager.UpdateComboBox(item);

                moveLayerToTopMostBackgroundLayer(item);
            }
            finally
            {
                addComboEventListener();
            }
        }


        private void removeComboEventListener()
        {
            // Removing a handler that is not attached has no effect, so calls in pairs stay
            // balanced.
            _wmtsDropDown.SelectedValueChanged -= serviceSelected;
        }

        private void addComboEventListener()
        {
            _wmtsDropDown.SelectedValueChanged += serviceSelected;
        }

        private void removeBrutileLayer(BrutileLayerInfo info)
        {
            IMapLayerCollection layers = App.Map.Layers;
            int previousIndex = -1;
            for (int i = 0; i < layers.Count; i++)
            {
                // Compares references to find the layer's current position in the map.
                if (layers[i] == info.GetLayer())
                {
                    previousIndex = i;
                    info.PreviousLayerIndex = previousIndex;
                    break;
                }
            }
            if (previousIndex >= 0)
            {
                layers.RemoveAt(previousIndex);
            }
        }

        private void HandleDeserializing(object sender, SerializingEventArgs e)
        {
            SerializationManager manager = sender as SerializationManager;
            // Throws if the sender is not a SerializationManager, because the settings need that
            // manager to read from.
            if (manager == null) throw new InvalidOperationException("No serialization manager");
            Settings.Deserialize(manager);
        }

        private void HandleSerializing(object sender, SerializingEventArgs e)
        {
            SerializationManager manager = sender as SerializationManager;
            if (manager == null) throw new InvalidOperationException("No serialization manager");
            Settings.Serialize(manager);
        }

        #endregion

        #region WmsWmtsSelection

        /// <summary>
        /// Gets or sets the TileSource
        /// </summary>
        public ITileSource TileSource { get; set; }

        /// <summary>
        /// Gets or sets the TileCache
        /// </summary>
        protected ITileCache<byte[]> TileCache { get; set; }

        /// <summary>
        /// Gets the Wms Layer defined in layerName
        /// </summary>
        /// <param name="layerName">The name of the layer</param>
        /// <returns>The Brutile Layer</returns>
        private BruTileLayer getWms(string layerName)
        {
            // Uses whatever TileSource the last successful ConnectWms set.
            return new BruTileLayer(CreateWms(layerName));
        }

        public IConfiguration CreateWms(string layerName)
        {
            string tempFileSubDir = layerName;
            // Without a schema, the layer name is used as the cache folder name.
            if (TileSource?.Schema != null)
            {
                tempFileSubDir = TileSource.Schema.Name ?? layerName;
            }

            // A null TileSource, schema or format leaves the format folder out of the path.
            string tileFormat = TileSource?.Schema?.Format?.Split('/')[1];

            //Replace all invalid characters from the layername to build a valid tempdirectory name 
            foreach (char invalid in Path.GetInvalidFileNameChars())
            {
                tempFileSubDir = tempFileSubDir.Replace(invalid, '$');
            }

            // Each cache path sits in its own folder under PermaCacheRoot\Wmts, and
            // CreateDirectory does nothing when the folder already exists.
            string tilePath = Path.Combine(Settings.PermaCacheRoot, "Wmts", tempFileSubDir, tileFormat ?? "");

            Directory.CreateDirectory(tilePath);

            return new WmtsLayerConfiguration(tilePath, layerName, this.TileSource);
        }

        /// <summary>
        /// Creates the Wms which is connectable
        /// </summary>
        /// <param name="layerName">The name of the layer</param>
        private void ConnectWms(string layerName)
        {
            // The first WMS entry with this title wins. With no match, TileSource and TileCache
            // keep their previous values.
            _data = _wmsInfoList.FirstOrDefault(s => s.Layer.Title == layerName);
            if (_data != null)
            {
                TileSource = WmsTileSource.Create(_data);
                TileCache = new MemoryCache<byte[]>(50, 100);
            }
        }

        /// <summary>
        /// Get the Predefined Layer
        /// </summary>
        /// <param name="selectedItem">Selected layer item</param>
        /// <param name="authorityCode">the authority code for the projection</param>
        /// <returns>The selected Predefined Layer</returns>
        private IMapLayer getPredefinedLayer(string selectedItem, string authorityCode)
        {
            // Accepts only a built-in display name. Any other string gives null.
            if (_webMapDictStringToEnum.ContainsKey(selectedItem))
            {
                PelsaVexEnums item = _webMapDictStringToEnum[selectedItem];
                return getPredefinedLayer(item,authorityCode);
            }
            return null;
        }

        /// <summary>
        /// Parses the Filesystem and build the wmslayer ,groups and wmtsservice Elements
        /// </summary>
        private async Task fillDropDownWithConfiguredConnection()
        {
            // Saved WMS connections live in the user's local application data folder, in a
            // BruTileLayer subfolder that is created if missing.
            string appData = Path.Combine(Application.LocalUserAppDataPath, "BruTileLayer");
            if (!Directory.Exists(appData))
            {
                Directory.CreateDirectory(appData);
            }
            string wmsFilePath = Path.Combine(appData, "PelsaVexWms.bin");

            // The new list is also kept in a local variable, so after each await the method can
            // check whether a later fill has replaced it.
            var wmsInfoList = _wmsInfoList = new BindingList<WmsInfo>();

            _wmsInfoInfoList = new List<WmsInfoInfo>();
            if (File.Exists(wmsFilePath))
            {
                IFormatter formatter = new BinaryFormatter();
                using (FileStream fs = new FileStream(wmsFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The whole file is read as one serialized List<WmsInfoInfo>. Any read or
                    // format error propagates to the caller.
                    _wmsInfoInfoList = (List<WmsInfoInfo>)formatter.Deserialize(fs);
                }
            }
            foreach (WmsInfoInfo wmsInfoinfo in _wmsInfoInfoList)
            {
                var wmsInfo = new WmsInfo(wmsInfoinfo);
                _wmsInfoList.Add(wmsInfo);
                _combo.Items.Add(wmsInfo);
            }
            IList<WmtsConnectionInfo> wmtsConInfos = WmtsConnectionInfo.ReadFromFile();
            // Added after the WMS entries, so that it stays last once the WMTS sources are
            // inserted before it.
            _combo.Items.Add(Resources.PelsaVexEnums_OtherLayer);
            foreach (WmtsConnectionInfo conInfo in wmtsConInfos)
            {
                ICollection<ITileSource> tileSources = await conInfo.GetTileSources();
                // A later fill has started over while this one waited.
                if (wmsInfoList != _wmsInfoList) return;
                foreach (ITileSource tileSource in tileSources)
                {
                    // Inserting at Count - 1 places each source just before the custom-layer
                    // entry. For example, with [None, A, OtherLayer] the insert index is 2.
                    _combo.Items.Insert(_combo.Items.Count - 1, new TileSourceContainer(conInfo, tileSource));
                }
            }
        }

        private void removeConfiguredConnections()
        {
            foreach (WmsInfo wms in _wmsInfoList)
            {
                _combo.Items.Remove(wms);
            }
            // Copied with ToList so items can be removed while looping.
            foreach (TileSourceContainer container in _combo.Items.OfType<TileSourceContainer>().ToList())
            {
                _combo.Items.Remove(container);
            }
            // Removed as well, because fillDropDownWithConfiguredConnection adds it again.
            _combo.Items.Remove(Resources.PelsaVexEnums_OtherLayer);
        }

        #endregion
    }
}
