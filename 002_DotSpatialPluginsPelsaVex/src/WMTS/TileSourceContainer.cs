/*
 * Pairs a WMTS connection with one of the tile sources it offers, so a list can show each source
 * as "connection name - source name".
 */
using BruTile;

namespace DotSpatial.Plugins.PelsaVex.WMTS
{
    public class TileSourceContainer
    {
        public ITileSource TileSource { get; }

        public WmtsConnectionInfo ConnectionInfo { get; }

        public TileSourceContainer(WmtsConnectionInfo info, ITileSource tileSource)
        {
            ConnectionInfo = info;
            TileSource = tileSource;
        }

        public override string ToString()
        {
            return ConnectionInfo.Name + " - " + TileSource.Name;
        }
    }
}
