/*
 * Holds one WMTS server connection: name, URL, and an optional username, password and referrer. It
 * saves and loads lists of connections as pipe-separated lines in wmts.config under the user's
 * local application data folder. It also fetches the tile sources listed in the server's
 * capabilities document. Every setter raises _changed only when the value really differs, so
 * GetTileSources reuses its cached list while nothing has changed since the last successful fetch.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using BruTile;
using BruTile.Wmts;
using DotSpatial.Plugins.PelsaVex.WMS;

namespace DotSpatial.Plugins.PelsaVex.WMTS
{
    public class WmtsConnectionInfo
    {
        private string _name;
        private string _url;
        private string _username;
        private string _password;
        private string _referrer;

        public override string ToString()
        {
            return Name;
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    _changed = true;
                }
            }
        }

        public string Url
        {
            get { return _url; }
            set
            {
                if (value != _url)
                {
                    _url = value;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// A new NetworkCredential is built from the current username and password on every read.
        /// </summary>
        public NetworkCredential Credential
        {
            get { return new NetworkCredential(Username, Password); }
        }

        public string Username
        {
            get { return _username; }
            set
            {
                if (value != _username)
                {
                    _username = value;
                    _changed = true;
                }
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (value != _password)
                {
                    _password = value;
                    _changed = true;
                }
            }
        }

        public string Referrer
        {
            get { return _referrer; }
            set
            {
                if (value != _referrer)
                {
                    _referrer = value;
                    _changed = true;
                }
            }
        }

        public static WmtsConnectionInfo Parse(string wmtsConnectionInfoLine)
        {
            string[] items = wmtsConnectionInfoLine.Split('|');

            if (items.Length == 1)
            {
                var uri = new System.Uri(items[0]);
                return new WmtsConnectionInfo
                           {
                               Name = uri.Host,
                               Url = items[0],
                           };
            }

            return new WmtsConnectionInfo
                       {
                           Url = items[1],
                           Name = items[0],
                           Username = items[2],
                           Password = items[3],
                           Referrer = items[4],
                       };
        }

        /// <summary>
        /// AppendFormat writes a null argument as empty text, so a null username reads back from
        /// Parse as "", not null. A value holding '|' would shift the fields when the line is
        /// parsed again.
        /// </summary>
        public string ToConnectionInfoLine()
        {
            var builder = new StringBuilder();
            builder.Append(Name);
            builder.AppendFormat("|{0}", Url);
            builder.AppendFormat("|{0}", Username);
            builder.AppendFormat("|{0}", Password);
            builder.AppendFormat("|{0}", Referrer);

            return builder.ToString();
        }
        
        private static string getFilePath()
        {
            return Path.Combine(System.Windows.Forms.Application.LocalUserAppDataPath, "BruTileLayer", "wmts.config");
        }

        public static IList<WmtsConnectionInfo> ReadFromFile()
        {
            var wmtsConnectionInfos = new List<WmtsConnectionInfo>();
            string path = getFilePath();
            
            if (!File.Exists(path))
            {
                return wmtsConnectionInfos;
            }

            using (var textReader = new StreamReader(File.OpenRead(path)))
            {
                while (!textReader.EndOfStream)
                {
                    string line = textReader.ReadLine();
                    // Lines that are empty, shorter than seven characters or start with '#' are
                    // skipped. That covers the header comment WriteToFile puts at the top.
                    if (!string.IsNullOrEmpty(line) && line.Length >= 7 && !line.StartsWith("#"))
                    {
                        wmtsConnectionInfos.Add(Parse(line));
                    }
                }
            }

            return wmtsConnectionInfos;
        }

        public static void WriteToFile(WmtsConnectionInfo selected, IEnumerable<WmtsConnectionInfo> infos)
        {
            // The parent folder is created on the first save, because File.OpenWrite cannot create
            // missing directories.
            string dir = Path.GetDirectoryName(getFilePath());
            if (dir != null && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            string path = getFilePath();
            // File.OpenWrite does not truncate an existing file, so without this delete a shorter
            // new list would leave old bytes at the end.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            using (var textWriter = new StreamWriter(File.OpenWrite(path)))
            {
                textWriter.WriteLine("# Web Map Tile Service Urls");

                // The selected connection goes first, so it is first in ReadFromFile's result; the
                // loop skips it by reference so it is not written twice.
                if (selected != null)
                {
                    textWriter.WriteLine(selected.ToConnectionInfoLine());
                }
                
                foreach (var info in infos)
                {
                    if(info == selected) continue;
                    textWriter.WriteLine(info.ToConnectionInfoLine());
                }
            }
        }

        /// <summary>
        /// Starts true so the first GetTileSources call always fetches.
        /// </summary>
        private bool _changed = true;
        private IList<ITileSource> _cachedTileSources;

        public async Task<ICollection<ITileSource>> GetTileSources()
        {
            if (!_changed && (_cachedTileSources != null))
            {
                return _cachedTileSources;
            }

            // A snapshot of all five fields, compared with the current line once the fetch ends to
            // tell whether anything changed during the await.
            string requested = ToConnectionInfoLine();
            var webRequest = (HttpWebRequest)WebRequest.Create(WmsUriFixer.ConstructCapabilitiesUri(Url, "wmts"));
            // Credentials and the Referer header are only sent when they are non-empty.
            if (!string.IsNullOrEmpty(Username))
            {
                webRequest.Credentials = new NetworkCredential(Username, Password);
            }
            if (!string.IsNullOrEmpty(Referrer))
            {
                webRequest.Referer = Referrer;
            }
            var tileSources = new List<ITileSource>();
            using (WebResponse response = await webRequest.GetResponseAsync())
            {
                using (Stream stream = response.GetResponseStream())
                {
                    // Bounding boxes in the capabilities document are read with BruTile's Natural
                    // axis order interpretation.
                    tileSources.AddRange(WmtsParser.Parse(stream, BoundingBoxAxisOrderInterpretation.Natural));
                }
            }
            // The cache is updated only after a successful parse. A failed request throws and
            // leaves _changed as it was, so the next call tries again. A value changed while the
            // request was awaited leaves the cache stale.
            _cachedTileSources = tileSources;
            _changed = ToConnectionInfoLine() != requested;
            return tileSources;
        }
    }
}
