namespace ZScope
{
    partial class ZScope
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

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuNone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuArea = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuX1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemX2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuMeasureTime = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuAutoVDiv = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripShowHZero = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripShowAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemMCA = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSaveWave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStripTrigType = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemOff = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemUpper = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLower = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCross = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDiscri = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRise = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFall = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLinkage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemUser = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripExtTrig = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemExtOFF = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemExtRise = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemExtFall = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemExtHigh = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripOrTrig = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.aNDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.contextMenuStripTrigType.SuspendLayout();
            this.contextMenuStripExtTrig.SuspendLayout();
            this.contextMenuStripOrTrig.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.ContextMenuStrip = this.contextMenuStrip2;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(800, 553);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.onMouseClick);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuNone,
            this.toolStripMenuArea,
            this.toolStripMenuX1,
            this.toolStripMenuItemX2,
            this.toolStripMenuMeasureTime,
            this.toolStripMenuItem1,
            this.toolStripMenuAutoVDiv,
            this.toolStripSeparator2,
            this.toolStripShowHZero,
            this.toolStripShowAll,
            this.toolStripSeparator1,
            this.toolStripMenuItemMCA,
            this.toolStripMenuItem5,
            this.toolStripMenuItem2,
            this.toolStripMenuItem4,
            this.toolStripSeparator3,
            this.toolStripMenuItemSaveWave});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(239, 336);
            // 
            // toolStripMenuNone
            // 
            this.toolStripMenuNone.Name = "toolStripMenuNone";
            this.toolStripMenuNone.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuNone.Text = "情報を表示";
            this.toolStripMenuNone.Click += new System.EventHandler(this.toolStripMenuItem1_Click_1);
            // 
            // toolStripMenuArea
            // 
            this.toolStripMenuArea.Name = "toolStripMenuArea";
            this.toolStripMenuArea.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuArea.Text = "選択範囲を拡大";
            this.toolStripMenuArea.Click += new System.EventHandler(this.toolStripMenuArea_Click);
            // 
            // toolStripMenuX1
            // 
            this.toolStripMenuX1.Name = "toolStripMenuX1";
            this.toolStripMenuX1.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuX1.Text = "始点カーソルを設定";
            this.toolStripMenuX1.Click += new System.EventHandler(this.toolStripMenuX1_Click);
            // 
            // toolStripMenuItemX2
            // 
            this.toolStripMenuItemX2.Name = "toolStripMenuItemX2";
            this.toolStripMenuItemX2.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuItemX2.Text = "終点カーソルを設定";
            this.toolStripMenuItemX2.Click += new System.EventHandler(this.toolStripMenuItemX2_Click);
            // 
            // toolStripMenuMeasureTime
            // 
            this.toolStripMenuMeasureTime.Name = "toolStripMenuMeasureTime";
            this.toolStripMenuMeasureTime.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuMeasureTime.Text = "カーソルで時間を測定";
            this.toolStripMenuMeasureTime.Click += new System.EventHandler(this.toolStripMenuMeasureTime_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(235, 6);
            // 
            // toolStripMenuAutoVDiv
            // 
            this.toolStripMenuAutoVDiv.Name = "toolStripMenuAutoVDiv";
            this.toolStripMenuAutoVDiv.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuAutoVDiv.Text = "電圧スケールを自動設定";
            this.toolStripMenuAutoVDiv.Click += new System.EventHandler(this.AutoVDiv);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(235, 6);
            // 
            // toolStripShowHZero
            // 
            this.toolStripShowHZero.Name = "toolStripShowHZero";
            this.toolStripShowHZero.Size = new System.Drawing.Size(238, 22);
            this.toolStripShowHZero.Text = "時刻ゼロ地点を表示";
            this.toolStripShowHZero.Click += new System.EventHandler(this.toolStripShowHZero_Click);
            // 
            // toolStripShowAll
            // 
            this.toolStripShowAll.Name = "toolStripShowAll";
            this.toolStripShowAll.Size = new System.Drawing.Size(238, 22);
            this.toolStripShowAll.Text = "全期間を表示";
            this.toolStripShowAll.Click += new System.EventHandler(this.toolStripShowAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(235, 6);
            // 
            // toolStripMenuItemMCA
            // 
            this.toolStripMenuItemMCA.Name = "toolStripMenuItemMCA";
            this.toolStripMenuItemMCA.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuItemMCA.Text = "パルスハイトのヒストグラムを作成(P)";
            this.toolStripMenuItemMCA.Click += new System.EventHandler(this.toolStripMenuItemMCA_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Enabled = false;
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuItem5.Text = "トレンドグラフを作成";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Enabled = false;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuItem2.Text = "FFT表示";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Enabled = false;
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuItem4.Text = "ヒストグラムを表示";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(235, 6);
            // 
            // toolStripMenuItemSaveWave
            // 
            this.toolStripMenuItemSaveWave.Name = "toolStripMenuItemSaveWave";
            this.toolStripMenuItemSaveWave.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuItemSaveWave.Text = "波形を保存(&S)";
            this.toolStripMenuItemSaveWave.Click += new System.EventHandler(this.toolStripMenuItemSaveWave_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 100;
            this.toolTip1.AutoPopDelay = 100;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.ReshowDelay = 20;
            // 
            // contextMenuStripTrigType
            // 
            this.contextMenuStripTrigType.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOff,
            this.toolStripMenuItemUpper,
            this.toolStripMenuItemLower,
            this.toolStripMenuItemCross,
            this.toolStripMenuItemDiscri,
            this.toolStripMenuItemRise,
            this.toolStripMenuItemFall,
            this.toolStripMenuItemLinkage,
            this.toolStripMenuItemUser});
            this.contextMenuStripTrigType.Name = "contextMenuStripTrigType";
            this.contextMenuStripTrigType.Size = new System.Drawing.Size(122, 202);
            this.contextMenuStripTrigType.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTrigType_Opening);
            // 
            // toolStripMenuItemOff
            // 
            this.toolStripMenuItemOff.Name = "toolStripMenuItemOff";
            this.toolStripMenuItemOff.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItemOff.Text = "OFF";
            this.toolStripMenuItemOff.Click += new System.EventHandler(this.toolStripMenuItemTrigType_Click);
            // 
            // toolStripMenuItemUpper
            // 
            this.toolStripMenuItemUpper.Name = "toolStripMenuItemUpper";
            this.toolStripMenuItemUpper.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItemUpper.Text = "UPPER";
            this.toolStripMenuItemUpper.Click += new System.EventHandler(this.toolStripMenuItemTrigType_Click);
            // 
            // toolStripMenuItemLower
            // 
            this.toolStripMenuItemLower.Name = "toolStripMenuItemLower";
            this.toolStripMenuItemLower.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItemLower.Text = "LOWER";
            this.toolStripMenuItemLower.Click += new System.EventHandler(this.toolStripMenuItemTrigType_Click);
            // 
            // toolStripMenuItemCross
            // 
            this.toolStripMenuItemCross.Name = "toolStripMenuItemCross";
            this.toolStripMenuItemCross.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItemCross.Text = "CROSS";
            this.toolStripMenuItemCross.Click += new System.EventHandler(this.toolStripMenuItemTrigType_Click);
            // 
            // toolStripMenuItemDiscri
            // 
            this.toolStripMenuItemDiscri.Name = "toolStripMenuItemDiscri";
            this.toolStripMenuItemDiscri.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItemDiscri.Text = "DISCRI";
            this.toolStripMenuItemDiscri.Click += new System.EventHandler(this.toolStripMenuItemTrigType_Click);
            // 
            // toolStripMenuItemRise
            // 
            this.toolStripMenuItemRise.Name = "toolStripMenuItemRise";
            this.toolStripMenuItemRise.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItemRise.Text = "RISE";
            this.toolStripMenuItemRise.Click += new System.EventHandler(this.toolStripMenuItemTrigType_Click);
            // 
            // toolStripMenuItemFall
            // 
            this.toolStripMenuItemFall.Name = "toolStripMenuItemFall";
            this.toolStripMenuItemFall.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItemFall.Text = "FALL";
            this.toolStripMenuItemFall.Click += new System.EventHandler(this.toolStripMenuItemTrigType_Click);
            // 
            // toolStripMenuItemLinkage
            // 
            this.toolStripMenuItemLinkage.Name = "toolStripMenuItemLinkage";
            this.toolStripMenuItemLinkage.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItemLinkage.Text = "LINKAGE";
            this.toolStripMenuItemLinkage.Click += new System.EventHandler(this.toolStripMenuItemTrigType_Click);
            // 
            // toolStripMenuItemUser
            // 
            this.toolStripMenuItemUser.Name = "toolStripMenuItemUser";
            this.toolStripMenuItemUser.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItemUser.Text = "USER";
            this.toolStripMenuItemUser.Click += new System.EventHandler(this.toolStripMenuItemTrigType_Click);
            // 
            // contextMenuStripExtTrig
            // 
            this.contextMenuStripExtTrig.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemExtOFF,
            this.toolStripMenuItemExtRise,
            this.toolStripMenuItemExtFall,
            this.toolStripMenuItemExtHigh});
            this.contextMenuStripExtTrig.Name = "contextMenuStripExtTrig";
            this.contextMenuStripExtTrig.Size = new System.Drawing.Size(104, 92);
            this.contextMenuStripExtTrig.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripExtTrig_Opening);
            // 
            // toolStripMenuItemExtOFF
            // 
            this.toolStripMenuItemExtOFF.Name = "toolStripMenuItemExtOFF";
            this.toolStripMenuItemExtOFF.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemExtOFF.Text = "OFF";
            this.toolStripMenuItemExtOFF.Click += new System.EventHandler(this.toolStripMenuItemExt_Click);
            // 
            // toolStripMenuItemExtRise
            // 
            this.toolStripMenuItemExtRise.Name = "toolStripMenuItemExtRise";
            this.toolStripMenuItemExtRise.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemExtRise.Text = "RISE";
            this.toolStripMenuItemExtRise.Click += new System.EventHandler(this.toolStripMenuItemExt_Click);
            // 
            // toolStripMenuItemExtFall
            // 
            this.toolStripMenuItemExtFall.Name = "toolStripMenuItemExtFall";
            this.toolStripMenuItemExtFall.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemExtFall.Text = "FALL";
            this.toolStripMenuItemExtFall.Click += new System.EventHandler(this.toolStripMenuItemExt_Click);
            // 
            // toolStripMenuItemExtHigh
            // 
            this.toolStripMenuItemExtHigh.Name = "toolStripMenuItemExtHigh";
            this.toolStripMenuItemExtHigh.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemExtHigh.Text = "HIGH";
            this.toolStripMenuItemExtHigh.Click += new System.EventHandler(this.toolStripMenuItemExt_Click);
            // 
            // contextMenuStripOrTrig
            // 
            this.contextMenuStripOrTrig.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aNDToolStripMenuItem,
            this.oRToolStripMenuItem});
            this.contextMenuStripOrTrig.Name = "contextMenuStripOrTrig";
            this.contextMenuStripOrTrig.Size = new System.Drawing.Size(100, 48);
            this.contextMenuStripOrTrig.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripOrTrig_Opening);
            // 
            // aNDToolStripMenuItem
            // 
            this.aNDToolStripMenuItem.Name = "aNDToolStripMenuItem";
            this.aNDToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this.aNDToolStripMenuItem.Text = "AND";
            this.aNDToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemAndOr_Click);
            // 
            // oRToolStripMenuItem
            // 
            this.oRToolStripMenuItem.Name = "oRToolStripMenuItem";
            this.oRToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this.oRToolStripMenuItem.Text = "OR";
            this.oRToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemAndOr_Click);
            // 
            // ZScope
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Name = "ZScope";
            this.Size = new System.Drawing.Size(800, 553);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.Resize += new System.EventHandler(this.ZScope_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.contextMenuStripTrigType.ResumeLayout(false);
            this.contextMenuStripExtTrig.ResumeLayout(false);
            this.contextMenuStripOrTrig.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuArea;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuX1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemX2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuNone;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuMeasureTime;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripShowHZero;
        private System.Windows.Forms.ToolStripMenuItem toolStripShowAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuAutoVDiv;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTrigType;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOff;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUpper;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLower;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCross;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDiscri;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRise;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFall;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLinkage;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUser;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripExtTrig;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExtOFF;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExtRise;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExtFall;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExtHigh;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripOrTrig;
        private System.Windows.Forms.ToolStripMenuItem aNDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oRToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveWave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMCA;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
    }
}
