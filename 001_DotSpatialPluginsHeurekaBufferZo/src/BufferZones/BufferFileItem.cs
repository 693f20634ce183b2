using System.Runtime.Serialization;

namespace Teldevex.Heureka.Geoprocessing.BufferZones
{
    /// <summary>
    /// The kind of edge zone a buffer layer makes. The values start at 1 so that the
    /// <c>Edgezone</c> value 0 can mark a stand's main part.
    /// </summary>
    public enum BufferType
    {
        /// <summary>Edge towards a friendly neighbour (e.g. other forest).</summary>
        FriendlyEdge = 1,

        /// <summary>Edge towards open land, roads and the like.</summary>
        ExternalEdge,

        /// <summary>Edge towards a very exposed neighbour (e.g. water, clear-cuts).</summary>
        VeryExternalEdge
    }

    /// <summary>
    /// One buffer layer: a shapefile whose features, buffered by <see cref="Width"/> metres, make
    /// the edge zone of type <see cref="BufferType"/>. Saved between sessions as a data contract.
    /// </summary>
    [DataContract]
    public class BufferFileItem
    {
        #region Properties

        /// <summary>The buffer layer's shapefile (.shp).</summary>
        [DataMember]
        public string ShapeFileName { get; set; }

        /// <summary>
        /// The buffer width in metres; 0 means the layer's polygons already are the zones.
        /// </summary>
        [DataMember]
        public double Width { get; set; }

        /// <summary>The kind of edge zone the layer makes.</summary>
        [DataMember]
        public BufferType BufferType { get; set; } = BufferType.FriendlyEdge;

        #endregion
    }
}
