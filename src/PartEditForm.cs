/*
 * Builds a grid of toggle buttons for the song chosen at construction, one row per phrase and one
 * column per singer. The grid is seeded from a per-song pattern setting, and every toggle writes
 * the whole grid back to that setting. Other code reads the choices through PhraseOffsets and
 * ButtonToSingerEnable. The Play button starts and stops MainForm.Sound, and closing the form
 * stops the sound and calls RestoreMainForm, so MainForm must be assigned before either is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MilkyChorus {
    /// <summary>パート編集フォーム
    /// 曲のフレーズごとに、どの歌い手が歌うかを決める</summary>
    public class PartEditForm : Form {

        /// <summary>歌い手の人数</summary>
        const int NSinger = 3;

        /// <summary>Waveデータの1秒あたりのバイト数 (44.1kHz 16bit ステレオ)</summary>
        const int BytesPerSecond = 176400;

        /// <summary>曲ごとのフレーズ開始位置 (秒)。
        /// 本当のフレーズ位置はファイルに無いので、仮に決めた固定の表</summary>
        static readonly int[][] PhraseSeconds = {
            new int[] { 0, 8, 24, 40, 56, 72, 88, 104, 120, 136, 152, 168, 184, 200 }, // アナタボシ
            new int[] { 0, 6, 22, 38, 54, 70, 86, 102, 118, 134, 150, 166, 182 },      // サンサンGO GO
        };

        static readonly string[] SingerNames = { "きらり", "のえる", "こべに" };
        static readonly Color[] SingerColors = { Color.HotPink, Color.CornflowerBlue, Color.Yellow };

        /// <summary>各フレーズの開始位置 (Waveデータのオフセット)</summary>
        public int[] PhraseOffsets;

        /// <summary>フレーズの数</summary>
        public int NPhrase;

        /// <summary>呼び出し元のメインフォーム</summary>
        public MainForm MainForm;

        /// <summary>曲の番号</summary>
        int Song;

        /// <summary>フレーズごと、歌い手ごとの歌う・歌わないボタン</summary>
        Button[,] SingerButtons;

        /// <summary>演奏中か</summary>
        bool Playing;

        /// <summary>
        /// song indexes PhraseSeconds directly, so only 0 and 1 are valid; any other value throws
        /// IndexOutOfRangeException before any control is added.
        /// </summary>
        public PartEditForm(int song) {
            InitializeComponent();
            Song = song;
            int[] seconds = PhraseSeconds[song];
            NPhrase = seconds.Length;
            PhraseOffsets = new int[NPhrase];
            SingerButtons = new Button[NPhrase, NSinger];
            for (int i = 0; i < NSinger; i++) {
                Label label = new Label();
                label.BackColor = SingerColors[i];
                label.Location = new Point(100 + i * 100, 44);
                label.Size = new Size(87, 18);
                label.Text = SingerNames[i];
                label.TextAlign = ContentAlignment.MiddleCenter;
                Controls.Add(label);
            }
            //保存されたパターン: フレーズごと歌い手ごとに1文字、'0'なら歌わない
            //保存されていなければ全員が歌う
            string pattern = (string)Properties.Settings.Default["PartPattern" + song];
            for (int k = 0; k < NPhrase; k++) {
                // Converts seconds to a byte offset in the Wave data, for example 8 s × 176400 =
                // 1411200.
                PhraseOffsets[k] = seconds[k] * BytesPerSecond;
                Label label = new Label();
                label.ForeColor = Color.White;
                label.Location = new Point(12, 72 + k * 28);
                label.Size = new Size(80, 18);
                // The label shows the 1-based number and m:ss, so the fifth phrase at 56 s reads
                // "5  0:56" and 72 s reads "1:12".
                label.Text = (k + 1) + "  " + seconds[k] / 60 + ":" + (seconds[k] % 60).ToString("00");
                Controls.Add(label);
                for (int i = 0; i < NSinger; i++) {
                    Button button = new Button();
                    button.Location = new Point(100 + i * 100, 68 + k * 28);
                    button.Size = new Size(87, 23);
                    button.UseVisualStyleBackColor = false;
                    button.Click += new EventHandler(SingerButton_Click);
                    int c = k * NSinger + i;
                    // Character c is k × 3 + i, so pattern "100011" lets only singer 0 sing phrase
                    // 0 and singers 1 and 2 sing phrase 1; positions past the string's end,
                    // including every position of an empty pattern, count as singing.
                    SetSinging(button, c >= pattern.Length || pattern[c] != '0');
                    SingerButtons[k, i] = button;
                    Controls.Add(button);
                }
            }
        }

        /// <summary>ボタンを歌う・歌わないの表示にする (メインフォームの歌い手ボタンと同じ)</summary>
        private static void SetSinging(Button button, bool singing) {
            button.Text = singing ? "歌う" : "歌わない";
            button.BackColor = singing ? Color.Orange : Color.Blue;
            button.ForeColor = Color.White;
        }

        /// <summary>指定されたフレーズで歌う人 (呼び出し側が書き換えるので毎回新しい配列)</summary>
        public bool[] ButtonToSingerEnable(int phrase) {
            bool[] enable = new bool[NSinger];
            for (int i = 0; i < NSinger; i++) {
                // The choice is kept only in the button text set by SetSinging, so changing that
                // wording without changing this comparison makes every singer read as silent.
                enable[i] = SingerButtons[phrase, i].Text == "歌う";
            }
            return enable;
        }

        private void SingerButton_Click(object sender, EventArgs e) {
            Button button = (Button)sender;
            // Flips the state by reading the current text, so each click alternates between the
            // two labels.
            SetSinging(button, button.Text != "歌う");
            //パターンを設定に書き込む (保存はメインフォームを閉じるとき)
            string pattern = "";
            // Rebuilds the full string phrase by phrase, three characters each, in the same order
            // as index c in the constructor, so a reopened editor shows the same grid.
            for (int k = 0; k < NPhrase; k++) {
                foreach (bool enable in ButtonToSingerEnable(k)) {
                    pattern += enable ? "1" : "0";
                }
            }
            Properties.Settings.Default["PartPattern" + Song] = pattern;
        }

        private void PlayButton_Click(object sender, EventArgs e) {
            if (!Playing) {  // 停止中なら演奏開始
                MainForm.Sound.Play();
                PlayButton.Text = "演奏停止";
            } else {
                MainForm.Sound.Stop();
                PlayButton.Text = "演奏開始";
            }
            // Playing tracks only this button's own clicks and starts false, so the first click
            // always calls Play.
            Playing = !Playing;
        }

        private void PartEditForm_FormClosed(object sender, FormClosedEventArgs e) {
            // Stops playback before handing control back, so no sound keeps running from the
            // editor once the main form is restored.
            MainForm.Sound.Stop();
            MainForm.RestoreMainForm();
        }

        #region Windows フォーム デザイナで生成されたコード
        private void InitializeComponent() {
            this.PlayButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // PlayButton
            // 
            this.PlayButton.BackColor = System.Drawing.Color.Gold;
            this.PlayButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.PlayButton.ForeColor = System.Drawing.Color.White;
            this.PlayButton.Location = new System.Drawing.Point(12, 12);
            this.PlayButton.Name = "PlayButton";
            this.PlayButton.Size = new System.Drawing.Size(121, 23);
            this.PlayButton.TabIndex = 0;
            this.PlayButton.Text = "演奏開始";
            this.PlayButton.UseVisualStyleBackColor = false;
            this.PlayButton.Click += new System.EventHandler(this.PlayButton_Click);
            // 
            // PartEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Pink;
            this.ClientSize = new System.Drawing.Size(410, 440);
            this.Controls.Add(this.PlayButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "PartEditForm";
            this.Text = "パート編集";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PartEditForm_FormClosed);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Button PlayButton;
    }
}
