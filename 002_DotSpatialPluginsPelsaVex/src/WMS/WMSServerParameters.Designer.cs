namespace DotSpatial.Plugins.PelsaVex.WMS
{
    partial class WMSServerParameters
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
            this.lblServer = new System.Windows.Forms.Label();
            this.tbServer = new System.Windows.Forms.TextBox();
            this.btnGetCapabilities = new System.Windows.Forms.Button();
            this.tvLayers = new System.Windows.Forms.TreeView();
            this.tbLayerProperties = new System.Windows.Forms.TextBox();
            this.lblCRS = new System.Windows.Forms.Label();
            this.cbCRS = new System.Windows.Forms.ComboBox();
            this.lblStyle = new System.Windows.Forms.Label();
            this.cbStyle = new System.Windows.Forms.ComboBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(12, 15);
            this.lblServer.Name = "lblServer";
            this.lblServer.Text = "Server:";
            this.tbServer.Location = new System.Drawing.Point(88, 12);
            this.tbServer.Name = "tbServer";
            this.tbServer.Size = new System.Drawing.Size(348, 20);
            this.btnGetCapabilities.Location = new System.Drawing.Point(442, 10);
            this.btnGetCapabilities.Name = "btnGetCapabilities";
            this.btnGetCapabilities.Size = new System.Drawing.Size(106, 23);
            this.btnGetCapabilities.Text = "Get capabilities";
            this.btnGetCapabilities.Click += new System.EventHandler(this.btnGetCapabilities_Click);
            this.tvLayers.HideSelection = false;
            this.tvLayers.Location = new System.Drawing.Point(12, 42);
            this.tvLayers.Name = "tvLayers";
            this.tvLayers.Size = new System.Drawing.Size(300, 238);
            this.tvLayers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvLayers_AfterSelect);
            this.tbLayerProperties.Location = new System.Drawing.Point(320, 42);
            this.tbLayerProperties.Multiline = true;
            this.tbLayerProperties.Name = "tbLayerProperties";
            this.tbLayerProperties.ReadOnly = true;
            this.tbLayerProperties.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbLayerProperties.Size = new System.Drawing.Size(228, 238);
            this.lblCRS.AutoSize = true;
            this.lblCRS.Location = new System.Drawing.Point(12, 293);
            this.lblCRS.Name = "lblCRS";
            this.lblCRS.Text = "CRS:";
            this.cbCRS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCRS.Location = new System.Drawing.Point(88, 290);
            this.cbCRS.Name = "cbCRS";
            this.cbCRS.Size = new System.Drawing.Size(160, 21);
            this.lblStyle.AutoSize = true;
            this.lblStyle.Location = new System.Drawing.Point(256, 293);
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.Text = "Style:";
            this.cbStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStyle.Location = new System.Drawing.Point(320, 290);
            this.cbStyle.Name = "cbStyle";
            this.cbStyle.Size = new System.Drawing.Size(228, 21);
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(12, 323);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Text = "User name:";
            this.tbUserName.Location = new System.Drawing.Point(88, 320);
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.Size = new System.Drawing.Size(160, 20);
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(256, 323);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Text = "Password:";
            this.tbPassword.Location = new System.Drawing.Point(320, 320);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(228, 20);
            this.tbPassword.UseSystemPasswordChar = true;
            this.btnOK.Location = new System.Drawing.Point(392, 355);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(473, 355);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(560, 390);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.tbServer);
            this.Controls.Add(this.btnGetCapabilities);
            this.Controls.Add(this.tvLayers);
            this.Controls.Add(this.tbLayerProperties);
            this.Controls.Add(this.lblCRS);
            this.Controls.Add(this.cbCRS);
            this.Controls.Add(this.lblStyle);
            this.Controls.Add(this.cbStyle);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.tbUserName);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WMSServerParameters";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WMS connection";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox tbServer;
        private System.Windows.Forms.Button btnGetCapabilities;
        private System.Windows.Forms.TreeView tvLayers;
        private System.Windows.Forms.TextBox tbLayerProperties;
        private System.Windows.Forms.Label lblCRS;
        private System.Windows.Forms.ComboBox cbCRS;
        private System.Windows.Forms.Label lblStyle;
        private System.Windows.Forms.ComboBox cbStyle;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
