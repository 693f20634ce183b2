/*
 * Builds a BruTile layer for a WMTS tile source whose tiles are kept in a permanent cache folder
 * laid out as PermaCacheRoot/Wmts/host/schema/format. CreateBrutileLayer takes the connection name
 * and tile source from a container and hands them to createWmts. createWmts derives the folder
 * names from the WMTS schema and makes each one usable as a single folder name.
 */
using System.IO;
using BruTile.Wmts;
using BruTile;
using DotSpatial.Plugins.PelsaVex.Configuration;

namespace DotSpatial.Plugins.PelsaVex.WMTS
{
    public static class BrutileLayerHelper
    {
        public static BruTileLayer CreateBrutileLayer(TileSourceContainer tileSourceContainer)
        {   
            return new BruTileLayer(createWmts(tileSourceContainer.ConnectionInfo.Name, tileSourceContainer.TileSource));
        }

        private static IConfiguration createWmts(string hostName, ITileSource tileSource)
        {
            WmtsTileSchema schema = (WmtsTileSchema) tileSource.Schema;

            // Expects a MIME-style format such as "image/png" and keeps the part after the slash,
            // "png", as the last folder name.
            string imageFormat = schema.Format.Split(new[] { '/' })[1];    
            string schemaName = schema.Identifier;

            if (!string.IsNullOrEmpty(schema.Style))
            {
                schemaName += "_" + schema.Style;
            }

            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                hostName = hostName.Replace(invalidChar, '$');
            }
            
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                schemaName = schemaName.Replace(invalidChar, '$');
            }
            
            return new WmtsLayerConfiguration(Path.Combine(PelsaVexPlugin.Settings.PermaCacheRoot, "Wmts",
                                                       hostName, schemaName, imageFormat), tileSource.Name, tileSource);

        }   
    }
}
