/*
 * Carries one tile's BruTile TileInfo and its raw bytes to event handlers; only this assembly can
 * create it.
 */
using System;
using BruTile;

namespace DotSpatial.Plugins.PelsaVex
{
    public class TileReceivedEventArgs : EventArgs
    {
        public TileInfo TileInfo { get; private set; }

        public byte[] Tile { get; private set; }

        internal TileReceivedEventArgs(TileInfo tileInfo, byte[] tile)
        {
            TileInfo = tileInfo;
            Tile = tile;
        }
    }
}
