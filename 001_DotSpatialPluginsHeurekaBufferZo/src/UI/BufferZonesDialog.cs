/*
 * Collects the inputs for splitting stands into edge zones, checks them, runs BufferZoneSplitter
 * and keeps the output names for the caller. The constructor fills the grid from the saved buffer
 * layers, and GetBufferFileItems reads the grid back into BufferFileItem objects. Each change to
 * the stand shapefile path, typed or browsed, reloads the id column list. Run checks every input
 * and names each missing one in the message label; it closes with OK and sets the three name
 * properties only when the split succeeds.
 */
using DotSpatial.Data;
using DotSpatial.Projections;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teldevex.Heureka.Geoprocessing.BufferZones;

namespace Teldevex.Heureka.Geoprocessing.UI.BufferZones
{
    /// <summary>
    /// Asks for the stand shapefile, its id column, the stand register, the buffer layers and the
    /// output names, and splits the stands into edge zones and main parts
    /// (<see cref="BufferZoneSplitter"/>). A missing input is named in the dialog, which stays open.
    /// </summary>
    public partial class BufferZonesDialog : Form
    {
        #region Fields

        /// <summary>
        /// Passed on to each splitter the dialog creates; the splitter checks it for null itself.
        /// </summary>
        readonly IProgressHandler _progressHandler;

        #endregion

        #region Constructors

        /// <summary>
        /// Makes the dialog with the buffer layers given last time (may be null) and names the map's
        /// projection in its title (the inputs are expected in it).
        /// </summary>
        public BufferZonesDialog(IProgressHandler progressHandler, IList<BufferFileItem> bufferFileItems, ProjectionInfo projection)
        {
            InitializeComponent();
            _progressHandler = progressHandler;
            // Type cells hold enum names as strings; GetBufferFileItems turns them back with
            // Enum.TryParse.
            _typeColumn.Items.AddRange(Enum.GetNames(typeof(BufferType)));
            // Browse also sets this Text, so both typing and browsing reload the id columns.
            _standShapeFileTextBox.TextChanged += (s, e) => FillStandIdColumns();
            if (projection != null)
            {
                // The authority and its code are added to the title the designer set.
                Text += $" ({projection.Authority}:{projection.AuthorityCode})";
            }
            // A null list leaves the grid empty.
            foreach (var item in bufferFileItems ?? new BufferFileItem[0])
            {
                // The width is written in the current culture because ParseWidth reads it back in
                // the same culture. The browse cell stays null because its button text comes from
                // the column.
                _bufferGrid.Rows.Add(item.ShapeFileName, null, item.Width.ToString(CultureInfo.CurrentCulture), item.BufferType.ToString());
            }
        }

        #endregion

        #region Properties

        /// <summary>The written shapefile, after a successful run; otherwise null.</summary>
        public string NewShapeFileName { get; private set; }

        /// <summary>The written stand register (CSV), after a successful run; otherwise null.</summary>
        public string NewHeurekaCsvFileName { get; private set; }

        /// <summary>The stand id column of the shapefiles, after a successful run; otherwise null.</summary>
        public string ShapeFileStandIdColumnName { get; private set; }

        #endregion

        #region Methods

        /// <summary>The buffer layers as they stand in the grid (a width that is no number gives 0).</summary>
        public IList<BufferFileItem> GetBufferFileItems()
        {
            // Commits a cell that is still being edited; otherwise its typed value would not be in
            // Value yet.
            _bufferGrid.EndEdit();
            // A row's missing shapefile stays null, and an unreadable type falls back to
            // FriendlyEdge.
            return _bufferGrid.Rows.Cast<DataGridViewRow>().Select(row => new BufferFileItem
            {
                ShapeFileName = row.Cells[_shapeFileColumn.Index].Value as string,
                Width = ParseWidth(row) ?? 0,
                BufferType = Enum.TryParse(row.Cells[_typeColumn.Index].Value as string, out BufferType type) ? type : BufferType.FriendlyEdge,
            }).ToList();
        }

        /// <summary>
        /// Gives null for text that is not a number or is negative: "-5" and "" give null, and "0"
        /// gives 0. An empty cell reaches TryParse as "".
        /// </summary>
        double? ParseWidth(DataGridViewRow row)
        {
            var text = Convert.ToString(row.Cells[_widthColumn.Index].Value);
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double width) && width >= 0 ? width : (double?)null;
        }

        void FillStandIdColumns()
        {
            // Saved so that reloading the same file keeps the user's choice.
            var selected = _standIdComboBox.SelectedItem;
            _standIdComboBox.Items.Clear();
            try
            {
                // A half-typed path fails this check, which leaves the list empty, so
                // FindMissingInputs then reports the id column.
                if (File.Exists(_standShapeFileTextBox.Text))
                {
                    _standIdComboBox.Items.AddRange(BufferZoneSplitter.GetFieldNames(_standShapeFileTextBox.Text).ToArray());
                }
            }
            catch (Exception ex)
            {
                // The error is shown rather than thrown, because this runs from the TextChanged
                // handler.
                _messageLabel.Text = ex.Message;
            }
            if (selected != null && _standIdComboBox.Items.Contains(selected))
            {
                _standIdComboBox.SelectedItem = selected;
            }
            else if (_standIdComboBox.Items.Count > 0)
            {
                // Selects the first field by default, so the id column counts as given once a file
                // loads.
                _standIdComboBox.SelectedIndex = 0;
            }
        }

        static string Browse(string filter, string fileName)
        {
            using (var dlg = new OpenFileDialog { Filter = filter, FileName = fileName })
            {
                // On cancel the previous name is kept.
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : fileName;
            }
        }

        /// <summary>Names what is missing; empty when every input is there.</summary>
        List<string> FindMissingInputs()
        {
            // Collects every gap at once, in the dialog's order, so that one message can name them
            // all.
            var missing = new List<string>();
            if (!File.Exists(_standShapeFileTextBox.Text)) missing.Add("the stand shapefile");
            if (_standIdComboBox.SelectedItem == null) missing.Add("the stand id column");
            if (!File.Exists(_registerTextBox.Text)) missing.Add("the stand register (CSV)");
            if (_bufferGrid.Rows.Count == 0) missing.Add("a buffer layer");
            foreach (DataGridViewRow row in _bufferGrid.Rows)
            {
                // File.Exists gives false for a null or empty cell, so an unset shapefile counts
                // as missing.
                if (!File.Exists(row.Cells[_shapeFileColumn.Index].Value as string)) missing.Add($"the shapefile of buffer layer {row.Index + 1}");
                if (ParseWidth(row) == null) missing.Add($"the width (0 or more metres) of buffer layer {row.Index + 1}");
            }
            if (string.IsNullOrWhiteSpace(_newShapeFileTextBox.Text)) missing.Add("the new shapefile name");
            if (string.IsNullOrWhiteSpace(_newCsvTextBox.Text)) missing.Add("the new stand register name");
            return missing;
        }

        #endregion

        #region Event handlers

        void StandShapeFileButton_Click(object sender, EventArgs e)
        {
            _standShapeFileTextBox.Text = Browse("Shapefiles (*.shp)|*.shp", _standShapeFileTextBox.Text);
        }

        void RegisterButton_Click(object sender, EventArgs e)
        {
            _registerTextBox.Text = Browse("CSV files (*.csv)|*.csv|All files (*.*)|*.*", _registerTextBox.Text);
        }

        void BufferGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == _browseColumn.Index)
            {
                var cell = _bufferGrid.Rows[e.RowIndex].Cells[_shapeFileColumn.Index];
                cell.Value = Browse("Shapefiles (*.shp)|*.shp", cell.Value as string);
            }
        }

        void AddButton_Click(object sender, EventArgs e)
        {
            // A new row starts with width 0 and FriendlyEdge, both of which pass the checks.
            _bufferGrid.Rows.Add(null, null, "0", BufferType.FriendlyEdge.ToString());
        }

        void RemoveButton_Click(object sender, EventArgs e)
        {
            // With no current row, the click does nothing.
            if (_bufferGrid.CurrentRow != null)
            {
                _bufferGrid.Rows.Remove(_bufferGrid.CurrentRow);
            }
        }

        void RunButton_Click(object sender, EventArgs e)
        {
            // Commits a pending cell edit before the checks read the grid.
            _bufferGrid.EndEdit();
            var missing = FindMissingInputs();
            if (missing.Count > 0)
            {
                _messageLabel.Text = "Please give " + string.Join(", ", missing) + ".";
                return;
            }

            _messageLabel.Text = string.Empty;
            // Forces the .shp extension: "out" and "out.txt" both become "out.shp".
            var newShapeFile = Path.ChangeExtension(_newShapeFileTextBox.Text.Trim(), ".shp");
            var standIdColumn = (string)_standIdComboBox.SelectedItem;
            try
            {
                Cursor = Cursors.WaitCursor;
                new BufferZoneSplitter(_progressHandler).Run(_standShapeFileTextBox.Text, standIdColumn, _registerTextBox.Text,
                    GetBufferFileItems(), newShapeFile, _newCsvTextBox.Text.Trim());
            }
            catch (Exception ex)
            {
                // The dialog stays open, and the name properties keep their old values.
                _messageLabel.Text = "The buffer zones could not be made: " + ex.Message;
                return;
            }
            finally
            {
                // Runs on both success and failure, so the wait cursor never stays.
                Cursor = Cursors.Default;
            }

            // Set only after Run returns, so the caller sees names only for files that were
            // written.
            NewShapeFileName = newShapeFile;
            NewHeurekaCsvFileName = _newCsvTextBox.Text.Trim();
            ShapeFileStandIdColumnName = standIdColumn;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }
}
