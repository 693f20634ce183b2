/*
 * Adds a toolbar button to the DotSpatial application that opens a buffer-zone dialog, remembers
 * the dialog's file list between sessions, and reports the files it produces. On each click, the
 * BufferFileItem list saved earlier in the user's local app data folder is read and passed into
 * the dialog. After the dialog closes, its list is written back to that file. When a map is
 * present and the dialog reports a new shapefile, the output paths are stored and the user may be
 * asked to add the layer, styled by edge-zone category. OnNewResult is then raised.
 */
using DotSpatial.Controls;
using DotSpatial.Controls.Header;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using Teldevex.Heureka.Geoprocessing.BufferZones;
using Teldevex.Heureka.Geoprocessing.UI.BufferZones;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace DotSpatial.Plugins.Heureka.BufferZones
{
    public class HeurekaBufferZonesPlugin : Extension
    {
        /// <summary>
        /// Path of the persisted item list; null until Activate sets it, and used by both the save
        /// and load helpers.
        /// </summary>
        string _fileNameBufferFileItems;

        public string StandPolygonShapeFile { get; private set; }

        public string HeurekaCsvFile { get; private set; }

        /// <summary>
        /// When false, no layer is added and no question is asked, but the output paths are still
        /// stored and OnNewResult still fires.
        /// </summary>
        public bool PromptAddNewLayer { get; set; } = true;

        /// <summary>
        /// The array holds three strings in a fixed order: shapefile path, Heureka CSV path, stand
        /// ID column name.
        /// </summary>
        public event EventHandler<string[]> OnNewResult;

        public override void Activate()
        {
            App.HeaderControl.Add(new SimpleActionItem("kHome", "HeurekaBuffer", CreateBufferZones_click) { GroupCaption = "Map Tool",
                SmallImage = Properties.Resources.HeurekaBufferZones_16x16,
                LargeImage = Properties.Resources.HeuBuffZones_32
            });
            base.Activate();
            _fileNameBufferFileItems = Path.Combine(Application.LocalUserAppDataPath, "bufferFileItems.bin");
        }

        public override void Deactivate()
        {
            App.HeaderControl.RemoveAll();
            base.Deactivate();
        }

        private void CreateBufferZones_click(object sender, EventArgs e)
        {
            var map = App.Map as Map;
            // Null when no saved file exists or it could not be read; that null is handed straight
            // to the dialog.
            var bufferFileItems = getPreviousBufferFileItems();

            using (var dlg = new BufferZonesDialog(App.ProgressHandler, bufferFileItems, App.Map.Projection))
            {
                dlg.ShowDialog();

                // Runs without checking how the dialog closed, so every close overwrites the saved
                // list.
                saveBufferFileItems(dlg.GetBufferFileItems());

                // A blank shapefile name means nothing was produced: both properties keep their
                // earlier values and no event is raised.
                if (map != null && !string.IsNullOrWhiteSpace(dlg.NewShapeFileName))
                {
                    StandPolygonShapeFile = dlg.NewShapeFileName;
                    HeurekaCsvFile = dlg.NewHeurekaCsvFileName;

                    // The default button is No, so pressing Enter declines adding the layer.
                    if (PromptAddNewLayer &&
                        MessageBox.Show(Properties.Resources.CreateBufferZones_Ask_Add_New_Layer_Text,
                            Properties.Resources.CreateBufferZones_Add_Add_Layer_Caption,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        // If the added layer is not a polygon layer, the cast yields null and the
                        // layer keeps its default symbology.
                        var polygonLayer = map.AddLayer(dlg.NewShapeFileName) as IMapPolygonLayer;

                        if (polygonLayer != null)
                        {
                            polygonLayer.Symbology = getScheme();
                        }
                    }

                    notifyNewResult(dlg.NewShapeFileName, dlg.NewHeurekaCsvFileName, dlg.ShapeFileStandIdColumnName);
                }
            }
        }

        private void saveBufferFileItems(IList<BufferFileItem> bufferFileItems)
        {
            var serializer = new DataContractSerializer(typeof(List<BufferFileItem>));

            using (var stream = new FileStream(_fileNameBufferFileItems,
                                   FileMode.Create,
                                   FileAccess.Write, FileShare.None))
            {
                // Copied into a concrete List because the serializer was created for
                // List<BufferFileItem>; a null list is written as a null root.
                serializer.WriteObject(stream, bufferFileItems == null ? null : new List<BufferFileItem>(bufferFileItems));
            }
        }

        private IList<BufferFileItem> getPreviousBufferFileItems()
        {
            var serializer = new DataContractSerializer(typeof(List<BufferFileItem>));
            IList<BufferFileItem> result = null;

            if (File.Exists(_fileNameBufferFileItems))
            {
                using (Stream stream = new FileStream(_fileNameBufferFileItems,
              FileMode.Open,
              FileAccess.Read,
              FileShare.Read))
                {
                    try
                    {
                        // Any read or cast failure is swallowed, leaving result null.
                        result = (IList<BufferFileItem>)serializer.ReadObject(stream);
                    }
                    catch { /* It does not matter if this fails */ }
                }
            }
            return result;
        }

        void notifyNewResult(string newShapeFileName, string newHeurekaCsvFileName, string keyFieldName)
        {
            OnNewResult?.Invoke(this, new[] { newShapeFileName, newHeurekaCsvFileName, keyFieldName });
        }

        PolygonScheme getScheme()
        {
            PolygonScheme polyScheme = new PolygonScheme();
            polyScheme.ClearCategories();

            // Each of the three categories matches one Edgezone value: light green for friendly
            // edges, sky blue for external and dark orange for very external.
            var category = new PolygonCategory(Color.LightGreen, Color.Black, 1)
                           {
                                FilterExpression = getFilterExpression("Edgezone", BufferType.FriendlyEdge),
                                LegendText = BufferType.FriendlyEdge.ToString(),
                           };
            polyScheme.AddCategory(category);

            category = new PolygonCategory(Color.LightSkyBlue, Color.Black, 1)
                           {
                               FilterExpression = getFilterExpression("Edgezone", BufferType.ExternalEdge),
                               LegendText = BufferType.ExternalEdge.ToString(),
                           };
            polyScheme.AddCategory(category);

            category = new PolygonCategory(Color.DarkOrange, Color.Black, 1)
                           {
                               FilterExpression = getFilterExpression("Edgezone", BufferType.VeryExternalEdge),
                               LegendText = BufferType.VeryExternalEdge.ToString(),
                           };
            polyScheme.AddCategory(category);

            polyScheme.LegendItemVisible = true;

            return polyScheme;
        }

        string getFilterExpression(string fieldName, BufferType bufferType)
        {
            // The enum's integer value is inserted unquoted, so the filter compares numbers; if a
            // BufferType had value 2, this returns "[Edgezone] = 2".
            return $"[{fieldName}] = {(int)bufferType}";
        }
    }
}
