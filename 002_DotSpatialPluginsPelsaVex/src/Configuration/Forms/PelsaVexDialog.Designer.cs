namespace DotSpatial.Plugins.PelsaVex.Configuration.Forms
{
    partial class PelsaVexDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelsaVexDialog));
            this._tabControlConfiguration = new System.Windows.Forms.TabControl();
            this.tabPageWms = new System.Windows.Forms.TabPage();
            this._buttonDeleteWms = new System.Windows.Forms.Button();
            this.btnAddWms = new System.Windows.Forms.Button();
            this._groupBoxWms = new System.Windows.Forms.GroupBox();
            this._labelBoundingBoxAxisOrderValue = new System.Windows.Forms.TextBox();
            this._labelLayerAbstractValue = new System.Windows.Forms.TextBox();
            this._labelAbstractValue = new System.Windows.Forms.TextBox();
            this._labelStyleValue = new System.Windows.Forms.TextBox();
            this._labelCrsValue = new System.Windows.Forms.TextBox();
            this._labelNameValue = new System.Windows.Forms.TextBox();
            this._labelServerValue = new System.Windows.Forms.TextBox();
            this._labelBoundingBoxAxisOrder = new System.Windows.Forms.Label();
            this._labelStyle = new System.Windows.Forms.Label();
            this._labelLayerAbstract = new System.Windows.Forms.Label();
            this._labelAbstract = new System.Windows.Forms.Label();
            this._labelCrs = new System.Windows.Forms.Label();
            this._labelServer = new System.Windows.Forms.Label();
            this._labelName = new System.Windows.Forms.Label();
            this._btnEditWmsConnection = new System.Windows.Forms.Button();
            this._btnNewWmsConnection = new System.Windows.Forms.Button();
            this._cboWms = new System.Windows.Forms.ComboBox();
            this.tabPageWmts = new System.Windows.Forms.TabPage();
            this.btnAddWmts = new System.Windows.Forms.Button();
            this.lvwWmtsLayers = new System.Windows.Forms.ListView();
            this.chLayer = new System.Windows.Forms.ColumnHeader();
            this.chFormat = new System.Windows.Forms.ColumnHeader();
            this.chStyle = new System.Windows.Forms.ColumnHeader();
            this.chTitle = new System.Windows.Forms.ColumnHeader();
            this.chAbstract = new System.Windows.Forms.ColumnHeader();
            this.chTileSet = new System.Windows.Forms.ColumnHeader();
            this.chCRS = new System.Windows.Forms.ColumnHeader();
            this.btnEditWmts = new System.Windows.Forms.Button();
            this.btnNewWmts = new System.Windows.Forms.Button();
            this.btnConnectWmts = new System.Windows.Forms.Button();
            this.cboWmts = new System.Windows.Forms.ComboBox();
            this.tabPageInfo = new System.Windows.Forms.TabPage();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this._tabControlConfiguration.SuspendLayout();
            this.tabPageWms.SuspendLayout();
            this._groupBoxWms.SuspendLayout();
            this.tabPageWmts.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabControlConfiguration
            // 
            this._tabControlConfiguration.Controls.Add(this.tabPageWms);
            this._tabControlConfiguration.Controls.Add(this.tabPageWmts);
            this._tabControlConfiguration.Controls.Add(this.tabPageInfo);
            resources.ApplyResources(this._tabControlConfiguration, "_tabControlConfiguration");
            this._tabControlConfiguration.Name = "_tabControlConfiguration";
            this._tabControlConfiguration.SelectedIndex = 0;
            this._tabControlConfiguration.SelectedIndexChanged += new System.EventHandler(this.tabControlConfiguration_SelectedIndexChanged);
            // 
            // tabPageWms
            // 
            this.tabPageWms.Controls.Add(this._buttonDeleteWms);
            this.tabPageWms.Controls.Add(this.btnAddWms);
            this.tabPageWms.Controls.Add(this._groupBoxWms);
            this.tabPageWms.Controls.Add(this._btnEditWmsConnection);
            this.tabPageWms.Controls.Add(this._btnNewWmsConnection);
            this.tabPageWms.Controls.Add(this._cboWms);
            resources.ApplyResources(this.tabPageWms, "tabPageWms");
            this.tabPageWms.Name = "tabPageWms";
            this.tabPageWms.UseVisualStyleBackColor = true;
            // 
            // _buttonDeleteWms
            // 
            resources.ApplyResources(this._buttonDeleteWms, "_buttonDeleteWms");
            this._buttonDeleteWms.Name = "_buttonDeleteWms";
            this._buttonDeleteWms.UseVisualStyleBackColor = true;
            this._buttonDeleteWms.Click += new System.EventHandler(this._buttonDeleteWms_Click);
            // 
            // btnAddWms
            // 
            resources.ApplyResources(this.btnAddWms, "btnAddWms");
            this.btnAddWms.Name = "btnAddWms";
            this.btnAddWms.UseVisualStyleBackColor = true;
            this.btnAddWms.Click += new System.EventHandler(this.btnAddWms_Click);
            // 
            // _groupBoxWms
            // 
            resources.ApplyResources(this._groupBoxWms, "_groupBoxWms");
            this._groupBoxWms.Controls.Add(this._labelBoundingBoxAxisOrderValue);
            this._groupBoxWms.Controls.Add(this._labelLayerAbstractValue);
            this._groupBoxWms.Controls.Add(this._labelAbstractValue);
            this._groupBoxWms.Controls.Add(this._labelStyleValue);
            this._groupBoxWms.Controls.Add(this._labelCrsValue);
            this._groupBoxWms.Controls.Add(this._labelNameValue);
            this._groupBoxWms.Controls.Add(this._labelServerValue);
            this._groupBoxWms.Controls.Add(this._labelBoundingBoxAxisOrder);
            this._groupBoxWms.Controls.Add(this._labelStyle);
            this._groupBoxWms.Controls.Add(this._labelLayerAbstract);
            this._groupBoxWms.Controls.Add(this._labelAbstract);
            this._groupBoxWms.Controls.Add(this._labelCrs);
            this._groupBoxWms.Controls.Add(this._labelServer);
            this._groupBoxWms.Controls.Add(this._labelName);
            this._groupBoxWms.Name = "_groupBoxWms";
            this._groupBoxWms.TabStop = false;
            // 
            // _labelBoundingBoxAxisOrderValue
            // 
            resources.ApplyResources(this._labelBoundingBoxAxisOrderValue, "_labelBoundingBoxAxisOrderValue");
            this._labelBoundingBoxAxisOrderValue.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this._labelBoundingBoxAxisOrderValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._labelBoundingBoxAxisOrderValue.Name = "_labelBoundingBoxAxisOrderValue";
            this._labelBoundingBoxAxisOrderValue.ReadOnly = true;
            // 
            // _labelLayerAbstractValue
            // 
            resources.ApplyResources(this._labelLayerAbstractValue, "_labelLayerAbstractValue");
            this._labelLayerAbstractValue.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this._labelLayerAbstractValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._labelLayerAbstractValue.Name = "_labelLayerAbstractValue";
            this._labelLayerAbstractValue.ReadOnly = true;
            // 
            // _labelAbstractValue
            // 
            resources.ApplyResources(this._labelAbstractValue, "_labelAbstractValue");
            this._labelAbstractValue.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this._labelAbstractValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._labelAbstractValue.Name = "_labelAbstractValue";
            this._labelAbstractValue.ReadOnly = true;
            // 
            // _labelStyleValue
            // 
            resources.ApplyResources(this._labelStyleValue, "_labelStyleValue");
            this._labelStyleValue.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this._labelStyleValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._labelStyleValue.Name = "_labelStyleValue";
            this._labelStyleValue.ReadOnly = true;
            // 
            // _labelCrsValue
            // 
            resources.ApplyResources(this._labelCrsValue, "_labelCrsValue");
            this._labelCrsValue.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this._labelCrsValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._labelCrsValue.Name = "_labelCrsValue";
            this._labelCrsValue.ReadOnly = true;
            // 
            // _labelNameValue
            // 
            resources.ApplyResources(this._labelNameValue, "_labelNameValue");
            this._labelNameValue.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this._labelNameValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._labelNameValue.Name = "_labelNameValue";
            this._labelNameValue.ReadOnly = true;
            // 
            // _labelServerValue
            // 
            resources.ApplyResources(this._labelServerValue, "_labelServerValue");
            this._labelServerValue.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this._labelServerValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._labelServerValue.Name = "_labelServerValue";
            this._labelServerValue.ReadOnly = true;
            // 
            // _labelBoundingBoxAxisOrder
            // 
            resources.ApplyResources(this._labelBoundingBoxAxisOrder, "_labelBoundingBoxAxisOrder");
            this._labelBoundingBoxAxisOrder.Name = "_labelBoundingBoxAxisOrder";
            // 
            // _labelStyle
            // 
            resources.ApplyResources(this._labelStyle, "_labelStyle");
            this._labelStyle.Name = "_labelStyle";
            // 
            // _labelLayerAbstract
            // 
            resources.ApplyResources(this._labelLayerAbstract, "_labelLayerAbstract");
            this._labelLayerAbstract.Name = "_labelLayerAbstract";
            // 
            // _labelAbstract
            // 
            resources.ApplyResources(this._labelAbstract, "_labelAbstract");
            this._labelAbstract.Name = "_labelAbstract";
            // 
            // _labelCrs
            // 
            resources.ApplyResources(this._labelCrs, "_labelCrs");
            this._labelCrs.Name = "_labelCrs";
            // 
            // _labelServer
            // 
            resources.ApplyResources(this._labelServer, "_labelServer");
            this._labelServer.Name = "_labelServer";
            // 
            // _labelName
            // 
            resources.ApplyResources(this._labelName, "_labelName");
            this._labelName.Name = "_labelName";
            // 
            // _btnEditWmsConnection
            // 
            resources.ApplyResources(this._btnEditWmsConnection, "_btnEditWmsConnection");
            this._btnEditWmsConnection.Name = "_btnEditWmsConnection";
            this._btnEditWmsConnection.UseVisualStyleBackColor = true;
            this._btnEditWmsConnection.Click += new System.EventHandler(this._btnEditWmsConnection_Click);
            // 
            // _btnNewWmsConnection
            // 
            resources.ApplyResources(this._btnNewWmsConnection, "_btnNewWmsConnection");
            this._btnNewWmsConnection.Name = "_btnNewWmsConnection";
            this._btnNewWmsConnection.UseVisualStyleBackColor = true;
            this._btnNewWmsConnection.Click += new System.EventHandler(this._btnNewWmsConnection_Click);
            // 
            // _cboWms
            // 
            resources.ApplyResources(this._cboWms, "_cboWms");
            this._cboWms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboWms.FormattingEnabled = true;
            this._cboWms.Name = "_cboWms";
            this._cboWms.SelectedIndexChanged += new System.EventHandler(this._cboWms_SelectedIndexChanged);
            // 
            // tabPageWmts
            // 
            this.tabPageWmts.Controls.Add(this.btnAddWmts);
            this.tabPageWmts.Controls.Add(this.lvwWmtsLayers);
            this.tabPageWmts.Controls.Add(this.btnEditWmts);
            this.tabPageWmts.Controls.Add(this.btnNewWmts);
            this.tabPageWmts.Controls.Add(this.btnConnectWmts);
            this.tabPageWmts.Controls.Add(this.cboWmts);
            resources.ApplyResources(this.tabPageWmts, "tabPageWmts");
            this.tabPageWmts.Name = "tabPageWmts";
            this.tabPageWmts.UseVisualStyleBackColor = true;
            // 
            // btnAddWmts
            // 
            resources.ApplyResources(this.btnAddWmts, "btnAddWmts");
            this.btnAddWmts.Name = "btnAddWmts";
            this.btnAddWmts.UseVisualStyleBackColor = true;
            this.btnAddWmts.Click += new System.EventHandler(this.btnAddWmts_Click);
            // 
            // lvwWmtsLayers
            // 
            resources.ApplyResources(this.lvwWmtsLayers, "lvwWmtsLayers");
            this.lvwWmtsLayers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chLayer,
            this.chFormat,
            this.chStyle,
            this.chTitle,
            this.chAbstract,
            this.chTileSet,
            this.chCRS});
            this.lvwWmtsLayers.FullRowSelect = true;
            this.lvwWmtsLayers.GridLines = true;
            this.lvwWmtsLayers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwWmtsLayers.MultiSelect = false;
            this.lvwWmtsLayers.Name = "lvwWmtsLayers";
            this.lvwWmtsLayers.UseCompatibleStateImageBehavior = false;
            this.lvwWmtsLayers.View = System.Windows.Forms.View.Details;
            // 
            // chLayer
            // 
            resources.ApplyResources(this.chLayer, "chLayer");
            // 
            // chFormat
            // 
            resources.ApplyResources(this.chFormat, "chFormat");
            // 
            // chStyle
            // 
            resources.ApplyResources(this.chStyle, "chStyle");
            // 
            // chTitle
            // 
            resources.ApplyResources(this.chTitle, "chTitle");
            // 
            // chAbstract
            // 
            resources.ApplyResources(this.chAbstract, "chAbstract");
            // 
            // chTileSet
            // 
            resources.ApplyResources(this.chTileSet, "chTileSet");
            // 
            // chCRS
            // 
            resources.ApplyResources(this.chCRS, "chCRS");
            // 
            // btnEditWmts
            // 
            resources.ApplyResources(this.btnEditWmts, "btnEditWmts");
            this.btnEditWmts.Name = "btnEditWmts";
            this.btnEditWmts.UseVisualStyleBackColor = true;
            this.btnEditWmts.Click += new System.EventHandler(this.btnEditWmts_Click);
            // 
            // btnNewWmts
            // 
            resources.ApplyResources(this.btnNewWmts, "btnNewWmts");
            this.btnNewWmts.Name = "btnNewWmts";
            this.btnNewWmts.UseVisualStyleBackColor = true;
            this.btnNewWmts.Click += new System.EventHandler(this.btnNewWmts_Click);
            // 
            // btnConnectWmts
            // 
            resources.ApplyResources(this.btnConnectWmts, "btnConnectWmts");
            this.btnConnectWmts.Name = "btnConnectWmts";
            this.btnConnectWmts.UseVisualStyleBackColor = true;
            this.btnConnectWmts.Click += new System.EventHandler(this.btnConnectWmts_Click);
            // 
            // cboWmts
            // 
            resources.ApplyResources(this.cboWmts, "cboWmts");
            this.cboWmts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWmts.FormattingEnabled = true;
            this.cboWmts.Name = "cboWmts";
            this.cboWmts.SelectedIndexChanged += new System.EventHandler(this.cboWmts_SelectedIndexChanged);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.textBox1);
            this.tabPageInfo.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.tabPageInfo, "tabPageInfo");
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.UseVisualStyleBackColor = true;
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::DotSpatial.Plugins.PelsaVex.Properties.Resources.heureka_small;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // PelsaVexDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tabControlConfiguration);
            this.Controls.Add(this.panel1);
            this.Name = "PelsaVexDialog";
            this.Load += new System.EventHandler(this.pelsaVexDialog_Load);
            this._tabControlConfiguration.ResumeLayout(false);
            this.tabPageWms.ResumeLayout(false);
            this._groupBoxWms.ResumeLayout(false);
            this._groupBoxWms.PerformLayout();
            this.tabPageWmts.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl _tabControlConfiguration;
        private System.Windows.Forms.TabPage tabPageWms;
        private System.Windows.Forms.TabPage tabPageWmts;
        private System.Windows.Forms.TabPage tabPageInfo;
        private System.Windows.Forms.GroupBox _groupBoxWms;
        private System.Windows.Forms.Label _labelBoundingBoxAxisOrder;
        private System.Windows.Forms.Label _labelStyle;
        private System.Windows.Forms.Label _labelLayerAbstract;
        private System.Windows.Forms.Label _labelAbstract;
        private System.Windows.Forms.Label _labelCrs;
        private System.Windows.Forms.Label _labelServer;
        private System.Windows.Forms.Label _labelName;
        private System.Windows.Forms.Button _btnEditWmsConnection;
        private System.Windows.Forms.Button _btnNewWmsConnection;
        private System.Windows.Forms.ComboBox _cboWms;
        private System.Windows.Forms.ListView lvwWmtsLayers;
        private System.Windows.Forms.ColumnHeader chLayer;
        private System.Windows.Forms.ColumnHeader chFormat;
        private System.Windows.Forms.ColumnHeader chStyle;
        private System.Windows.Forms.ColumnHeader chTitle;
        private System.Windows.Forms.ColumnHeader chAbstract;
        private System.Windows.Forms.ColumnHeader chTileSet;
        private System.Windows.Forms.ColumnHeader chCRS;
        private System.Windows.Forms.Button btnEditWmts;
        private System.Windows.Forms.Button btnNewWmts;
        private System.Windows.Forms.Button btnConnectWmts;
        private System.Windows.Forms.ComboBox cboWmts;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnAddWms;
        private System.Windows.Forms.Button btnAddWmts;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox _labelLayerAbstractValue;
        private System.Windows.Forms.TextBox _labelAbstractValue;
        private System.Windows.Forms.TextBox _labelStyleValue;
        private System.Windows.Forms.TextBox _labelCrsValue;
        private System.Windows.Forms.TextBox _labelNameValue;
        private System.Windows.Forms.TextBox _labelServerValue;
        private System.Windows.Forms.TextBox _labelBoundingBoxAxisOrderValue;
        private System.Windows.Forms.Button _buttonDeleteWms;
        private System.Windows.Forms.Panel panel1;
    }
}
