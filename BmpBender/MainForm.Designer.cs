namespace BmpBender
{
    partial class MainForm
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
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.openImageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openModelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveModelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.blurMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invertMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transparencyWhiteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transparencyBlackMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modelMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.buildModelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.isoViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetZoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.materialMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.surfaceColorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backingColorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetMaterialMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.lblBlurRadius = new System.Windows.Forms.Label();
            this.nudBlurRadius = new System.Windows.Forms.NumericUpDown();
            this.lblModelHeight = new System.Windows.Forms.Label();
            this.nudModelHeight = new System.Windows.Forms.NumericUpDown();
            this.lblFieldOfView = new System.Windows.Forms.Label();
            this.nudFieldOfView = new System.Windows.Forms.NumericUpDown();
            this.lblZoom = new System.Windows.Forms.Label();
            this.tbZoom = new DevExpress.XtraEditors.ZoomTrackBarControl();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.menuStrip.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBlurRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudModelHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFieldOfView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.imageMenu,
            this.modelMenu,
            this.materialMenu});
            this.menuStrip.Name = "menuStrip";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openImageMenuItem,
            this.saveImageMenuItem,
            new System.Windows.Forms.ToolStripSeparator(),
            this.openModelMenuItem,
            this.saveModelMenuItem,
            new System.Windows.Forms.ToolStripSeparator(),
            this.exitMenuItem});
            this.fileMenu.Text = "&File";
            this.openImageMenuItem.Text = "Open &image...";
            this.openImageMenuItem.Click += new System.EventHandler(this.openImageMenuItem_Click);
            this.saveImageMenuItem.Enabled = false;
            this.saveImageMenuItem.Text = "&Save image...";
            this.saveImageMenuItem.Click += new System.EventHandler(this.saveImageMenuItem_Click);
            this.openModelMenuItem.Text = "&Open model...";
            this.openModelMenuItem.Click += new System.EventHandler(this.openModelMenuItem_Click);
            this.saveModelMenuItem.Text = "Save &model...";
            this.saveModelMenuItem.Click += new System.EventHandler(this.saveModelMenuItem_Click);
            this.exitMenuItem.Text = "E&xit";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // imageMenu
            // 
            this.imageMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.blurMenuItem,
            this.restoreMenuItem,
            this.invertMenuItem,
            this.transparencyWhiteMenuItem,
            this.transparencyBlackMenuItem});
            this.imageMenu.Enabled = false;
            this.imageMenu.Text = "&Image";
            this.blurMenuItem.Text = "&Blur";
            this.blurMenuItem.Click += new System.EventHandler(this.blurMenuItem_Click);
            this.restoreMenuItem.Enabled = false;
            this.restoreMenuItem.Text = "&Restore before blur";
            this.restoreMenuItem.Click += new System.EventHandler(this.restoreMenuItem_Click);
            this.invertMenuItem.Text = "&Invert";
            this.invertMenuItem.Click += new System.EventHandler(this.invertMenuItem_Click);
            this.transparencyWhiteMenuItem.Text = "Transparency &white";
            this.transparencyWhiteMenuItem.Click += new System.EventHandler(this.transparencyWhiteMenuItem_Click);
            this.transparencyBlackMenuItem.Text = "Transparency b&lack";
            this.transparencyBlackMenuItem.Click += new System.EventHandler(this.transparencyBlackMenuItem_Click);
            // 
            // modelMenu
            // 
            this.modelMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buildModelMenuItem,
            new System.Windows.Forms.ToolStripSeparator(),
            this.zViewMenuItem,
            this.isoViewMenuItem,
            this.resetZoomMenuItem});
            this.modelMenu.Text = "&Model";
            this.buildModelMenuItem.Enabled = false;
            this.buildModelMenuItem.Text = "&Build model";
            this.buildModelMenuItem.Click += new System.EventHandler(this.buildModelMenuItem_Click);
            this.zViewMenuItem.Text = "&Z view";
            this.zViewMenuItem.Click += new System.EventHandler(this.zViewMenuItem_Click);
            this.isoViewMenuItem.Text = "&Iso view";
            this.isoViewMenuItem.Click += new System.EventHandler(this.isoViewMenuItem_Click);
            this.resetZoomMenuItem.Text = "&Reset zoom";
            this.resetZoomMenuItem.Click += new System.EventHandler(this.resetZoomMenuItem_Click);
            // 
            // materialMenu
            // 
            this.materialMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.surfaceColorMenuItem,
            this.backingColorMenuItem,
            this.textureMenuItem,
            this.resetMaterialMenuItem});
            this.materialMenu.Text = "M&aterial";
            this.surfaceColorMenuItem.Text = "&Surface colour...";
            this.surfaceColorMenuItem.Click += new System.EventHandler(this.surfaceColorMenuItem_Click);
            this.backingColorMenuItem.Text = "&Backing colour...";
            this.backingColorMenuItem.Click += new System.EventHandler(this.backingColorMenuItem_Click);
            this.textureMenuItem.Text = "&Texture...";
            this.textureMenuItem.Click += new System.EventHandler(this.textureMenuItem_Click);
            this.resetMaterialMenuItem.Enabled = false;
            this.resetMaterialMenuItem.Text = "&Reset material";
            this.resetMaterialMenuItem.Click += new System.EventHandler(this.resetMaterialMenuItem_Click);
            // 
            // settingsPanel
            // 
            this.settingsPanel.AutoSize = true;
            this.settingsPanel.Controls.Add(this.lblBlurRadius);
            this.settingsPanel.Controls.Add(this.nudBlurRadius);
            this.settingsPanel.Controls.Add(this.lblModelHeight);
            this.settingsPanel.Controls.Add(this.nudModelHeight);
            this.settingsPanel.Controls.Add(this.lblFieldOfView);
            this.settingsPanel.Controls.Add(this.nudFieldOfView);
            this.settingsPanel.Controls.Add(this.lblZoom);
            this.settingsPanel.Controls.Add(this.tbZoom);
            this.settingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsPanel.Name = "settingsPanel";
            this.lblBlurRadius.AutoSize = true;
            this.lblBlurRadius.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblBlurRadius.Text = "Blur radius:";
            this.nudBlurRadius.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudBlurRadius.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudBlurRadius.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.nudBlurRadius.Width = 50;
            this.lblModelHeight.AutoSize = true;
            this.lblModelHeight.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblModelHeight.Text = "Model height:";
            this.nudModelHeight.DecimalPlaces = 2;
            this.nudModelHeight.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.nudModelHeight.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudModelHeight.Width = 60;
            this.lblFieldOfView.AutoSize = true;
            this.lblFieldOfView.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblFieldOfView.Text = "Field of view:";
            this.nudFieldOfView.Maximum = new decimal(new int[] { 179, 0, 0, 0 });
            this.nudFieldOfView.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudFieldOfView.Value = new decimal(new int[] { 77, 0, 0, 0 });
            this.nudFieldOfView.Width = 50;
            this.nudFieldOfView.ValueChanged += new System.EventHandler(this.nudFieldOfView_ValueChanged);
            this.lblZoom.AutoSize = true;
            this.lblZoom.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblZoom.Text = "Zoom:";
            this.tbZoom.Maximum = 100;
            this.tbZoom.Minimum = 0;
            this.tbZoom.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbZoom.Value = 50;
            this.tbZoom.Width = 200;
            this.tbZoom.ValueChanged += new System.EventHandler(this.tbZoom_ValueChanged);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.pictureBox);
            this.splitContainer.Panel2.Controls.Add(this.elementHost);
            this.splitContainer.SplitterDistance = 350;
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost.Child = null;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar});
            this.statusStrip.Name = "statusStrip";
            this.progressBar.Size = new System.Drawing.Size(200, 16);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.settingsPanel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.Text = "BmpBender";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBlurRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudModelHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFieldOfView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbZoom)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem openImageMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveImageMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openModelMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveModelMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imageMenu;
        private System.Windows.Forms.ToolStripMenuItem blurMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restoreMenuItem;
        private System.Windows.Forms.ToolStripMenuItem invertMenuItem;
        private System.Windows.Forms.ToolStripMenuItem transparencyWhiteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem transparencyBlackMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modelMenu;
        private System.Windows.Forms.ToolStripMenuItem buildModelMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zViewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem isoViewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetZoomMenuItem;
        private System.Windows.Forms.ToolStripMenuItem materialMenu;
        private System.Windows.Forms.ToolStripMenuItem surfaceColorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backingColorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textureMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetMaterialMenuItem;
        private System.Windows.Forms.FlowLayoutPanel settingsPanel;
        private System.Windows.Forms.Label lblBlurRadius;
        private System.Windows.Forms.NumericUpDown nudBlurRadius;
        private System.Windows.Forms.Label lblModelHeight;
        private System.Windows.Forms.NumericUpDown nudModelHeight;
        private System.Windows.Forms.Label lblFieldOfView;
        private System.Windows.Forms.NumericUpDown nudFieldOfView;
        private System.Windows.Forms.Label lblZoom;
        private DevExpress.XtraEditors.ZoomTrackBarControl tbZoom;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Integration.ElementHost elementHost;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
    }
}
