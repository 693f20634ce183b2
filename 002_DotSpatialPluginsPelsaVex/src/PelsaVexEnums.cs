using System.ComponentModel;

namespace DotSpatial.Plugins.PelsaVex
{
    /// <summary>
    /// The entries of the background map drop-down: none, the eight built-in maps and another layer.
    /// Their texts are the resources "PelsaVexEnums_Member".
    /// </summary>
    [TypeConverter(typeof(ResourceEnumConverter))]
    public enum PelsaVexEnums
    {
        /// <summary>No background map.</summary>
        None = 0,
        /// <summary>Skogsstyrelsen's limit for contorta cultivation.</summary>
        ContortaCultivation,
        /// <summary>Lantmäteriet's mountain map.</summary>
        Mountainmap,
        /// <summary>Skogsstyrelsen's limit of the forest near the mountains.</summary>
        Montane,
        /// <summary>Lantmäteriet's orthophoto.</summary>
        Orthophoto,
        /// <summary>Lantmäteriet's road map.</summary>
        Roadmap,
        /// <summary>Lantmäteriet's terrain map.</summary>
        TerrainMap,
        /// <summary>Naturvårdsverket's Natura 2000 areas.</summary>
        Natura2000,
        /// <summary>Lantmäteriet's Topowebb tiles.</summary>
        Topowebb,
        /// <summary>A WMS or WMTS layer chosen in the dialog.</summary>
        OtherLayer
    }
}
