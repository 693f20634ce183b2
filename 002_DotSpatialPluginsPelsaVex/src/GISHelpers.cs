using System;
using DotSpatial.Projections;

namespace DotSpatial.Plugins.PelsaVex
{
    /// <summary>
    /// Compares coordinate systems by their authority codes.
    /// </summary>
    public static class GISHelpers
    {
        #region Public Methods

        /// <summary>True when both are the same coordinate system, the web mercator aliases taken as EPSG:3857.</summary>
        public static bool IsSameProjection(ProjectionInfo first, ProjectionInfo second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            if (first.AuthorityCode == 0 || second.AuthorityCode == 0)
            {
                return string.Equals(first.Name, second.Name, StringComparison.OrdinalIgnoreCase);
            }
            return knownCode(first.AuthorityCode) == knownCode(second.AuthorityCode);
        }

        /// <summary>Gives a web mercator alias (900913, 102100, 102113, 3785) its EPSG code 3857.</summary>
        public static void UpdateAuthorityCodeForKnowCoordinateSystem(ProjectionInfo projection)
        {
            if (projection != null && knownCode(projection.AuthorityCode) != projection.AuthorityCode)
            {
                projection.Authority = "EPSG";
                projection.AuthorityCode = knownCode(projection.AuthorityCode);
            }
        }

        #endregion

        #region Private Methods

        private static int knownCode(int code)
        {
            return code == 900913 || code == 102100 || code == 102113 || code == 3785 ? 3857 : code;
        }

        #endregion
    }
}
