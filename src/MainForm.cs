/*
 * Runs a three-singer chorus player: it checks a chosen folder for WAV files, loads the current
 * song's files into an LSound, and plays them with per-singer on/off control. Two flag arrays,
 * SingerValid (the singer is available at all) and SingerEnable (the singer sings now), are shared
 * by the buttons, the labels, the random unit picker and the tick handler. SetUpSong must run
 * before Stop, SoundTimerTick or part editing, because it creates Sound and SubForm. During
 * playback SoundTimerTick reads the position, switches singers at each phrase boundary from
 * SubForm, and calls SongFinished at the end, which may pick the next song and replay.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace MilkyChorus {
    /// <summary>メインフォーム</summary>
    public partial class MainForm : Form {

        /// <summary>歌い手の人数</summary>
        const int NSinger = 3;

        // 何曲あるか
        const int NSong = 2;

        /// <summary>歌う人</summary>
        private bool[] SingerEnable = new bool[NSinger];
        /// <summary>
        /// Once false, SingerEnable for the same singer is kept false by UpdateSingerButton and
        /// NegateSingerButton, and the label text is hidden.
        /// </summary>
        private bool[] SingerValid = new bool[NSinger];

        /// <summary>WaveDataを表すLSound</summary>
        public LSound Sound; // not private for PartEditForm

        /// <summary>ボタンから呼び出すSubFormのインスタンス</summary>
        PartEditForm SubForm;

        /// <summary>乱数発生器</summary>
        Random random;

        /// <summary>演奏中か</summary>
        bool Playing;

        /// <summary>パート変更中か</summary>
        bool PartEditing;

        /// <summary>停止位置 (Waveデータのオフセット)</summary>
        public int StopPos; // not private for PartEditForm

        /// <summary>次の位置までフレーズの番号を数えて行く</summary>
        int Phrase;

        /// <summary>次フレーズの開始位置</summary>
        int NextPhraseOffset;

        /// <summary>最後にタイマーが反応した時間</summary>
        private static int LastCheckedTime = -1;

        /// <summary>
        /// -1 means no song is loaded yet, so the first SetUpSong always reads the WAV files.
        /// </summary>
        public int PlayingSong = -1;

        public MainForm() {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e) {
            random = new Random();
            // Selecting index 0 makes SongComboBox.SelectedIndex valid before any Play reads it.
            SongComboBox.SelectedIndex = 0;
            for (int i = 0;  i < NSinger; i++) {
                SingerEnable[i] = true;
                SingerValid[i] = true;
            }
            PlayButton.Text = "演奏開始";
            ShuffleCheckBox.Enabled = AutoCheckBox.Checked;
            // Flipping the bound checkbox twice leaves its saved value unchanged but raises
            // CheckedChanged, so the Min/Max boxes are enabled to match the restored setting.
            RandomUnitCheckBox.Checked = !RandomUnitCheckBox.Checked;
            RandomUnitCheckBox.Checked = !RandomUnitCheckBox.Checked;
        }

        /// <summary>指定されたフォルダに10個のWAVファイルがあるか調べる
        /// フォルダが間違っている場合や、データが足りない場合は
        /// 例外を発生させる</summary>
        /// <param name="path">フォルダ名</param>
        /// <returns>発見したファイル名の配列</returns>
        private string [] CheckFiles(string path) {
            //指定されたフォルダが存在していること
            if (!Directory.Exists(path)) {
                // Play catches this exception and shows its text in the error box.
                throw new Exception(path+"フォルダが見つかりません");
            }
            //WAVファイルが10個以上あること
            string [] allfiles = Directory.GetFiles(path,"*.wav");
            // All files are returned, not only ten; GetFileNames only reads positions 3 to 8.
            int num = allfiles.Length;
            if (num < 10) {
                throw new Exception(path
                    +"にファイルが不足しています\n"
                    +num + "ファイルしかありません\n"
                    + 10+"個必要です");
            }
            // More than ten is only a warning; playback continues with the sorted list.
            if (num > 10) {
                MessageBox.Show(path+"にファイルが"+num+"個あります\n"
                    +"名前順に"+10+"個を使用します","注意",
                    MessageBoxButtons.OK,MessageBoxIcon.Warning);
            }
            //名前順に並べる
            Array.Sort(allfiles);

            return allfiles;
        }

        /// <summary>全ファイルの一覧と曲の番号から
        /// 使用するWavファイルの名前を得る</summary>
        private string [] GetFileNames(string [] allfiles,int songidx) {
            // Each row is one song, with 1-based positions into the sorted file list. Song 0 takes
            // sorted files 3, 4, 5 and 3 again (indexes 2, 3, 4, 2); song 1 takes 6, 7, 8, 6. The
            // songidx must be 0 or 1.
            int [,] nameindex = {{ 3, 4, 5, 3}, {6, 7, 8, 6}};
            string[] filenames = new string[4];
            for (int i = 0; i < 4; i++) {
                filenames[i] = allfiles[nameindex[songidx, i] - 1];
            }
            return filenames;
        }

        /// <summary>Singer値で指定された歌い手に対応するボタンを取得する</summary>
        private Button GetSingerButton(int Singer) {
            // Any value outside 0 to 2 falls back to the first singer's button.
            switch (Singer) {
            case 0:
                return KirariButton;
            case 1:
                return NoelButton;
            case 2:
                return KobeniButton;
            default:
                return KirariButton;
            }
        }

        /// <summary>Singer値で指定された歌い手に対応するラベルを取得する</summary>
        private Label GetSingerLabel(int Singer) {
            switch (Singer) {
            case 0:
                return KirariLabel;
            case 1:
                return NoelLabel;
            case 2:
                return KobeniLabel;
            default:
                return KirariLabel;
            }
        }

        /// <summary>Singer値で指定された歌い手のボタンの表示を更新する</summary>
        private void UpdateSingerButton(int Singer) {
            Button button = GetSingerButton(Singer);
            // An invalid singer is forced to not sing before the button is drawn.
            if (!SingerValid[Singer]) {
                SingerEnable[Singer] = false;
            }
            if (SingerEnable[Singer]) {
                button.Text = "歌う";
                button.BackColor = Color.Orange;
                button.ForeColor = Color.White;
            } else {
                button.Text = "歌わない";
                button.BackColor = Color.Blue;
                button.ForeColor = Color.White;
            }
            // Before playback the flags are only shown; SetUpSong passes them to Sound when
            // playing starts.
            if (Playing) {
                //演奏開始するまでは設定変更しない
                Sound.SingerUpdate(SingerEnable);
            }
            button.Update();
            // This can call NegateSingerButton(1) and so re-enter this method for singer 1; that
            // second pass finds singer 1 singing and stops.
            OneSingerAtLeast();
        }

        /// <summary>Singer値で指定された歌い手のラベルの表示を更新する</summary>
        private void UpdateSingerLabel(int Singer) {
            Label label = GetSingerLabel(Singer);
            //有効なら文字色を表示色に、無効なら背景色と同じにして隠す
            if (SingerValid[Singer]) {
                // The third label uses dark text on its yellow background, so it gets DimGray back
                // instead of White.
                if (Singer == 2) {
                    label.ForeColor = Color.DimGray;
                } else {
                    label.ForeColor = Color.White;
                }
            } else {
                // Text in the background colour makes the name invisible while the label can still
                // be double-clicked to restore it.
                label.ForeColor = label.BackColor;
            }
        }

        /// <summary>指定された歌い手の歌う・歌わないを切り替える
        /// 歌い手が無効なら歌わないのままにする
        /// </summary>
        private void NegateSingerButton(int Singer) {
            if (SingerEnable[Singer]) {
                SingerEnable[Singer] = false;
            } else {
                if (SingerValid[Singer]) {
                    //歌わないに設定されているが
                    //歌い手が有効なので
                    //再び歌うと設定する
                    SingerEnable[Singer] = true;
                } else {
                //歌い手が無効なので
                //歌わない方に設定し直す
                    SingerEnable[Singer] = false;
                }
            }
            UpdateSingerButton(Singer);
        }

        /// <summary>指定された歌い手の有効・無効を切り替える
        /// </summary>
        private void NegateSingerLabel(int Singer) {
            if (SingerValid[Singer]) {
                SingerValid[Singer] = false;
                //歌い手を無効にしたら
                //歌う設定も歌わないに切り替える
                if (SingerEnable[Singer]) {
                    // Switching the button through NegateSingerButton also pushes the change to
                    // Sound and runs the at-least-one check.
                    NegateSingerButton(Singer);
                }
            } else {
                SingerValid[Singer] = true;
            }
            UpdateSingerLabel(Singer);
        }

        /// <summary>すべての人がうたわない、になっていたら強制的に誰かが歌うようにする</summary>
        private void OneSingerAtLeast() {
            // The fallback singer is always index 1 for both checks.
            if (!SingerValid[0] && !SingerValid[1] && !SingerValid[2]) {
                //少なくとも一人が歌う
                NegateSingerLabel(1);
            }
            if (!SingerEnable[0] && !SingerEnable[1] && !SingerEnable[2]) {
                //少なくとも一人が歌う
                NegateSingerButton(1);
            }
        }


        /// <summary>曲が終了したら次の曲の設定にする。
        /// 自動で次の曲へ　が設定されていたら選曲し終わったら再演奏</summary>
        private void SongFinished() {
            // In part edit mode the end of the song only stops, with no song change or replay.
            if (PartEditing) {
                Stop();
            } else {
                if (Playing) {
                    Stop();
                    if (AutoCheckBox.Checked) {
                        // 自動で次の曲へ　が設定されていたら
                        //次の曲に設定する
                        //次の曲はシャッフルか順送り
                        int idx = SongComboBox.SelectedIndex;
                        // Shuffle may pick the same song again, and then SetUpSong keeps the
                        // loaded sound.
                        if (ShuffleCheckBox.Checked) {
                            idx = random.Next(0, NSong);
                        } else {
                            idx++;
                            // Example with NSong = 2: index 1 becomes 2, which wraps to 0.
                            idx = (idx >= NSong) ? 0 : idx;
                        }
                        SongComboBox.SelectedIndex = idx;
                        SongComboBox.Update();
                    }
                    //再演奏
                    Play();
                }
            }
        }

        private void Play() {
            Cursor beforeCursor = Cursor.Current;
            try {
                // The random pick happens once here at the start; SoundTimerTick picks again at
                // each phrase when part change is on.
                if (RandomUnitCheckBox.Checked) {
                    //ユニットおまかせをチェックしていたら
                    //ランダムに歌う人を決める
                    RandomSingerEnable();
                    for (int i = 0; i < NSinger; i++) {
                        UpdateSingerButton(i);
                    }
                }
                SetUpSong();
                PlayButton.Text = "演奏停止";
                PlayButton.Update();
                // Playing is set only after Sound.Play returns, so an exception anywhere above
                // leaves the player stopped.
                Sound.Play();
                Playing = true;
            } catch (Exception ex) {
                MessageBox.Show("演奏を開始できませんでした\n"+ex.ToString(),
                    "エラー",MessageBoxButtons.OK,MessageBoxIcon.Error);
            } finally {
                // SetUpSong may switch to the wait cursor while loading, and this puts the old
                // cursor back.
                Cursor.Current = beforeCursor;
            }
        }

        private void SetUpSong() {
            //WAVファイルがそろっているか調べる
            string[] allfiles = CheckFiles(KS4FolderTextBox.Text);
            // The files are checked on every start, but they are read again only when the
            // selection differs from the loaded song.
            if (PlayingSong != SongComboBox.SelectedIndex) {
                //演奏しようとしている曲と同じ曲を演奏していないなら
                //WAVファイルを読み込む
                Cursor.Current = Cursors.WaitCursor;
                PlayButton.Text = "演奏準備中";
                PlayButton.Update();
                PlayingSong = SongComboBox.SelectedIndex;
                string[] filenames = GetFileNames(allfiles, PlayingSong);
                if (Sound != null) {
                    Sound.Dispose();
                }
                Sound = new LSound(filenames,PlayingSong == 10);
                // StopPos starts at the end of the data; SoundTimerTick ends the song once the
                // position passes it.
                StopPos = Sound.TailPos;
                Sound.Play();
                //演奏中の位置を調べるイベントハンドラを設定する
                Sound.SetTickEvent(new EventHandler(SoundTimerTick));
            }
            //停止して
            Sound.Stop();
            //0から再生する
            Sound.Seek(0);
            // Both a new and a reused sound are stopped, sought to 0 and given the current apart
            // setting, so every start plays from the beginning.
            Sound.Apart = PlaceCheckBox.Checked;
            //パート編集と歌い手との設定を初期化する
            if (SubForm != null) {
                SubForm.Dispose();
            }
            // A fresh PartEditForm is made for the selected song each start, replacing any earlier
            // one and its phrase data.
            SubForm = new PartEditForm(SongComboBox.SelectedIndex);
            SubForm.MainForm = this;
            Phrase = 0;
            // Phrase offsets are stored from index 1, so index 1 is the end of the first phrase.
            NextPhraseOffset = SubForm.PhraseOffsets[1];
            // With random units on, the layout chosen in Play is kept instead of the first
            // phrase's layout.
            if (PartEditCheckBox.Checked && !RandomUnitCheckBox.Checked) {
                //パートチェンジして歌い手を変更するので
                //また、ユニットおまかせはしないので
                //1フレーズ目の区間から歌い方になるよう設定する
                SingerEnable = SubForm.ButtonToSingerEnable(0);
                Sound.SingerUpdate(SingerEnable);
                for (int i = 0; i < NSinger; i++) {
                    UpdateSingerButton(i);
                }
            }
            // This sends the flags even when the block above was skipped, so Sound always starts
            // with the current layout.
            Sound.SingerUpdate(SingerEnable);
        }

        private void Stop() {
            Sound.Stop();
            Playing = false;
            PlayButton.Text = "演奏開始";
        }

        private void PlayButton_Click(object sender, EventArgs e) {
            if (!Playing) {  // 停止中なら演奏開始
                Play();
            } else {
                Stop();
            }
        }

        private void HarukaButton_Click(object sender, EventArgs e) {
            NegateSingerButton(0);
        }

        private void YukihoButton_Click(object sender, EventArgs e) {
            NegateSingerButton(1);
        }

        private void RitsukoButton_Click(object sender, EventArgs e) {
            NegateSingerButton(2);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
            // The checkboxes and folder box are bound to these settings with OnPropertyChanged, so
            // their current values are what gets saved.
            Properties.Settings.Default.Save();
        }



        private void MBFolderButton_Click(object sender, EventArgs e) {
            if (MBFolderBrowserDialog.ShowDialog() != DialogResult.OK) {
                return;
            }
            KS4FolderTextBox.Text = MBFolderBrowserDialog.SelectedPath;
            // Puts the caret after the last character of the selected path.
            KS4FolderTextBox.SelectionStart = KS4FolderTextBox.Text.Length;
        }


        private void PlaceCheckBox_CheckedChanged(object sender, EventArgs e) {
            if (Sound != null) {
                Sound.Apart = PlaceCheckBox.Checked;
                // SingerUpdate with no argument re-applies the existing singer setup with the new
                // apart value.
                Sound.SingerUpdate();
            }
        }
        private void AutoCheckBox_CheckedChanged(object sender, EventArgs e) {
            ShuffleCheckBox.Enabled = AutoCheckBox.Checked;
        }

        private void PartEditButton_Click(object sender, EventArgs e) {
            if (Playing) {
                Stop();
            }
            // Play followed by Stop runs the file check and loads the sound before edit mode
            // needs Sound and SubForm. If Play could not start, it has shown why and edit mode
            // is not entered.
            Play();
            if (!Playing) {
                return;
            }
            // This SetUpSong rewinds to 0 and replaces the SubForm made by the Play above, and it
            // is that new form which is shown.
            Stop();
            EnterPartEditMode();
            SetUpSong();
            SubForm.Show();
        }

        public void EnterPartEditMode() {
            PartEditing = true;
            // While PartEditing is set, SongFinished only stops, and the disabled main form takes
            // no input until RestoreMainForm runs.
            Enabled = false;
        }

        public void RestoreMainForm() {
            Enabled = true;
            PartEditing = false;
        }

        private void ShuffleCheckBox_CheckedChanged(object sender, EventArgs e) {
            //何もしない
        }

        private void SoundTimerTick(object sender,EventArgs e) {
            try {
                //現在位置を取る
                int pos = Sound.GetCurrentPosition();
                // Positive positions are shifted by a fixed amount before any check; zero and
                // negative values are left as they are.
                if (pos > 0) {
                    pos = pos + 4048;
                }
                LastCheckedTime = pos;
                // A negative position while playing is treated as the end of the song, the same as
                // passing StopPos.
                if (pos > StopPos || (pos < 0 && Playing)) {
                    SongFinished();
                    return;
                }
                // Singers are only switched per phrase while part change is on; otherwise the
                // layout from the start stays.
                if (PartEditCheckBox.Checked) {
                    //パートを入れ替えて歌い手を変えるのにチェックを入れていたら判定する
                    //演奏開始時
                    if (Phrase == 0 && !RandomUnitCheckBox.Checked) {
                        //1フレーズ目
                        SingerEnable = SubForm.ButtonToSingerEnable(0);
                        // Until the first boundary is passed, each tick re-reads the first
                        // phrase's layout.
                        NextPhraseOffset = SubForm.PhraseOffsets[1];
                    }
                    // Example with offsets 1000, 2000, 3000 at indexes 1 to 3, NPhrase = 4 and pos
                    // 1100: Phrase becomes 1, offset 1000 is still behind pos, so the loop moves
                    // to Phrase 2 with offset 2000, and the layout used is Phrase - 1 = 1.
                    if (NextPhraseOffset < pos) {
                        //次のフレーズ開始位置を越えていたら
                        //つまり次のフレーズに入ったら
                        //次の位置の計算
                        Phrase++;  //次のフレーズ
                        if (Phrase < SubForm.NPhrase) {
                            //次のフレーズが存在する
                            NextPhraseOffset = SubForm.PhraseOffsets[Phrase];
                            // The loop skips every boundary already passed, so a late tick still
                            // lands on the phrase that holds pos.
                            while (NextPhraseOffset < pos && Phrase + 1 < SubForm.NPhrase) {
                                //次のフレーズの区切り情報が現在位置より古ければ
                                //一つ先のフレーズ区切り情報を求める
                                Phrase++;
                                NextPhraseOffset = SubForm.PhraseOffsets[Phrase];
                            }
                        }
                        // Past the last boundary the next offset becomes the end of the data, so
                        // no further phrase switch happens.
                        if (Phrase >= SubForm.NPhrase) {
                            //末尾のフレーズに居続けるようにする
                            NextPhraseOffset = Sound.TailPos;
                        }
                        if (RandomUnitCheckBox.Checked) {
                            RandomSingerEnable();
                        } else {
                            //フレーズ区切り情報は1スタートで格納している
                            SingerEnable = SubForm.ButtonToSingerEnable(Phrase - 1);
                        }
                        //歌い手を変更する
                        Sound.SingerUpdate(SingerEnable);
                        for (int i = 0; i < NSinger; i++) {
                            UpdateSingerButton(i);
                        }
                    }
                }
            } catch (Exception) {
                //何もしない
            }
        }

        private void RandomSingerEnable() {
            int NValid = IMSoundForm.CountSinger(SingerValid);
            // Random.Next's upper bound is exclusive, so the +1 makes Max itself possible; Min ≤
            // Max is kept by the two ValueChanged handlers.
            int NEnable = random.Next((int)MinUpDown.Value, (int)MaxUpDown.Value + 1);
            #region ランダム新アルゴリズム
            bool[] orig = new bool[NValid];
            for (int i = 0; i < NValid; i++) {
                // The first NEnable slots are true; if NEnable is larger than NValid, every valid
                // singer sings.
                orig[i] = (i < NEnable);
            }
            // Each slot is swapped with a randomly chosen slot, which moves the true values among
            // the valid singers.
            for (int i = 0; i < NValid; i++) {
                bool swap = orig[i];
                int b = random.Next(NValid);
                orig[i] = orig[b];
                orig[b] = swap;
            }

            int j = 0;
            // Slots are given out in order to the valid singers only; invalid singers keep their
            // current SingerEnable value.
            for (int i = 0; i < NSinger; i++) {
                if (SingerValid[i]) {
                    SingerEnable[i] = orig[j];
                    j++;
                }
            }
            #endregion
        }

        private void PartEditCheckBox_CheckedChanged(object sender, EventArgs e) {
            //何もしない
        }

        private void RandomUnitCheckBox_CheckedChanged(object sender, EventArgs e) {
            // The Min/Max count boxes are only used by RandomSingerEnable, so they are editable
            // only in random unit mode.
            if (RandomUnitCheckBox.Checked) {
                MinUpDown.Enabled = true;
                MaxUpDown.Enabled = true;
            } else {
                MinUpDown.Enabled = false;
                MaxUpDown.Enabled = false;
            }
        }

#region 歌い手とそのボタンのオンオフ
        private void HarukaLabel_DoubleClick(object sender, EventArgs e) {
            NegateSingerLabel(0);
        }

        private void YukihoLabel_DoubleClick(object sender, EventArgs e) {
            NegateSingerLabel(1);
        }

        private void RitsukoLabel_DoubleClick(object sender, EventArgs e) {
            NegateSingerLabel(2);
        }
#endregion
        private void MaxUpDown_ValueChanged(object sender, EventArgs e) {
            // Setting MinUpDown fires MinUpDown_ValueChanged, but the values are then equal, so
            // the two handlers do not call each other again.
            if (MinUpDown.Value > MaxUpDown.Value) {
                //Max設定するとき、Minより下だったら、Maxに合わせる
                MinUpDown.Value = MaxUpDown.Value;
            }
        }

        private void MinUpDown_ValueChanged(object sender, EventArgs e) {
            // Raising Max to Min keeps Min ≤ Max whichever box the user changes.
            if (MinUpDown.Value > MaxUpDown.Value) {
                //Min設定するとき、Maxより上だったら、Minに合わせる
                MaxUpDown.Value = MinUpDown.Value;
            }
        }

        private void SongComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            //何もしない
        }
    }
}
