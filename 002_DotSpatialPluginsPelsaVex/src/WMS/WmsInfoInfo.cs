/*
 * Copies a WMS layer's settings from a WmsInfo into a serializable object: the title and name from
 * its layer, plus the server URL, CRS, style, custom parameters, axis-order interpretation and
 * credentials. The parameterless constructor leaves every value unset.
 */
using System;
using System.Collections.Generic;

namespace DotSpatial.Plugins.PelsaVex.WMS
{
    [Serializable]
    public class WmsInfoInfo
    {
        private string _userName;
        private string _password;

        public WmsInfoInfo()
        {
            
        }

        public WmsInfoInfo(WmsInfo data)
        {
            Title = data.Layer.Title;
            ServerUrl = data.ServerUrl;
            Name = data.Layer.Name;
            CRS = data.CRS;
            // The same dictionary reference is stored, so later changes to it show in both
            // objects.
            CustomParameters = data.CustomParameters;
            Style = data.Style;
            // Without credentials both fields stay null, while credentials whose parts are null
            // give empty strings.
            if (data.Credentials != null)
            {
                _password = data.Credentials.Password ?? "";
                _userName = data.Credentials.UserName ?? "";
            }
            BoundingBoxAxisOrderInterpretation = data.BoundingBoxAxisOrderInterpretation;
        }

        public string Name { get; set; }
        public string ServerUrl { get; set; }
        public string CRS { get; set; }
        public Dictionary<string, string> CustomParameters { get; internal set; }
        public string Style { get; set; }
        /// <summary>
        /// Setters are private, so only the copying constructor fills these values, through the
        /// backing fields.
        /// </summary>
        internal string UserName {
            get { return _userName; }
            private set { _userName = value; }
        }

        internal string Password {
            get { return _password; }
            private set { _password = value; }
        }

        public string Title { get; set; }

        public BruTile.BoundingBoxAxisOrderInterpretation BoundingBoxAxisOrderInterpretation { get; set; }
    }
}
