// A small working replacement for the BruTile tile library: the tile cache contract and a memory
// cache that forgets the oldest tiles. Own code, written from its callers.
using System.Collections.Generic;

namespace BruTile.Cache
{
    /// <summary>
    /// Keeps tiles by their index.
    /// </summary>
    public interface ITileCache<T>
    {
        void Add(TileIndex index, T tile);

        T Find(TileIndex index);
    }

    /// <summary>
    /// Keeps at most maxTiles tiles; when full, the oldest are dropped until minTiles remain.
    /// </summary>
    public class MemoryCache<T> : ITileCache<T>
    {
        private readonly Dictionary<TileIndex, T> _tiles = new Dictionary<TileIndex, T>();
        private readonly LinkedList<TileIndex> _order = new LinkedList<TileIndex>();
        private readonly int _minTiles;
        private readonly int _maxTiles;

        public MemoryCache(int minTiles = 100, int maxTiles = 200)
        {
            _minTiles = minTiles;
            _maxTiles = maxTiles;
        }

        public void Add(TileIndex index, T tile)
        {
            lock (_tiles)
            {
                if (!_tiles.ContainsKey(index))
                {
                    _order.AddLast(index);
                }
                _tiles[index] = tile;
                if (_tiles.Count > _maxTiles)
                {
                    while (_tiles.Count > _minTiles)
                    {
                        _tiles.Remove(_order.First.Value);
                        _order.RemoveFirst();
                    }
                }
            }
        }

        public T Find(TileIndex index)
        {
            lock (_tiles)
            {
                T tile;
                return _tiles.TryGetValue(index, out tile) ? tile : default(T);
            }
        }
    }
}
