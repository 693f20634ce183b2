using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DotSpatial.Controls;
using S = DotSpatial.Plugins.PelsaVex.Properties.Settings;

namespace Tests
{
    /// <summary>
    /// Base of the tests of the background maps: starts the tile server stand-in on a free port, points the plug-in's
    /// settings at it, and starts and ends without saved WMS and WMTS connections.
    /// </summary>
    public abstract class MapServiceTests : IDisposable
    {
        #region Fields and setup

        /// <summary>Where the plug-in keeps the saved connections.</summary>
        protected static readonly string _saved = Path.Combine(Application.LocalUserAppDataPath, "BruTileLayer");

        /// <summary>The tile server's address, ending in "/".</summary>
        protected readonly string _url;

        private readonly TileServer.Server _server;

        protected MapServiceTests()
        {
            if (Directory.Exists(_saved)) Directory.Delete(_saved, true);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _server = new TileServer.Server(new Uri(_url).Port);
            _server.Start();
            const string wms = "/wms?service=WMS&request=GetCapabilities";
            S.Default.SKS_Skogsdataportalen_GetCapabilities_Url = _url + "sks" + wms;
            S.Default.Lmv_AllmannaKartor_SLU_GetCapabilties_Url = _url + "lmv" + wms;
            S.Default.NV_Natura2000_GetCapabilties_Url = _url + "nv" + wms;
            S.Default.Topowebb_GetCapabilities_Url = _url + "topowebb/{0}/wmts?service=WMTS&request=GetCapabilities";
            S.Default.InternetCheckHost = "localhost";
        }

        public void Dispose()
        {
            _server.Stop();
            if (Directory.Exists(_saved)) Directory.Delete(_saved, true);
        }

        #endregion

        #region Helpers

        protected static ToolStripComboBox combo(Host.MainForm form) => (ToolStripComboBox)form.HeaderStrip.Items["PelsaVexDropDown"];

        /// <summary>
        /// Presses the drop-down's box with the mouse. What the plug-in awaits then comes back on this thread, as under the
        /// host's Application.Run (xunit's own context would run it on another thread).
        /// </summary>
        protected static void press(Host.MainForm form)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(combo(form).ComboBox, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        /// <summary>Picks an item in the open drop-down list, which then closes.</summary>
        protected static void pick(Host.MainForm form, object item)
        {
            combo(form).DroppedDown = true;
            combo(form).SelectedItem = item;
            combo(form).DroppedDown = false;
        }

        /// <summary>The text of a message box (Mono keeps it in a field; it draws the text itself).</summary>
        protected static string messageOf(Form box) =>
            box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) as string ?? box.Text;

        /// <summary>Draws the map as the screen would and tells whether any pixel is coloured.</summary>
        protected static bool drawsSomething(Map map)
        {
            using (var bitmap = new Bitmap(map.Width, map.Height))
            {
                map.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                for (int x = 0; x < bitmap.Width; x += 7)
                    for (int y = 0; y < bitmap.Height; y += 7)
                        if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb()) return true;
                return false;
            }
        }

        protected static void waitFor(Func<bool> condition)
        {
            for (var start = DateTime.Now; !condition() && DateTime.Now - start < TimeSpan.FromSeconds(10); Thread.Sleep(50)) Application.DoEvents();
        }

        #endregion
    }
}
