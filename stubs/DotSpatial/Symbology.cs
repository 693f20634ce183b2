// A plain stand-in for DotSpatial.Symbology (DotSpatial's layers and schemes): own code, not the maker's.
using System.Collections.Generic;
using System.Drawing;
using DotSpatial.Projections;

namespace DotSpatial.Symbology
{
    /// <summary>An entry of a layer's context menu.</summary>
    public class SymbologyMenuItem
    {
        /// <summary>Makes an item with a name.</summary>
        public SymbologyMenuItem(string name) { Name = name; }

        /// <summary>The item's name.</summary>
        public string Name { get; set; }
    }

    /// <summary>A layer of the map.</summary>
    public interface ILayer
    {
        /// <summary>The text shown for the layer.</summary>
        string LegendText { get; set; }

        /// <summary>The layer's coordinate system.</summary>
        ProjectionInfo Projection { get; set; }

        /// <summary>Whether Reproject works.</summary>
        bool CanReproject { get; }

        /// <summary>Reprojects the layer.</summary>
        void Reproject(ProjectionInfo projection);

        /// <summary>Whether the layer is drawn.</summary>
        bool Checked { get; set; }

        /// <summary>The layer's context menu entries.</summary>
        List<SymbologyMenuItem> ContextMenuItems { get; }
    }

    /// <summary>Base of the layers: checked, not reprojectable, with a "Remove Layer" menu item.</summary>
    public abstract class Layer : ILayer
    {
        /// <inheritdoc/>
        public string LegendText { get; set; }

        /// <inheritdoc/>
        public ProjectionInfo Projection { get; set; }

        /// <inheritdoc/>
        public virtual bool CanReproject => false;

        /// <inheritdoc/>
        public virtual void Reproject(ProjectionInfo projection) { }

        /// <inheritdoc/>
        public bool Checked { get; set; } = true;

        /// <inheritdoc/>
        public List<SymbologyMenuItem> ContextMenuItems { get; } = new List<SymbologyMenuItem> { new SymbologyMenuItem("Remove Layer") };
    }

    /// <summary>One class of a polygon scheme.</summary>
    public class PolygonCategory
    {
        /// <summary>Makes a category (colours not kept: nothing is drawn).</summary>
        public PolygonCategory(Color fillColor, Color outlineColor, double outlineWidth) { }

        /// <summary>Which features belong, e.g. "[Edgezone] = 1".</summary>
        public string FilterExpression { get; set; }

        /// <summary>The text shown in the legend.</summary>
        public string LegendText { get; set; }
    }

    /// <summary>The categories a polygon layer is drawn with.</summary>
    public class PolygonScheme
    {
        /// <summary>The categories.</summary>
        public List<PolygonCategory> Categories { get; } = new List<PolygonCategory>();

        /// <summary>Whether the scheme shows in the legend.</summary>
        public bool LegendItemVisible { get; set; }

        /// <summary>Removes all categories.</summary>
        public void ClearCategories() => Categories.Clear();

        /// <summary>Adds a category.</summary>
        public void AddCategory(PolygonCategory category) => Categories.Add(category);
    }
}
