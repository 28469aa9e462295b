namespace MilkyChorus {
    partial class MainForm {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.PlayButton = new System.Windows.Forms.Button();
            this.SongComboBox = new System.Windows.Forms.ComboBox();
            this.SongLabel = new System.Windows.Forms.Label();
            this.KirariButton = new System.Windows.Forms.Button();
            this.KirariLabel = new System.Windows.Forms.Label();
            this.NoelLabel = new System.Windows.Forms.Label();
            this.NoelButton = new System.Windows.Forms.Button();
            this.KobeniLabel = new System.Windows.Forms.Label();
            this.KobeniButton = new System.Windows.Forms.Button();
            this.KS4FolderButton = new System.Windows.Forms.Button();
            this.PartEditButton = new System.Windows.Forms.Button();
            this.TimerLabel = new System.Windows.Forms.Label();
            this.RandomUnitCheckBox = new System.Windows.Forms.CheckBox();
            this.MBFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.PartEditCheckBox = new System.Windows.Forms.CheckBox();
            this.ShuffleCheckBox = new System.Windows.Forms.CheckBox();
            this.AutoCheckBox = new System.Windows.Forms.CheckBox();
            this.PlaceCheckBox = new System.Windows.Forms.CheckBox();
            this.KS4FolderTextBox = new System.Windows.Forms.TextBox();
            this.MinUpDown = new System.Windows.Forms.NumericUpDown();
            this.MaxUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.MinUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaxUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // PlayButton
            // 
            this.PlayButton.BackColor = System.Drawing.Color.Gold;
            this.PlayButton.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.PlayButton.ForeColor = System.Drawing.Color.White;
            this.PlayButton.Location = new System.Drawing.Point(225, 97);
            this.PlayButton.Name = "PlayButton";
            this.PlayButton.Size = new System.Drawing.Size(121, 132);
            this.PlayButton.TabIndex = 0;
            this.PlayButton.Text = "演奏開始";
            this.PlayButton.UseVisualStyleBackColor = false;
            this.PlayButton.Click += new System.EventHandler(this.PlayButton_Click);
            // 
            // SongComboBox
            // 
            this.SongComboBox.DropDownHeight = 272;
            this.SongComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SongComboBox.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.SongComboBox.FormattingEnabled = true;
            this.SongComboBox.IntegralHeight = false;
            this.SongComboBox.Items.AddRange(new object[] {
            "アナタボシ",
            "サンサンGO GO"});
            this.SongComboBox.Location = new System.Drawing.Point(20, 117);
            this.SongComboBox.Name = "SongComboBox";
            this.SongComboBox.Size = new System.Drawing.Size(176, 24);
            this.SongComboBox.TabIndex = 5;
            this.SongComboBox.SelectedIndexChanged += new System.EventHandler(this.SongComboBox_SelectedIndexChanged);
            // 
            // SongLabel
            // 
            this.SongLabel.AutoSize = true;
            this.SongLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.SongLabel.ForeColor = System.Drawing.Color.White;
            this.SongLabel.Location = new System.Drawing.Point(17, 97);
            this.SongLabel.Name = "SongLabel";
            this.SongLabel.Size = new System.Drawing.Size(56, 16);
            this.SongLabel.TabIndex = 6;
            this.SongLabel.Text = "曲選択";
            // 
            // KirariButton
            // 
            this.KirariButton.BackColor = System.Drawing.Color.Orange;
            this.KirariButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.KirariButton.ForeColor = System.Drawing.Color.White;
            this.KirariButton.Location = new System.Drawing.Point(20, 55);
            this.KirariButton.Name = "KirariButton";
            this.KirariButton.Size = new System.Drawing.Size(87, 23);
            this.KirariButton.TabIndex = 7;
            this.KirariButton.Text = "歌う";
            this.KirariButton.UseVisualStyleBackColor = false;
            this.KirariButton.Click += new System.EventHandler(this.HarukaButton_Click);
            // 
            // KirariLabel
            // 
            this.KirariLabel.AutoSize = true;
            this.KirariLabel.BackColor = System.Drawing.Color.HotPink;
            this.KirariLabel.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.KirariLabel.ForeColor = System.Drawing.Color.White;
            this.KirariLabel.Location = new System.Drawing.Point(32, 19);
            this.KirariLabel.Name = "KirariLabel";
            this.KirariLabel.Size = new System.Drawing.Size(67, 24);
            this.KirariLabel.TabIndex = 8;
            this.KirariLabel.Text = "きらり";
            this.KirariLabel.DoubleClick += new System.EventHandler(this.HarukaLabel_DoubleClick);
            // 
            // NoelLabel
            // 
            this.NoelLabel.AutoSize = true;
            this.NoelLabel.BackColor = System.Drawing.Color.CornflowerBlue;
            this.NoelLabel.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.NoelLabel.ForeColor = System.Drawing.Color.White;
            this.NoelLabel.Location = new System.Drawing.Point(142, 19);
            this.NoelLabel.Name = "NoelLabel";
            this.NoelLabel.Size = new System.Drawing.Size(77, 24);
            this.NoelLabel.TabIndex = 12;
            this.NoelLabel.Text = "のえる";
            this.NoelLabel.DoubleClick += new System.EventHandler(this.YukihoLabel_DoubleClick);
            // 
            // NoelButton
            // 
            this.NoelButton.BackColor = System.Drawing.Color.Orange;
            this.NoelButton.ForeColor = System.Drawing.Color.White;
            this.NoelButton.Location = new System.Drawing.Point(133, 55);
            this.NoelButton.Name = "NoelButton";
            this.NoelButton.Size = new System.Drawing.Size(95, 23);
            this.NoelButton.TabIndex = 11;
            this.NoelButton.Text = "歌う";
            this.NoelButton.UseVisualStyleBackColor = false;
            this.NoelButton.Click += new System.EventHandler(this.YukihoButton_Click);
            // 
            // KobeniLabel
            // 
            this.KobeniLabel.AutoSize = true;
            this.KobeniLabel.BackColor = System.Drawing.Color.Yellow;
            this.KobeniLabel.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.KobeniLabel.ForeColor = System.Drawing.Color.DimGray;
            this.KobeniLabel.Location = new System.Drawing.Point(259, 19);
            this.KobeniLabel.Name = "KobeniLabel";
            this.KobeniLabel.Size = new System.Drawing.Size(76, 24);
            this.KobeniLabel.TabIndex = 16;
            this.KobeniLabel.Text = "こべに";
            this.KobeniLabel.DoubleClick += new System.EventHandler(this.RitsukoLabel_DoubleClick);
            // 
            // KobeniButton
            // 
            this.KobeniButton.BackColor = System.Drawing.Color.Orange;
            this.KobeniButton.ForeColor = System.Drawing.Color.White;
            this.KobeniButton.Location = new System.Drawing.Point(254, 55);
            this.KobeniButton.Name = "KobeniButton";
            this.KobeniButton.Size = new System.Drawing.Size(92, 23);
            this.KobeniButton.TabIndex = 15;
            this.KobeniButton.Text = "歌う";
            this.KobeniButton.UseVisualStyleBackColor = false;
            this.KobeniButton.Click += new System.EventHandler(this.RitsukoButton_Click);
            // 
            // KS4FolderButton
            // 
            this.KS4FolderButton.BackColor = System.Drawing.Color.Gold;
            this.KS4FolderButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.KS4FolderButton.ForeColor = System.Drawing.Color.White;
            this.KS4FolderButton.Location = new System.Drawing.Point(225, 271);
            this.KS4FolderButton.Name = "KS4FolderButton";
            this.KS4FolderButton.Size = new System.Drawing.Size(121, 23);
            this.KS4FolderButton.TabIndex = 26;
            this.KS4FolderButton.Text = "WAVフォルダ指定";
            this.KS4FolderButton.UseVisualStyleBackColor = false;
            this.KS4FolderButton.Click += new System.EventHandler(this.MBFolderButton_Click);
            // 
            // PartEditButton
            // 
            this.PartEditButton.BackColor = System.Drawing.Color.Gold;
            this.PartEditButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.PartEditButton.ForeColor = System.Drawing.Color.White;
            this.PartEditButton.Location = new System.Drawing.Point(225, 234);
            this.PartEditButton.Name = "PartEditButton";
            this.PartEditButton.Size = new System.Drawing.Size(121, 31);
            this.PartEditButton.TabIndex = 26;
            this.PartEditButton.Text = "パート編集";
            this.PartEditButton.UseVisualStyleBackColor = false;
            this.PartEditButton.Click += new System.EventHandler(this.PartEditButton_Click);
            // 
            // TimerLabel
            // 
            this.TimerLabel.AutoSize = true;
            this.TimerLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.TimerLabel.ForeColor = System.Drawing.Color.White;
            this.TimerLabel.Location = new System.Drawing.Point(179, 169);
            this.TimerLabel.Name = "TimerLabel";
            this.TimerLabel.Size = new System.Drawing.Size(16, 16);
            this.TimerLabel.TabIndex = 10;
            this.TimerLabel.Text = "0";
            this.TimerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.TimerLabel.Visible = false;
            // 
            // RandomUnitCheckBox
            // 
            this.RandomUnitCheckBox.AutoSize = true;
            this.RandomUnitCheckBox.Checked = global::MilkyChorus.Properties.Settings.Default.RandomMode;
            this.RandomUnitCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::MilkyChorus.Properties.Settings.Default, "RandomMode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.RandomUnitCheckBox.ForeColor = System.Drawing.Color.White;
            this.RandomUnitCheckBox.Location = new System.Drawing.Point(20, 213);
            this.RandomUnitCheckBox.Name = "RandomUnitCheckBox";
            this.RandomUnitCheckBox.Size = new System.Drawing.Size(97, 16);
            this.RandomUnitCheckBox.TabIndex = 27;
            this.RandomUnitCheckBox.Text = "ユニットおまかせ";
            this.RandomUnitCheckBox.UseVisualStyleBackColor = true;
            this.RandomUnitCheckBox.CheckedChanged += new System.EventHandler(this.RandomUnitCheckBox_CheckedChanged);
            // 
            // MBFolderBrowserDialog
            // 
            this.MBFolderBrowserDialog.Description = "WAVファイルのフォルダを指定";
            this.MBFolderBrowserDialog.ShowNewFolderButton = false;
            // 
            // PartEditCheckBox
            // 
            this.PartEditCheckBox.AutoSize = true;
            this.PartEditCheckBox.Checked = global::MilkyChorus.Properties.Settings.Default.PartEdit;
            this.PartEditCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PartEditCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::MilkyChorus.Properties.Settings.Default, "PartEdit", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.PartEditCheckBox.ForeColor = System.Drawing.Color.White;
            this.PartEditCheckBox.Location = new System.Drawing.Point(20, 191);
            this.PartEditCheckBox.Name = "PartEditCheckBox";
            this.PartEditCheckBox.Size = new System.Drawing.Size(87, 16);
            this.PartEditCheckBox.TabIndex = 28;
            this.PartEditCheckBox.Text = "パートチェンジ";
            this.PartEditCheckBox.UseVisualStyleBackColor = true;
            this.PartEditCheckBox.CheckedChanged += new System.EventHandler(this.PartEditCheckBox_CheckedChanged);
            // 
            // ShuffleCheckBox
            // 
            this.ShuffleCheckBox.AutoSize = true;
            this.ShuffleCheckBox.Checked = global::MilkyChorus.Properties.Settings.Default.ShuffleMode;
            this.ShuffleCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::MilkyChorus.Properties.Settings.Default, "ShuffleMode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ShuffleCheckBox.ForeColor = System.Drawing.Color.White;
            this.ShuffleCheckBox.Location = new System.Drawing.Point(130, 191);
            this.ShuffleCheckBox.Name = "ShuffleCheckBox";
            this.ShuffleCheckBox.Size = new System.Drawing.Size(91, 16);
            this.ShuffleCheckBox.TabIndex = 27;
            this.ShuffleCheckBox.Text = "曲順シャッフル";
            this.ShuffleCheckBox.UseVisualStyleBackColor = true;
            this.ShuffleCheckBox.Visible = false;
            this.ShuffleCheckBox.CheckedChanged += new System.EventHandler(this.ShuffleCheckBox_CheckedChanged);
            // 
            // AutoCheckBox
            // 
            this.AutoCheckBox.AutoSize = true;
            this.AutoCheckBox.Checked = global::MilkyChorus.Properties.Settings.Default.AutoMode;
            this.AutoCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AutoCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::MilkyChorus.Properties.Settings.Default, "AutoMode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.AutoCheckBox.ForeColor = System.Drawing.Color.White;
            this.AutoCheckBox.Location = new System.Drawing.Point(20, 169);
            this.AutoCheckBox.Name = "AutoCheckBox";
            this.AutoCheckBox.Size = new System.Drawing.Size(102, 16);
            this.AutoCheckBox.TabIndex = 27;
            this.AutoCheckBox.Text = "自動で次の曲へ";
            this.AutoCheckBox.UseVisualStyleBackColor = true;
            this.AutoCheckBox.CheckedChanged += new System.EventHandler(this.AutoCheckBox_CheckedChanged);
            // 
            // PlaceCheckBox
            // 
            this.PlaceCheckBox.AutoSize = true;
            this.PlaceCheckBox.Checked = global::MilkyChorus.Properties.Settings.Default.PlaceMode;
            this.PlaceCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PlaceCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::MilkyChorus.Properties.Settings.Default, "PlaceMode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.PlaceCheckBox.ForeColor = System.Drawing.Color.White;
            this.PlaceCheckBox.Location = new System.Drawing.Point(20, 147);
            this.PlaceCheckBox.Name = "PlaceCheckBox";
            this.PlaceCheckBox.Size = new System.Drawing.Size(75, 16);
            this.PlaceCheckBox.TabIndex = 27;
            this.PlaceCheckBox.Text = "離れて歌う";
            this.PlaceCheckBox.UseVisualStyleBackColor = true;
            this.PlaceCheckBox.CheckedChanged += new System.EventHandler(this.PlaceCheckBox_CheckedChanged);
            // 
            // KS4FolderTextBox
            // 
            this.KS4FolderTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::MilkyChorus.Properties.Settings.Default, "KS4FolderText", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.KS4FolderTextBox.Location = new System.Drawing.Point(19, 273);
            this.KS4FolderTextBox.Name = "KS4FolderTextBox";
            this.KS4FolderTextBox.Size = new System.Drawing.Size(199, 19);
            this.KS4FolderTextBox.TabIndex = 25;
            this.KS4FolderTextBox.Text = global::MilkyChorus.Properties.Settings.Default.KS4FolderText;
            // 
            // MinUpDown
            // 
            this.MinUpDown.Enabled = false;
            this.MinUpDown.Location = new System.Drawing.Point(37, 238);
            this.MinUpDown.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.MinUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MinUpDown.Name = "MinUpDown";
            this.MinUpDown.Size = new System.Drawing.Size(37, 19);
            this.MinUpDown.TabIndex = 30;
            this.MinUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.MinUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MinUpDown.ValueChanged += new System.EventHandler(this.MinUpDown_ValueChanged);
            // 
            // MaxUpDown
            // 
            this.MaxUpDown.Enabled = false;
            this.MaxUpDown.Location = new System.Drawing.Point(103, 238);
            this.MaxUpDown.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.MaxUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MaxUpDown.Name = "MaxUpDown";
            this.MaxUpDown.Size = new System.Drawing.Size(38, 19);
            this.MaxUpDown.TabIndex = 31;
            this.MaxUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.MaxUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.MaxUpDown.ValueChanged += new System.EventHandler(this.MaxUpDown_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(81, 242);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 12);
            this.label1.TabIndex = 32;
            this.label1.Text = "～";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(145, 242);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 12);
            this.label2.TabIndex = 32;
            this.label2.Text = "人で歌う";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Pink;
            this.ClientSize = new System.Drawing.Size(370, 312);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.MaxUpDown);
            this.Controls.Add(this.MinUpDown);
            this.Controls.Add(this.RandomUnitCheckBox);
            this.Controls.Add(this.PartEditCheckBox);
            this.Controls.Add(this.ShuffleCheckBox);
            this.Controls.Add(this.AutoCheckBox);
            this.Controls.Add(this.PlaceCheckBox);
            this.Controls.Add(this.PartEditButton);
            this.Controls.Add(this.KS4FolderButton);
            this.Controls.Add(this.KS4FolderTextBox);
            this.Controls.Add(this.KobeniLabel);
            this.Controls.Add(this.KobeniButton);
            this.Controls.Add(this.NoelLabel);
            this.Controls.Add(this.NoelButton);
            this.Controls.Add(this.TimerLabel);
            this.Controls.Add(this.KirariLabel);
            this.Controls.Add(this.KirariButton);
            this.Controls.Add(this.SongLabel);
            this.Controls.Add(this.SongComboBox);
            this.Controls.Add(this.PlayButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "MilkyWay Chorus Player Ver.1.02";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MinUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaxUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button PlayButton;
        private System.Windows.Forms.ComboBox SongComboBox;
        private System.Windows.Forms.Label SongLabel;
        private System.Windows.Forms.Button KirariButton;
        private System.Windows.Forms.Label KirariLabel;
        private System.Windows.Forms.Label NoelLabel;
        private System.Windows.Forms.Button NoelButton;
        private System.Windows.Forms.Label KobeniLabel;
        private System.Windows.Forms.Button KobeniButton;
        private System.Windows.Forms.FolderBrowserDialog MBFolderBrowserDialog;
        private System.Windows.Forms.TextBox KS4FolderTextBox;
        private System.Windows.Forms.Button KS4FolderButton;
        private System.Windows.Forms.CheckBox PlaceCheckBox;
        private System.Windows.Forms.CheckBox AutoCheckBox;
        private System.Windows.Forms.CheckBox ShuffleCheckBox;
        private System.Windows.Forms.CheckBox RandomUnitCheckBox;
        private System.Windows.Forms.Button PartEditButton;
        private System.Windows.Forms.Label TimerLabel;
        private System.Windows.Forms.CheckBox PartEditCheckBox;
        private System.Windows.Forms.NumericUpDown MinUpDown;
        private System.Windows.Forms.NumericUpDown MaxUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
