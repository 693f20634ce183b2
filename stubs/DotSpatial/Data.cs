// A plain stand-in for DotSpatial.Data (its data types): own code, not the maker's.
namespace DotSpatial.Data
{
    /// <summary>Receives progress reports.</summary>
    public interface IProgressHandler
    {
        /// <summary>Reports progress of the work named by key.</summary>
        void Progress(string key, int percent, string message);
    }

    /// <summary>A rectangle in map units.</summary>
    public class Extent
    {
        /// <summary>Makes an extent from its corners.</summary>
        public Extent(double minX, double minY, double maxX, double maxY)
        {
            MinX = minX; MinY = minY; MaxX = maxX; MaxY = maxY;
        }

        /// <summary>Left edge.</summary>
        public double MinX { get; set; }

        /// <summary>Bottom edge.</summary>
        public double MinY { get; set; }

        /// <summary>Right edge.</summary>
        public double MaxX { get; set; }

        /// <summary>Top edge.</summary>
        public double MaxY { get; set; }

        /// <summary>MaxX - MinX.</summary>
        public double Width => MaxX - MinX;

        /// <summary>MaxY - MinY.</summary>
        public double Height => MaxY - MinY;

        /// <summary>Returns a copy.</summary>
        public Extent Copy() => new Extent(MinX, MinY, MaxX, MaxY);
    }
}
