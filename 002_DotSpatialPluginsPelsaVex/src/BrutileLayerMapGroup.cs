/*
 * Extends a DotSpatial map group with an enum value that ties the group to its drop-down entry;
 * each constructor stores that value once the base constructor has run.
 */
using System.Collections.Generic;
using DotSpatial.Controls;
using DotSpatial.Data;

namespace DotSpatial.Plugins.PelsaVex
{
	public class BrutileLayerMapGroup : MapGroup {

		public BrutileLayerMapGroup(PelsaVexEnums comboBoxItem) {
			ComboBoxItem = comboBoxItem;
		}

		public BrutileLayerMapGroup(PelsaVexEnums comboBoxItem, IMap map, string name) : base(map, name) {
			ComboBoxItem = comboBoxItem;
		}

		public BrutileLayerMapGroup(PelsaVexEnums comboBoxItem, ICollection<IMapLayer> container, IMapFrame frame, IProgressHandler progressHandler) : base(container, frame, progressHandler) {
			ComboBoxItem = comboBoxItem;
		}

		public PelsaVexEnums ComboBoxItem { get; set; }
	}
}
