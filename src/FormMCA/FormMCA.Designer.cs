namespace FormMCA
{
    partial class FormMCA
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMag = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemCPS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLoga = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItemLoadRef = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemViewRef = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDiffRef = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemROI = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemROIremove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemEnergy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.ExportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogMCA = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.ContextMenuStrip = this.contextMenuStrip1;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(800, 450);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem4,
            this.toolStripMenuItemMag,
            this.toolStripSeparator3,
            this.toolStripMenuItemCPS,
            this.toolStripMenuItemLoga,
            this.toolStripSeparator2,
            this.ToolStripMenuItemLoadRef,
            this.toolStripMenuItemViewRef,
            this.toolStripMenuItemDiffRef,
            this.toolStripSeparator4,
            this.toolStripMenuItemROI,
            this.toolStripMenuItemROIremove,
            this.toolStripSeparator1,
            this.toolStripMenuItemEnergy,
            this.toolStripMenuItem5,
            this.toolStripMenuItem3,
            this.toolStripMenuItem2,
            this.toolStripSeparator5,
            this.ToolStripMenuItemSave,
            this.ToolStripMenuItemExport});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(203, 348);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItem4.Text = "全体表示(&W)";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMenuItem4_Click);
            // 
            // toolStripMenuItemMag
            // 
            this.toolStripMenuItemMag.Name = "toolStripMenuItemMag";
            this.toolStripMenuItemMag.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItemMag.Text = "選択部分を拡大(&M)";
            this.toolStripMenuItemMag.Click += new System.EventHandler(this.toolStripMenuItemMag_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(199, 6);
            // 
            // toolStripMenuItemCPS
            // 
            this.toolStripMenuItemCPS.Name = "toolStripMenuItemCPS";
            this.toolStripMenuItemCPS.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItemCPS.Text = "CPSで表示(&C)";
            this.toolStripMenuItemCPS.Click += new System.EventHandler(this.toolStripMenuItemCPS_Click);
            // 
            // toolStripMenuItemLoga
            // 
            this.toolStripMenuItemLoga.Checked = true;
            this.toolStripMenuItemLoga.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemLoga.Name = "toolStripMenuItemLoga";
            this.toolStripMenuItemLoga.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItemLoga.Text = "対数表示(&L)";
            this.toolStripMenuItemLoga.Click += new System.EventHandler(this.toolStripMenuItemLoga_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(199, 6);
            // 
            // ToolStripMenuItemLoadRef
            // 
            this.ToolStripMenuItemLoadRef.Name = "ToolStripMenuItemLoadRef";
            this.ToolStripMenuItemLoadRef.Size = new System.Drawing.Size(202, 22);
            this.ToolStripMenuItemLoadRef.Text = "参照波形を読み込み(&O)";
            this.ToolStripMenuItemLoadRef.Click += new System.EventHandler(this.ToolStripMenuItemLoadRef_Click);
            // 
            // toolStripMenuItemViewRef
            // 
            this.toolStripMenuItemViewRef.Name = "toolStripMenuItemViewRef";
            this.toolStripMenuItemViewRef.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItemViewRef.Text = "参照波形を表示(F)";
            this.toolStripMenuItemViewRef.Click += new System.EventHandler(this.toolStripMenuItemViewRef_Click);
            // 
            // toolStripMenuItemDiffRef
            // 
            this.toolStripMenuItemDiffRef.Name = "toolStripMenuItemDiffRef";
            this.toolStripMenuItemDiffRef.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItemDiffRef.Text = "参照波形を引いて表示(&D)";
            this.toolStripMenuItemDiffRef.Click += new System.EventHandler(this.toolStripMenuItemDiffRef_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(199, 6);
            // 
            // toolStripMenuItemROI
            // 
            this.toolStripMenuItemROI.Name = "toolStripMenuItemROI";
            this.toolStripMenuItemROI.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItemROI.Text = "ROIを追加(&R)";
            this.toolStripMenuItemROI.Click += new System.EventHandler(this.toolStripMenuItemROI_Click);
            // 
            // toolStripMenuItemROIremove
            // 
            this.toolStripMenuItemROIremove.Name = "toolStripMenuItemROIremove";
            this.toolStripMenuItemROIremove.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItemROIremove.Text = "ROIを削除(&D)";
            this.toolStripMenuItemROIremove.Click += new System.EventHandler(this.toolStripMenuItemROIremove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(199, 6);
            // 
            // toolStripMenuItemEnergy
            // 
            this.toolStripMenuItemEnergy.Name = "toolStripMenuItemEnergy";
            this.toolStripMenuItemEnergy.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItemEnergy.Text = "校正ポイントの追加(A)";
            this.toolStripMenuItemEnergy.Click += new System.EventHandler(this.toolStripMenuItemEnergy_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItem5.Text = "校正ポイントの削除(&V)";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.toolStripMenuItem5_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(199, 6);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(202, 22);
            this.toolStripMenuItem2.Text = "波形のコメントを編集(&C)";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(199, 6);
            // 
            // ToolStripMenuItemSave
            // 
            this.ToolStripMenuItemSave.Name = "ToolStripMenuItemSave";
            this.ToolStripMenuItemSave.Size = new System.Drawing.Size(202, 22);
            this.ToolStripMenuItemSave.Text = "波形を保存(&S)";
            this.ToolStripMenuItemSave.Click += new System.EventHandler(this.ToolStripMenuItemSave_Click);
            // 
            // ToolStripMenuItemExport
            // 
            this.ToolStripMenuItemExport.Name = "ToolStripMenuItemExport";
            this.ToolStripMenuItemExport.Size = new System.Drawing.Size(202, 22);
            this.ToolStripMenuItemExport.Text = "波形をエクスポート(E)";
            this.ToolStripMenuItemExport.Click += new System.EventHandler(this.ToolStripMenuItemExport_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "mca";
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "MCAファイル(*.mca)|*.mca";
            this.openFileDialog1.Title = "参照用ファイルを開く";
            // 
            // ExportFileDialog
            // 
            this.ExportFileDialog.FileName = "*.csv";
            this.ExportFileDialog.Filter = "CSVファイル(*.csv)|*.csv|Excelファイル(*.xlsx)|*.xlsx";
            this.ExportFileDialog.Title = "MCAファイルのエクスポート";
            // 
            // saveFileDialogMCA
            // 
            this.saveFileDialogMCA.DefaultExt = "mca";
            this.saveFileDialogMCA.FileName = "*.mca";
            this.saveFileDialogMCA.Filter = "BrameVo MCAデータ(*.mca)|*.mca";
            this.saveFileDialogMCA.Title = "Save MCA data";
            // 
            // FormMCA
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.pictureBox1);
            this.Name = "FormMCA";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMCA_KeyDown);
            this.Resize += new System.EventHandler(this.FormMCA_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMag;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCPS;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLoga;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemLoadRef;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemViewRef;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDiffRef;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemROI;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemROIremove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEnergy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemSave;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemExport;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog ExportFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialogMCA;
    }
}
