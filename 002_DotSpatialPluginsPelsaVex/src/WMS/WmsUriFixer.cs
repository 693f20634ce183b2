namespace DotSpatial.Plugins.PelsaVex.WMS
{
    using System;

    /// <summary>
    /// Makes the GetCapabilities address of a web map service from the address the user gave.
    /// </summary>
    public static class WmsUriFixer
    {
        /// <summary>
        /// Gives the address with SERVICE=<paramref name="service"/> and REQUEST=GetCapabilities added,
        /// each unless the address names it already.
        /// </summary>
        /// <param name="url">The service address, with or without a query.</param>
        /// <param name="service">The service type, e.g. "wms" or "wmts".</param>
        /// <returns>The GetCapabilities address.</returns>
        public static Uri ConstructCapabilitiesUri(string url, string service)
        {
            string result = url.Trim();
            string query = result.Contains("?") ? result.Substring(result.IndexOf('?')).ToUpperInvariant() : "";
            foreach (string parameter in new[] { "SERVICE=" + service.ToUpperInvariant(), "REQUEST=GetCapabilities" })
            {
                if (!query.Contains(parameter.Substring(0, parameter.IndexOf('=') + 1)))
                {
                    result += (!result.Contains("?") ? "?" : result.EndsWith("?") || result.EndsWith("&") ? "" : "&") + parameter;
                }
            }

            return new Uri(result);
        }
    }
}
