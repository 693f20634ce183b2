// A plain stand-in for GeoAPI's Envelope (named only, never used): own code, not the maker's.
namespace GeoAPI.Geometries
{
    /// <summary>An envelope; the plug-ins only name the type.</summary>
    public class Envelope
    {
    }
}
