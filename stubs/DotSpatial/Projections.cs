// A plain stand-in for DotSpatial.Projections (projection info): own code, not the maker's.
namespace DotSpatial.Projections
{
    /// <summary>Names a coordinate system by its authority and code.</summary>
    public class ProjectionInfo
    {
        /// <summary>The authority, e.g. "EPSG".</summary>
        public string Authority { get; set; }

        /// <summary>The code given by the authority.</summary>
        public int AuthorityCode { get; set; }

        /// <summary>A readable name.</summary>
        public string Name { get; set; }

        /// <summary>Makes the projection info of an EPSG code.</summary>
        public static ProjectionInfo FromEpsgCode(int code) =>
            new ProjectionInfo { Authority = "EPSG", AuthorityCode = code, Name = "EPSG:" + code };
    }
}
