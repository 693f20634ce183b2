/*
 * Keeps an ordered list of info records for tile layers and their map groups on a map, and keeps a
 * drop-down's selection in step with that list. Callers register layers through
 * AddBrutileLayerInfo or AddMapGroupBrutileLayerInfo, which insert records at the position of the
 * topmost tile layer or group in the map. The LayerRemoved handler wired in the constructor drops
 * matching records and, if the removed one was selected, moves the selection to the last remaining
 * record. Two dictionaries built from the enum's resource texts translate between drop-down text
 * and enum values, and RemoveTempfiles separately deletes a cache folder on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DotSpatial.Controls;
using DotSpatial.Controls.Header;
using DotSpatial.Plugins.HeurekaTileSources;
using DotSpatial.Symbology;

namespace DotSpatial.Plugins.PelsaVex
{
	public class BrutileLayerManager {
		private readonly Map _map;
		private readonly DropDownActionItem _comboBox;
		/// <summary>
		/// List order drives selection: the last entry is the one the drop-down falls back to.
		/// </summary>
		private List<BrutileLayerInfo> _backgroundLayerInfos;
		private IDictionary<string, PelsaVexEnums> _webMapDictStringToEnum;
		private IDictionary<PelsaVexEnums, string> _webMapDictEnumToString;
		private IDictionary<string, MapGroup> _mapGroups = new Dictionary<string, MapGroup>();

		public BrutileLayerManager(Map map, DropDownActionItem comboBox) {
			this._map = map;
			this._comboBox = comboBox;
			_backgroundLayerInfos = new List<BrutileLayerInfo>();
			// ToDictionary throws if two enum values share a resource text or a key, so
			// construction needs both to be unique.
			_webMapDictStringToEnum = ResourceEnumConverter.GetValues(typeof(PelsaVexEnums)).
				ToDictionary(s => s.Value, s => (PelsaVexEnums) s.Key);
			_webMapDictEnumToString = ResourceEnumConverter.GetValues(typeof(PelsaVexEnums)).
				ToDictionary(s => (PelsaVexEnums)s.Key, s => s.Value);
			map.MapFrame.LayerRemoved += layerRemoved;


		}

		private void layerRemoved(object sender, LayerEventArgs e) {
			removeFromBrutileLayersInfos(e.Layer);
		}

		/// <summary>
		/// For a group, the records of its tile-layer children are removed first, then the group's
		/// own record.
		/// </summary>
		private void removeFromBrutileLayersInfos(ILayer layer) {
			if (layer is BruTileLayer) {
				if (_backgroundLayerInfos.Count > 0) {
					removeLayerFromBrutileLayersInfos(layer);
				}
			} else if (layer is BrutileLayerMapGroup mapGroup) {
				foreach (var l in mapGroup.Layers) {
					if (l is BruTileLayer) {
						removeLayerFromBrutileLayersInfos(l);
					}
				}
				removeLayerFromBrutileLayersInfos(layer);
			}
		}

		public IList<BrutileLayerInfo> GetInfos()
		{
			return _backgroundLayerInfos;
		}

		private void removeLayerFromBrutileLayersInfos(ILayer layer) {
			//clean up layer infos
			var entry = _backgroundLayerInfos.FirstOrDefault(s => s.GetLayer() == layer);
			if (entry == null) {
				return;
			}
			_backgroundLayerInfos.Remove(entry);
			//change combobox selection
			if (_comboBox.SelectedItem != null && entry.HasSameName(_comboBox.SelectedItem.ToString())) {
				// Example: with records A then B and B selected, removing B selects A's text;
				// removing the only record sets the selection to null.
				_comboBox.SelectedItem = _backgroundLayerInfos.Count == 0 ? null : _webMapDictEnumToString[_backgroundLayerInfos.Last().ComboBoxItem];
			}
		}

		public void RemoveAllBackgroundLayers()
		{
			if (_backgroundLayerInfos.Count > 0)
			{
				IMapLayerCollection mapLayers = _map.Layers;
				// Walks backwards so each removal does not shift indexes still to visit; each
				// removal also raises LayerRemoved, which prunes records before the final Clear.
				for (int i = mapLayers.Count - 1; i >= 0; i--)
				{
					if (mapLayers[i] is BruTileLayer || mapLayers[i] is BrutileLayerMapGroup)
					{
						_map.Layers.Remove(mapLayers[i]);
					}
				}
			}
			_backgroundLayerInfos.Clear();
		}

		public IList<BrutileLayerInfo> GetBrutileLayerInfos(PelsaVexEnums item) {
			try
			{
				var resultList = new List<BrutileLayerInfo>();
				// Group records come first in the result, then layer records, each group keeping
				// list order.
				var infos = _backgroundLayerInfos.Where(s => s.ComboBoxItem == item).ToList();
				//map group layers need to be added to map first, before the containing group
				if (infos.Any(s => s.IsMapGroup)) {
					resultList.AddRange(infos.Where(s => s.IsMapGroup).ToList());
				}
				if (infos.Any(s => !s.IsMapGroup)) {
					resultList.AddRange(infos.Where(s => !s.IsMapGroup));
				}
				return resultList;
			}
			catch (Exception)
			{
				// Any exception yields null, so callers must handle null as well as an empty list.
				return null;
			}
		}

		public bool HasData()
		{
			return (_backgroundLayerInfos.Count > 0);
		}

		/// <summary>
		/// Returns 0 when no tile layer or group is in the map, the same value as when the only one
		/// sits at index 0.
		/// </summary>
		private int getIndexOfTopMostWebMap() {
			var lc = _map.Layers;
			for (var i = lc.Count-1; i >= 0; i--) {
				if (lc[i] is BruTileLayer || lc[i] is BrutileLayerMapGroup) {
					return i;
				}
			}
			return 0;
		}

		public static void RemoveTempfiles() {
			try {
				deleteDirectory(Path.Combine(PelsaVexPlugin.Settings.PermaCacheRoot, "Wmts"));
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Files are made writable, then deleted, and subfolders are emptied recursively, so the
		/// final non-recursive Delete meets an empty folder. A failure partway stops the walk and
		/// leaves the rest on disk.
		/// </summary>
		private static void deleteDirectory(string target_dir) {
			if (!Directory.Exists(target_dir)) {
				return;
			}
			var files = Directory.GetFiles(target_dir);
			var dirs = Directory.GetDirectories(target_dir);

			foreach (var file in files) {
				File.SetAttributes(file, FileAttributes.Normal);
				File.Delete(file);
			}

			foreach (var dir in dirs) {
				deleteDirectory(dir);
			}

			Directory.Delete(target_dir, false);
		}

		public void AdjustLayerPosition(IMapLayer layer) {
			var index = getIndexOfTopMostWebMap();
			// Example: with layers [base, tileA, vector], the topmost tile index is 1, so the
			// layer moves to index 1.
			_map.Layers.Move(layer, index);
			_map.Refresh();
		}

		public void AddBrutileLayerInfo(BruTileLayer l, string tempFileSubDir, PelsaVexEnums comboBoxSelectedItem, BrutileLayerMapGroup mapGroup = null) {
			// A layer without a configuration gets a null tile source.
			var tileSource = l.Configuration?.TileSource;
			var newLayerInfo = new BrutileLayerInfo(l, l.LegendText, tileSource, tempFileSubDir, comboBoxSelectedItem, mapGroup, _webMapDictStringToEnum);
			var index = getIndexOfTopMostWebMap();
			// An equal info is replaced rather than duplicated. The index is taken from the map's
			// layer order, so it is kept within the list length.
			if (_backgroundLayerInfos.Any(s => s.Equals(newLayerInfo))) {
				var entry = _backgroundLayerInfos.First(s => s.Equals(newLayerInfo));
				_backgroundLayerInfos.Remove(entry);
			}
			// Example: with a topmost map index of 5 and 2 records, the new record goes in at
			// index 2, the end.
			_backgroundLayerInfos.Insert(Math.Min(index, _backgroundLayerInfos.Count), newLayerInfo);
		}

		internal void AddMapGroupBrutileLayerInfo(BrutileLayerMapGroup mapGrp, PelsaVexEnums comboBoxSelectedItem) {
			// The group record's name is the enum's identifier from ToString, not its resource
			// text.
			var newLayerInfo = new BrutileLayerInfo(mapGrp, comboBoxSelectedItem.ToString(), _webMapDictStringToEnum);
			var index = getIndexOfTopMostWebMap();
			if (_backgroundLayerInfos.Any(s => s.Equals(newLayerInfo)))
			{
				var entry = _backgroundLayerInfos.First(s => s.Equals(newLayerInfo));
				_backgroundLayerInfos.Remove(entry);
			}
			_backgroundLayerInfos.Insert(Math.Min(index, _backgroundLayerInfos.Count), newLayerInfo);
		}

		public void UpdateComboBox(PelsaVexEnums item = PelsaVexEnums.None) {
			//always select the last added layer
			if (_backgroundLayerInfos.Count > 0 && _backgroundLayerInfos.All(s => s.ComboBoxItem != item)) {
				_comboBox.SelectedItem = _webMapDictEnumToString[_backgroundLayerInfos.Select(s => s.ComboBoxItem).Last()];
			}
			else if (_backgroundLayerInfos.Count > 0) {
				_comboBox.SelectedItem = _webMapDictEnumToString[item];
			} else {
				_comboBox.SelectedItem = _webMapDictEnumToString[PelsaVexEnums.None];
			}
		}

		public BrutileLayerMapGroup GetMapGroup(PelsaVexEnums item) {
			foreach (var info in _backgroundLayerInfos) {
				// Returns the first matching group in list order.
				if(info.IsMapGroup && info.MapGroup.ComboBoxItem == item) {
					return info.MapGroup;
				}
			}
			return null;
		}

		public BrutileLayerMapGroup GetMapGroupForChildLayer(string legendItemName) {
			foreach (var info in _backgroundLayerInfos) {
				// The legend text match ignores case under the current culture.
				if (info.BelongsToMapGroup && info.GetLayer().LegendText.Equals(legendItemName, StringComparison.CurrentCultureIgnoreCase)) {
					return info.MapGroup;
				}
			}
			return null;
		}

		public bool Contains(PelsaVexEnums selectedItem) {
			foreach (var info in _backgroundLayerInfos) {
				if (info.ComboBoxItem == selectedItem) {
					return true;
				}
			}
			return false;
		}
	}
}
