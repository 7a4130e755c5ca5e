namespace BrameVoMain
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.ファイルFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.新規波形NToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripNewEmptyWave = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripNewSampleWave1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripNewSampleWave2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripNewSampleWave3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLoadWave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSaveWave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripWaveInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripImportWave = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripImportBrameVoDataFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripExit = new System.Windows.Forms.ToolStripMenuItem();
            this.ハードウェアHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripConnectLAN = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripConnectPcie = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripConnectUSB3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripHWInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripADCReset = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripDisconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.計測ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MeasmodeOsc = new System.Windows.Forms.ToolStripMenuItem();
            this.fFTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ヒストグラムToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.リサージュToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.イベント計測ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.シングルショットToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.停止ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.シーケンシャルモードToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.特殊機能ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripEqSample = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemUPP = new System.Windows.Forms.ToolStripMenuItem();
            this.ロックインアンプToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuMCA = new System.Windows.Forms.ToolStripMenuItem();
            this.トリガToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.設定ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.全体トリガToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aNDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.プレトリガPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.autoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.normalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.カーソルCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.水平HToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.垂直VToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.表示VToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.電圧で表示ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aDC値で表示ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.全体表示FToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.拡大縮小MToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.水平HToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.垂直VToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSetColorPalette = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripWindowAlignHorizontal = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripWindowAlignVertical = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripWindowArrange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStripFreqAndLength = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SamplingClock = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture100 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture200 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture500 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture1000 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture2000 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture5000 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture10000 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture20000 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture50000 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture100000 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture200000 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture500000 = new System.Windows.Forms.ToolStripMenuItem();
            this.Capture1000000 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripTextBoxCaptureLen = new System.Windows.Forms.ToolStripTextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.openFileDialogImport = new System.Windows.Forms.OpenFileDialog();
            this.ExportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.checkBoxPersistent = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonMCA = new System.Windows.Forms.Button();
            this.buttonHist = new System.Windows.Forms.Button();
            this.buttonFFT = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.buttonEqsLongCap = new System.Windows.Forms.Button();
            this.buttonEqSetting = new System.Windows.Forms.Button();
            this.dialClkPhase = new Dial.Dial();
            this.label4 = new System.Windows.Forms.Label();
            this.labelMag = new System.Windows.Forms.Label();
            this.trackBarMag = new System.Windows.Forms.TrackBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ToggleCursor2 = new System.Windows.Forms.Button();
            this.ToggleCursor1 = new System.Windows.Forms.Button();
            this.dialCursorX2 = new Dial.Dial();
            this.dialCursorX1 = new Dial.Dial();
            this.label2 = new System.Windows.Forms.Label();
            this.dialPretrig = new Dial.Dial();
            this.label1 = new System.Windows.Forms.Label();
            this.dialHScale = new Dial.Dial();
            this.ButtonReset = new System.Windows.Forms.Button();
            this.ButtonSingle = new System.Windows.Forms.Button();
            this.ButtonNormal = new System.Windows.Forms.Button();
            this.ButtonAuto = new System.Windows.Forms.Button();
            this.ButtonRun = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label1MCAprogress = new System.Windows.Forms.Label();
            this.textBoxMCAStatus = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxMCAcurrent = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.progressBarMCA = new System.Windows.Forms.ProgressBar();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.checkBoxMCAROI = new System.Windows.Forms.CheckBox();
            this.textBoxMCAROIend = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.textBoxMCAROIstart = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxMCAcount = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxMCAcps = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxMCAendtime = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxMCAstarttime = new System.Windows.Forms.TextBox();
            this.buttonMCAclear = new System.Windows.Forms.Button();
            this.buttonMCAend = new System.Windows.Forms.Button();
            this.buttonMCAstart = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxMCAtimeunit = new System.Windows.Forms.ComboBox();
            this.textBoxMCAgoaltime = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.bottomPanel1 = new BottomPanel();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStripFreqAndLength.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMag)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ファイルFToolStripMenuItem,
            this.ハードウェアHToolStripMenuItem,
            this.計測ToolStripMenuItem,
            this.特殊機能ToolStripMenuItem,
            this.トリガToolStripMenuItem1,
            this.カーソルCToolStripMenuItem,
            this.表示VToolStripMenuItem,
            this.ToolStripMenuItemWindow});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.MdiWindowListItem = this.ToolStripMenuItemWindow;
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1336, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // ファイルFToolStripMenuItem
            // 
            this.ファイルFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新規波形NToolStripMenuItem,
            this.toolStripLoadWave,
            this.toolStripSaveWave,
            this.toolStripSeparator3,
            this.toolStripWaveInfo,
            this.toolStripSeparator6,
            this.toolStripImportWave,
            this.toolStripMenuItem1,
            this.toolStripSeparator4,
            this.toolStripExit});
            this.ファイルFToolStripMenuItem.Name = "ファイルFToolStripMenuItem";
            this.ファイルFToolStripMenuItem.Size = new System.Drawing.Size(67, 20);
            this.ファイルFToolStripMenuItem.Text = "ファイル(&F)";
            // 
            // 新規波形NToolStripMenuItem
            // 
            this.新規波形NToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripNewEmptyWave,
            this.ToolStripNewSampleWave1,
            this.ToolStripNewSampleWave2,
            this.ToolStripNewSampleWave3});
            this.新規波形NToolStripMenuItem.Name = "新規波形NToolStripMenuItem";
            this.新規波形NToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.新規波形NToolStripMenuItem.Text = "新規波形(&N)";
            // 
            // ToolStripNewEmptyWave
            // 
            this.ToolStripNewEmptyWave.Name = "ToolStripNewEmptyWave";
            this.ToolStripNewEmptyWave.Size = new System.Drawing.Size(130, 22);
            this.ToolStripNewEmptyWave.Text = "空の波形";
            this.ToolStripNewEmptyWave.Click += new System.EventHandler(this.CreateEmptyWave);
            // 
            // ToolStripNewSampleWave1
            // 
            this.ToolStripNewSampleWave1.Name = "ToolStripNewSampleWave1";
            this.ToolStripNewSampleWave1.Size = new System.Drawing.Size(130, 22);
            this.ToolStripNewSampleWave1.Text = "テスト波形1";
            this.ToolStripNewSampleWave1.Click += new System.EventHandler(this.ToolStripNewSampleWave1_Click);
            // 
            // ToolStripNewSampleWave2
            // 
            this.ToolStripNewSampleWave2.Name = "ToolStripNewSampleWave2";
            this.ToolStripNewSampleWave2.Size = new System.Drawing.Size(130, 22);
            this.ToolStripNewSampleWave2.Text = "テスト波形2";
            this.ToolStripNewSampleWave2.Click += new System.EventHandler(this.ToolStripNewSampleWave2_Click);
            // 
            // ToolStripNewSampleWave3
            // 
            this.ToolStripNewSampleWave3.Name = "ToolStripNewSampleWave3";
            this.ToolStripNewSampleWave3.Size = new System.Drawing.Size(130, 22);
            this.ToolStripNewSampleWave3.Text = "テスト波形3";
            this.ToolStripNewSampleWave3.Click += new System.EventHandler(this.ToolStripNewSampleWave3_Click);
            // 
            // toolStripLoadWave
            // 
            this.toolStripLoadWave.Name = "toolStripLoadWave";
            this.toolStripLoadWave.Size = new System.Drawing.Size(141, 22);
            this.toolStripLoadWave.Text = "開く(&O)";
            this.toolStripLoadWave.Click += new System.EventHandler(this.toolStripLoadWave_Click);
            // 
            // toolStripSaveWave
            // 
            this.toolStripSaveWave.Name = "toolStripSaveWave";
            this.toolStripSaveWave.Size = new System.Drawing.Size(141, 22);
            this.toolStripSaveWave.Text = "保存(&S)";
            this.toolStripSaveWave.Click += new System.EventHandler(this.toolStripSaveWave_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(138, 6);
            // 
            // toolStripWaveInfo
            // 
            this.toolStripWaveInfo.Name = "toolStripWaveInfo";
            this.toolStripWaveInfo.Size = new System.Drawing.Size(141, 22);
            this.toolStripWaveInfo.Text = "波形情報";
            this.toolStripWaveInfo.Click += new System.EventHandler(this.toolStripWaveInfo_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(138, 6);
            // 
            // toolStripImportWave
            // 
            this.toolStripImportWave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripImportBrameVoDataFile});
            this.toolStripImportWave.Name = "toolStripImportWave";
            this.toolStripImportWave.Size = new System.Drawing.Size(141, 22);
            this.toolStripImportWave.Text = "インポート(&I)";
            // 
            // ToolStripImportBrameVoDataFile
            // 
            this.ToolStripImportBrameVoDataFile.Name = "ToolStripImportBrameVoDataFile";
            this.ToolStripImportBrameVoDataFile.Size = new System.Drawing.Size(182, 22);
            this.ToolStripImportBrameVoDataFile.Text = "Cosmo-Zデータファイル";
            this.ToolStripImportBrameVoDataFile.Click += new System.EventHandler(this.ToolStripImportBrameVoDataFile_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportExcel,
            this.exportCSV});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(141, 22);
            this.toolStripMenuItem1.Text = "エクスポート(E)";
            // 
            // exportExcel
            // 
            this.exportExcel.Name = "exportExcel";
            this.exportExcel.Size = new System.Drawing.Size(125, 22);
            this.exportExcel.Text = "Excel形式";
            this.exportExcel.Click += new System.EventHandler(this.exportExcel_Click);
            // 
            // exportCSV
            // 
            this.exportCSV.Name = "exportCSV";
            this.exportCSV.Size = new System.Drawing.Size(125, 22);
            this.exportCSV.Text = "CSV形式";
            this.exportCSV.Click += new System.EventHandler(this.exportCSV_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(138, 6);
            // 
            // toolStripExit
            // 
            this.toolStripExit.Name = "toolStripExit";
            this.toolStripExit.Size = new System.Drawing.Size(141, 22);
            this.toolStripExit.Text = "終了(&E)";
            this.toolStripExit.Click += new System.EventHandler(this.toolStripExit_Click);
            // 
            // ハードウェアHToolStripMenuItem
            // 
            this.ハードウェアHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripConnectLAN,
            this.ToolStripConnectPcie,
            this.ToolStripConnectUSB3,
            this.toolStripMenuItem6,
            this.ToolStripHWInfo,
            this.toolStripMenuItem8,
            this.ToolStripADCReset,
            this.toolStripMenuItem7,
            this.ToolStripDisconnect});
            this.ハードウェアHToolStripMenuItem.Name = "ハードウェアHToolStripMenuItem";
            this.ハードウェアHToolStripMenuItem.Size = new System.Drawing.Size(86, 20);
            this.ハードウェアHToolStripMenuItem.Text = "ハードウェア(&H)";
            // 
            // ToolStripConnectLAN
            // 
            this.ToolStripConnectLAN.Name = "ToolStripConnectLAN";
            this.ToolStripConnectLAN.Size = new System.Drawing.Size(154, 22);
            this.ToolStripConnectLAN.Text = "LAN接続";
            this.ToolStripConnectLAN.Click += new System.EventHandler(this.ConnectLAN_Click);
            // 
            // ToolStripConnectPcie
            // 
            this.ToolStripConnectPcie.Enabled = false;
            this.ToolStripConnectPcie.Name = "ToolStripConnectPcie";
            this.ToolStripConnectPcie.Size = new System.Drawing.Size(154, 22);
            this.ToolStripConnectPcie.Text = "PCIExpress接続";
            // 
            // ToolStripConnectUSB3
            // 
            this.ToolStripConnectUSB3.Enabled = false;
            this.ToolStripConnectUSB3.Name = "ToolStripConnectUSB3";
            this.ToolStripConnectUSB3.Size = new System.Drawing.Size(154, 22);
            this.ToolStripConnectUSB3.Text = "USB3.0接続";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(151, 6);
            // 
            // ToolStripHWInfo
            // 
            this.ToolStripHWInfo.Enabled = false;
            this.ToolStripHWInfo.Name = "ToolStripHWInfo";
            this.ToolStripHWInfo.Size = new System.Drawing.Size(154, 22);
            this.ToolStripHWInfo.Text = "ハードウェア情報";
            this.ToolStripHWInfo.Click += new System.EventHandler(this.ToolStripHWInfo_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(151, 6);
            // 
            // ToolStripADCReset
            // 
            this.ToolStripADCReset.Enabled = false;
            this.ToolStripADCReset.Name = "ToolStripADCReset";
            this.ToolStripADCReset.Size = new System.Drawing.Size(154, 22);
            this.ToolStripADCReset.Text = "ADCリセット";
            this.ToolStripADCReset.Click += new System.EventHandler(this.ToolStripADCReset_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(151, 6);
            // 
            // ToolStripDisconnect
            // 
            this.ToolStripDisconnect.Name = "ToolStripDisconnect";
            this.ToolStripDisconnect.Size = new System.Drawing.Size(154, 22);
            this.ToolStripDisconnect.Text = "切断";
            this.ToolStripDisconnect.Click += new System.EventHandler(this.Disconnect_Click);
            // 
            // 計測ToolStripMenuItem
            // 
            this.計測ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MeasmodeOsc,
            this.fFTToolStripMenuItem,
            this.ヒストグラムToolStripMenuItem,
            this.リサージュToolStripMenuItem,
            this.イベント計測ToolStripMenuItem,
            this.シングルショットToolStripMenuItem,
            this.停止ToolStripMenuItem,
            this.toolStripSeparator2,
            this.シーケンシャルモードToolStripMenuItem});
            this.計測ToolStripMenuItem.Name = "計測ToolStripMenuItem";
            this.計測ToolStripMenuItem.Size = new System.Drawing.Size(62, 20);
            this.計測ToolStripMenuItem.Text = "計測(&M)";
            // 
            // MeasmodeOsc
            // 
            this.MeasmodeOsc.Name = "MeasmodeOsc";
            this.MeasmodeOsc.Size = new System.Drawing.Size(163, 22);
            this.MeasmodeOsc.Text = "オシロモード";
            this.MeasmodeOsc.Click += new System.EventHandler(this.MeasmodeOsc_Click);
            // 
            // fFTToolStripMenuItem
            // 
            this.fFTToolStripMenuItem.Enabled = false;
            this.fFTToolStripMenuItem.Name = "fFTToolStripMenuItem";
            this.fFTToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.fFTToolStripMenuItem.Text = "FFT";
            // 
            // ヒストグラムToolStripMenuItem
            // 
            this.ヒストグラムToolStripMenuItem.Enabled = false;
            this.ヒストグラムToolStripMenuItem.Name = "ヒストグラムToolStripMenuItem";
            this.ヒストグラムToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.ヒストグラムToolStripMenuItem.Text = "ヒストグラム";
            // 
            // リサージュToolStripMenuItem
            // 
            this.リサージュToolStripMenuItem.Enabled = false;
            this.リサージュToolStripMenuItem.Name = "リサージュToolStripMenuItem";
            this.リサージュToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.リサージュToolStripMenuItem.Text = "リサージュ";
            // 
            // イベント計測ToolStripMenuItem
            // 
            this.イベント計測ToolStripMenuItem.Enabled = false;
            this.イベント計測ToolStripMenuItem.Name = "イベント計測ToolStripMenuItem";
            this.イベント計測ToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.イベント計測ToolStripMenuItem.Text = "イベント計測";
            // 
            // シングルショットToolStripMenuItem
            // 
            this.シングルショットToolStripMenuItem.Name = "シングルショットToolStripMenuItem";
            this.シングルショットToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.シングルショットToolStripMenuItem.Text = "シングルショット";
            // 
            // 停止ToolStripMenuItem
            // 
            this.停止ToolStripMenuItem.Name = "停止ToolStripMenuItem";
            this.停止ToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.停止ToolStripMenuItem.Text = "停止";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(160, 6);
            // 
            // シーケンシャルモードToolStripMenuItem
            // 
            this.シーケンシャルモードToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox1});
            this.シーケンシャルモードToolStripMenuItem.Name = "シーケンシャルモードToolStripMenuItem";
            this.シーケンシャルモードToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.シーケンシャルモードToolStripMenuItem.Text = "シーケンシャルモード";
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(100, 23);
            this.toolStripTextBox1.Text = "100";
            // 
            // 特殊機能ToolStripMenuItem
            // 
            this.特殊機能ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripEqSample,
            this.ToolStripMenuItemUPP,
            this.ロックインアンプToolStripMenuItem,
            this.ToolStripMenuMCA});
            this.特殊機能ToolStripMenuItem.Name = "特殊機能ToolStripMenuItem";
            this.特殊機能ToolStripMenuItem.Size = new System.Drawing.Size(81, 20);
            this.特殊機能ToolStripMenuItem.Text = "拡張機能(&E)";
            // 
            // ToolStripEqSample
            // 
            this.ToolStripEqSample.Name = "ToolStripEqSample";
            this.ToolStripEqSample.Size = new System.Drawing.Size(173, 22);
            this.ToolStripEqSample.Text = "等価サンプリング(&E)";
            this.ToolStripEqSample.Click += new System.EventHandler(this.ToolStripEqSample_Click);
            // 
            // ToolStripMenuItemUPP
            // 
            this.ToolStripMenuItemUPP.Name = "ToolStripMenuItemUPP";
            this.ToolStripMenuItemUPP.Size = new System.Drawing.Size(173, 22);
            this.ToolStripMenuItemUPP.Text = "放射線信号処理(&P)";
            this.ToolStripMenuItemUPP.Click += new System.EventHandler(this.ToolStripMenuItemUPP_Click);
            // 
            // ロックインアンプToolStripMenuItem
            // 
            this.ロックインアンプToolStripMenuItem.Enabled = false;
            this.ロックインアンプToolStripMenuItem.Name = "ロックインアンプToolStripMenuItem";
            this.ロックインアンプToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.ロックインアンプToolStripMenuItem.Text = "ロックインアンプ(&L)";
            // 
            // ToolStripMenuMCA
            // 
            this.ToolStripMenuMCA.Name = "ToolStripMenuMCA";
            this.ToolStripMenuMCA.Size = new System.Drawing.Size(173, 22);
            this.ToolStripMenuMCA.Text = "MCA(&M)";
            this.ToolStripMenuMCA.Click += new System.EventHandler(this.ToolStripMenuMCA_Click);
            // 
            // トリガToolStripMenuItem1
            // 
            this.トリガToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.設定ToolStripMenuItem,
            this.全体トリガToolStripMenuItem,
            this.プレトリガPToolStripMenuItem,
            this.toolStripMenuItem4,
            this.autoToolStripMenuItem,
            this.normalToolStripMenuItem,
            this.toolStripMenuItem5});
            this.トリガToolStripMenuItem1.Name = "トリガToolStripMenuItem1";
            this.トリガToolStripMenuItem1.Size = new System.Drawing.Size(59, 20);
            this.トリガToolStripMenuItem1.Text = "トリガ(&T)";
            // 
            // 設定ToolStripMenuItem
            // 
            this.設定ToolStripMenuItem.Name = "設定ToolStripMenuItem";
            this.設定ToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.設定ToolStripMenuItem.Text = "チャネルトリガ設定";
            // 
            // 全体トリガToolStripMenuItem
            // 
            this.全体トリガToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aNDToolStripMenuItem,
            this.oRToolStripMenuItem});
            this.全体トリガToolStripMenuItem.Name = "全体トリガToolStripMenuItem";
            this.全体トリガToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.全体トリガToolStripMenuItem.Text = "全体トリガ";
            // 
            // aNDToolStripMenuItem
            // 
            this.aNDToolStripMenuItem.Name = "aNDToolStripMenuItem";
            this.aNDToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this.aNDToolStripMenuItem.Text = "AND";
            // 
            // oRToolStripMenuItem
            // 
            this.oRToolStripMenuItem.Name = "oRToolStripMenuItem";
            this.oRToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this.oRToolStripMenuItem.Text = "OR";
            // 
            // プレトリガPToolStripMenuItem
            // 
            this.プレトリガPToolStripMenuItem.Name = "プレトリガPToolStripMenuItem";
            this.プレトリガPToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.プレトリガPToolStripMenuItem.Text = "プレトリガ(&P)";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(158, 6);
            // 
            // autoToolStripMenuItem
            // 
            this.autoToolStripMenuItem.Name = "autoToolStripMenuItem";
            this.autoToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.autoToolStripMenuItem.Text = "自動(&A)";
            this.autoToolStripMenuItem.Click += new System.EventHandler(this.ButtonAuto_Click);
            // 
            // normalToolStripMenuItem
            // 
            this.normalToolStripMenuItem.Name = "normalToolStripMenuItem";
            this.normalToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.normalToolStripMenuItem.Text = "ノーマル(&N)";
            this.normalToolStripMenuItem.Click += new System.EventHandler(this.ButtonNormal_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(158, 6);
            // 
            // カーソルCToolStripMenuItem
            // 
            this.カーソルCToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.水平HToolStripMenuItem1,
            this.垂直VToolStripMenuItem1});
            this.カーソルCToolStripMenuItem.Name = "カーソルCToolStripMenuItem";
            this.カーソルCToolStripMenuItem.Size = new System.Drawing.Size(70, 20);
            this.カーソルCToolStripMenuItem.Text = "カーソル(&C)";
            // 
            // 水平HToolStripMenuItem1
            // 
            this.水平HToolStripMenuItem1.Name = "水平HToolStripMenuItem1";
            this.水平HToolStripMenuItem1.Size = new System.Drawing.Size(115, 22);
            this.水平HToolStripMenuItem1.Text = "水平(&H)";
            // 
            // 垂直VToolStripMenuItem1
            // 
            this.垂直VToolStripMenuItem1.Name = "垂直VToolStripMenuItem1";
            this.垂直VToolStripMenuItem1.Size = new System.Drawing.Size(115, 22);
            this.垂直VToolStripMenuItem1.Text = "垂直(&V)";
            // 
            // 表示VToolStripMenuItem
            // 
            this.表示VToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.電圧で表示ToolStripMenuItem,
            this.aDC値で表示ToolStripMenuItem,
            this.toolStripMenuItem3,
            this.全体表示FToolStripMenuItem,
            this.拡大縮小MToolStripMenuItem,
            this.toolStripSeparator8,
            this.toolStripMenuItemSetColorPalette});
            this.表示VToolStripMenuItem.Name = "表示VToolStripMenuItem";
            this.表示VToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
            this.表示VToolStripMenuItem.Text = "表示(&V)";
            // 
            // 電圧で表示ToolStripMenuItem
            // 
            this.電圧で表示ToolStripMenuItem.Enabled = false;
            this.電圧で表示ToolStripMenuItem.Name = "電圧で表示ToolStripMenuItem";
            this.電圧で表示ToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.電圧で表示ToolStripMenuItem.Text = "電圧で表示";
            // 
            // aDC値で表示ToolStripMenuItem
            // 
            this.aDC値で表示ToolStripMenuItem.Enabled = false;
            this.aDC値で表示ToolStripMenuItem.Name = "aDC値で表示ToolStripMenuItem";
            this.aDC値で表示ToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.aDC値で表示ToolStripMenuItem.Text = "ADC値で表示";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(140, 6);
            // 
            // 全体表示FToolStripMenuItem
            // 
            this.全体表示FToolStripMenuItem.Enabled = false;
            this.全体表示FToolStripMenuItem.Name = "全体表示FToolStripMenuItem";
            this.全体表示FToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.全体表示FToolStripMenuItem.Text = "全体表示(F)";
            // 
            // 拡大縮小MToolStripMenuItem
            // 
            this.拡大縮小MToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.水平HToolStripMenuItem,
            this.垂直VToolStripMenuItem});
            this.拡大縮小MToolStripMenuItem.Enabled = false;
            this.拡大縮小MToolStripMenuItem.Name = "拡大縮小MToolStripMenuItem";
            this.拡大縮小MToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.拡大縮小MToolStripMenuItem.Text = "拡大縮小(&M)";
            // 
            // 水平HToolStripMenuItem
            // 
            this.水平HToolStripMenuItem.Name = "水平HToolStripMenuItem";
            this.水平HToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.水平HToolStripMenuItem.Text = "水平(&H)";
            // 
            // 垂直VToolStripMenuItem
            // 
            this.垂直VToolStripMenuItem.Name = "垂直VToolStripMenuItem";
            this.垂直VToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.垂直VToolStripMenuItem.Text = "垂直(&V)";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(140, 6);
            // 
            // toolStripMenuItemSetColorPalette
            // 
            this.toolStripMenuItemSetColorPalette.Name = "toolStripMenuItemSetColorPalette";
            this.toolStripMenuItemSetColorPalette.Size = new System.Drawing.Size(143, 22);
            this.toolStripMenuItemSetColorPalette.Text = "色の設定(&C)";
            this.toolStripMenuItemSetColorPalette.Click += new System.EventHandler(this.toolStripMenuItemSetColorPalette_Click);
            // 
            // ToolStripMenuItemWindow
            // 
            this.ToolStripMenuItemWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem28,
            this.toolStripSeparator5,
            this.toolStripMenuItem26,
            this.toolStripMenuItem29,
            this.toolStripSeparator7,
            this.ToolStripWindowAlignHorizontal,
            this.ToolStripWindowAlignVertical,
            this.ToolStripWindowArrange,
            this.toolStripMenuItem27});
            this.ToolStripMenuItemWindow.Name = "ToolStripMenuItemWindow";
            this.ToolStripMenuItemWindow.Size = new System.Drawing.Size(80, 20);
            this.ToolStripMenuItemWindow.Text = "ウィンドウ(W)";
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size(187, 22);
            this.toolStripMenuItem28.Text = "新しい波形ウィンドウ(&N)";
            this.toolStripMenuItem28.Click += new System.EventHandler(this.CreateEmptyWave);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(184, 6);
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Size = new System.Drawing.Size(187, 22);
            this.toolStripMenuItem26.Text = "フロート表示(&F)";
            this.toolStripMenuItem26.Click += new System.EventHandler(this.toolStripMenuItem26_Click);
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(187, 22);
            this.toolStripMenuItem29.Text = "ドッギング(&D)";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(184, 6);
            // 
            // ToolStripWindowAlignHorizontal
            // 
            this.ToolStripWindowAlignHorizontal.Name = "ToolStripWindowAlignHorizontal";
            this.ToolStripWindowAlignHorizontal.Size = new System.Drawing.Size(187, 22);
            this.ToolStripWindowAlignHorizontal.Text = "水平に並べて表示(&H)";
            this.ToolStripWindowAlignHorizontal.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.ToolStripWindowAlignHorizontal.Click += new System.EventHandler(this.ToolStripWindowAlignHorizontal_Click);
            // 
            // ToolStripWindowAlignVertical
            // 
            this.ToolStripWindowAlignVertical.Name = "ToolStripWindowAlignVertical";
            this.ToolStripWindowAlignVertical.Size = new System.Drawing.Size(187, 22);
            this.ToolStripWindowAlignVertical.Text = "垂直に並べて表示(&V)";
            this.ToolStripWindowAlignVertical.Click += new System.EventHandler(this.ToolStripWindowAlignVertical_Click);
            // 
            // ToolStripWindowArrange
            // 
            this.ToolStripWindowArrange.Name = "ToolStripWindowArrange";
            this.ToolStripWindowArrange.Size = new System.Drawing.Size(187, 22);
            this.ToolStripWindowArrange.Text = "整列して表示(&A)";
            this.ToolStripWindowArrange.Click += new System.EventHandler(this.ToolStripWindowArrange_Click);
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size(184, 6);
            // 
            // contextMenuStripFreqAndLength
            // 
            this.contextMenuStripFreqAndLength.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SamplingClock,
            this.Capture100,
            this.Capture200,
            this.Capture500,
            this.Capture1000,
            this.Capture2000,
            this.Capture5000,
            this.Capture10000,
            this.Capture20000,
            this.Capture50000,
            this.Capture100000,
            this.Capture200000,
            this.Capture500000,
            this.Capture1000000,
            this.toolStripSeparator1,
            this.toolStripTextBoxCaptureLen});
            this.contextMenuStripFreqAndLength.Name = "contextMenuStripFreqAndLength";
            this.contextMenuStripFreqAndLength.Size = new System.Drawing.Size(164, 343);
            this.contextMenuStripFreqAndLength.Text = "キャプチャ長と周波数の設定";
            this.contextMenuStripFreqAndLength.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripFreqAndLength_Opening);
            // 
            // SamplingClock
            // 
            this.SamplingClock.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem24,
            this.toolStripMenuItem23,
            this.toolStripMenuItem2,
            this.toolStripMenuItem25,
            this.toolStripMenuItem9,
            this.toolStripMenuItem10,
            this.toolStripMenuItem11,
            this.toolStripMenuItem12,
            this.toolStripMenuItem13,
            this.toolStripMenuItem14,
            this.toolStripMenuItem15,
            this.toolStripMenuItem16,
            this.toolStripMenuItem17,
            this.toolStripMenuItem18,
            this.toolStripMenuItem19,
            this.toolStripMenuItem20,
            this.toolStripMenuItem21,
            this.toolStripMenuItem22});
            this.SamplingClock.Name = "SamplingClock";
            this.SamplingClock.Size = new System.Drawing.Size(163, 22);
            this.SamplingClock.Text = "サンプリングクロック";
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem24.Tag = "1000000";
            this.toolStripMenuItem24.Text = "1000MHz";
            this.toolStripMenuItem24.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem23.Tag = "500000";
            this.toolStripMenuItem23.Text = "500MHz";
            this.toolStripMenuItem23.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem2.Tag = "250000";
            this.toolStripMenuItem2.Text = "250MHz";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem25.Tag = "200000";
            this.toolStripMenuItem25.Text = "200MHz";
            this.toolStripMenuItem25.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem9.Tag = "125000";
            this.toolStripMenuItem9.Text = "125MHz";
            this.toolStripMenuItem9.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem10.Tag = "100000";
            this.toolStripMenuItem10.Text = "100MHz";
            this.toolStripMenuItem10.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem11.Tag = "80000";
            this.toolStripMenuItem11.Text = "80MHz";
            this.toolStripMenuItem11.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem12.Tag = "50000";
            this.toolStripMenuItem12.Text = "50MHz";
            this.toolStripMenuItem12.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem13.Tag = "40000";
            this.toolStripMenuItem13.Text = "40MHz";
            this.toolStripMenuItem13.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem14.Tag = "25000";
            this.toolStripMenuItem14.Text = "25MHz";
            this.toolStripMenuItem14.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem15.Tag = "20000";
            this.toolStripMenuItem15.Text = "20MHz";
            this.toolStripMenuItem15.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem16.Tag = "16000";
            this.toolStripMenuItem16.Text = "16MHz";
            this.toolStripMenuItem16.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem17.Tag = "10000";
            this.toolStripMenuItem17.Text = "10MHz";
            this.toolStripMenuItem17.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem18.Tag = "8000";
            this.toolStripMenuItem18.Text = "8MHz";
            this.toolStripMenuItem18.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem19.Tag = "5000";
            this.toolStripMenuItem19.Text = "5MHz";
            this.toolStripMenuItem19.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem20.Tag = "4000";
            this.toolStripMenuItem20.Text = "4MHz";
            this.toolStripMenuItem20.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem21
            // 
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.toolStripMenuItem21.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem21.Tag = "2000";
            this.toolStripMenuItem21.Text = "2MHz";
            this.toolStripMenuItem21.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem22.Tag = "1000";
            this.toolStripMenuItem22.Text = "1MHz";
            this.toolStripMenuItem22.Click += new System.EventHandler(this.SamplingClock_Click);
            // 
            // Capture100
            // 
            this.Capture100.Name = "Capture100";
            this.Capture100.Size = new System.Drawing.Size(163, 22);
            this.Capture100.Tag = "100";
            this.Capture100.Text = "100";
            this.Capture100.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture200
            // 
            this.Capture200.Name = "Capture200";
            this.Capture200.Size = new System.Drawing.Size(163, 22);
            this.Capture200.Tag = "200";
            this.Capture200.Text = "200";
            this.Capture200.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture500
            // 
            this.Capture500.Name = "Capture500";
            this.Capture500.Size = new System.Drawing.Size(163, 22);
            this.Capture500.Tag = "500";
            this.Capture500.Text = "500";
            this.Capture500.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture1000
            // 
            this.Capture1000.Name = "Capture1000";
            this.Capture1000.Size = new System.Drawing.Size(163, 22);
            this.Capture1000.Tag = "1000";
            this.Capture1000.Text = "1000";
            this.Capture1000.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture2000
            // 
            this.Capture2000.Name = "Capture2000";
            this.Capture2000.Size = new System.Drawing.Size(163, 22);
            this.Capture2000.Tag = "2000";
            this.Capture2000.Text = "2000";
            this.Capture2000.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture5000
            // 
            this.Capture5000.Name = "Capture5000";
            this.Capture5000.Size = new System.Drawing.Size(163, 22);
            this.Capture5000.Tag = "5000";
            this.Capture5000.Text = "5000";
            this.Capture5000.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture10000
            // 
            this.Capture10000.Name = "Capture10000";
            this.Capture10000.Size = new System.Drawing.Size(163, 22);
            this.Capture10000.Tag = "10000";
            this.Capture10000.Text = "10000";
            this.Capture10000.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture20000
            // 
            this.Capture20000.Name = "Capture20000";
            this.Capture20000.Size = new System.Drawing.Size(163, 22);
            this.Capture20000.Tag = "20000";
            this.Capture20000.Text = "20000";
            this.Capture20000.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture50000
            // 
            this.Capture50000.Name = "Capture50000";
            this.Capture50000.Size = new System.Drawing.Size(163, 22);
            this.Capture50000.Tag = "50000";
            this.Capture50000.Text = "50000";
            this.Capture50000.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture100000
            // 
            this.Capture100000.Name = "Capture100000";
            this.Capture100000.Size = new System.Drawing.Size(163, 22);
            this.Capture100000.Tag = "100000";
            this.Capture100000.Text = "100000";
            this.Capture100000.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture200000
            // 
            this.Capture200000.Name = "Capture200000";
            this.Capture200000.Size = new System.Drawing.Size(163, 22);
            this.Capture200000.Tag = "200000";
            this.Capture200000.Text = "200000";
            this.Capture200000.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture500000
            // 
            this.Capture500000.Name = "Capture500000";
            this.Capture500000.Size = new System.Drawing.Size(163, 22);
            this.Capture500000.Tag = "500000";
            this.Capture500000.Text = "500000";
            this.Capture500000.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // Capture1000000
            // 
            this.Capture1000000.Name = "Capture1000000";
            this.Capture1000000.Size = new System.Drawing.Size(163, 22);
            this.Capture1000000.Tag = "1000000";
            this.Capture1000000.Text = "1000000";
            this.Capture1000000.Click += new System.EventHandler(this.CaptureLength_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(160, 6);
            // 
            // toolStripTextBoxCaptureLen
            // 
            this.toolStripTextBoxCaptureLen.AutoSize = false;
            this.toolStripTextBoxCaptureLen.BackColor = System.Drawing.SystemColors.Window;
            this.toolStripTextBoxCaptureLen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolStripTextBoxCaptureLen.Name = "toolStripTextBoxCaptureLen";
            this.toolStripTextBoxCaptureLen.Size = new System.Drawing.Size(100, 23);
            this.toolStripTextBoxCaptureLen.Text = "1000";
            this.toolStripTextBoxCaptureLen.ToolTipText = "任意の長さのキャプチャ長を指定できます";
            this.toolStripTextBoxCaptureLen.Leave += new System.EventHandler(this.toolStripTextBoxCaptureLen_Leave);
            this.toolStripTextBoxCaptureLen.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBoxCaptureLen_KeyDown);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3});
            this.statusStrip1.Location = new System.Drawing.Point(0, 787);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1336, 24);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoSize = false;
            this.toolStripStatusLabel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel1.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(100, 19);
            this.toolStripStatusLabel1.Text = "Disconnected";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.AutoSize = false;
            this.toolStripStatusLabel2.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel2.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(150, 19);
            this.toolStripStatusLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.AutoSize = false;
            this.toolStripStatusLabel3.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel3.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(600, 19);
            this.toolStripStatusLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "csd";
            this.openFileDialog1.FileName = "*.csd;*.mca";
            this.openFileDialog1.Filter = "CosmoZデータファイル(*.csd)|*.csd|BrameVo MCAファイル(*.mca)|*.mca|すべてのファイル" +
    "|*.*";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            this.imageList1.Images.SetKeyName(0, "button.png");
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // openFileDialogImport
            // 
            this.openFileDialogImport.FileName = "*.*";
            this.openFileDialogImport.Title = "データファイルのインポート";
            // 
            // ExportFileDialog
            // 
            this.ExportFileDialog.DefaultExt = "xlsx";
            this.ExportFileDialog.Filter = "Excel File (*.xlsx)|*.xlsx";
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(1333, 24);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 763);
            this.splitter1.TabIndex = 14;
            this.splitter1.TabStop = false;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter2.Location = new System.Drawing.Point(0, 624);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(1333, 3);
            this.splitter2.TabIndex = 17;
            this.splitter2.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Right;
            this.tabControl1.Location = new System.Drawing.Point(1077, 24);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(256, 600);
            this.tabControl1.TabIndex = 19;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.checkBoxPersistent);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.dialPretrig);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.dialHScale);
            this.tabPage1.Controls.Add(this.ButtonReset);
            this.tabPage1.Controls.Add(this.ButtonSingle);
            this.tabPage1.Controls.Add(this.ButtonNormal);
            this.tabPage1.Controls.Add(this.ButtonAuto);
            this.tabPage1.Controls.Add(this.ButtonRun);
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(248, 574);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Main";
            // 
            // checkBoxPersistent
            // 
            this.checkBoxPersistent.AutoSize = true;
            this.checkBoxPersistent.Location = new System.Drawing.Point(6, 539);
            this.checkBoxPersistent.Name = "checkBoxPersistent";
            this.checkBoxPersistent.Size = new System.Drawing.Size(120, 16);
            this.checkBoxPersistent.TabIndex = 31;
            this.checkBoxPersistent.Text = "波形を重ね書きする";
            this.checkBoxPersistent.UseVisualStyleBackColor = true;
            this.checkBoxPersistent.CheckedChanged += new System.EventHandler(this.checkBoxPersistent_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonMCA);
            this.groupBox2.Controls.Add(this.buttonHist);
            this.groupBox2.Controls.Add(this.buttonFFT);
            this.groupBox2.Location = new System.Drawing.Point(-2, 462);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(252, 71);
            this.groupBox2.TabIndex = 29;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "WaveView";
            // 
            // buttonMCA
            // 
            this.buttonMCA.Location = new System.Drawing.Point(168, 18);
            this.buttonMCA.Name = "buttonMCA";
            this.buttonMCA.Size = new System.Drawing.Size(75, 23);
            this.buttonMCA.TabIndex = 2;
            this.buttonMCA.Text = "MCA";
            this.buttonMCA.UseVisualStyleBackColor = true;
            this.buttonMCA.Click += new System.EventHandler(this.buttonMCA_Click);
            // 
            // buttonHist
            // 
            this.buttonHist.Location = new System.Drawing.Point(88, 18);
            this.buttonHist.Name = "buttonHist";
            this.buttonHist.Size = new System.Drawing.Size(75, 23);
            this.buttonHist.TabIndex = 1;
            this.buttonHist.Text = "Histogram";
            this.buttonHist.UseVisualStyleBackColor = true;
            // 
            // buttonFFT
            // 
            this.buttonFFT.Location = new System.Drawing.Point(6, 18);
            this.buttonFFT.Name = "buttonFFT";
            this.buttonFFT.Size = new System.Drawing.Size(75, 23);
            this.buttonFFT.TabIndex = 0;
            this.buttonFFT.Text = "FFT";
            this.buttonFFT.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.buttonEqsLongCap);
            this.groupBox3.Controls.Add(this.buttonEqSetting);
            this.groupBox3.Controls.Add(this.dialClkPhase);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.labelMag);
            this.groupBox3.Controls.Add(this.trackBarMag);
            this.groupBox3.Location = new System.Drawing.Point(-2, 217);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(253, 138);
            this.groupBox3.TabIndex = 30;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "EqSample";
            // 
            // buttonEqsLongCap
            // 
            this.buttonEqsLongCap.Location = new System.Drawing.Point(168, 82);
            this.buttonEqsLongCap.Name = "buttonEqsLongCap";
            this.buttonEqsLongCap.Size = new System.Drawing.Size(61, 24);
            this.buttonEqsLongCap.TabIndex = 26;
            this.buttonEqsLongCap.Text = "LongCap";
            this.buttonEqsLongCap.UseVisualStyleBackColor = true;
            this.buttonEqsLongCap.Click += new System.EventHandler(this.buttonEqsLongCap_Click);
            // 
            // buttonEqSetting
            // 
            this.buttonEqSetting.Location = new System.Drawing.Point(88, 82);
            this.buttonEqSetting.Name = "buttonEqSetting";
            this.buttonEqSetting.Size = new System.Drawing.Size(61, 24);
            this.buttonEqSetting.TabIndex = 25;
            this.buttonEqSetting.Text = "Setting";
            this.buttonEqSetting.UseVisualStyleBackColor = true;
            this.buttonEqSetting.Click += new System.EventHandler(this.buttonEqSetting_Click);
            // 
            // dialClkPhase
            // 
            this.dialClkPhase.Angle = 0;
            this.dialClkPhase.Location = new System.Drawing.Point(27, 82);
            this.dialClkPhase.Name = "dialClkPhase";
            this.dialClkPhase.Size = new System.Drawing.Size(48, 48);
            this.dialClkPhase.SmallStep = 15;
            this.dialClkPhase.TabIndex = 24;
            this.dialClkPhase.AngleChanged += new System.EventHandler<System.Windows.Forms.MouseEventArgs>(this.dialClkPhase_AngleChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 23;
            this.label4.Text = "Phase Adj.";
            // 
            // labelMag
            // 
            this.labelMag.AutoSize = true;
            this.labelMag.Location = new System.Drawing.Point(208, 67);
            this.labelMag.Name = "labelMag";
            this.labelMag.Size = new System.Drawing.Size(17, 12);
            this.labelMag.TabIndex = 20;
            this.labelMag.Text = "x1";
            // 
            // trackBarMag
            // 
            this.trackBarMag.LargeChange = 1;
            this.trackBarMag.Location = new System.Drawing.Point(8, 19);
            this.trackBarMag.Name = "trackBarMag";
            this.trackBarMag.Size = new System.Drawing.Size(237, 45);
            this.trackBarMag.TabIndex = 19;
            this.trackBarMag.Scroll += new System.EventHandler(this.trackBarMag_Scroll);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ToggleCursor2);
            this.groupBox1.Controls.Add(this.ToggleCursor1);
            this.groupBox1.Controls.Add(this.dialCursorX2);
            this.groupBox1.Controls.Add(this.dialCursorX1);
            this.groupBox1.Location = new System.Drawing.Point(-2, 361);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(252, 95);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Cursor";
            // 
            // ToggleCursor2
            // 
            this.ToggleCursor2.Location = new System.Drawing.Point(88, 20);
            this.ToggleCursor2.Name = "ToggleCursor2";
            this.ToggleCursor2.Size = new System.Drawing.Size(75, 23);
            this.ToggleCursor2.TabIndex = 20;
            this.ToggleCursor2.Text = "Cursor2";
            this.ToggleCursor2.UseVisualStyleBackColor = true;
            this.ToggleCursor2.Click += new System.EventHandler(this.ToggleCursor2_Click);
            // 
            // ToggleCursor1
            // 
            this.ToggleCursor1.Location = new System.Drawing.Point(6, 20);
            this.ToggleCursor1.Name = "ToggleCursor1";
            this.ToggleCursor1.Size = new System.Drawing.Size(75, 23);
            this.ToggleCursor1.TabIndex = 19;
            this.ToggleCursor1.Text = "Cursor1";
            this.ToggleCursor1.UseVisualStyleBackColor = true;
            this.ToggleCursor1.Click += new System.EventHandler(this.ToggleCursor1_Click);
            // 
            // dialCursorX2
            // 
            this.dialCursorX2.Angle = 0;
            this.dialCursorX2.Location = new System.Drawing.Point(109, 49);
            this.dialCursorX2.Name = "dialCursorX2";
            this.dialCursorX2.Size = new System.Drawing.Size(32, 32);
            this.dialCursorX2.SmallStep = 15;
            this.dialCursorX2.TabIndex = 18;
            this.dialCursorX2.AngleChanged += new System.EventHandler<System.Windows.Forms.MouseEventArgs>(this.dialCursorX2_AngleChanged);
            // 
            // dialCursorX1
            // 
            this.dialCursorX1.Angle = 0;
            this.dialCursorX1.Location = new System.Drawing.Point(27, 49);
            this.dialCursorX1.Name = "dialCursorX1";
            this.dialCursorX1.Size = new System.Drawing.Size(32, 32);
            this.dialCursorX1.SmallStep = 15;
            this.dialCursorX1.TabIndex = 17;
            this.dialCursorX1.AngleChanged += new System.EventHandler<System.Windows.Forms.MouseEventArgs>(this.dialCursorX1_AngleChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(100, 117);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 12);
            this.label2.TabIndex = 27;
            this.label2.Text = "Pretrig";
            // 
            // dialPretrig
            // 
            this.dialPretrig.Angle = 0;
            this.dialPretrig.Location = new System.Drawing.Point(86, 132);
            this.dialPretrig.Name = "dialPretrig";
            this.dialPretrig.Size = new System.Drawing.Size(74, 67);
            this.dialPretrig.SmallStep = 15;
            this.dialPretrig.TabIndex = 26;
            this.dialPretrig.AngleChanged += new System.EventHandler<System.Windows.Forms.MouseEventArgs>(this.dialPretrig_AngleChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 117);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 12);
            this.label1.TabIndex = 25;
            this.label1.Text = "H Scale";
            // 
            // dialHScale
            // 
            this.dialHScale.Angle = 0;
            this.dialHScale.ContextMenuStrip = this.contextMenuStripFreqAndLength;
            this.dialHScale.Location = new System.Drawing.Point(4, 132);
            this.dialHScale.Name = "dialHScale";
            this.dialHScale.Size = new System.Drawing.Size(74, 67);
            this.dialHScale.SmallStep = 15;
            this.dialHScale.TabIndex = 24;
            this.dialHScale.AngleChanged += new System.EventHandler<System.Windows.Forms.MouseEventArgs>(this.dialHScale_AngleChanged);
            // 
            // ButtonReset
            // 
            this.ButtonReset.Location = new System.Drawing.Point(166, 21);
            this.ButtonReset.Name = "ButtonReset";
            this.ButtonReset.Size = new System.Drawing.Size(75, 35);
            this.ButtonReset.TabIndex = 23;
            this.ButtonReset.Text = "RESET";
            this.ButtonReset.UseVisualStyleBackColor = true;
            this.ButtonReset.Click += new System.EventHandler(this.ButtonReset_Click);
            // 
            // ButtonSingle
            // 
            this.ButtonSingle.Location = new System.Drawing.Point(166, 62);
            this.ButtonSingle.Name = "ButtonSingle";
            this.ButtonSingle.Size = new System.Drawing.Size(75, 35);
            this.ButtonSingle.TabIndex = 22;
            this.ButtonSingle.Text = "SINGLE";
            this.ButtonSingle.UseVisualStyleBackColor = true;
            this.ButtonSingle.Click += new System.EventHandler(this.ButtonSingle_Click);
            // 
            // ButtonNormal
            // 
            this.ButtonNormal.Location = new System.Drawing.Point(85, 62);
            this.ButtonNormal.Name = "ButtonNormal";
            this.ButtonNormal.Size = new System.Drawing.Size(75, 35);
            this.ButtonNormal.TabIndex = 21;
            this.ButtonNormal.Text = "NORMAL";
            this.ButtonNormal.UseVisualStyleBackColor = true;
            this.ButtonNormal.Click += new System.EventHandler(this.ButtonNormal_Click);
            // 
            // ButtonAuto
            // 
            this.ButtonAuto.Location = new System.Drawing.Point(4, 62);
            this.ButtonAuto.Name = "ButtonAuto";
            this.ButtonAuto.Size = new System.Drawing.Size(75, 35);
            this.ButtonAuto.TabIndex = 20;
            this.ButtonAuto.Text = "AUTO";
            this.ButtonAuto.UseVisualStyleBackColor = true;
            this.ButtonAuto.Click += new System.EventHandler(this.ButtonAuto_Click);
            // 
            // ButtonRun
            // 
            this.ButtonRun.Location = new System.Drawing.Point(3, 20);
            this.ButtonRun.Name = "ButtonRun";
            this.ButtonRun.Size = new System.Drawing.Size(75, 35);
            this.ButtonRun.TabIndex = 19;
            this.ButtonRun.Text = "Run/Stop";
            this.ButtonRun.UseVisualStyleBackColor = true;
            this.ButtonRun.Click += new System.EventHandler(this.ButtonRun_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.label1MCAprogress);
            this.tabPage2.Controls.Add(this.textBoxMCAStatus);
            this.tabPage2.Controls.Add(this.label16);
            this.tabPage2.Controls.Add(this.textBoxMCAcurrent);
            this.tabPage2.Controls.Add(this.label15);
            this.tabPage2.Controls.Add(this.progressBarMCA);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Controls.Add(this.label12);
            this.tabPage2.Controls.Add(this.textBoxMCAcount);
            this.tabPage2.Controls.Add(this.label11);
            this.tabPage2.Controls.Add(this.textBoxMCAcps);
            this.tabPage2.Controls.Add(this.label10);
            this.tabPage2.Controls.Add(this.textBoxMCAendtime);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.textBoxMCAstarttime);
            this.tabPage2.Controls.Add(this.buttonMCAclear);
            this.tabPage2.Controls.Add(this.buttonMCAend);
            this.tabPage2.Controls.Add(this.buttonMCAstart);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.comboBoxMCAtimeunit);
            this.tabPage2.Controls.Add(this.textBoxMCAgoaltime);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(248, 574);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "MCA";
            // 
            // label1MCAprogress
            // 
            this.label1MCAprogress.Location = new System.Drawing.Point(114, 321);
            this.label1MCAprogress.Name = "label1MCAprogress";
            this.label1MCAprogress.Size = new System.Drawing.Size(123, 18);
            this.label1MCAprogress.TabIndex = 29;
            this.label1MCAprogress.Text = "progress";
            this.label1MCAprogress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxMCAStatus
            // 
            this.textBoxMCAStatus.Location = new System.Drawing.Point(95, 19);
            this.textBoxMCAStatus.Name = "textBoxMCAStatus";
            this.textBoxMCAStatus.ReadOnly = true;
            this.textBoxMCAStatus.Size = new System.Drawing.Size(141, 19);
            this.textBoxMCAStatus.TabIndex = 28;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(12, 22);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(29, 12);
            this.label16.TabIndex = 27;
            this.label16.Text = "状態";
            // 
            // textBoxMCAcurrent
            // 
            this.textBoxMCAcurrent.Location = new System.Drawing.Point(113, 200);
            this.textBoxMCAcurrent.Name = "textBoxMCAcurrent";
            this.textBoxMCAcurrent.ReadOnly = true;
            this.textBoxMCAcurrent.Size = new System.Drawing.Size(124, 19);
            this.textBoxMCAcurrent.TabIndex = 26;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(18, 203);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 12);
            this.label15.TabIndex = 25;
            this.label15.Text = "現在時刻";
            // 
            // progressBarMCA
            // 
            this.progressBarMCA.Location = new System.Drawing.Point(113, 299);
            this.progressBarMCA.Name = "progressBarMCA";
            this.progressBarMCA.Size = new System.Drawing.Size(124, 19);
            this.progressBarMCA.TabIndex = 24;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.checkBoxMCAROI);
            this.groupBox4.Controls.Add(this.textBoxMCAROIend);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.textBoxMCAROIstart);
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Location = new System.Drawing.Point(22, 342);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(217, 103);
            this.groupBox4.TabIndex = 23;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "ROI(Region of Interest)";
            // 
            // checkBoxMCAROI
            // 
            this.checkBoxMCAROI.AutoSize = true;
            this.checkBoxMCAROI.Location = new System.Drawing.Point(14, 66);
            this.checkBoxMCAROI.Name = "checkBoxMCAROI";
            this.checkBoxMCAROI.Size = new System.Drawing.Size(48, 16);
            this.checkBoxMCAROI.TabIndex = 27;
            this.checkBoxMCAROI.Text = "表示";
            this.checkBoxMCAROI.UseVisualStyleBackColor = true;
            // 
            // textBoxMCAROIend
            // 
            this.textBoxMCAROIend.Location = new System.Drawing.Point(116, 41);
            this.textBoxMCAROIend.Name = "textBoxMCAROIend";
            this.textBoxMCAROIend.Size = new System.Drawing.Size(80, 19);
            this.textBoxMCAROIend.TabIndex = 26;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(114, 26);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(24, 12);
            this.label14.TabIndex = 25;
            this.label14.Text = "End";
            // 
            // textBoxMCAROIstart
            // 
            this.textBoxMCAROIstart.Location = new System.Drawing.Point(14, 41);
            this.textBoxMCAROIstart.Name = "textBoxMCAROIstart";
            this.textBoxMCAROIstart.Size = new System.Drawing.Size(80, 19);
            this.textBoxMCAROIstart.TabIndex = 24;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 26);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(30, 12);
            this.label13.TabIndex = 4;
            this.label13.Text = "Start";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(18, 302);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(29, 12);
            this.label12.TabIndex = 21;
            this.label12.Text = "進捗";
            // 
            // textBoxMCAcount
            // 
            this.textBoxMCAcount.Location = new System.Drawing.Point(113, 249);
            this.textBoxMCAcount.Name = "textBoxMCAcount";
            this.textBoxMCAcount.ReadOnly = true;
            this.textBoxMCAcount.Size = new System.Drawing.Size(124, 19);
            this.textBoxMCAcount.TabIndex = 20;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(18, 252);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(64, 12);
            this.label11.TabIndex = 19;
            this.label11.Text = "総カウント数";
            // 
            // textBoxMCAcps
            // 
            this.textBoxMCAcps.Location = new System.Drawing.Point(113, 274);
            this.textBoxMCAcps.Name = "textBoxMCAcps";
            this.textBoxMCAcps.ReadOnly = true;
            this.textBoxMCAcps.Size = new System.Drawing.Size(124, 19);
            this.textBoxMCAcps.TabIndex = 18;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(18, 277);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(67, 12);
            this.label10.TabIndex = 17;
            this.label10.Text = "計数率(cps)";
            // 
            // textBoxMCAendtime
            // 
            this.textBoxMCAendtime.Location = new System.Drawing.Point(113, 224);
            this.textBoxMCAendtime.Name = "textBoxMCAendtime";
            this.textBoxMCAendtime.ReadOnly = true;
            this.textBoxMCAendtime.Size = new System.Drawing.Size(124, 19);
            this.textBoxMCAendtime.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(18, 227);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 12);
            this.label6.TabIndex = 9;
            this.label6.Text = "終了予定時刻";
            // 
            // textBoxMCAstarttime
            // 
            this.textBoxMCAstarttime.Location = new System.Drawing.Point(113, 175);
            this.textBoxMCAstarttime.Name = "textBoxMCAstarttime";
            this.textBoxMCAstarttime.ReadOnly = true;
            this.textBoxMCAstarttime.Size = new System.Drawing.Size(124, 19);
            this.textBoxMCAstarttime.TabIndex = 8;
            // 
            // buttonMCAclear
            // 
            this.buttonMCAclear.Location = new System.Drawing.Point(170, 78);
            this.buttonMCAclear.Name = "buttonMCAclear";
            this.buttonMCAclear.Size = new System.Drawing.Size(69, 30);
            this.buttonMCAclear.TabIndex = 6;
            this.buttonMCAclear.Text = "クリア";
            this.buttonMCAclear.UseVisualStyleBackColor = true;
            this.buttonMCAclear.Click += new System.EventHandler(this.buttonMCAclear_Click);
            // 
            // buttonMCAend
            // 
            this.buttonMCAend.Location = new System.Drawing.Point(95, 78);
            this.buttonMCAend.Name = "buttonMCAend";
            this.buttonMCAend.Size = new System.Drawing.Size(69, 30);
            this.buttonMCAend.TabIndex = 5;
            this.buttonMCAend.Text = "終了";
            this.buttonMCAend.UseVisualStyleBackColor = true;
            this.buttonMCAend.Click += new System.EventHandler(this.buttonMCAend_Click);
            // 
            // buttonMCAstart
            // 
            this.buttonMCAstart.Location = new System.Drawing.Point(20, 78);
            this.buttonMCAstart.Name = "buttonMCAstart";
            this.buttonMCAstart.Size = new System.Drawing.Size(69, 30);
            this.buttonMCAstart.TabIndex = 4;
            this.buttonMCAstart.Text = "開始";
            this.buttonMCAstart.UseVisualStyleBackColor = true;
            this.buttonMCAstart.Click += new System.EventHandler(this.buttonMCAstart_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(18, 178);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 3;
            this.label5.Text = "開始時刻";
            // 
            // comboBoxMCAtimeunit
            // 
            this.comboBoxMCAtimeunit.FormattingEnabled = true;
            this.comboBoxMCAtimeunit.Items.AddRange(new object[] {
            "秒",
            "分",
            "時",
            "日"});
            this.comboBoxMCAtimeunit.Location = new System.Drawing.Point(181, 44);
            this.comboBoxMCAtimeunit.Name = "comboBoxMCAtimeunit";
            this.comboBoxMCAtimeunit.Size = new System.Drawing.Size(56, 20);
            this.comboBoxMCAtimeunit.TabIndex = 2;
            // 
            // textBoxMCAgoaltime
            // 
            this.textBoxMCAgoaltime.Location = new System.Drawing.Point(95, 44);
            this.textBoxMCAgoaltime.Name = "textBoxMCAgoaltime";
            this.textBoxMCAgoaltime.Size = new System.Drawing.Size(80, 19);
            this.textBoxMCAgoaltime.TabIndex = 1;
            this.textBoxMCAgoaltime.Text = "10";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "目標測定時間";
            // 
            // bottomPanel1
            // 
            this.bottomPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel1.Location = new System.Drawing.Point(0, 627);
            this.bottomPanel1.MaximumSize = new System.Drawing.Size(9999, 160);
            this.bottomPanel1.Name = "bottomPanel1";
            this.bottomPanel1.Size = new System.Drawing.Size(1333, 160);
            this.bottomPanel1.TabIndex = 16;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1336, 811);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.bottomPanel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "BrameVo Scope";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStripFreqAndLength.ResumeLayout(false);
            this.contextMenuStripFreqAndLength.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMag)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.OpenFileDialog openFileDialogImport;
        private System.Windows.Forms.SaveFileDialog ExportFileDialog;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripFreqAndLength;
        private System.Windows.Forms.ToolStripMenuItem SamplingClock;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem24;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem23;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem25;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem14;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem17;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem18;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem19;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem20;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem21;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem22;
        private System.Windows.Forms.ToolStripMenuItem Capture100;
        private System.Windows.Forms.ToolStripMenuItem Capture200;
        private System.Windows.Forms.ToolStripMenuItem Capture500;
        private System.Windows.Forms.ToolStripMenuItem Capture1000;
        private System.Windows.Forms.ToolStripMenuItem Capture2000;
        private System.Windows.Forms.ToolStripMenuItem Capture5000;
        private System.Windows.Forms.ToolStripMenuItem Capture10000;
        private System.Windows.Forms.ToolStripMenuItem Capture20000;
        private System.Windows.Forms.ToolStripMenuItem Capture50000;
        private System.Windows.Forms.ToolStripMenuItem Capture100000;
        private System.Windows.Forms.ToolStripMenuItem Capture200000;
        private System.Windows.Forms.ToolStripMenuItem Capture500000;
        private System.Windows.Forms.ToolStripMenuItem Capture1000000;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxCaptureLen;
        private System.Windows.Forms.ToolStripMenuItem ファイルFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 新規波形NToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripNewEmptyWave;
        private System.Windows.Forms.ToolStripMenuItem ToolStripNewSampleWave1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripNewSampleWave2;
        private System.Windows.Forms.ToolStripMenuItem ToolStripNewSampleWave3;
        private System.Windows.Forms.ToolStripMenuItem toolStripLoadWave;
        private System.Windows.Forms.ToolStripMenuItem toolStripSaveWave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem toolStripWaveInfo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem toolStripImportWave;
        private System.Windows.Forms.ToolStripMenuItem ToolStripImportBrameVoDataFile;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exportExcel;
        private System.Windows.Forms.ToolStripMenuItem exportCSV;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem toolStripExit;
        private System.Windows.Forms.ToolStripMenuItem ハードウェアHToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripConnectLAN;
        private System.Windows.Forms.ToolStripMenuItem ToolStripConnectPcie;
        private System.Windows.Forms.ToolStripMenuItem ToolStripConnectUSB3;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem ToolStripHWInfo;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem ToolStripADCReset;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem ToolStripDisconnect;
        private System.Windows.Forms.ToolStripMenuItem 計測ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MeasmodeOsc;
        private System.Windows.Forms.ToolStripMenuItem fFTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ヒストグラムToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem リサージュToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem イベント計測ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem シングルショットToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 停止ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem シーケンシャルモードToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripMenuItem 特殊機能ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripEqSample;
        private System.Windows.Forms.ToolStripMenuItem ロックインアンプToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuMCA;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemUPP;
        private System.Windows.Forms.ToolStripMenuItem トリガToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 設定ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 全体トリガToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aNDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oRToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem プレトリガPToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem autoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem normalToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem カーソルCToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 水平HToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 垂直VToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 表示VToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 電圧で表示ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aDC値で表示ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem 全体表示FToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 拡大縮小MToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 水平HToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 垂直VToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.Splitter splitter1;
        private BottomPanel bottomPanel1;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemWindow;
        private System.Windows.Forms.ToolStripMenuItem ToolStripWindowAlignHorizontal;
        private System.Windows.Forms.ToolStripMenuItem ToolStripWindowAlignVertical;
        private System.Windows.Forms.ToolStripMenuItem ToolStripWindowArrange;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem27;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem28;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem26;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem29;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.CheckBox checkBoxPersistent;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonMCA;
        private System.Windows.Forms.Button buttonHist;
        private System.Windows.Forms.Button buttonFFT;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button buttonEqsLongCap;
        private System.Windows.Forms.Button buttonEqSetting;
        private Dial.Dial dialClkPhase;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelMag;
        private System.Windows.Forms.TrackBar trackBarMag;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button ToggleCursor2;
        private System.Windows.Forms.Button ToggleCursor1;
        private Dial.Dial dialCursorX2;
        private Dial.Dial dialCursorX1;
        private System.Windows.Forms.Label label2;
        private Dial.Dial dialPretrig;
        private System.Windows.Forms.Label label1;
        private Dial.Dial dialHScale;
        private System.Windows.Forms.Button ButtonReset;
        private System.Windows.Forms.Button ButtonSingle;
        private System.Windows.Forms.Button ButtonNormal;
        private System.Windows.Forms.Button ButtonAuto;
        private System.Windows.Forms.Button ButtonRun;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label1MCAprogress;
        private System.Windows.Forms.TextBox textBoxMCAStatus;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox textBoxMCAcurrent;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ProgressBar progressBarMCA;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox checkBoxMCAROI;
        private System.Windows.Forms.TextBox textBoxMCAROIend;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBoxMCAROIstart;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox textBoxMCAcount;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBoxMCAcps;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxMCAendtime;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxMCAstarttime;
        private System.Windows.Forms.Button buttonMCAclear;
        private System.Windows.Forms.Button buttonMCAend;
        private System.Windows.Forms.Button buttonMCAstart;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxMCAtimeunit;
        private System.Windows.Forms.TextBox textBoxMCAgoaltime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetColorPalette;
    }
}
