using BruTile;
using DotSpatial.Plugins.PelsaVex.Properties;

namespace DotSpatial.Plugins.HeurekaTileSources
{
    /// <summary>
    /// The built-in maps of Skogsstyrelsen's WMS (Skogsdataportalen).
    /// </summary>
    public static class SkogsstyrelsenWmsTileSourceFactory
    {
        #region Members

        /// <summary>Gets the GetCapabilities address of the service (a user setting).</summary>
        public static string SKS_Skogsdataportalen_GetCapabilities_Url => Settings.Default.SKS_Skogsdataportalen_GetCapabilities_Url;

        /// <summary>The border of the mountain-near forest (Montane), in the CRS, e.g. "EPSG:3006".</summary>
        public static ITileSource CreateGransFjallnaraSkog(string authorityCode) =>
            HeurekaTileSourceFactory.Create(SKS_Skogsdataportalen_GetCapabilities_Url, authorityCode, Resources.PelsaVexEnums_Montane, "GransFjallnaraSkog");

        /// <summary>The border for lodgepole pine cultivation (ContortaCultivation), in the CRS.</summary>
        public static ITileSource CreateGransContortaOdling(string authorityCode) =>
            HeurekaTileSourceFactory.Create(SKS_Skogsdataportalen_GetCapabilities_Url, authorityCode, Resources.PelsaVexEnums_ContortaCultivation, "GransContortaOdling");

        #endregion
    }

    /// <summary>
    /// The built-in maps of Lantmäteriet's general maps WMS.
    /// </summary>
    public static class LantmaterietWmsTileSourceFactory
    {
        #region Members

        /// <summary>Gets the GetCapabilities address of the service (a user setting).</summary>
        public static string Lmv_AllmannaKartor_SLU_GetCapabilties_Url => Settings.Default.Lmv_AllmannaKartor_SLU_GetCapabilties_Url;

        /// <summary>The mountain map (Mountainmap), in the CRS, e.g. "EPSG:3006".</summary>
        public static ITileSource CreateFjallkartan(string authorityCode) => create(authorityCode, Resources.PelsaVexEnums_Mountainmap, "Fjallkartan");

        /// <summary>The orthophoto (Orthophoto), in the CRS.</summary>
        public static ITileSource CreateOrtophoto(string authorityCode) => create(authorityCode, Resources.PelsaVexEnums_Orthophoto, "Ortofoto");

        /// <summary>The road map (Roadmap), in the CRS.</summary>
        public static ITileSource CreateVagkartan(string authorityCode) => create(authorityCode, Resources.PelsaVexEnums_Roadmap, "Vagkartan");

        /// <summary>The terrain map (TerrainMap), in the CRS.</summary>
        public static ITileSource CreateTerrangkartan(string authorityCode) => create(authorityCode, Resources.PelsaVexEnums_TerrainMap, "Terrangkartan");

        private static ITileSource create(string authorityCode, string mapName, string layerName) =>
            HeurekaTileSourceFactory.Create(Lmv_AllmannaKartor_SLU_GetCapabilties_Url, authorityCode, mapName, layerName);

        #endregion
    }

    /// <summary>
    /// The built-in map of Naturvårdsverket's Natura 2000 WMS.
    /// </summary>
    public static class NaturvardsVerketTileSourceFactory
    {
        #region Members

        /// <summary>Gets the GetCapabilities address of the service (a user setting).</summary>
        public static string NV_Natura2000_GetCapabilties_Url => Settings.Default.NV_Natura2000_GetCapabilties_Url;

        /// <summary>Natura 2000: the Birds Directive (SPA) and Habitats Directive (SCI) areas, two layers, in the CRS.</summary>
        public static ITileSource CreateNatura2000TileSource(string authorityCode) =>
            HeurekaTileSourceFactory.Create(NV_Natura2000_GetCapabilties_Url, authorityCode, Resources.PelsaVexEnums_Natura2000, "Natura2000_SPA", "Natura2000_SCI");

        #endregion
    }
}
