/*
 * xUnit tests that drive MainForm by reaching its private fields and methods through reflection,
 * and inspect the sound buffers behind LSound. Each test calls Open, which resets the shared
 * Settings.Default before building a visible form, and Dispose frees the form and its sound.
 * Because the settings are process-wide, parallel runs are turned off. Songs lazily writes ten
 * 9-second WAV files once and shares that folder among the tests that play it, while tests that
 * need broken input use a fresh empty folder from NewDir.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.DirectX.DirectSound;
using MilkyChorus;
using MilkyChorus.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainFormTests : IDisposable
{
    // Lead-in silence (frames) of the ten files: song 0 sings files 3, 4, 5 (guide 3), song 1 files 6, 7, 8.
    static readonly int[] Silence = { 0, 0, 3000, 1000, 2000, 1000, 2000, 3000, 0, 0 };
    /// <summary>
    /// Lazy makes the folder be created once, on first use, even though xUnit builds a new instance
    /// of this class for every test.
    /// </summary>
    static readonly Lazy<string> Songs = new Lazy<string>(() => {
        string dir = NewDir();
        for (int i = 0; i < 10; i++) WriteWav(Path.Combine(dir, "voice" + i + ".wav"), Silence[i]);
        return dir;
    });

    MainForm form;

    public void Dispose()
    {
        // Dispose is also called in the middle of a test to reopen the form, and form is null when
        // a test never called Open.
        if (form == null) return;
        if (form.Sound != null) form.Sound.Dispose();
        form.Dispose();
    }

    static string NewDir()
    {
        // A GUID name gives each call its own empty folder, so files a test writes there can't
        // reach other tests.
        string dir = Path.Combine(Path.GetTempPath(), "milkychorus-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>9 s of 44.1 kHz 16-bit stereo: silence, then a tone.</summary>
    static void WriteWav(string path, int silentFrames, short formatTag = 1)
    {
        // 9 s at 44100 Hz gives 396900 frames of 4 bytes each, so the data chunk is 1587600 bytes
        // and the RIFF size is 36 more.
        const int rate = 44100, frames = rate * 9;
        using (var w = new BinaryWriter(File.Create(path)))
        {
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + frames * 4);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt ")); w.Write(16);
            // The format fields are tag, 2 channels, rate, 176400 bytes per second, block align 4
            // and 16 bits; passing tag 3 yields a well-formed file that isn't PCM.
            w.Write(formatTag); w.Write((short)2); w.Write(rate); w.Write(rate * 4); w.Write((short)4); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(frames * 4);
            for (int i = 0; i < frames; i++)
            {
                // Both channels get the same sample, so the tone begins exactly silentFrames
                // frames in, on the left and right alike.
                short v = i < silentFrames ? (short)0 : (short)(8000 * Math.Sin((i - silentFrames) * 0.05));
                w.Write(v); w.Write(v);
            }
        }
    }

    void Open(string folder, Action<Settings> change = null)
    {
        Settings s = Settings.Default;
        s.KS4FolderText = folder;
        // Every flag a test might depend on is reset here so a previous test's choices don't leak;
        // change runs afterwards and before the constructor reads the settings.
        s.RandomMode = s.PartEdit = s.ShuffleMode = false;
        s.AutoMode = s.PlaceMode = true;
        s.PartPattern0 = s.PartPattern1 = "";
        if (change != null) change(s);
        form = new MainForm();
        form.Show();
    }

    /// <summary>
    /// Reads fields only, public or private, and not properties, so every name passed must be a
    /// field of o's runtime type.
    /// </summary>
    static T Get<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    T Get<T>(string name) => Get<T>(form, name);
    /// <summary>
    /// Only non-public instance methods are found, and any exception they throw arrives wrapped in
    /// TargetInvocationException, which is why the tests check InnerException.
    /// </summary>
    object Call(string name, params object[] args) =>
        form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
    void Click(string button) => Get<Button>(button).PerformClick();
    /// <summary>
    /// Raises the protected OnDoubleClick so the label's DoubleClick handlers run without a real
    /// mouse.
    /// </summary>
    void DoubleClick(string label) =>
        typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<Label>(label), new object[] { EventArgs.Empty });
    /// <summary>
    /// Calls the timer handler directly, so a test can move the song position and see the effect
    /// without waiting for the timer.
    /// </summary>
    void Tick() => Call("SoundTimerTick", null, EventArgs.Empty);

    /// <summary>Runs the action, closing each modal dialog (Play's error message) it opens; returns how many.</summary>
    static int ClosingDialogs(Action action)
    {
        int closed = 0;
        // A Forms timer ticks only while a message loop runs, and a modal dialog's own loop
        // provides one, so the tick can close the dialog that is blocking action.
        using (var timer = new Timer { Interval = 50 })
        {
            timer.Tick += (s, e) => {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { f.Close(); closed++; }
            };
            timer.Start();
            action();
        }
        return closed;
    }

    string[] SingerTexts() => new[] { "KirariButton", "NoelButton", "KobeniButton" }.Select(b => Get<Button>(b).Text).ToArray();
    SecondaryBuffer[] Buffers() => Get<SecondaryBuffer[]>(Get<IMSoundForm>(form.Sound, "IMSound"), "mdsSBufs");
    int[] Volumes() => Buffers().Select(b => b.Volume).ToArray();
    /// <summary>
    /// Each buffer's play position is read from the first out value, and the write position is
    /// ignored.
    /// </summary>
    int[] Positions() => Buffers().Select(b => { int p, w; b.GetCurrentPosition(out p, out w); return p; }).ToArray();

    [Fact]
    public void StartShowsSavedSettingsAndEnablesMinMaxOnlyForRandomUnit()
    {
        Open("saved-folder", s => { s.RandomMode = true; s.PlaceMode = false; });
        Assert.Equal("saved-folder", Get<TextBox>("KS4FolderTextBox").Text);
        Assert.False(Get<CheckBox>("PlaceCheckBox").Checked);
        Assert.True(Get<CheckBox>("RandomUnitCheckBox").Checked);
        Assert.True(Get<NumericUpDown>("MinUpDown").Enabled && Get<NumericUpDown>("MaxUpDown").Enabled);
        Dispose();

        Open("saved-folder");
        Assert.False(Get<NumericUpDown>("MinUpDown").Enabled || Get<NumericUpDown>("MaxUpDown").Enabled);
    }

    [Fact]
    public void PlayLoadsAlignedVoicesAndStopStops()
    {
        Open(Songs.Value);
        Click("PlayButton");
        Assert.Equal("演奏停止", Get<Button>("PlayButton").Text);
        // Voices 3, 4, 5 and the guide (3 again) start 3000, 1000, 2000, 3000 frames in.
        Assert.Equal(4, Buffers().Length);
        // The expected tail is the 1587600 data bytes less 8000, the widest gap between voice
        // starts checked below, and less 32768.
        Assert.Equal(44100 * 9 * 4 - 8000 - 32768, form.Sound.TailPos);
        System.Threading.Thread.Sleep(200);
        // The buffers' play cursors advance with elapsed time while playing, so a nonzero position
        // after 200 ms shows that Play started them.
        Assert.True(form.Sound.GetCurrentPosition() > 0);

        Click("PlayButton");
        Assert.Equal("演奏開始", Get<Button>("PlayButton").Text);
        int stopped = form.Sound.GetCurrentPosition();
        System.Threading.Thread.Sleep(100);
        // After Stop the cursor must not move, so two reads 100 ms apart must be equal.
        Assert.Equal(stopped, form.Sound.GetCurrentPosition());
        // Read while stopped, as the buffers' clocks start one after another.
        form.Sound.Seek(0);
        int[] start = Positions();
        // Positions are made relative to buffer 1, the earliest start, so 8000 and 4000 bytes are
        // lead-ins 2000 and 1000 frames longer.
        Assert.Equal(new[] { 8000, 0, 4000, 8000 }, start.Select(p => p - start[1]).ToArray());
    }

    [Fact]
    public void CheckFilesRefusesMissingFolderAndTooFewFiles()
    {
        Open("");
        string dir = NewDir();
        // The folder doesn't exist, so the error must come from the existence check and not from
        // the file count.
        var missing = Assert.Throws<TargetInvocationException>(() => Call("CheckFiles", Path.Combine(dir, "none")));
        Assert.Contains("フォルダが見つかりません", missing.InnerException.Message);
        // Nine empty files reach the count check, which fails before any file content is read.
        for (int i = 0; i < 9; i++) File.WriteAllBytes(Path.Combine(dir, i + ".wav"), new byte[0]);
        var few = Assert.Throws<TargetInvocationException>(() => Call("CheckFiles", dir));
        Assert.Contains("9ファイルしかありません", few.InnerException.Message);
    }

    [Fact]
    public void NonPcmOrNonRiffFileIsRefusedWithIMSoundFormMessage()
    {
        string dir = NewDir();
        Open(dir);
        for (int i = 0; i < 10; i++) File.WriteAllBytes(Path.Combine(dir, i + ".wav"), new byte[0]);
        // Overwriting 2.wav with text fails the load of song 0, and 5.wav with format tag 3 then
        // fails song 1, which has to be selected first.
        File.WriteAllText(Path.Combine(dir, "2.wav"), "not a wave file at all");
        var noRiff = Assert.Throws<TargetInvocationException>(() => Call("SetUpSong"));
        Assert.Equal("正しいWAVファイルではありません（No RIFF）", noRiff.InnerException.Message);

        WriteWav(Path.Combine(dir, "5.wav"), 0, formatTag: 3);
        Get<ComboBox>("SongComboBox").SelectedIndex = 1;
        var noPcm = Assert.Throws<TargetInvocationException>(() => Call("SetUpSong"));
        Assert.Equal("正しいWAVファイルではありません (No PCM)", noPcm.InnerException.Message);
    }

    [Fact]
    public void SingerButtonsSwitchVoicesAndKeepOneSinging()
    {
        Open(Songs.Value);
        Click("PlayButton");
        // The fourth buffer stays at -10000, and the singing voices get quieter as more of them
        // sing: -400 for three, -150 for two and 0 for one.
        Assert.Equal(new[] { -400, -400, -400, -10000 }, Volumes());
        Click("KirariButton");
        Assert.Equal(new[] { "歌わない", "歌う", "歌う" }, SingerTexts());
        Assert.Equal(new[] { -10000, -150, -150, -10000 }, Volumes());
        Click("NoelButton");
        Assert.Equal(new[] { -10000, -10000, 0, -10000 }, Volumes());
        // The last singer can't stop: のえる takes over.
        Click("KobeniButton");
        Assert.Equal(new[] { "歌わない", "歌う", "歌わない" }, SingerTexts());
        Assert.Equal(new[] { -10000, 0, -10000, -10000 }, Volumes());
    }

    [Fact]
    public void InvalidSingerStopsAndCannotBeSwitchedOn()
    {
        Open("");
        // A double-click marks the singer invalid, hiding the label text by making its fore and
        // back colours equal and locking the button at the silent state; a second double-click
        // lifts the lock.
        DoubleClick("KirariLabel");
        Label label = Get<Label>("KirariLabel");
        Assert.Equal(label.BackColor, label.ForeColor);
        Assert.Equal("歌わない", SingerTexts()[0]);
        Click("KirariButton");
        Assert.Equal("歌わない", SingerTexts()[0]);

        DoubleClick("KirariLabel");
        Click("KirariButton");
        Assert.Equal("歌う", SingerTexts()[0]);
    }

    [Fact]
    public void ApartPansSingersAndOffCentresThem()
    {
        Open(Songs.Value);
        Click("PlayButton");
        // With PlaceCheckBox on, the three voices are panned -1000, 0 and 1000, and unchecking it
        // centres them at once while playing.
        Assert.Equal(new[] { -1000, 0, 1000 }, Buffers().Take(3).Select(b => b.Pan).ToArray());
        Get<CheckBox>("PlaceCheckBox").Checked = false;
        Assert.Equal(new[] { 0, 0, 0 }, Buffers().Take(3).Select(b => b.Pan).ToArray());
    }

    [Fact]
    public void SongEndGoesOnToNextSongAndWrapsOrRepeatsWhenAutoIsOff()
    {
        Open(Songs.Value);
        Click("PlayButton");
        ComboBox song = Get<ComboBox>("SongComboBox");
        // Seeking to StopPos and ticking simulates the song's end: with auto on, song 0 goes to
        // song 1 and song 1 wraps to song 0, and playback continues.
        form.Sound.Seek(form.StopPos);
        Tick();
        Assert.Equal(1, song.SelectedIndex);
        Assert.Equal(1, form.PlayingSong);
        Assert.Equal("演奏停止", Get<Button>("PlayButton").Text);

        form.Sound.Seek(form.StopPos);
        Tick();
        Assert.Equal(0, form.PlayingSong);

        Get<CheckBox>("AutoCheckBox").Checked = false;
        LSound sound = form.Sound;
        // With auto off, the same LSound is rewound instead of being replaced, and playback keeps
        // running.
        form.Sound.Seek(form.StopPos);
        Tick();
        Assert.Equal(0, song.SelectedIndex);
        Assert.Same(sound, form.Sound);
        Assert.True(form.Sound.GetCurrentPosition() < form.StopPos / 2);
        Assert.True(Get<bool>("Playing"));
    }

    [Fact]
    public void RandomUnitPicksBetweenMinAndMaxValidSingersAndKeepsMinBelowMax()
    {
        Open(Songs.Value, s => s.RandomMode = true);
        NumericUpDown min = Get<NumericUpDown>("MinUpDown"), max = Get<NumericUpDown>("MaxUpDown");
        min.Value = 2;
        // Setting the maximum below the minimum pulls the minimum down to 1, and raising the
        // minimum to 3 then lifts the maximum to 3.
        max.Value = 1;
        Assert.Equal(1, min.Value);
        min.Value = 3;
        Assert.Equal(3, max.Value);

        DoubleClick("NoelLabel");
        min.Value = max.Value = 1;
        // The pick is random, so six rounds check that each round picks exactly one singer and
        // never the invalid one.
        for (int i = 0; i < 6; i++)
        {
            Click("PlayButton");
            string[] singing = SingerTexts();
            Assert.Equal("歌わない", singing[1]);
            Assert.Single(singing, t => t == "歌う");
            Click("PlayButton");
        }
    }

    [Fact]
    public void PartChangeSwitchesSingersAtEachPhrase()
    {
        // Phrase 0: きらり alone; phrase 1: のえる and こべに.
        Open(Songs.Value, s => { s.PartEdit = true; s.PartPattern0 = "100011"; });
        Click("PlayButton");
        Assert.Equal(new[] { "歌う", "歌わない", "歌わない" }, SingerTexts());

        // Stopping first keeps the position fixed at phrase 1's start while Tick reads it.
        form.Sound.Stop();
        form.Sound.Seek(Get<PartEditForm>("SubForm").PhraseOffsets[1]);
        Tick();
        Assert.Equal(new[] { "歌わない", "歌う", "歌う" }, SingerTexts());
        Assert.Equal(new[] { -10000, -150, -150, -10000 }, Volumes());
    }

    [Fact]
    public void PartEditorEditsTheSelectedSongOverADisabledMainForm()
    {
        Open(Songs.Value);
        Get<ComboBox>("SongComboBox").SelectedIndex = 1;
        Click("PartEditButton");
        PartEditForm editor = Get<PartEditForm>("SubForm");
        Assert.False(form.Enabled);
        Assert.True(editor.Visible);
        // The editor must be built for the selected song 1, matching a fresh editor for that song.
        Assert.Equal(new PartEditForm(1).PhraseOffsets, editor.PhraseOffsets);

        Get<Button[,]>(editor, "SingerButtons")[1, 0].PerformClick();
        Assert.Equal(new[] { false, true, true }, editor.ButtonToSingerEnable(1));
        // A toggle writes the setting at once, so a new editor for song 1 sees it while song 0's
        // pattern is unchanged.
        Assert.Equal(new[] { false, true, true }, new PartEditForm(1).ButtonToSingerEnable(1));
        Assert.Equal(new[] { true, true, true }, new PartEditForm(0).ButtonToSingerEnable(1));

        editor.Close();
        Assert.True(form.Enabled);
    }

    [Fact]
    public void PartEditWithFailingFolderShowsWhyAndLeavesMainFormEnabled()
    {
        // Before any song is loaded.
        Open(NewDir());
        // With no song loaded, opening the editor fails with one error dialog, leaves the form
        // enabled and creates no Sound.
        Assert.Equal(1, ClosingDialogs(() => Click("PartEditButton")));
        Assert.True(form.Enabled);
        Assert.Null(form.Sound);

        // While playing, after the folder has lost its files.
        Get<TextBox>("KS4FolderTextBox").Text = Songs.Value;
        Click("PlayButton");
        // Switching to an empty folder while playing makes the editor's load fail, and playback is
        // stopped.
        Get<TextBox>("KS4FolderTextBox").Text = NewDir();
        Assert.Equal(1, ClosingDialogs(() => Click("PartEditButton")));
        Assert.True(form.Enabled);
        Assert.False(Get<bool>("Playing"));
    }

    [Fact]
    public void EachSoundReplacesOnlyItsOwnTickHandler()
    {
        // Sorted names, skipping two, give four files of one song.
        string[] files = Directory.GetFiles(Songs.Value).OrderBy(f => f).Skip(2).Take(4).ToArray();
        using (var first = new LSound(files, false))
        using (var second = new LSound(files, false))
        {
            int oldTicks = 0, newTicks = 0;
            first.SetTickEvent((s, e) => oldTicks++);
            second.SetTickEvent((s, e) => { });
            // Replacing first's handler must retire the old one, and second's handler must not
            // remove first's.
            first.SetTickEvent((s, e) => newTicks++);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 300) Application.DoEvents();
            Assert.True(newTicks > 0);
            Assert.Equal(0, oldTicks);
        }
    }

    [Fact]
    public void AdjustOffsetKeepsLagsInsideTheTrackWhoseOffsetIsZero()
    {
        Open(Songs.Value);
        Click("PlayButton");
        IMSoundForm sound = Get<IMSoundForm>(form.Sound, "IMSound");
        Assert.Contains(0, Get<int[]>(sound, "Offset"));
        sound.AdjustOffset();
        // At least one track starts with offset 0 and, after AdjustOffset, no offset may be
        // negative.
        Assert.All(Get<int[]>(sound, "Offset"), offset => Assert.True(offset >= 0));
    }
}
