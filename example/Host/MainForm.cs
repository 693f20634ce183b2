// Example host: does DotSpatial's part for the two plug-ins, and no more.
using System;
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Controls.Header;
using DotSpatial.Data;
using DotSpatial.Plugins.Heureka.BufferZones;
using DotSpatial.Plugins.PelsaVex;
using DotSpatial.Projections;

namespace Host
{
    /// <summary>The main window: header tool strip, map, layer list and status strip; loads both plug-ins.</summary>
    public class MainForm : Form
    {
        /// <summary>Builds the window, sets the plug-ins' App and activates them; they are deactivated on close.</summary>
        public MainForm()
        {
            Text = "DotSpatial plug-ins example";
            Size = new Size(1000, 700);
            var status = new StatusProgressStrip();
            Controls.Add(Map);
            Controls.Add(LayerList);
            Controls.Add(HeaderStrip);
            Controls.Add(status);
            Map.Projection = ProjectionInfo.FromEpsgCode(3006);
            Map.ViewExtents = new Extent(200000, 6100000, 1000000, 7700000);
            Map.LayersChanged += (s, e) => refreshLayerList();
            App = new AppManager { HeaderControl = new ToolStripHeaderControl(HeaderStrip), Map = Map, ProgressHandler = status };
            BufferZonesPlugin = new HeurekaBufferZonesPlugin { App = App };
            PelsaVexPlugin = new PelsaVexPlugin { App = App };
            BufferZonesPlugin.Activate();
            PelsaVexPlugin.Activate();
            FormClosed += (s, e) =>
            {
                if (BufferZonesPlugin.IsActive) BufferZonesPlugin.Deactivate();
                if (PelsaVexPlugin.IsActive) PelsaVexPlugin.Deactivate();
            };
        }

        #region Properties

        /// <summary>What the plug-ins are given.</summary>
        public AppManager App { get; }

        /// <summary>The map, in EPSG:3006 over Sweden.</summary>
        public Map Map { get; } = new Map { Dock = DockStyle.Fill, BackColor = Color.White };

        /// <summary>The header tool strip.</summary>
        public ToolStrip HeaderStrip { get; } = new ToolStrip();

        /// <summary>The map's layers, top first.</summary>
        public ListBox LayerList { get; } = new ListBox { Dock = DockStyle.Left, Width = 200 };

        /// <summary>The buffer zones plug-in.</summary>
        public HeurekaBufferZonesPlugin BufferZonesPlugin { get; }

        /// <summary>The background map plug-in.</summary>
        public PelsaVexPlugin PelsaVexPlugin { get; }

        #endregion

        private void refreshLayerList()
        {
            LayerList.Items.Clear();
            for (int i = Map.Layers.Count - 1; i >= 0; i--) LayerList.Items.Add(Map.Layers[i].LegendText ?? "");
        }

        /// <summary>The status strip, the plug-ins' progress handler.</summary>
        private sealed class StatusProgressStrip : StatusStrip, IProgressHandler
        {
            private readonly ToolStripStatusLabel _label = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            private readonly ToolStripProgressBar _bar = new ToolStripProgressBar();

            /// <summary>Makes the strip.</summary>
            public StatusProgressStrip() => Items.AddRange(new ToolStripItem[] { _label, _bar });

            /// <inheritdoc/>
            public void Progress(string key, int percent, string message)
            {
                _label.Text = message;
                _bar.Value = Math.Max(0, Math.Min(100, percent));
                Update();
            }
        }
    }
}
