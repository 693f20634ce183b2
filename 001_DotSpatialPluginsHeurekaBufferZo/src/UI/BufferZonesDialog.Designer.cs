namespace Teldevex.Heureka.Geoprocessing.UI.BufferZones
{
    partial class BufferZonesDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._standShapeFileLabel = new System.Windows.Forms.Label();
            this._standShapeFileTextBox = new System.Windows.Forms.TextBox();
            this._standShapeFileButton = new System.Windows.Forms.Button();
            this._standIdLabel = new System.Windows.Forms.Label();
            this._standIdComboBox = new System.Windows.Forms.ComboBox();
            this._registerLabel = new System.Windows.Forms.Label();
            this._registerTextBox = new System.Windows.Forms.TextBox();
            this._registerButton = new System.Windows.Forms.Button();
            this._bufferLayersLabel = new System.Windows.Forms.Label();
            this._bufferGrid = new System.Windows.Forms.DataGridView();
            this._addButton = new System.Windows.Forms.Button();
            this._removeButton = new System.Windows.Forms.Button();
            this._newShapeFileLabel = new System.Windows.Forms.Label();
            this._newShapeFileTextBox = new System.Windows.Forms.TextBox();
            this._newCsvLabel = new System.Windows.Forms.Label();
            this._newCsvTextBox = new System.Windows.Forms.TextBox();
            this._messageLabel = new System.Windows.Forms.Label();
            this._runButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._shapeFileColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._browseColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this._widthColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._typeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._bufferGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _standShapeFileLabel
            // 
            this._standShapeFileLabel.AutoSize = true;
            this._standShapeFileLabel.Location = new System.Drawing.Point(12, 15);
            this._standShapeFileLabel.Text = "Stand shapefile:";
            // 
            // _standShapeFileTextBox
            // 
            this._standShapeFileTextBox.Location = new System.Drawing.Point(150, 12);
            this._standShapeFileTextBox.Size = new System.Drawing.Size(330, 20);
            this._standShapeFileTextBox.Name = "_standShapeFileTextBox";
            this._standShapeFileTextBox.TabIndex = 0;
            // 
            // _standShapeFileButton
            // 
            this._standShapeFileButton.Location = new System.Drawing.Point(486, 10);
            this._standShapeFileButton.Size = new System.Drawing.Size(30, 23);
            this._standShapeFileButton.Text = "...";
            this._standShapeFileButton.Click += new System.EventHandler(this.StandShapeFileButton_Click);
            this._standShapeFileButton.Name = "_standShapeFileButton";
            this._standShapeFileButton.TabIndex = 1;
            // 
            // _standIdLabel
            // 
            this._standIdLabel.AutoSize = true;
            this._standIdLabel.Location = new System.Drawing.Point(12, 44);
            this._standIdLabel.Text = "Stand id column:";
            // 
            // _standIdComboBox
            // 
            this._standIdComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._standIdComboBox.Location = new System.Drawing.Point(150, 41);
            this._standIdComboBox.Size = new System.Drawing.Size(160, 21);
            this._standIdComboBox.Name = "_standIdComboBox";
            this._standIdComboBox.TabIndex = 2;
            // 
            // _registerLabel
            // 
            this._registerLabel.AutoSize = true;
            this._registerLabel.Location = new System.Drawing.Point(12, 73);
            this._registerLabel.Text = "Stand register (CSV):";
            // 
            // _registerTextBox
            // 
            this._registerTextBox.Location = new System.Drawing.Point(150, 70);
            this._registerTextBox.Size = new System.Drawing.Size(330, 20);
            this._registerTextBox.Name = "_registerTextBox";
            this._registerTextBox.TabIndex = 3;
            // 
            // _registerButton
            // 
            this._registerButton.Location = new System.Drawing.Point(486, 68);
            this._registerButton.Size = new System.Drawing.Size(30, 23);
            this._registerButton.Text = "...";
            this._registerButton.Click += new System.EventHandler(this.RegisterButton_Click);
            this._registerButton.Name = "_registerButton";
            this._registerButton.TabIndex = 4;
            // 
            // _bufferLayersLabel
            // 
            this._bufferLayersLabel.AutoSize = true;
            this._bufferLayersLabel.Location = new System.Drawing.Point(12, 102);
            this._bufferLayersLabel.Text = "Buffer layers:";
            // 
            // _bufferGrid
            // 
            this._bufferGrid.AllowUserToAddRows = false;
            this._bufferGrid.AllowUserToDeleteRows = false;
            this._bufferGrid.RowHeadersVisible = false;
            this._bufferGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this._shapeFileColumn, this._browseColumn, this._widthColumn, this._typeColumn });
            this._bufferGrid.Location = new System.Drawing.Point(12, 120);
            this._bufferGrid.Size = new System.Drawing.Size(504, 150);
            this._bufferGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.BufferGrid_CellContentClick);
            this._bufferGrid.Name = "_bufferGrid";
            this._bufferGrid.TabIndex = 5;
            // 
            // _addButton
            // 
            this._addButton.Location = new System.Drawing.Point(12, 276);
            this._addButton.Size = new System.Drawing.Size(75, 23);
            this._addButton.Text = "Add";
            this._addButton.Click += new System.EventHandler(this.AddButton_Click);
            this._addButton.Name = "_addButton";
            this._addButton.TabIndex = 6;
            // 
            // _removeButton
            // 
            this._removeButton.Location = new System.Drawing.Point(93, 276);
            this._removeButton.Size = new System.Drawing.Size(75, 23);
            this._removeButton.Text = "Remove";
            this._removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
            this._removeButton.Name = "_removeButton";
            this._removeButton.TabIndex = 7;
            // 
            // _newShapeFileLabel
            // 
            this._newShapeFileLabel.AutoSize = true;
            this._newShapeFileLabel.Location = new System.Drawing.Point(12, 314);
            this._newShapeFileLabel.Text = "New shapefile:";
            // 
            // _newShapeFileTextBox
            // 
            this._newShapeFileTextBox.Location = new System.Drawing.Point(150, 311);
            this._newShapeFileTextBox.Size = new System.Drawing.Size(366, 20);
            this._newShapeFileTextBox.Name = "_newShapeFileTextBox";
            this._newShapeFileTextBox.TabIndex = 8;
            // 
            // _newCsvLabel
            // 
            this._newCsvLabel.AutoSize = true;
            this._newCsvLabel.Location = new System.Drawing.Point(12, 343);
            this._newCsvLabel.Text = "New stand register:";
            // 
            // _newCsvTextBox
            // 
            this._newCsvTextBox.Location = new System.Drawing.Point(150, 340);
            this._newCsvTextBox.Size = new System.Drawing.Size(366, 20);
            this._newCsvTextBox.Name = "_newCsvTextBox";
            this._newCsvTextBox.TabIndex = 9;
            // 
            // _messageLabel
            // 
            this._messageLabel.ForeColor = System.Drawing.Color.DarkRed;
            this._messageLabel.Location = new System.Drawing.Point(12, 370);
            this._messageLabel.Size = new System.Drawing.Size(340, 42);
            this._messageLabel.Name = "_messageLabel";
            // 
            // _runButton
            // 
            this._runButton.Location = new System.Drawing.Point(360, 372);
            this._runButton.Size = new System.Drawing.Size(75, 23);
            this._runButton.Text = "Run";
            this._runButton.Click += new System.EventHandler(this.RunButton_Click);
            this._runButton.Name = "_runButton";
            this._runButton.TabIndex = 10;
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(441, 372);
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.TabIndex = 11;
            // 
            // _shapeFileColumn
            // 
            this._shapeFileColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._shapeFileColumn.HeaderText = "Shapefile";
            this._shapeFileColumn.Name = "_shapeFileColumn";
            // 
            // _browseColumn
            // 
            this._browseColumn.HeaderText = " ";
            this._browseColumn.Text = "...";
            this._browseColumn.UseColumnTextForButtonValue = true;
            this._browseColumn.Width = 30;
            this._browseColumn.Name = "_browseColumn";
            // 
            // _widthColumn
            // 
            this._widthColumn.HeaderText = "Width (m)";
            this._widthColumn.Width = 70;
            this._widthColumn.Name = "_widthColumn";
            // 
            // _typeColumn
            // 
            this._typeColumn.HeaderText = "Type";
            this._typeColumn.Width = 120;
            this._typeColumn.Name = "_typeColumn";
            // 
            // BufferZonesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(528, 420);
            this.Controls.Add(this._standShapeFileLabel);
            this.Controls.Add(this._standShapeFileTextBox);
            this.Controls.Add(this._standShapeFileButton);
            this.Controls.Add(this._standIdLabel);
            this.Controls.Add(this._standIdComboBox);
            this.Controls.Add(this._registerLabel);
            this.Controls.Add(this._registerTextBox);
            this.Controls.Add(this._registerButton);
            this.Controls.Add(this._bufferLayersLabel);
            this.Controls.Add(this._bufferGrid);
            this.Controls.Add(this._addButton);
            this.Controls.Add(this._removeButton);
            this.Controls.Add(this._newShapeFileLabel);
            this.Controls.Add(this._newShapeFileTextBox);
            this.Controls.Add(this._newCsvLabel);
            this.Controls.Add(this._newCsvTextBox);
            this.Controls.Add(this._messageLabel);
            this.Controls.Add(this._runButton);
            this.Controls.Add(this._cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BufferZonesDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create buffer zones";
            ((System.ComponentModel.ISupportInitialize)(this._bufferGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _standShapeFileLabel;
        private System.Windows.Forms.TextBox _standShapeFileTextBox;
        private System.Windows.Forms.Button _standShapeFileButton;
        private System.Windows.Forms.Label _standIdLabel;
        private System.Windows.Forms.ComboBox _standIdComboBox;
        private System.Windows.Forms.Label _registerLabel;
        private System.Windows.Forms.TextBox _registerTextBox;
        private System.Windows.Forms.Button _registerButton;
        private System.Windows.Forms.Label _bufferLayersLabel;
        private System.Windows.Forms.DataGridView _bufferGrid;
        private System.Windows.Forms.Button _addButton;
        private System.Windows.Forms.Button _removeButton;
        private System.Windows.Forms.Label _newShapeFileLabel;
        private System.Windows.Forms.TextBox _newShapeFileTextBox;
        private System.Windows.Forms.Label _newCsvLabel;
        private System.Windows.Forms.TextBox _newCsvTextBox;
        private System.Windows.Forms.Label _messageLabel;
        private System.Windows.Forms.Button _runButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn _shapeFileColumn;
        private System.Windows.Forms.DataGridViewButtonColumn _browseColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _widthColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn _typeColumn;
    }
}
