/*
 * Describes one map entry, which is either a single tile layer or a group of tile layers. Each
 * entry holds its legend text, tile source, a temp subdirectory name and a combo-box value. The
 * layer-based constructor serves standalone layers and group members. The group-based constructor
 * leaves the layer and tile source null, so IsMapGroup holds for it. Matching by name and equality
 * both compare legend text ignoring case under the current culture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BruTile;
using DotSpatial.Symbology;

namespace DotSpatial.Plugins.PelsaVex
{
    public class BrutileLayerInfo : IEquatable<BrutileLayerInfo>
    {
        private BruTileLayer _brutileLayer;
        private BrutileLayerMapGroup _mapGroup;

        public BrutileLayerInfo(BruTileLayer brutileLayer,
                                string layerName,
                                ITileSource tileSource,
                                string tempSubFileDir,
                                PelsaVexEnums comboBoxItem,
                                BrutileLayerMapGroup mapGroup = null,
                                IDictionary<string, PelsaVexEnums> comboBoxItemsLookup = null)
        {
            this._brutileLayer = brutileLayer;
            this.LegendText = layerName;
            this.TileSource = tileSource;
            foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
            {
                // Each character not allowed in file names becomes '$', so the value can serve as
                // a directory name; for example "a/b" becomes "a$b".
                tempSubFileDir = tempSubFileDir.Replace(invalidFileNameChar, '$');
            }

            this.TempSubFileDir = tempSubFileDir;
            this._mapGroup = mapGroup;
            // When a group is given, its combo-box value wins and the comboBoxItem argument is
            // ignored.
            this.ComboBoxItem = mapGroup != null ? mapGroup.ComboBoxItem : comboBoxItem;
            // Name is built once here; both of its inputs have private setters, so it cannot drift
            // from them afterwards.
            this.Name = this.GetName();
        }

        public BrutileLayerInfo(BrutileLayerMapGroup mapGroup, string tempSubFileDir, IDictionary<string, PelsaVexEnums> comboBoxItemsLookup = null)
        {
            this._brutileLayer = null;
            this.LegendText = mapGroup.LegendText;
            this.TileSource = null;
            foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
            {
                tempSubFileDir = tempSubFileDir.Replace(invalidFileNameChar, '$');
            }

            this.TempSubFileDir = tempSubFileDir;
            this._mapGroup = mapGroup;
            this.ComboBoxItem = mapGroup.ComboBoxItem;
            this.Name = this.GetName();
        }

        /// <summary>
        /// Prefers the tile layer; a group-based entry returns its group until SetBrutileLayer
        /// assigns a layer.
        /// </summary>
        public DotSpatial.Controls.IMapLayer GetLayer()
        {
            if (this._brutileLayer != null)
            {
                return this._brutileLayer;
            }
            else
            {
                return this._mapGroup;
            }
        }

        public string LegendText { get; private set; }

        public ITileSource TileSource { get; set; }

        public string TempSubFileDir { get; set; }

        public int PreviousLayerIndex { get; set; }

        public BrutileLayerMapGroup MapGroup
        {
            get { return this._mapGroup; }
        }

        public void SetBrutileLayer(BruTileLayer layer)
        {
            this._brutileLayer = layer;
        }

        public PelsaVexEnums ComboBoxItem { get; private set; }

        public string Name { get; private set; }

        public bool IsMapGroup
        {
            // TileSource has a public setter, so giving a group entry a tile source makes this
            // false.
            get { return this._mapGroup != null && this.TileSource == null; }
        }

        public bool IsStandAloneLayer
        {
            get { return this._mapGroup == null && this._brutileLayer != null; }
        }

        public bool BelongsToMapGroup
        {
            get { return this._mapGroup != null && this._brutileLayer != null; }
        }

        public string GetName()
        {
            // An enum value Foo with legend "Roads" yields "Foo_Roads".
            return this.ComboBoxItem.ToString() + "_" + this.LegendText;
        }

        public bool HasSameName(string otherLayerName)
        {
            return this.LegendText.Equals(otherLayerName, StringComparison.CurrentCultureIgnoreCase);
        }

        public bool Equals(BrutileLayerInfo other)
        {
            // Unlike HasSameName, this also requires the same combo-box value.
            return this.LegendText.Equals(other.LegendText, StringComparison.CurrentCultureIgnoreCase) && this.ComboBoxItem == other.ComboBoxItem;
        }
    }
}
