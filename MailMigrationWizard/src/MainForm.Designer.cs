namespace MailMigrationWizard
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Main;
        private System.Windows.Forms.Panel panel_Top;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Top;
        private System.Windows.Forms.Panel panel_MenuBar;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem FileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HelpToolStripMenuItem;
        private System.Windows.Forms.Panel panel_Views;
        private System.Windows.Forms.ToolStrip toolStrip_ViewBar;
        public System.Windows.Forms.ToolStripButton HomeToolStripBtn;
        private System.Windows.Forms.Panel panel_Bottom;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.Panel panel_Main;
        private System.Windows.Forms.ToolStripButton ToolStripBtn_Lic_Details;
        private System.Windows.Forms.ToolStripButton ActivateBtn;
        private System.Windows.Forms.ToolStripMenuItem ExitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HelpContentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AboutUSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BuyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CheckPreReqToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton BuyToolStripBtn;
        internal System.Windows.Forms.Panel panel_Step;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel_Main = new System.Windows.Forms.TableLayoutPanel();
            this.panel_Top = new System.Windows.Forms.Panel();
            this.tableLayoutPanel_Top = new System.Windows.Forms.TableLayoutPanel();
            this.panel_MenuBar = new System.Windows.Forms.Panel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AboutUSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BuyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CheckPreReqToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel_Views = new System.Windows.Forms.Panel();
            this.toolStrip_ViewBar = new System.Windows.Forms.ToolStrip();
            this.HomeToolStripBtn = new System.Windows.Forms.ToolStripButton();
            this.BuyToolStripBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.ToolStripBtn_Lic_Details = new System.Windows.Forms.ToolStripButton();
            this.ActivateBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.panel_Bottom = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel_Step = new System.Windows.Forms.Panel();
            this.panel_Main = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel_Main.SuspendLayout();
            this.panel_Top.SuspendLayout();
            this.tableLayoutPanel_Top.SuspendLayout();
            this.panel_MenuBar.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.panel_Views.SuspendLayout();
            this.toolStrip_ViewBar.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel_Main);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1422, 819);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel_Main
            // 
            this.tableLayoutPanel_Main.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel_Main.ColumnCount = 1;
            this.tableLayoutPanel_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Top, 0, 0);
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Bottom, 0, 2);
            this.tableLayoutPanel_Main.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Main.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.RowCount = 3;
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel_Main.Size = new System.Drawing.Size(1422, 819);
            this.tableLayoutPanel_Main.TabIndex = 0;
            // 
            // panel_Top
            // 
            this.panel_Top.Controls.Add(this.tableLayoutPanel_Top);
            this.panel_Top.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Top.Location = new System.Drawing.Point(1, 1);
            this.panel_Top.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Top.Name = "panel_Top";
            this.panel_Top.Size = new System.Drawing.Size(1420, 70);
            this.panel_Top.TabIndex = 0;
            // 
            // tableLayoutPanel_Top
            // 
            this.tableLayoutPanel_Top.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.tableLayoutPanel_Top.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel_Top.ColumnCount = 1;
            this.tableLayoutPanel_Top.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Top.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel_Top.Controls.Add(this.panel_MenuBar, 0, 0);
            this.tableLayoutPanel_Top.Controls.Add(this.panel_Views, 0, 1);
            this.tableLayoutPanel_Top.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Top.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Top.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Top.Name = "tableLayoutPanel_Top";
            this.tableLayoutPanel_Top.RowCount = 2;
            this.tableLayoutPanel_Top.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_Top.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_Top.Size = new System.Drawing.Size(1420, 70);
            this.tableLayoutPanel_Top.TabIndex = 0;
            // 
            // panel_MenuBar
            // 
            this.panel_MenuBar.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.panel_MenuBar.Controls.Add(this.menuStrip1);
            this.panel_MenuBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_MenuBar.Location = new System.Drawing.Point(1, 1);
            this.panel_MenuBar.Margin = new System.Windows.Forms.Padding(0);
            this.panel_MenuBar.Name = "panel_MenuBar";
            this.panel_MenuBar.Size = new System.Drawing.Size(1418, 33);
            this.panel_MenuBar.TabIndex = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.Transparent;
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileToolStripMenuItem,
            this.HelpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1418, 28);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // FileToolStripMenuItem
            // 
            this.FileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ExitToolStripMenuItem});
            this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
            this.FileToolStripMenuItem.ShortcutKeyDisplayString = "Alt+F";
            this.FileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F)));
            this.FileToolStripMenuItem.Size = new System.Drawing.Size(46, 24);
            this.FileToolStripMenuItem.Text = "File";
            // 
            // ExitToolStripMenuItem
            // 
            this.ExitToolStripMenuItem.Image = global::MailMigrationWizard.Properties.Resources.m_exit;
            this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            this.ExitToolStripMenuItem.ShortcutKeyDisplayString = "Alt+F4";
            this.ExitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.ExitToolStripMenuItem.Size = new System.Drawing.Size(169, 26);
            this.ExitToolStripMenuItem.Text = "Exit";
            this.ExitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // HelpToolStripMenuItem
            // 
            this.HelpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HelpContentsToolStripMenuItem,
            this.AboutUSToolStripMenuItem,
            this.BuyToolStripMenuItem,
            this.CheckPreReqToolStripMenuItem});
            this.HelpToolStripMenuItem.Name = "HelpToolStripMenuItem";
            this.HelpToolStripMenuItem.ShortcutKeyDisplayString = "Alt+H";
            this.HelpToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.H)));
            this.HelpToolStripMenuItem.Size = new System.Drawing.Size(55, 24);
            this.HelpToolStripMenuItem.Text = "Help";
            // 
            // HelpContentsToolStripMenuItem
            // 
            this.HelpContentsToolStripMenuItem.Image = global::MailMigrationWizard.Properties.Resources.help2;
            this.HelpContentsToolStripMenuItem.Name = "HelpContentsToolStripMenuItem";
            this.HelpContentsToolStripMenuItem.ShortcutKeyDisplayString = "F1";
            this.HelpContentsToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.HelpContentsToolStripMenuItem.Size = new System.Drawing.Size(265, 26);
            this.HelpContentsToolStripMenuItem.Text = "Help Contents";
            this.HelpContentsToolStripMenuItem.Click += new System.EventHandler(this.HelpContentsToolStripMenuItem_Click);
            // 
            // AboutUSToolStripMenuItem
            // 
            this.AboutUSToolStripMenuItem.Image = global::MailMigrationWizard.Properties.Resources.About;
            this.AboutUSToolStripMenuItem.Name = "AboutUSToolStripMenuItem";
            this.AboutUSToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.A)));
            this.AboutUSToolStripMenuItem.Size = new System.Drawing.Size(265, 26);
            this.AboutUSToolStripMenuItem.Text = "About Us";
            this.AboutUSToolStripMenuItem.Click += new System.EventHandler(this.AboutUSToolStripMenuItem_Click);
            // 
            // BuyToolStripMenuItem
            // 
            this.BuyToolStripMenuItem.Image = global::MailMigrationWizard.Properties.Resources.buy;
            this.BuyToolStripMenuItem.Name = "BuyToolStripMenuItem";
            this.BuyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.B)));
            this.BuyToolStripMenuItem.Size = new System.Drawing.Size(265, 26);
            this.BuyToolStripMenuItem.Text = "Buy";
            this.BuyToolStripMenuItem.Click += new System.EventHandler(this.BuyToolStripMenuItem_Click);
            // 
            // CheckPreReqToolStripMenuItem
            // 
            this.CheckPreReqToolStripMenuItem.Image = global::MailMigrationWizard.Properties.Resources.alert32;
            this.CheckPreReqToolStripMenuItem.Name = "CheckPreReqToolStripMenuItem";
            this.CheckPreReqToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.P)));
            this.CheckPreReqToolStripMenuItem.Size = new System.Drawing.Size(265, 26);
            this.CheckPreReqToolStripMenuItem.Text = "Check Pre-requisite";
            this.CheckPreReqToolStripMenuItem.Click += new System.EventHandler(this.CheckPreReqToolStripMenuItem_Click);
            // 
            // panel_Views
            // 
            this.panel_Views.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.panel_Views.Controls.Add(this.toolStrip_ViewBar);
            this.panel_Views.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Views.Location = new System.Drawing.Point(4, 38);
            this.panel_Views.Name = "panel_Views";
            this.panel_Views.Size = new System.Drawing.Size(1412, 28);
            this.panel_Views.TabIndex = 1;
            // 
            // toolStrip_ViewBar
            // 
            this.toolStrip_ViewBar.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_ViewBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip_ViewBar.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip_ViewBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HomeToolStripBtn,
            this.BuyToolStripBtn,
            this.toolStripButton2,
            this.ToolStripBtn_Lic_Details,
            this.ActivateBtn,
            this.toolStripButton1});
            this.toolStrip_ViewBar.Location = new System.Drawing.Point(0, 0);
            this.toolStrip_ViewBar.Name = "toolStrip_ViewBar";
            this.toolStrip_ViewBar.Size = new System.Drawing.Size(1412, 28);
            this.toolStrip_ViewBar.TabIndex = 0;
            this.toolStrip_ViewBar.Text = "toolStrip1";
            // 
            // HomeToolStripBtn
            // 
            this.HomeToolStripBtn.Image = global::MailMigrationWizard.Properties.Resources.m_home;
            this.HomeToolStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.HomeToolStripBtn.Name = "HomeToolStripBtn";
            this.HomeToolStripBtn.Size = new System.Drawing.Size(74, 25);
            this.HomeToolStripBtn.Text = "Home";
            this.HomeToolStripBtn.ToolTipText = "Move to home page";
            this.HomeToolStripBtn.Click += new System.EventHandler(this.HomeToolStripBtn_Click);
            // 
            // BuyToolStripBtn
            // 
            this.BuyToolStripBtn.Image = global::MailMigrationWizard.Properties.Resources.buy;
            this.BuyToolStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BuyToolStripBtn.Name = "BuyToolStripBtn";
            this.BuyToolStripBtn.Size = new System.Drawing.Size(57, 25);
            this.BuyToolStripBtn.Text = "Buy";
            this.BuyToolStripBtn.ToolTipText = "Purchase full version (Alt+B)";
            this.BuyToolStripBtn.Click += new System.EventHandler(this.BuyToolStripBtn_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Image = global::MailMigrationWizard.Properties.Resources.help2;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(65, 25);
            this.toolStripButton2.Text = "Help";
            this.toolStripButton2.ToolTipText = "Get help (F1)";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // ToolStripBtn_Lic_Details
            // 
            this.ToolStripBtn_Lic_Details.Image = global::MailMigrationWizard.Properties.Resources.About;
            this.ToolStripBtn_Lic_Details.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolStripBtn_Lic_Details.Name = "ToolStripBtn_Lic_Details";
            this.ToolStripBtn_Lic_Details.Size = new System.Drawing.Size(158, 25);
            this.ToolStripBtn_Lic_Details.Text = "Get &License Details";
            this.ToolStripBtn_Lic_Details.ToolTipText = "Get License Details(Alt+L)";
            this.ToolStripBtn_Lic_Details.Click += new System.EventHandler(this.ToolStripBtn_Lic_Details_Click);
            // 
            // ActivateBtn
            // 
            this.ActivateBtn.Image = global::MailMigrationWizard.Properties.Resources.key16;
            this.ActivateBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ActivateBtn.Name = "ActivateBtn";
            this.ActivateBtn.Size = new System.Drawing.Size(87, 25);
            this.ActivateBtn.Text = "A&ctivate";
            this.ActivateBtn.ToolTipText = "Activate the tool(Alt+C)";
            this.ActivateBtn.Click += new System.EventHandler(this.ActivateBtn_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = global::MailMigrationWizard.Properties.Resources.m_exit;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(57, 25);
            this.toolStripButton1.Text = "Exit";
            this.toolStripButton1.ToolTipText = "Close application (Alt+F4)";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // panel_Bottom
            // 
            this.panel_Bottom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Bottom.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.panel_Bottom.Location = new System.Drawing.Point(1, 788);
            this.panel_Bottom.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Bottom.Name = "panel_Bottom";
            this.panel_Bottom.Size = new System.Drawing.Size(1420, 30);
            this.panel_Bottom.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.InsetDouble;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel_Step, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel_Main, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 72);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1420, 715);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // panel_Step
            // 
            this.panel_Step.BackColor = System.Drawing.Color.White;
            this.panel_Step.BackgroundImage = global::MailMigrationWizard.Properties.Resources.steps1;
            this.panel_Step.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel_Step.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Step.Location = new System.Drawing.Point(3, 3);
            this.panel_Step.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Step.Name = "panel_Step";
            this.panel_Step.Size = new System.Drawing.Size(180, 709);
            this.panel_Step.TabIndex = 0;
            // 
            // panel_Main
            // 
            this.panel_Main.BackColor = System.Drawing.Color.Transparent;
            this.panel_Main.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Main.Location = new System.Drawing.Point(186, 3);
            this.panel_Main.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Main.Name = "panel_Main";
            this.panel_Main.Size = new System.Drawing.Size(1231, 709);
            this.panel_Main.TabIndex = 1;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1422, 819);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "MainForm";
            this.Text = "Mail Migration Wizard";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.tableLayoutPanel_Top.ResumeLayout(false);
            this.panel_MenuBar.ResumeLayout(false);
            this.panel_MenuBar.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel_Views.ResumeLayout(false);
            this.panel_Views.PerformLayout();
            this.toolStrip_ViewBar.ResumeLayout(false);
            this.toolStrip_ViewBar.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
