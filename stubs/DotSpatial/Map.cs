// A plain stand-in for DotSpatial.Controls' map, its frame, layers and groups: own code, not the maker's.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;

namespace DotSpatial.Controls
{
    /// <summary>What a layer draws on.</summary>
    public class MapArgs
    {
        /// <summary>Makes the arguments.</summary>
        public MapArgs(Rectangle imageRectangle, Extent geographicExtents, Graphics device)
        {
            ImageRectangle = imageRectangle; GeographicExtents = geographicExtents; Device = device;
        }

        /// <summary>The pixels drawn into.</summary>
        public Rectangle ImageRectangle { get; }

        /// <summary>The extent they show.</summary>
        public Extent GeographicExtents { get; }

        /// <summary>The graphics to draw with.</summary>
        public Graphics Device { get; }
    }

    /// <summary>A layer the map can draw.</summary>
    public interface IMapLayer : ILayer
    {
        /// <summary>Draws the layer's part of the given regions.</summary>
        void DrawRegions(MapArgs args, List<Extent> regions, bool selected);
    }

    /// <summary>A layer of polygons read from a shapefile.</summary>
    public interface IMapPolygonLayer : IMapLayer
    {
        /// <summary>The categories it is drawn with.</summary>
        PolygonScheme Symbology { get; set; }

        /// <summary>The shapefile.</summary>
        string FileName { get; }
    }

    /// <summary>The layers of a map or group; index 0 is the bottom.</summary>
    public interface IMapLayerCollection : IList<IMapLayer>
    {
        /// <summary>Moves a layer to a new index.</summary>
        void Move(IMapLayer layer, int newPosition);
    }

    /// <summary>Names a layer.</summary>
    public class LayerEventArgs : EventArgs
    {
        /// <summary>Makes the arguments.</summary>
        public LayerEventArgs(ILayer layer) { Layer = layer; }

        /// <summary>The layer.</summary>
        public ILayer Layer { get; }
    }

    /// <summary>The frame holding the map's layers.</summary>
    public interface IMapFrame
    {
        /// <summary>The layers.</summary>
        IMapLayerCollection Layers { get; }

        /// <summary>Raised after a layer is taken out.</summary>
        event EventHandler<LayerEventArgs> LayerRemoved;
    }

    /// <summary>A map.</summary>
    public interface IMap
    {
        /// <summary>The layers; index 0 is the bottom.</summary>
        IMapLayerCollection Layers { get; }

        /// <summary>The frame of the layers.</summary>
        IMapFrame MapFrame { get; }

        /// <summary>The map's coordinate system.</summary>
        ProjectionInfo Projection { get; set; }

        /// <summary>The extent shown.</summary>
        Extent ViewExtents { get; set; }

        /// <summary>Adds the layer of a file on top.</summary>
        IMapLayer AddLayer(string fileName);

        /// <summary>Paints again.</summary>
        void Refresh();
    }

    /// <summary>A layer collection that tells of its changes.</summary>
    internal sealed class MapLayerCollection : Collection<IMapLayer>, IMapLayerCollection
    {
        /// <summary>Raised after a layer is taken out.</summary>
        internal event Action<IMapLayer> Removed;

        /// <summary>Raised after any change.</summary>
        internal event Action Changed;

        #region Methods

        /// <inheritdoc/>
        public void Move(IMapLayer layer, int newPosition)
        {
            int index = IndexOf(layer);
            if (index < 0) return;
            base.RemoveItem(index);
            base.InsertItem(Math.Max(0, Math.Min(newPosition, Count)), layer);
            Changed?.Invoke();
        }

        /// <inheritdoc/>
        protected override void InsertItem(int index, IMapLayer item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke();
        }

        /// <inheritdoc/>
        protected override void RemoveItem(int index)
        {
            var old = this[index];
            base.RemoveItem(index);
            Removed?.Invoke(old);
            Changed?.Invoke();
        }

        /// <inheritdoc/>
        protected override void ClearItems()
        {
            var old = new List<IMapLayer>(this);
            base.ClearItems();
            old.ForEach(l => Removed?.Invoke(l));
            Changed?.Invoke();
        }

        #endregion
    }

    /// <summary>The map's frame.</summary>
    internal sealed class MapFrame : IMapFrame
    {
        private readonly MapLayerCollection _layers = new MapLayerCollection();

        /// <summary>Makes the frame; changed runs after each change.</summary>
        internal MapFrame(Action changed)
        {
            _layers.Removed += l => LayerRemoved?.Invoke(this, new LayerEventArgs(l));
            _layers.Changed += changed;
        }

        /// <inheritdoc/>
        public IMapLayerCollection Layers => _layers;

        /// <inheritdoc/>
        public event EventHandler<LayerEventArgs> LayerRemoved;
    }

    /// <summary>The map: paints its checked layers bottom-up, nothing of its own.</summary>
    public class Map : UserControl, IMap
    {
        #region Fields

        private readonly MapFrame _frame;
        private ProjectionInfo _projection = ProjectionInfo.FromEpsgCode(4326);
        private Extent _viewExtents = new Extent(-180, -90, 180, 90);

        #endregion

        /// <summary>Makes an empty map.</summary>
        public Map()
        {
            DoubleBuffered = ResizeRedraw = true;
            _frame = new MapFrame(() => { LayersChanged?.Invoke(this, EventArgs.Empty); Invalidate(); });
        }

        #region Events

        /// <summary>Raised when Projection is set.</summary>
        public event EventHandler ProjectionChanged;

        /// <summary>Raised after the layers change.</summary>
        public event EventHandler LayersChanged;

        #endregion

        #region Properties

        /// <inheritdoc/>
        public IMapLayerCollection Layers => _frame.Layers;

        /// <inheritdoc/>
        public IMapFrame MapFrame => _frame;

        /// <inheritdoc/>
        public ProjectionInfo Projection
        {
            get => _projection;
            set { _projection = value; ProjectionChanged?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>The extent shown, widened to the control's shape.</summary>
        public Extent ViewExtents
        {
            get
            {
                var e = _viewExtents.Copy();
                if (Width <= 0 || Height <= 0 || e.Width <= 0 || e.Height <= 0) return e;
                double perPixel = Math.Max(e.Width / Width, e.Height / Height);
                double cx = (e.MinX + e.MaxX) / 2, cy = (e.MinY + e.MaxY) / 2;
                double hw = perPixel * Width / 2, hh = perPixel * Height / 2;
                return new Extent(cx - hw, cy - hh, cx + hw, cy + hh);
            }
            set { _viewExtents = value.Copy(); Invalidate(); }
        }

        #endregion

        #region Methods

        /// <summary>Adds a polygon shapefile's layer on top; null for other shapefiles.</summary>
        public IMapLayer AddLayer(string fileName)
        {
            int shapeType;
            using (var reader = new BinaryReader(File.OpenRead(fileName)))
            {
                reader.BaseStream.Position = 32;
                shapeType = reader.ReadInt32();
            }
            if (shapeType != 5 && shapeType != 15 && shapeType != 25) return null;
            var layer = new MapPolygonLayer(fileName);
            Layers.Add(layer);
            return layer;
        }

        /// <inheritdoc/>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var view = ViewExtents;
            foreach (var layer in new List<IMapLayer>(Layers))
            {
                if (layer.Checked)
                    layer.DrawRegions(new MapArgs(ClientRectangle, view, e.Graphics), new List<Extent> { view }, false);
            }
        }

        #endregion
    }

    /// <summary>A group of layers, drawn as its checked children bottom-up.</summary>
    public class MapGroup : Layer, IMapLayer
    {
        #region Constructors

        /// <summary>Makes an empty group.</summary>
        public MapGroup() { }

        /// <summary>Makes a group with a name on top of the map.</summary>
        public MapGroup(IMap map, string name)
        {
            LegendText = name;
            map.Layers.Add(this);
        }

        /// <summary>Makes a group and adds it to the container.</summary>
        public MapGroup(ICollection<IMapLayer> container, IMapFrame frame, IProgressHandler progressHandler)
        {
            container.Add(this);
        }

        #endregion

        /// <summary>The group's layers; index 0 is the bottom.</summary>
        public IMapLayerCollection Layers { get; } = new MapLayerCollection();

        /// <inheritdoc/>
        public void DrawRegions(MapArgs args, List<Extent> regions, bool selected)
        {
            foreach (var layer in new List<IMapLayer>(Layers))
            {
                if (layer.Checked) layer.DrawRegions(args, regions, selected);
            }
        }
    }

    /// <summary>The layer of a polygon shapefile; the stand-in does not draw it.</summary>
    internal sealed class MapPolygonLayer : Layer, IMapPolygonLayer
    {
        /// <summary>Makes the layer of a file.</summary>
        internal MapPolygonLayer(string fileName)
        {
            FileName = fileName;
            LegendText = Path.GetFileNameWithoutExtension(fileName);
        }

        /// <inheritdoc/>
        public PolygonScheme Symbology { get; set; } = new PolygonScheme();

        /// <inheritdoc/>
        public string FileName { get; }

        /// <inheritdoc/>
        public void DrawRegions(MapArgs args, List<Extent> regions, bool selected) { }
    }
}
