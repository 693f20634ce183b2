using BruTile;

namespace DotSpatial.Plugins.HeurekaTileSources
{
    /// <summary>
    /// Stands for a built-in map that cannot be shown: the service failed or does not offer the map's CRS.
    /// It has no schema and no tiles, only the message for the user.
    /// </summary>
    public class EmptyTileSource : ITileSource
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmptyTileSource"/> class.
        /// </summary>
        /// <param name="message">Why there is no map.</param>
        public EmptyTileSource(string message)
        {
            Message = message;
        }

        #endregion

        #region Properties

        /// <summary>Gets the message shown to the user.</summary>
        public string Message { get; }

        /// <summary>Gets no schema.</summary>
        public ITileSchema Schema => null;

        /// <summary>Gets an empty name.</summary>
        public string Name => "";

        #endregion

        #region Methods

        /// <summary>Gives no tile.</summary>
        public byte[] GetTile(TileInfo tileInfo) => null;

        #endregion
    }
}
