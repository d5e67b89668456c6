/*
 * Main window of a tool that lists the fonts installed on this PC, downloads their files to a
 * printer's Flash, SD card or DRAM, shows each memory's totals and file list, and deletes selected
 * files with KILL commands. One Printer object holds the connection. The constructor loads saved
 * settings from isolated storage and fills the connection combo and font list, and the Shown event
 * runs the first RefreshPrinterData. Handlers that change the connection or the printer's files
 * follow RefreshPrinterData with UpdateDownloadButtonEnable. Picking a font loads its FontData
 * into transferData, and its checked styles set the download size. On close, if connected,
 * Fonts.def is written on a pool thread behind a modal progress window, then settings are saved
 * and the printer disposed.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.IO.IsolatedStorage;
using System.Xml;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Threading;
using System.Net;
using System.Collections.Generic;


namespace CyvaRia.FontDirect
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		#region Private Data

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TabControl memoryTabCtrl;
		private System.Windows.Forms.TabPage dramTab;
		private System.Windows.Forms.TabPage flashTab;
		private System.Windows.Forms.TabPage cardTab;
		private System.Windows.Forms.Label printerType;
		private System.Windows.Forms.ListBox fileListDRAM;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox totalDRAM;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button refreshPrinterData;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox freeDRAM;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox freeFlash;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox totalFlash;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ListBox fileListFlash;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox freeCard;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox totalCard;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ListBox fileListCard;
		private System.Windows.Forms.Button formatDRAM;
		private System.Windows.Forms.Button formatFlash;
		private System.Windows.Forms.Button formatCard;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Button closeButton;
        private ComboBox connectionCombo;
        private Button connectionButton;
        private Label label16;
        private Button downloadButton;
		#endregion

		/// <summary>
		/// Set while the constructor fills connectionCombo, so connectionCombo_SelectedIndexChanged
		/// ignores the selection changes made there and does not connect during construction. The
		/// constructor clears it as its last step.
		/// </summary>
		bool isInitialising = true;

        /// <summary>
        /// The single printer connection, shared by the handlers and by the background
        /// CreateDefinitionFile. LoadSettings fills its PortName, IPAddress and CommSettings,
        /// SaveSettings writes them back, and Form1_FormClosed disposes it.
        /// </summary>
        Printer printer = new Printer();
        private ImageList imageList1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem helpToolStripMenuItem;
		private ToolStripMenuItem aboutFontDirectToolStripMenuItem;
        private ListView fontListView;
        private ColumnHeader columnHeader1;
        private ProgressBar progressBar;
		private ToolStripMenuItem contentsToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator1;
        private Label label21;
        private Label downloadSizeLabel;
        private Label label19;
        private SelectionListBox transferListBox;

        /// <summary>
        /// FontData of the font picked in fontListView, or null when the lookup failed.
        /// transferListBox's items are its FontFiles in the same order, so a list index is also a
        /// FontFiles index.
        /// </summary>
        FontData transferData;
        
        /// <summary>
        /// Disposes the designer's component container, which owns imageList1, before the base
        /// form. The printer is disposed in Form1_FormClosed instead.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.connectionButton = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.connectionCombo = new System.Windows.Forms.ComboBox();
            this.refreshPrinterData = new System.Windows.Forms.Button();
            this.printerType = new System.Windows.Forms.Label();
            this.memoryTabCtrl = new System.Windows.Forms.TabControl();
            this.flashTab = new System.Windows.Forms.TabPage();
            this.formatFlash = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.freeFlash = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.totalFlash = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.fileListFlash = new System.Windows.Forms.ListBox();
            this.cardTab = new System.Windows.Forms.TabPage();
            this.formatCard = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.freeCard = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.totalCard = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.fileListCard = new System.Windows.Forms.ListBox();
            this.dramTab = new System.Windows.Forms.TabPage();
            this.formatDRAM = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.freeDRAM = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.totalDRAM = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.fileListDRAM = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label21 = new System.Windows.Forms.Label();
            this.downloadSizeLabel = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.fontListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.downloadButton = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.closeButton = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutFontDirectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transferListBox = new CyvaRia.FontDirect.SelectionListBox();
            this.groupBox1.SuspendLayout();
            this.memoryTabCtrl.SuspendLayout();
            this.flashTab.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.cardTab.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.dramTab.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.progressBar);
            this.groupBox1.Controls.Add(this.connectionButton);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.connectionCombo);
            this.groupBox1.Controls.Add(this.refreshPrinterData);
            this.groupBox1.Controls.Add(this.printerType);
            this.groupBox1.Controls.Add(this.memoryTabCtrl);
            this.groupBox1.Location = new System.Drawing.Point(9, 29);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(309, 459);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Printer";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(15, 395);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(278, 14);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 7;
            // 
            // connectionButton
            // 
            this.connectionButton.Location = new System.Drawing.Point(192, 56);
            this.connectionButton.Name = "connectionButton";
            this.connectionButton.Size = new System.Drawing.Size(91, 23);
            this.connectionButton.TabIndex = 6;
            this.connectionButton.Text = "Configure...";
            this.connectionButton.UseVisualStyleBackColor = true;
            this.connectionButton.Click += new System.EventHandler(this.connectionButton_Click);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(23, 61);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(67, 13);
            this.label16.TabIndex = 5;
            this.label16.Text = "Connection :";
            // 
            // connectionCombo
            // 
            this.connectionCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.connectionCombo.FormattingEnabled = true;
            this.connectionCombo.Location = new System.Drawing.Point(96, 57);
            this.connectionCombo.Name = "connectionCombo";
            this.connectionCombo.Size = new System.Drawing.Size(87, 21);
            this.connectionCombo.TabIndex = 4;
            this.connectionCombo.SelectedIndexChanged += new System.EventHandler(this.connectionCombo_SelectedIndexChanged);
            // 
            // refreshPrinterData
            // 
            this.refreshPrinterData.Location = new System.Drawing.Point(66, 426);
            this.refreshPrinterData.Name = "refreshPrinterData";
            this.refreshPrinterData.Size = new System.Drawing.Size(176, 23);
            this.refreshPrinterData.TabIndex = 3;
            this.refreshPrinterData.Text = "Retry Connection";
            this.refreshPrinterData.UseVisualStyleBackColor = true;
            this.refreshPrinterData.Click += new System.EventHandler(this.refreshPrinterData_Click);
            // 
            // printerType
            // 
            this.printerType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.printerType.Location = new System.Drawing.Point(23, 26);
            this.printerType.Name = "printerType";
            this.printerType.Size = new System.Drawing.Size(260, 20);
            this.printerType.TabIndex = 3;
            this.printerType.Text = "label1";
            this.printerType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // memoryTabCtrl
            // 
            this.memoryTabCtrl.Controls.Add(this.flashTab);
            this.memoryTabCtrl.Controls.Add(this.cardTab);
            this.memoryTabCtrl.Controls.Add(this.dramTab);
            this.memoryTabCtrl.Location = new System.Drawing.Point(15, 93);
            this.memoryTabCtrl.Name = "memoryTabCtrl";
            this.memoryTabCtrl.SelectedIndex = 0;
            this.memoryTabCtrl.Size = new System.Drawing.Size(278, 297);
            this.memoryTabCtrl.TabIndex = 2;
            this.memoryTabCtrl.Selected += new System.Windows.Forms.TabControlEventHandler(this.memoryTabCtrl_Selected);
            // 
            // flashTab
            // 
            this.flashTab.BackColor = System.Drawing.SystemColors.Control;
            this.flashTab.Controls.Add(this.formatFlash);
            this.flashTab.Controls.Add(this.label7);
            this.flashTab.Controls.Add(this.groupBox3);
            this.flashTab.Controls.Add(this.fileListFlash);
            this.flashTab.Location = new System.Drawing.Point(4, 22);
            this.flashTab.Name = "flashTab";
            this.flashTab.Padding = new System.Windows.Forms.Padding(3);
            this.flashTab.Size = new System.Drawing.Size(270, 271);
            this.flashTab.TabIndex = 1;
            this.flashTab.Text = "Flash";
            // 
            // formatFlash
            // 
            this.formatFlash.Location = new System.Drawing.Point(48, 238);
            this.formatFlash.Name = "formatFlash";
            this.formatFlash.Size = new System.Drawing.Size(170, 23);
            this.formatFlash.TabIndex = 6;
            this.formatFlash.Text = "Delete Selected Flash Files";
            this.formatFlash.UseVisualStyleBackColor = true;
            this.formatFlash.Click += new System.EventHandler(this.formatFlash_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 12);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(34, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Files :";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.freeFlash);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.totalFlash);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Location = new System.Drawing.Point(10, 175);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(251, 53);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Memory";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(223, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(21, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "KB";
            // 
            // freeFlash
            // 
            this.freeFlash.Location = new System.Drawing.Point(178, 18);
            this.freeFlash.Name = "freeFlash";
            this.freeFlash.ReadOnly = true;
            this.freeFlash.Size = new System.Drawing.Size(42, 20);
            this.freeFlash.TabIndex = 4;
            this.freeFlash.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(143, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(34, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "Free :";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(89, 22);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(21, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "KB";
            // 
            // totalFlash
            // 
            this.totalFlash.Location = new System.Drawing.Point(45, 18);
            this.totalFlash.Name = "totalFlash";
            this.totalFlash.ReadOnly = true;
            this.totalFlash.Size = new System.Drawing.Size(42, 20);
            this.totalFlash.TabIndex = 1;
            this.totalFlash.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(7, 22);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(37, 13);
            this.label10.TabIndex = 0;
            this.label10.Text = "Total :";
            // 
            // fileListFlash
            // 
            this.fileListFlash.FormattingEnabled = true;
            this.fileListFlash.Location = new System.Drawing.Point(10, 28);
            this.fileListFlash.Name = "fileListFlash";
            this.fileListFlash.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.fileListFlash.Size = new System.Drawing.Size(251, 134);
            this.fileListFlash.TabIndex = 4;
            this.fileListFlash.SelectedIndexChanged += new System.EventHandler(this.fileListFlash_SelectedIndexChanged);
            // 
            // cardTab
            // 
            this.cardTab.BackColor = System.Drawing.SystemColors.Control;
            this.cardTab.Controls.Add(this.formatCard);
            this.cardTab.Controls.Add(this.label12);
            this.cardTab.Controls.Add(this.groupBox4);
            this.cardTab.Controls.Add(this.fileListCard);
            this.cardTab.Location = new System.Drawing.Point(4, 22);
            this.cardTab.Name = "cardTab";
            this.cardTab.Size = new System.Drawing.Size(270, 271);
            this.cardTab.TabIndex = 2;
            this.cardTab.Text = "SD Card";
            // 
            // formatCard
            // 
            this.formatCard.Location = new System.Drawing.Point(48, 239);
            this.formatCard.Name = "formatCard";
            this.formatCard.Size = new System.Drawing.Size(170, 23);
            this.formatCard.TabIndex = 6;
            this.formatCard.Text = "Delete Selected Card Files";
            this.formatCard.UseVisualStyleBackColor = true;
            this.formatCard.Click += new System.EventHandler(this.formatCard_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 12);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(34, 13);
            this.label12.TabIndex = 3;
            this.label12.Text = "Files :";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.freeCard);
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.totalCard);
            this.groupBox4.Controls.Add(this.label15);
            this.groupBox4.Location = new System.Drawing.Point(10, 175);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(251, 53);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Memory";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(223, 22);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(21, 13);
            this.label11.TabIndex = 5;
            this.label11.Text = "KB";
            // 
            // freeCard
            // 
            this.freeCard.Location = new System.Drawing.Point(178, 18);
            this.freeCard.Name = "freeCard";
            this.freeCard.ReadOnly = true;
            this.freeCard.Size = new System.Drawing.Size(42, 20);
            this.freeCard.TabIndex = 4;
            this.freeCard.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(143, 22);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(34, 13);
            this.label13.TabIndex = 3;
            this.label13.Text = "Free :";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(89, 22);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(21, 13);
            this.label14.TabIndex = 2;
            this.label14.Text = "KB";
            // 
            // totalCard
            // 
            this.totalCard.Location = new System.Drawing.Point(45, 18);
            this.totalCard.Name = "totalCard";
            this.totalCard.ReadOnly = true;
            this.totalCard.Size = new System.Drawing.Size(42, 20);
            this.totalCard.TabIndex = 1;
            this.totalCard.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(7, 22);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(37, 13);
            this.label15.TabIndex = 0;
            this.label15.Text = "Total :";
            // 
            // fileListCard
            // 
            this.fileListCard.FormattingEnabled = true;
            this.fileListCard.Location = new System.Drawing.Point(10, 28);
            this.fileListCard.Name = "fileListCard";
            this.fileListCard.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.fileListCard.Size = new System.Drawing.Size(251, 134);
            this.fileListCard.TabIndex = 4;
            this.fileListCard.SelectedIndexChanged += new System.EventHandler(this.fileListCard_SelectedIndexChanged);
            // 
            // dramTab
            // 
            this.dramTab.BackColor = System.Drawing.SystemColors.Control;
            this.dramTab.Controls.Add(this.formatDRAM);
            this.dramTab.Controls.Add(this.groupBox2);
            this.dramTab.Controls.Add(this.fileListDRAM);
            this.dramTab.Controls.Add(this.label1);
            this.dramTab.Location = new System.Drawing.Point(4, 22);
            this.dramTab.Name = "dramTab";
            this.dramTab.Padding = new System.Windows.Forms.Padding(3);
            this.dramTab.Size = new System.Drawing.Size(270, 271);
            this.dramTab.TabIndex = 0;
            this.dramTab.Text = "DRAM";
            // 
            // formatDRAM
            // 
            this.formatDRAM.Location = new System.Drawing.Point(48, 239);
            this.formatDRAM.Name = "formatDRAM";
            this.formatDRAM.Size = new System.Drawing.Size(170, 23);
            this.formatDRAM.TabIndex = 3;
            this.formatDRAM.Text = "Delete Selected DRAM Files";
            this.formatDRAM.UseVisualStyleBackColor = true;
            this.formatDRAM.Click += new System.EventHandler(this.formatDRAM_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.freeDRAM);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.totalDRAM);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(9, 175);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(251, 53);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Memory";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(223, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(21, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "KB";
            // 
            // freeDRAM
            // 
            this.freeDRAM.Location = new System.Drawing.Point(178, 18);
            this.freeDRAM.Name = "freeDRAM";
            this.freeDRAM.ReadOnly = true;
            this.freeDRAM.Size = new System.Drawing.Size(42, 20);
            this.freeDRAM.TabIndex = 4;
            this.freeDRAM.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(143, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Free :";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(89, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(21, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "KB";
            // 
            // totalDRAM
            // 
            this.totalDRAM.Location = new System.Drawing.Point(45, 18);
            this.totalDRAM.Name = "totalDRAM";
            this.totalDRAM.ReadOnly = true;
            this.totalDRAM.Size = new System.Drawing.Size(42, 20);
            this.totalDRAM.TabIndex = 1;
            this.totalDRAM.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Total :";
            // 
            // fileListDRAM
            // 
            this.fileListDRAM.FormattingEnabled = true;
            this.fileListDRAM.Location = new System.Drawing.Point(9, 28);
            this.fileListDRAM.MultiColumn = true;
            this.fileListDRAM.Name = "fileListDRAM";
            this.fileListDRAM.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.fileListDRAM.Size = new System.Drawing.Size(251, 134);
            this.fileListDRAM.TabIndex = 1;
            this.fileListDRAM.SelectedIndexChanged += new System.EventHandler(this.fileListDRAM_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Files :";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label21);
            this.groupBox5.Controls.Add(this.downloadSizeLabel);
            this.groupBox5.Controls.Add(this.label19);
            this.groupBox5.Controls.Add(this.transferListBox);
            this.groupBox5.Controls.Add(this.fontListView);
            this.groupBox5.Controls.Add(this.downloadButton);
            this.groupBox5.Location = new System.Drawing.Point(330, 29);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(270, 459);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Available Fonts";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(235, 400);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(21, 13);
            this.label21.TabIndex = 11;
            this.label21.Text = "KB";
            // 
            // downloadSizeLabel
            // 
            this.downloadSizeLabel.Location = new System.Drawing.Point(198, 400);
            this.downloadSizeLabel.Name = "downloadSizeLabel";
            this.downloadSizeLabel.Size = new System.Drawing.Size(37, 13);
            this.downloadSizeLabel.TabIndex = 10;
            this.downloadSizeLabel.Text = "99999";
            this.downloadSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(90, 400);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(111, 13);
            this.label19.TabIndex = 9;
            this.label19.Text = "Total Download Size :";
            // 
            // fontListView
            // 
            this.fontListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.fontListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.fontListView.HideSelection = false;
            this.fontListView.Location = new System.Drawing.Point(11, 18);
            this.fontListView.MultiSelect = false;
            this.fontListView.Name = "fontListView";
            this.fontListView.Size = new System.Drawing.Size(247, 300);
            this.fontListView.TabIndex = 7;
            this.fontListView.UseCompatibleStateImageBehavior = false;
            this.fontListView.View = System.Windows.Forms.View.Details;
            this.fontListView.SelectedIndexChanged += new System.EventHandler(this.fontListView_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 247;
            // 
            // downloadButton
            // 
            this.downloadButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.downloadButton.ImageIndex = 0;
            this.downloadButton.ImageList = this.imageList1;
            this.downloadButton.Location = new System.Drawing.Point(34, 426);
            this.downloadButton.Name = "downloadButton";
            this.downloadButton.Size = new System.Drawing.Size(201, 23);
            this.downloadButton.TabIndex = 6;
            this.downloadButton.Text = "Download to Printer DRAM";
            this.downloadButton.UseVisualStyleBackColor = true;
            this.downloadButton.Click += new System.EventHandler(this.downloadButton_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "112_LeftArrowShort_Blue_16x16_72.png");
            this.imageList1.Images.SetKeyName(1, "112_LeftArrowShort_Grey_16x16_72.png");
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(524, 498);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(611, 24);
            this.menuStrip1.TabIndex = 5;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.toolStripSeparator1,
            this.aboutFontDirectToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.contentsToolStripMenuItem.Text = "Contents";
            this.contentsToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(171, 6);
            // 
            // aboutFontDirectToolStripMenuItem
            // 
            this.aboutFontDirectToolStripMenuItem.Name = "aboutFontDirectToolStripMenuItem";
            this.aboutFontDirectToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.aboutFontDirectToolStripMenuItem.Text = "About FontDirect...";
            this.aboutFontDirectToolStripMenuItem.Click += new System.EventHandler(this.aboutFontDirectToolStripMenuItem_Click);
            // 
            // transferListBox
            // 
            this.transferListBox.CheckOnClick = true;
            this.transferListBox.FormattingEnabled = true;
            this.transferListBox.Location = new System.Drawing.Point(11, 324);
            this.transferListBox.Name = "transferListBox";
            this.transferListBox.Size = new System.Drawing.Size(247, 64);
            this.transferListBox.TabIndex = 8;
            this.transferListBox.ThreeDCheckBoxes = true;
            this.transferListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.transferListBox_ItemCheck);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(611, 531);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "FontDirect";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.memoryTabCtrl.ResumeLayout(false);
            this.flashTab.ResumeLayout(false);
            this.flashTab.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.cardTab.ResumeLayout(false);
            this.cardTab.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.dramTab.ResumeLayout(false);
            this.dramTab.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        #region Main Form Members

        public Form1()
        {
            isInitialising = true;

            InitializeComponent();

            // read the saved settings
            LoadSettings();
            
            // set up connection data
            connectionCombo.Items.Add("USB");
            
            // Entries run USB, then each serial port name reported by the system, then Ethernet.
            // ToConnectionType maps these strings to a connection type.
            string[] ports = SerialPort.GetPortNames();
            foreach (string port in ports)
            {
                connectionCombo.Items.Add(port);
            }

            connectionCombo.Items.Add("Ethernet");

            // Index 0 (USB) gives a default selection before the saved port name is applied on the
            // next line.
            connectionCombo.SelectedIndex = 0;

            connectionCombo.SelectedItem = printer.PortName;
            // The button reads Resources.select for Ethernet and Resources.configure otherwise,
            // and it is usable only for serial or Ethernet. connectionCombo_SelectedIndexChanged
            // repeats the same rule after each change.
            connectionButton.Text = (printer.ToConnectionType((string)connectionCombo.SelectedItem) == Printer.ConnectionType.Ethernet) ?
                                     Resources.select : Resources.configure;
            connectionButton.Enabled = printer.ToConnectionType((string)connectionCombo.SelectedItem) == Printer.ConnectionType.Serial ||
                                     printer.ToConnectionType((string)connectionCombo.SelectedItem) == Printer.ConnectionType.Ethernet;

            // Flash is tab 0 and shown first, so the button starts with the Flash wording. Index 1
            // is the grey arrow in imageList1, used while nothing can be downloaded.
            downloadButton.Text = Resources.downloadFlash;
            downloadButton.ImageIndex = 1;
            downloadButton.Enabled = false;

            // get the list of installed font families
            InstalledFontCollection installedFonts = new InstalledFontCollection();
			
            // and populate the font list
            foreach (FontFamily fontFamily in installedFonts.Families)
            {
                // Each installed family becomes one list item drawn in its own typeface at 10
                // points.
                ListViewItem item = new ListViewItem();

                fontListView.Items.Add(item);

                item.Text = fontFamily.Name;

                Font font = item.Font;
                FontStyle style = FontStyle.Regular;

                // Enum.GetValues yields Regular, Bold, Italic, Underline, Strikeout in value
                // order, so the first style the family supports is used. A family with no Regular
                // face would otherwise make the Font constructor throw.
                foreach (FontStyle fontStyle in Enum.GetValues(typeof(FontStyle)))
                {
                    if (fontFamily.IsStyleAvailable(fontStyle))
                    {
                        style = fontStyle;
                        break;
                    }
                }

                item.Font = new Font(fontFamily, 10, style, GraphicsUnit.Point);

            }

            // Replaces the designer's placeholder size text.
            downloadSizeLabel.Text = "0";

            isInitialising = false;
		}

        /// <summary>
        /// Overwrites FontDirect.xml in the user's isolated store with a Settings/Printer element
        /// holding port name, IP address and serial settings. Enums are stored as their integer
        /// values, which LoadSettings casts back.
        /// </summary>
        private void SaveSettings()
        {
            // save the application's settings
            IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForDomain();
            IsolatedStorageFileStream stream = new IsolatedStorageFileStream("FontDirect.xml", FileMode.Create,
                                                                             FileAccess.Write);

            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);

            writer.Formatting = Formatting.Indented;

            // write the XML header
            writer.WriteStartDocument();

            // start the settings element
            writer.WriteStartElement("Settings");
            
            // write the printer settings
            writer.WriteStartElement("Printer");

            writer.WriteStartElement("PortName");
            writer.WriteValue(printer.PortName);
            writer.WriteEndElement();

            writer.WriteStartElement("IPAddress");
            // The address is saved as text for IPAddress.Parse. An unset IPAddress.None is saved
            // too and parses back equal to it, which the Ethernet check in
            // connectionCombo_SelectedIndexChanged relies on.
            writer.WriteValue(printer.IPAddress.ToString());
            writer.WriteEndElement();

            CommSettings settings = printer.CommSettings;
            
            writer.WriteStartElement("BaudRate");
            writer.WriteValue(settings.BaudRate);
            writer.WriteEndElement();

            writer.WriteStartElement("Parity");
            writer.WriteValue((int)settings.Parity);
            writer.WriteEndElement();

            writer.WriteStartElement("DataBits");
            writer.WriteValue(settings.DataBits);
            writer.WriteEndElement();

            writer.WriteStartElement("StopBits");
            writer.WriteValue((int)settings.StopBits);
            writer.WriteEndElement();

            writer.WriteStartElement("Handshake");
            writer.WriteValue((int)settings.Handshake);
            writer.WriteEndElement();

            writer.WriteEndElement();

            // end the settings element
            writer.WriteEndElement();

            // Flushing before Close makes sure all buffered XML reaches the isolated stream. The
            // writer, stream and store are then closed in that order.
            writer.Flush();

            writer.Close();
            stream.Close();
            file.Close();
        }

        /// <summary>
        /// Reads the file written by SaveSettings, if present, and applies each known element to
        /// printer as it is met. Serial elements missing from the file keep the defaults built
        /// below, and with no file at all printer is left untouched.
        /// </summary>
        private void LoadSettings()
        {
            IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForDomain();

            string[] names;

            // Retrieve the list of stored files.
            names = file.GetFileNames("FontDirect.xml");

            foreach (string name in names)
            {
                // GetFileNames takes a search pattern, so the exact name is checked again before
                // opening.
                if( name == "FontDirect.xml")
                {
                    StreamReader stream = new StreamReader(
                                        new IsolatedStorageFileStream("FontDirect.xml",
                                                                      FileMode.Open,
                                                                      file));

                    XmlTextReader reader = new XmlTextReader(stream);
                    // With no resolver, the reader does not fetch any external DTD or entity the
                    // file refers to.
                    reader.XmlResolver = null;

                    // Defaults for any serial element absent from the file: 9600 baud, no parity,
                    // 8 data bits, one stop bit, RTS plus XON/XOFF.
                    CommSettings settings = new CommSettings(9600, Parity.None, 8, StopBits.One, Handshake.RequestToSendXOnXOff);
                    
                    while (reader.Read())
                    {
                        // Elements are matched by name at any depth. ReadString consumes the
                        // element's text, so the next Read moves past its end tag. A value that
                        // fails int.Parse or IPAddress.Parse throws out through the constructor.
                        switch (reader.Name)
                        {
                            case "PortName":
                                printer.PortName = reader.ReadString();
                                break;

                            case "IPAddress":
                                printer.IPAddress = IPAddress.Parse(reader.ReadString());
                                break;

                            case "BaudRate":
                                settings.BaudRate = int.Parse(reader.ReadString());
                                break;

                            case "Parity":
                                settings.Parity = (Parity)int.Parse(reader.ReadString());
                                break;

                            case "DataBits":
                                settings.DataBits = int.Parse(reader.ReadString());
                                break;

                            case "StopBits":
                                settings.StopBits = (StopBits)int.Parse(reader.ReadString());
                                break;

                            case "Handshake":
                                settings.Handshake = (Handshake)int.Parse(reader.ReadString());
                                break;
                        }

                    }

                    // The serial settings are applied as one value after the whole file is read.
                    printer.CommSettings = settings;

                    stream.Close();
                }
            }

            file.Close();
        }

        /// <summary>
        /// The first query runs once the form is on screen. Unlike the retry button, it shows no
        /// warning when no printer answers.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            RefreshPrinterData();
        }

        private void refreshPrinterData_Click(object sender, System.EventArgs e)
        {
            RefreshPrinterData();

            UpdateDownloadButtonEnable();

            // Still not connected after the refresh means the retry found nothing, so the user is
            // warned.
            if (!printer.IsConnected)
            {
                MessageBox.Show(Resources.noPrintersFound,
                  Application.ProductName,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Queries the printer through GetData, which drives progressBar. On success it fills the
        /// totals, free space and file lists for DRAM, Flash and SD card; on failure it blanks them
        /// and enables retry. The delete buttons end up disabled in both cases, because the
        /// reloaded lists have no selection. The download button is left alone, so callers follow
        /// with UpdateDownloadButtonEnable.
        /// </summary>
        protected void RefreshPrinterData()
        {
            Cursor oldCursor = Cursor.Current;

            Cursor.Current = Cursors.WaitCursor;

			// Check if a printer  is attached to a port and get printer data from it.
			if (printer.GetData(this.progressBar))
			{
				Collection<string> files = null;
				
				printerType.ForeColor = Color.FromKnownColor( KnownColor.ControlText );
				printerType.Text = printer.Type;

                // Retry is offered only while no printer answers.
                refreshPrinterData.Enabled = false;

                // DRAM data
                totalDRAM.Text = printer.TotalMemory(Printer.MemoryType.DRAM).ToString();
                freeDRAM.Text = printer.FreeMemory(Printer.MemoryType.DRAM).ToString();
                
                // Get Directory List
                files = printer.FileList(Printer.MemoryType.DRAM);

                // Lists are cleared before refilling so repeated refreshes do not duplicate names.
                fileListDRAM.Items.Clear();

                foreach (string filename in files)
                {
                    fileListDRAM.Items.Add(filename);
                }

                // Flash data
                totalFlash.Text = printer.TotalMemory(Printer.MemoryType.Flash).ToString();
				freeFlash.Text = printer.FreeMemory(Printer.MemoryType.Flash).ToString();

				// Get Directory List
                files = printer.FileList(Printer.MemoryType.Flash);

                fileListFlash.Items.Clear();

				foreach(string filename in files) 
				{
					fileListFlash.Items.Add( filename );
				}

                // Card data
                totalCard.Text = printer.TotalMemory(Printer.MemoryType.Card).ToString();
                freeCard.Text = printer.FreeMemory(Printer.MemoryType.Card).ToString();
                
                // Get Directory List
                files = printer.FileList(Printer.MemoryType.Card);

                fileListCard.Items.Clear();

                foreach (string filename in files)
                {
                    fileListCard.Items.Add(filename);
                }
            }
			else
			{
				// Red text marks the missing printer. The memories are blanked so figures from an
				// earlier connection are not left on screen.
				printerType.ForeColor = Color.Red;
				printerType.Text = "No Printer Connected";

                refreshPrinterData.Enabled = true;

                // DRAM
                totalDRAM.Text = "";
                freeDRAM.Text = "";
                fileListDRAM.Items.Clear();

                // Flash
                totalFlash.Text = "";
                freeFlash.Text = "";
                fileListFlash.Items.Clear();

                // Card
                totalCard.Text = "";
                freeCard.Text = "";
                fileListCard.Items.Clear();
			}

            formatFlash.Enabled = formatCard.Enabled = formatDRAM.Enabled = false;

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Sends one KILL command per selected SD card file, with the E prefix before the quoted
        /// name. The confirmation replaces %1 with the selection count, so 3 selected files put 3
        /// in the message.
        /// </summary>
        private void formatCard_Click(object sender, System.EventArgs e)
        {
            string command = "";

            string msgTemplate = Resources.formatCard;

            if (MessageBox.Show(msgTemplate.Replace("%1",
                fileListCard.SelectedIndices.Count.ToString()),
                Resources.formatCardTitle,
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                foreach (int index in fileListCard.SelectedIndices)
                {
                    // remove the file from the card
                    command = "KILL E,\"" + fileListCard.Items[index].ToString() + "\"\r\n";

                    // Commands go out back to back and no reply is read. The three-second sleep
                    // below runs on the UI thread and gives the printer time to delete before the
                    // lists are reread.
                    printer.SendCommand(command);
                }

                // wait for the command to complete
                Thread.Sleep(3000);

                // update our data on the printer
                RefreshPrinterData();

                UpdateDownloadButtonEnable();
            }
        }

        /// <summary>
        /// Same flow as formatCard_Click, but flash files use the F prefix.
        /// </summary>
        private void formatFlash_Click(object sender, System.EventArgs e)
        {
            string command = "";

            string msgTemplate = Resources.formatFlash;

            if (MessageBox.Show(msgTemplate.Replace("%1",
                fileListFlash.SelectedIndices.Count.ToString()),
                Resources.formatFlashTitle,
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                foreach (int index in fileListFlash.SelectedIndices)
                {
                    // remove the file from flash
                    command = "KILL F,\"" + fileListFlash.Items[index].ToString() + "\"\r\n";

                    printer.SendCommand(command);
                }

                // wait for the command to complete
                Thread.Sleep(3000);

                // update our data on the printer
                RefreshPrinterData();

                UpdateDownloadButtonEnable();
            }
        }

        /// <summary>
        /// Same flow again; DRAM commands carry no device prefix before the quoted name.
        /// </summary>
        private void formatDRAM_Click(object sender, System.EventArgs e)
        {
            string command = "";

            string msgTemplate = Resources.formatDRAM;

            if (MessageBox.Show(msgTemplate.Replace("%1", 
                fileListDRAM.SelectedIndices.Count.ToString()),
                Resources.formatDRAMTitle,
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                foreach (int index in fileListDRAM.SelectedIndices)
                {
                    // remove the file from DRAM
                    command = "KILL \"" + fileListDRAM.Items[index].ToString() + "\"\r\n";

                    printer.SendCommand(command);
                }

                // wait for the command to complete
                Thread.Sleep(3000);

                // update our data on the printer
                RefreshPrinterData();

                UpdateDownloadButtonEnable();
            }
        }

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			// Close rather than Application.Exit: under Mono, Exit disposes the form without raising
			// FormClosed, which writes Fonts.def and saves the settings.
			this.Close();
		}

		/// <summary>
		/// Connects using the new selection and then refreshes. Choosing Ethernet while the address
		/// is IPAddress.None first asks for an address; cancelling still calls Connect with
		/// IPAddress.None. In every other case the selected text itself (USB, a port name or
		/// Ethernet) is passed to Connect.
		/// </summary>
		private void connectionCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (isInitialising)
				return;

            Printer.ConnectionType connType = printer.ToConnectionType((string)connectionCombo.SelectedItem);

            if (connType == Printer.ConnectionType.Ethernet && printer.IPAddress.Equals(IPAddress.None))
            {
                EthernetDialog dialog = new EthernetDialog(this);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    printer.Connect(dialog.IPAddress);
                }
                else
                {
                    printer.Connect(IPAddress.None);
                }
            }
            else
            {
                printer.Connect((string)connectionCombo.SelectedItem);
            }

			RefreshPrinterData();

            UpdateDownloadButtonEnable();

            connectionButton.Enabled = connType == Printer.ConnectionType.Serial ||
                                     connType == Printer.ConnectionType.Ethernet;

            connectionButton.Text = (connType == Printer.ConnectionType.Ethernet) ?
                                     Resources.select : Resources.configure;
        }

		/// <summary>
		/// When connected, Fonts.def is built on a pool thread while a modal ProgressWindow is
		/// shown, and ShowDialog blocks here until that window closes. The restart notice appears
		/// only when connected and Program.CallerName is set, with %1 replaced by that name.
		/// </summary>
		private void Form1_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
            if (printer.IsConnected)
            {
                ProgressWindow progressWindow = new ProgressWindow();

                Thread.Sleep(500);  // let the progress window come up

                // Create the font definition file on a background thread
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.CreateDefinitionFile), progressWindow);

                progressWindow.ShowDialog();
            }

            SaveSettings();

            if ( printer.IsConnected && !string.IsNullOrEmpty(Program.CallerName) )
            {
                String message = Resources.restartMessage;
                MessageBox.Show(message.Replace("%1", Program.CallerName), Application.ProductName,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            printer.Dispose();
		}

        /// <summary>
        /// Opens the dialog that fits the current connection; USB falls to default and does
        /// nothing, which matches its disabled button.
        /// </summary>
        private void connectionButton_Click(object sender, EventArgs e)
        {
            switch (printer.ToConnectionType((string)connectionCombo.SelectedItem))
            {
                case Printer.ConnectionType.Serial:
                    {
                        CommSettings settings = printer.CommSettings;

                        CommSettingsDialog dialog = new CommSettingsDialog(this);

                        // Combo indexes map straight to enum values, so the Parity, StopBits and
                        // Handshake combos must list their items in enum order. Data bits are
                        // offset by 7, so 8 bits shows as index 1 and index 0 means 7.
                        dialog.baudRateCombo.Text = settings.BaudRate.ToString();
                        dialog.parityCombo.SelectedIndex = (int)settings.Parity;
                        dialog.dataBitsCombo.SelectedIndex = settings.DataBits - 7;
                        dialog.stopBitsCombo.SelectedIndex = (int)settings.StopBits;
                        dialog.handshakingCombo.SelectedIndex = (int)settings.Handshake;

                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            settings.BaudRate = Convert.ToInt32(dialog.baudRateCombo.Text);
                            settings.Parity = (Parity)dialog.parityCombo.SelectedIndex;
                            settings.DataBits = dialog.dataBitsCombo.SelectedIndex + 7;
                            settings.StopBits = (StopBits)dialog.stopBitsCombo.SelectedIndex;
                            settings.Handshake = (Handshake)dialog.handshakingCombo.SelectedIndex;

                            // The new settings are stored only when the dialog returns OK.
                            printer.CommSettings = settings;
                        }
                        break;
                    }

                case Printer.ConnectionType.Ethernet:
                    {
                        EthernetDialog dialog = new EthernetDialog(this);

                        // The refresh runs only when the dialog returns OK and Connect reports
                        // success.
                        if (dialog.ShowDialog() == DialogResult.OK &&
                            printer.Connect(dialog.IPAddress))
                        {
                            RefreshPrinterData();

                            UpdateDownloadButtonEnable();
                        }
                        break;
                    }

                default:
                    break;
            }
        }

        /// <summary>
        /// Tab indexes follow the designer order: Flash 0, SD Card 1, DRAM 2. The button text
        /// changes, and its enable state is rechecked against the new tab's free memory.
        /// </summary>
        private void memoryTabCtrl_Selected(object sender, TabControlEventArgs e)
        {
            switch (e.TabPageIndex)
            {
                case 0:
                    downloadButton.Text = Resources.downloadFlash;
                    UpdateDownloadButtonEnable();
                    break;

                case 1:
                    downloadButton.Text = Resources.downloadCard;
                    UpdateDownloadButtonEnable();
                    break;

                default:
                    downloadButton.Text = Resources.downloadDRAM;
                    UpdateDownloadButtonEnable();
                    break;
            }
        }

        /// <summary>
        /// Enables download only when some styles are checked and their total is strictly below the
        /// free memory of the current tab. The tab index is cast to Printer.MemoryType, so tab
        /// order must match that enum. Example: 120 selected with 120 free disables the button and
        /// turns the size red. With nothing checked the label keeps its normal colour.
        /// </summary>
        private void UpdateDownloadButtonEnable()
        {
            if (transferData != null && transferData.SelectedSize > 0)
            {
                if (transferData.SelectedSize <
                    printer.FreeMemory((Printer.MemoryType)memoryTabCtrl.SelectedIndex))
                {
                    downloadButton.ImageIndex = 0;
                    downloadButton.Enabled = true;
                    downloadSizeLabel.ForeColor = Color.FromKnownColor(KnownColor.ControlText);
                }
                else
                {
                    downloadButton.ImageIndex = 1;
                    downloadButton.Enabled = false;
                    downloadSizeLabel.ForeColor = Color.Red;
                }
            }
            else
            {
                downloadButton.ImageIndex = 1;
                downloadButton.Enabled = false;
                downloadSizeLabel.ForeColor = Color.FromKnownColor(KnownColor.ControlText);
            }
        }

        private void downloadButton_Click(object sender, EventArgs e)
        {
            // Each checked style is sent to the memory of the current tab. The first failed
            // transfer shows a warning and returns, leaving the checks and the displayed printer
            // data as they were.
            foreach (FontFile file in transferData.FontFiles)
            {
                if (file.Selected)
                {
                    if (!printer.TransferFont(progressBar, file.FileName, file.FilePath, (Printer.MemoryType)memoryTabCtrl.SelectedIndex))
                    {
                        MessageBox.Show(Resources.fontTransferError,
                          Application.ProductName,
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Warning);

                        return;
                    }
                }
            }

            // Each SetItemChecked raises ItemCheck, whose handler deselects the file in
            // transferData and updates the size label. Items held Indeterminate are forced back to
            // Indeterminate and give no warning unless the list has focus.
            for (int i = 0; i < transferListBox.Items.Count; i++)
            {
                transferListBox.SetItemChecked(i, false);
            }

            RefreshPrinterData();

            UpdateDownloadButtonEnable();
        }

        // Create the font definition file on a background thread
        private void CreateDefinitionFile(object status)
        {
            // status is the ProgressWindow passed by Form1_FormClosed, seen through
            // IProgressCallback. Its End call in finally runs both on success and after an
            // exception.
            IProgressCallback progressWindow = status as IProgressCallback;

            Collection<string> flashFiles = null;
            Collection<string> cardFiles = null;
            Collection<string> dramFiles = null;

            FontData fontData = null;

            int match = 0;
            int step = 1;

            string newName;

            int totalFiles = 0;

            try
            {
                flashFiles = printer.FileList(Printer.MemoryType.Flash);
                cardFiles = printer.FileList(Printer.MemoryType.Card);
                dramFiles = printer.FileList(Printer.MemoryType.DRAM);

                // The range counts every file in all three memories, but step advances only for
                // .ttf files that FontUtils resolves. So the bar can stop short of totalFiles
                // before End.
                totalFiles = flashFiles.Count + cardFiles.Count + dramFiles.Count;

                progressWindow.SetText("Creating Font Definition File...");
                progressWindow.Begin(0, totalFiles);
                
                // Fonts.def is rewritten from scratch next to the executable, with one
                // comma-separated line per recognised font file.
                FileStream outStream = new FileStream(Path.GetDirectoryName(Application.ExecutablePath) + "\\Fonts.def",
                    FileMode.Create, FileAccess.Write);
                StreamWriter writer = new StreamWriter(outStream);

                foreach (string name in flashFiles)
                {
                    if (Path.GetExtension(name).Equals(".ttf", StringComparison.OrdinalIgnoreCase))
                    {
                        // match is set by reference to the index in fontData.FontFiles of the
                        // style this file holds.
                        if ((fontData = FontUtils.GetFontDataFromFile(name, ref match)) != null)
                        {
                            // Line layout: a name, 1, four empty fields, the upper-cased file
                            // name, an empty field, and the style name. Then comes 700 if the
                            // style is bold or 400 if not, plus a trailing 1 only for italic. E.g.
                            // an italic, non-bold a.ttf ends ",A.TTF,,<style>,400,1". Flash lines
                            // take their name from FontUtils.FontListName; card and DRAM lines use
                            // FamilyName.
                            newName = FontUtils.FontListName(fontData, match) + ",1,,,," + name.ToUpper() +
                                ",," + fontData.FontFiles[match].StyleName;

                            newName += ((fontData.FontFiles[match].FontStyle & FontStyle.Bold) == FontStyle.Bold) ?
                                ",700" : ",400";

                            if ((fontData.FontFiles[match].FontStyle & FontStyle.Italic) == FontStyle.Italic)
                            {
                                newName +=  ",1";
                            }

                            writer.WriteLine(newName);

                            progressWindow.StepTo(step++);
                        }
                    }
                }

                // Same line layout for card files, named by FamilyName.
                foreach (string name in cardFiles)
                {
                    if (Path.GetExtension(name).Equals(".ttf", StringComparison.OrdinalIgnoreCase))
                    {
                        if ((fontData = FontUtils.GetFontDataFromFile(name, ref match)) != null)
                        {
                            newName = fontData.FamilyName + ",1,,,," + name.ToUpper() +
                                ",," + fontData.FontFiles[match].StyleName;

                            newName += ((fontData.FontFiles[match].FontStyle & FontStyle.Bold) == FontStyle.Bold) ?
                                ",700" : ",400";

                            if ((fontData.FontFiles[match].FontStyle & FontStyle.Italic) == FontStyle.Italic)
                            {
                                newName += ",1";
                            }

                            writer.WriteLine(newName);

                            progressWindow.StepTo(step++);
                        }
                    }
                }

                // Same layout again for DRAM files.
                foreach (string name in dramFiles)
                {
                    if (Path.GetExtension(name).Equals(".ttf", StringComparison.OrdinalIgnoreCase))
                    {
                        if ((fontData = FontUtils.GetFontDataFromFile(name, ref match)) != null)
                        {
                            newName = fontData.FamilyName + ",1,,,," + name.ToUpper() +
                                ",," + fontData.FontFiles[match].StyleName;

                            newName += ((fontData.FontFiles[match].FontStyle & FontStyle.Bold) == FontStyle.Bold) ?
                                ",700" : ",400";

                            if ((fontData.FontFiles[match].FontStyle & FontStyle.Italic) == FontStyle.Italic)
                            {
                                newName += ",1";
                            }

                            writer.WriteLine(newName);

                            progressWindow.StepTo(step++);
                        }
                    }
                }

                writer.Flush();
                outStream.Close();
            }
            catch (Exception ex)
            {
                // Any exception from reading the lists or writing stops the loops and is shown in
                // a message box.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                progressWindow.End();
            }
        }
        #endregion

        private void aboutFontDirectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox about = new AboutBox();

            about.ShowDialog();
        }

        /// <summary>
        /// Changing the selection first raises this event with nothing selected, before the new
        /// item is selected, so that call is ignored.
        /// </summary>
        private void fontListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fontListView.SelectedItems.Count == 0)
            {
                return;
            }

            // transferData is replaced even when the lookup returns null, which keeps download
            // disabled until another font loads.
            if ((transferData = FontUtils.GetFontDataFromName(fontListView.SelectedItems[0].Text)) != null)
            {
                transferListBox.Items.Clear();
                downloadSizeLabel.Text = "0";

                foreach (FontFile file in transferData.FontFiles)
                {
                    transferListBox.Items.Add(file.StyleName);
                }

                // Styles whose IsTTF83 is false are set Indeterminate, and
                // transferListBox_ItemCheck then keeps them there so they can never be checked.
                for (int i = 0; i < transferData.FontFiles.Count; i++)
                {
                    if (!transferData.FontFiles[i].IsTTF83)
                    {
                        transferListBox.SetItemCheckState(i, CheckState.Indeterminate);
                    }
                }

                // A family with one usable file is preselected. SetItemChecked raises ItemCheck,
                // which selects it again and shows its size.
                if (transferData.FontFiles.Count == 1 && transferData.FontFiles[0].IsTTF83)
                {
                    transferData.SelectFile(0, true);
                    transferListBox.SetItemChecked(0, true);
                }

                UpdateDownloadButtonEnable();
            }
            else
            {
                MessageBox.Show(Resources.noFontData,
                  Application.ProductName,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Warning);

                downloadSizeLabel.Text = "0";
                transferListBox.Items.Clear();

                UpdateDownloadButtonEnable();
            }
        }

        /// <summary>
        /// ItemCheck fires before the state changes. An item that is currently Indeterminate has
        /// its new value forced back, and the warning appears only while the list has focus, so the
        /// unchecking in downloadButton_Click stays silent.
        /// </summary>
        private void transferListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.CurrentValue == CheckState.Indeterminate)
            {
                if (transferListBox.ContainsFocus)
                {
                    MessageBox.Show(Resources.incompatibleFont,
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }

                e.NewValue = CheckState.Indeterminate;
                return;
            }

            // Other items update transferData's selection; the size label and download button then
            // follow from SelectedSize.
            transferData.SelectFile(e.Index, e.NewValue == CheckState.Checked);

            downloadSizeLabel.Text = transferData.SelectedSize.ToString();

            UpdateDownloadButtonEnable();
        }

		private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
		{
            Help.ShowHelp(this, "FontDirect.chm");
		}

        /// <summary>
        /// Each delete button is usable only while its list has a selection; RefreshPrinterData
        /// disables all three after reloading.
        /// </summary>
        private void fileListFlash_SelectedIndexChanged(object sender, EventArgs e)
        {
            formatFlash.Enabled = fileListFlash.SelectedIndices.Count > 0;
        }

        private void fileListCard_SelectedIndexChanged(object sender, EventArgs e)
        {
            formatCard.Enabled = fileListCard.SelectedIndices.Count > 0;
        }

        private void fileListDRAM_SelectedIndexChanged(object sender, EventArgs e)
        {
            formatDRAM.Enabled = fileListDRAM.SelectedIndices.Count > 0;
        }
    }
}
