/*
 * Plays several WAV files in lockstep through DirectSound, one secondary buffer per file, with
 * volume and pan set per track. MDSInitialize parses each file's header, creates a buffer sized to
 * its whole PCM data and loads only the first part. It then finds where sound starts in each track
 * and stores per-track byte offsets, so Seek and GetCurrentPosition work on one shared timeline.
 * StartBackgroundWavRead fills the rest of every buffer on a worker thread and coordinates with
 * Dispose through the shared AsyncReading flag. SingerUpdate sets volume and pan from enable
 * flags, and the last buffer is heard only when no singer is enabled.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.DirectSound;
using System.ComponentModel; 

namespace MilkyChorus
{
	public class IMSoundForm : System.Windows.Forms.Form
	{
		Device mdsDevice;
		BufferDescription[] mdsDescs;
		SecondaryBuffer[] mdsSBufs;
		System.IO.Stream[] mdsFStreams;
		/// <summary>
		/// Bytes already written into each buffer by the first load; the background read resumes at
		/// this position.
		/// </summary>
		int[] mdsWritePos;

		/// <summary>
		/// Per-track byte offset into its buffer that matches shared position 0; Seek adds it and
		/// GetCurrentPosition subtracts it.
		/// </summary>
		int[] Offset;

		/// <summary>
		/// Divisor for the first-load size in CreateSBufReadWav.
		/// </summary>
		const int FirstReadWavUnit = 6;
		
		/// <summary>
		/// Number of tracks, equal to the file count given to MDSInitialize; every per-track array
		/// is allocated with this length.
		/// </summary>
		int NBuf;

		BackgroundWorker WavReadBackgroundWorker;


        /// <summary>
        /// Shared between the worker thread and the UI thread: both lock it, and Dispose waits
        /// until its Reading flag goes false.
        /// </summary>
        AsyncRead AsyncReading;
        class AsyncRead
        {
            public bool Reading;
            public AsyncRead()
            {
                this.Reading = true;
            }
        }


		public int TailPos;
		/// <summary>
		/// Starts true; a failure in MDSInitialize flips it to false and retries once with
		/// software-located buffers.
		/// </summary>
		private bool UseHardwareMix = true;

		/// <summary>
		/// When true and more than one singer is enabled, SingerUpdate spreads the enabled tracks
		/// across the stereo field.
		/// </summary>
		public bool Apart = true;

		public IMSoundForm(string[] filenames, bool gomyway)
		{
            // Created before MDSInitialize so the flag object exists for Dispose and for the
            // worker.
            AsyncReading = new AsyncRead();
			MDSInitialize( filenames, gomyway );
		}


		#region Form オーバーライドメンバー
		// 破棄関数中での始末
		protected override void Dispose( bool disposing )
		{
            if (disposing){
                if (WavReadBackgroundWorker != null)
                {
                    // If the worker is still running, request cancellation and poll every 100 ms.
                    // ReadRestWavAll clears the flag itself on the worker thread, and that is what
                    // ends this loop while it blocks the UI thread. Cancellation is only seen
                    // between files, so this can wait for a whole file's write to finish.
                    if (AsyncReading.Reading)
                    {
                        WavReadBackgroundWorker.CancelAsync();
                        while (AsyncReading.Reading)
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    WavReadBackgroundWorker.Dispose();
                }

                // MDS
                foreach (SecondaryBuffer sbuf in mdsSBufs)
				{
                    // Each buffer is stopped before it is disposed.
                    if (sbuf != null)
                    {
                        sbuf.Stop();
                        sbuf.Dispose();
                    }
				}
                if (mdsDevice != null) mdsDevice.Dispose();

                // MDS.System.IO strem
                for (int i = 0; i < NBuf; i++)
			    {
				    if(mdsFStreams[i] != null)
					    mdsFStreams[i].Dispose();
				    if(mdsDescs[i] != null)
					    mdsDescs[i].Dispose();
			    }

			    base.Dispose( disposing );
            }
		}

		#endregion Form オーバーライドメンバー

		#region コード

		/// <summary>
		/// Order matters: the cooperative level is set before any buffer is created, and offsets
		/// are computed only after every track's first load exists. Needs at least one file, since
		/// Offset[0] and mdsDescs[0] are read unconditionally.
		/// </summary>
		public void MDSInitialize(string[] filenames, bool gomyway){

			//start
			mdsDevice = new Device();

			NBuf =filenames.Length;
			
			Offset = new int[NBuf];

			mdsDescs = new BufferDescription[NBuf];
			mdsSBufs = new SecondaryBuffer[NBuf];
			mdsFStreams = new System.IO.Stream[NBuf];
			mdsWritePos = new int[NBuf];
							  
			try{
				mdsDevice.SetCooperativeLevel(this, CooperativeLevel.Priority);
				// DirectSound を使用する時には必ず SetCooperativeLevel を初めに処理して
				// おかないといけない！初期化時に一回処理すればOK。Priorityは当然高くないといけない。
				// http://msdn2.microsoft.com/ja-jp/library/system.windows.forms.form.aspx

				for (int i = 0; i < NBuf; i++)
				{
					// A read-only, shared-read stream per file, left positioned after the first
					// load for ReadRestWavAll to continue from.
					mdsFStreams[i] = new System.IO.FileStream(filenames[i], 
						System.IO.FileMode.Open, System.IO.FileAccess.Read,
						System.IO.FileShare.Read, 8,  
						System.IO.FileOptions.SequentialScan);
				
					mdsSBufs[i] = CreateSBufReadWav(mdsFStreams[i],
						out  mdsDescs[i], out mdsWritePos[i]);

					// The initial offset is the byte position where this track's sound begins, as
					// found by FindTop.
					Offset[i] = FindTop(mdsSBufs[i]);
				}

				// Fixed per-track byte adjustments applied before normalization; they index up to
				// track 10, so this branch needs at least eleven files.
				if(gomyway){
					Offset[2] -= 3000;
					Offset[4] += 2000;
					Offset[6] += 5000;
					Offset[7] -= 3000;
					Offset[8] -= 2000;
					Offset[9] += 6000;
					Offset[10] -= 70000;
				}

				int mini = Offset[0];
				for(int i=1;i<NBuf;i++){
					mini = mini > Offset[i] ? Offset[i] : mini;
				}
				// Shift all offsets so the smallest is 0, then round each down to a multiple of 4
				// bytes; e.g. offsets 10002 and 12050 give min 10002, then 0 and 2048.
				for (int i = 0; i < NBuf; i++){
					Offset[i] -= mini;
					Offset[i] = Offset[i] - Offset[i] % 4;
					Offset[i] = Offset[i]<0?0 : Offset[i];
				}

				// TailPos is track 0's buffer length minus its offset minus 32768 bytes, on the
				// same timeline as Seek and GetCurrentPosition.
				TailPos = mdsDescs[0].BufferBytes - Offset[0] - 32768;

				// Plays every track muted for 600 ms, then stops and rewinds to shared position 0;
				// volumes stay at silence until SingerUpdate sets them.
				Seek(0);
				Mute();
				Play();
				System.Threading.Thread.Sleep(600);
				Stop();
				Seek(0);
			}catch(Exception ex)	{
				// The first failure retries the whole initialization with software-located
				// buffers; a failure with software location is rethrown.
				if( UseHardwareMix) {
						UseHardwareMix = false;
                        MDSInitialize(filenames, gomyway);
                }else{
						throw( ex );
			    }
			}
		}

        
        // ここからバックグラウンド処理
        public void StartBackgroundWavRead()
        {
            // Reading is set under the same lock that ReadRestWavAll and CompleteBackgroundWavRead
            // use to clear it.
            lock (AsyncReading)
            {
                WavReadBackgroundWorker = new BackgroundWorker();
                WavReadBackgroundWorker.WorkerSupportsCancellation = true;
                WavReadBackgroundWorker.DoWork +=
                    new DoWorkEventHandler( ReadRestWavAll );
                WavReadBackgroundWorker.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler( CompleteBackgroundWavRead );
                AsyncReading.Reading = true;
                WavReadBackgroundWorker.RunWorkerAsync();
            }
        }
        // キャンセルは CompleteBackgroundWavRead で行う
        // but! Dispose 中の処理は CompleteBackgroundWavRead イベント前に行われる。
		public void CancelBackgroundWavRead(){
			// Only valid after StartBackgroundWavRead has created the worker; ReadRestWavAll sees
			// the request between files.
			WavReadBackgroundWorker.CancelAsync();
		}
        
        // ここから public 関数
		public int GetCurrentPosition(){
			int playpos,writepos;
			mdsSBufs[0].GetCurrentPosition( out playpos, out writepos);
			// Track 0's play cursor in bytes, made relative to its offset; negative if the cursor
			// is before Offset[0].
			return playpos - Offset[0] ;
		}

		public void Seek(int count){
			for(int i=0; i< NBuf ; i++ ){
				// Each track moves to the shared position plus its own offset, clamped at 0; e.g.
				// count 1000 with offsets 0 and 2048 gives 1000 and 3048, while count -3000 gives
				// 0 for both.
				int temp = count + Offset[i];
				temp = temp < 0 ? 0 : temp;
				mdsSBufs[i].SetCurrentPosition( temp );
			}
		}
		public void Stop(){
			for(int i=0; i< NBuf ; i++ ){
				mdsSBufs[i].Stop();
			}
		}
		public void Play(){
			for(int i=0; i< NBuf ; i++ ){
				// Starts from each buffer's current position without looping.
				mdsSBufs[i].Play( 0, BufferPlayFlags.Default );
			}
		}
		public void Play( int start ){
			Seek( start );
			Play();
		}
		public void Mute(){
			for(int i=0; i< NBuf ; i++ ){
                // -10000 is DirectSound's minimum volume in hundredths of a decibel, i.e. silence.
                mdsSBufs[i].Volume=-10000;
			}
		}

		/// <summary>
		/// Counts every true entry, including the last one.
		/// </summary>
		public static int CountSinger( bool[] singerenable ){
			int count = 0;
			foreach( bool enable in singerenable ){

				if(enable == true)
					count ++ ;

			}
			return count;
		}

		public void SingerUpdate( bool[] singerenable ){

			// count singer
			int singer_count = CountSinger(singerenable);

			// With nobody enabled, every track but the last is silenced and the last plays at full
			// volume.
			if(singer_count == 0){
				for (int i = 0; i < NBuf-1; i++)
				{
					mdsSBufs[i].Volume = -10000;
				}
				mdsSBufs[NBuf-1].Volume = 0;
				return;
			}

			// singer parts Volume and Pan
			int singer_pos = 0;
			for (int i = 0; i < NBuf-1; i++)
			{
				if(singerenable[i] == true){
                    // Attenuation indexed by the enabled count, which must not exceed 10; each of
                    // three singers gets -400, i.e. -4 dB.
                    int[] hosei = {0,0,-150,-400,-600,-700,-800,-850,-900,-950,-1000 };
                    //                0,  1,  2,  3,  4,  5,  6,  7,  8,  9, 10 singer
					int hoseivol = hosei[ singer_count ];	
					mdsSBufs[i].Volume = hoseivol;

					if( singer_count > 1 && Apart == true ){
						// Enabled tracks get evenly spaced pans from -10000 to 10000 in index
						// order, scaled by (count+1)/40; three singers give -1000, 0 and 1000, and
						// ten singers reach ±2750.
						int pan = 20000* singer_pos / ( singer_count - 1 ) - 10000;
						pan = pan * ( singer_count + 1 ) / 40;
						mdsSBufs[i].Pan = pan;
						singer_pos ++;
					}else{
						mdsSBufs[i].Pan = 0;
					}
				}else{
					mdsSBufs[i].Volume = -10000;
				}
				
			}
			// The last buffer is silent whenever at least one singer is enabled.
			mdsSBufs[NBuf-1].Volume = -10000;
		}

		/// <summary>
		/// Reads the first 524288 16-bit magnitudes and slides a 32-sample window until at least 29
		/// of them are 128 or more (29 is the first count not below 28.8). Returns the sample index
		/// just past that point times 2, in bytes: with quiet samples before index 1000 and loud
		/// ones from there on, the window reaches 29 loud samples at top 1029 and returns 2058. If
		/// the first window already qualifies the result is 64; if none does, it is the array
		/// length times 2.
		/// </summary>
		public int FindTop( SecondaryBuffer sbuf ){
			int SNUM = 524288, SW = 2 ;
			int[] Buffer = SBufToIntArrayABS(sbuf,SNUM,SW);
			
			int buffer_value =0;
			int top =0;

			for(top=0 ; top < 32 ; top ++){
				if(Buffer[top] >= 128) buffer_value ++;
			}
			for(; buffer_value < 28.8 && top< Buffer.Length ; top++){
				if( Buffer[top] >= 128 ) buffer_value ++;
				if( Buffer[top-32] >= 128 ) buffer_value --;
			}
			return top * 2;

		}

		/// <summary>
		/// Refines each offset by cross-correlation against track 0 and logs the search to sum.txt
		/// in the working directory. For every track, 4096 samples of track 0 at its offset are
		/// multiplied with track i's samples at its offset plus a lag of delta samples. The lag
		/// with the largest positive sum wins and Offset[i] moves by 2*delta bytes; with no
		/// positive sum the offset stays unchanged. Offsets are in bytes and samples are 2 bytes,
		/// hence the /2 and *2.
		/// </summary>
		public void AdjustOffset(){
			int[] OriginalBuffer = SBufToIntArray(mdsSBufs[0],524288,2);
			
			System.IO.StreamWriter sum = new System.IO.StreamWriter( "sum.txt" );

			for(int i=0;i<NBuf;i++){
				sum.WriteLine("Singer {0}",i);
				sum.WriteLine("Offset {0} = {1}",i,Offset[i]);

				int[] Buffer = SBufToIntArray(mdsSBufs[i],524288,2);

				long val = 0;
				long matchval = 0;
				int matchdelta = 0;
				// Lags that would read before the start of track i are skipped.
				for(int delta=Math.Max(-32768, -Offset[i]/2); delta < 32768 ; delta ++){
				    val = 0;
				    for(int j = 0; j < 4096 ; j ++){
				
					    // Each product is at most 32768*32768, which fits in int before it is
					    // added to the long sum.
					    val += OriginalBuffer[Offset[0]/2+j] * Buffer[Offset[i]/2+j+delta] ;
				    }
				    if(val > matchval){
					    matchval = val;
					    matchdelta = delta;
					    sum.WriteLine("Max! delta = {0} sum = {1}",delta,val);
				    }
				}

				Offset[i] += matchdelta * 2 ;
				
			}
			sum.Close();

		}

        /// <summary>
        /// Reads SNUM*SW bytes from the start of the buffer and decodes two bytes per sample as
        /// little-endian signed 16-bit; e.g. bytes 0x34,0x12 give 4660 and 0xFF,0xFF give -1.
        /// </summary>
        private int[] SBufToIntArray(SecondaryBuffer sbuf, int SNUM, int SW)
        {

            using (System.IO.MemoryStream mS = new System.IO.MemoryStream(SNUM * SW))
            {
                sbuf.Read(0, mS, SNUM * SW, LockFlag.None);

                // Rewind after the buffer read so decoding starts at the first byte.
                mS.Seek(0, System.IO.SeekOrigin.Begin);

                int[] Buffer = new int[SNUM];
                int buf1, buf2, buf3;

                for (int j = 0; j < SNUM; j++)
                {
                    buf1 = mS.ReadByte();
                    buf2 = mS.ReadByte();
                    buf3 = buf2 * 256 + buf1;
                    if (buf3 >= 32768)
                    {
                        buf3 = buf3 - 65536;
                    }
                    Buffer[j] = buf3;
                }
                return Buffer;
            }
		}

		
		/// <summary>
		/// Same read as SBufToIntArray but returns magnitudes: negative raw values become 65536 -
		/// raw, so 0xFFFF gives 1 and 0x8000 gives 32768.
		/// </summary>
		private int[] SBufToIntArrayABS(SecondaryBuffer sbuf, int SNUM, int SW){
			
			using(System.IO.MemoryStream mS = new System.IO.MemoryStream(SNUM * SW)){
				sbuf.Read( 0, mS, SNUM * SW, LockFlag.None);

				mS.Seek(0,System.IO.SeekOrigin.Begin);

				int[] Buffer = new int[SNUM];
				int buf1,buf2,buf3;

				for( int j=0; j< SNUM ; j++ ){
					buf1 = mS.ReadByte();
					buf2 = mS.ReadByte();
					buf3 = buf2 * 256 + buf1;
					if (buf3 >= 32768){
						buf3 = 65536 - buf3;
					}
					Buffer[j] = buf3;
				}
				return Buffer;
			}
		}

		/// <summary>
		/// Builds a buffer holding this file's whole data chunk. It has volume and pan control,
		/// stays audible when another window has focus, and is placed in hardware or software per
		/// UseHardwareMix. Only the first part of the data is then written, and waverestpos returns
		/// how many bytes that was.
		/// </summary>
		private SecondaryBuffer CreateSBufReadWav (System.IO.Stream fs, out BufferDescription desc, out int waverestpos ){
			WaveFormat wFormat;
			int wDataSize;
			long wDataStart;
			
			GetWaveFormatFromStream (fs, out wFormat, out wDataSize, out wDataStart);

			// GetWaveFormatFromStream leaves the stream at 0, so it is moved to the data start
			// before the first write.
			fs.Seek(wDataStart,System.IO.SeekOrigin.Begin);

			desc = new BufferDescription( wFormat );
			desc.BufferBytes = wDataSize;
			desc.ControlVolume = true;
			desc.ControlPan = true;
			desc.GlobalFocus = true;
			desc.ControlPositionNotify = false;
			desc.CanGetCurrentPosition = true;

			if(UseHardwareMix){
				desc.LocateInHardware=true;
			}else{
				desc.LocateInSoftware=true;
				desc.DeferLocation=false;
			}

			SecondaryBuffer sbuf = new SecondaryBuffer( desc, mdsDevice );

			// First load is a sixth of the data, but at least 1000000 bytes (all of it if shorter), so
			// playback can start before the background read finishes.
			int writeunit = wDataSize/FirstReadWavUnit;
			// E.g. 12000000 bytes gives 2000000; 3000000 gives 500000, raised to 1000000; 600000
			// gives 1000000, capped to 600000.
			writeunit = writeunit < 1000000 ? 1000000 : writeunit ;
			writeunit = writeunit > wDataSize ? wDataSize : writeunit ;
			sbuf.Write(0,fs,writeunit,LockFlag.None);

			waverestpos = writeunit;


			return sbuf;
		}
	
		/// <summary>
		/// Reads a four-byte chunk id as ASCII text.
		/// </summary>
		static string ReadChunk(System.IO.BinaryReader reader){
			byte[] ch = new byte[4];
			reader.Read(ch, 0, ch.Length);
			return System.Text.Encoding.ASCII.GetString(ch,0,ch.Length);
		}

		// ファイル終端まで残り何バイト？
		static long GetDistance(System.IO.Stream myStream){
			return myStream.Length - myStream.Position;
		}
		
		/// <summary>
		/// Expects RIFF, then WAVE, then fmt as the first chunk. Reads the format fields, skips the
		/// rest of fmt by its declared size, then scans four bytes at a time for a data id. Returns
		/// the data size and the position just after it, rejects non-PCM formats and rewinds the
		/// stream to 0.
		/// </summary>
		private void GetWaveFormatFromStream (System.IO.Stream stream, out WaveFormat wFormat, out int waveDataSize, out long waveDataStartPosition){
			stream.Seek(0, System.IO.SeekOrigin.Begin);

			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);

			if( ReadChunk(reader) != "RIFF" )
			{
				throw new Exception( "正しいWAVファイルではありません（No RIFF）" );
			}
			reader.ReadInt32(); //ファイルサイズ（RIFFを含まない）
			if( ReadChunk(reader) != "WAVE" )
			{
				throw new Exception( "正しいWAVファイルではありません (No WAVE)" );
			}
			if( ReadChunk(reader) != "fmt " )
			{
				throw new Exception( "正しいWAVファイルではありません (No fmt)" );
			}
			int waveFmtSize = reader.ReadInt32(); //fmtチャンクのバイトサイズ
			long waveFmtStart = stream.Position;
			long next = waveFmtStart + waveFmtSize;

			wFormat = new WaveFormat();
			wFormat.FormatTag = (WaveFormatTag)reader.ReadInt16();
			wFormat.Channels = reader.ReadInt16();
			wFormat.SamplesPerSecond = reader.ReadInt32();
			wFormat.AverageBytesPerSecond = reader.ReadInt32();
			wFormat.BlockAlign = reader.ReadInt16();
			wFormat.BitsPerSample = reader.ReadInt16();

			stream.Seek(next, System.IO.SeekOrigin.Begin);

			while (GetDistance(stream) > 0)	{
				if (ReadChunk(reader) == "data") break;
			}
			
			// Reaching the end without a data id, or finding it as the last four bytes, is treated
			// as an invalid file.
			if( GetDistance(stream) <= 0){
				throw new Exception( "正しいWAVファイルではありません (No data)"  );
			}

			waveDataSize = reader.ReadInt32();
			waveDataStartPosition = stream.Position;

			if (wFormat.FormatTag != WaveFormatTag.Pcm)
			{
				throw new Exception( 
					"正しいWAVファイルではありません (No PCM)" );
			}
			stream.Seek(0, System.IO.SeekOrigin.Begin);
		}

		// リードワーカー本体
		private void ReadRestWavAll(object sender, DoWorkEventArgs args){
            // Worker thread: fills the rest of each buffer in order from where its stream was
            // left, checking for cancellation only after each file; Reading is cleared here so
            // Dispose, which blocks the UI thread, can stop waiting.
            BackgroundWorker worker = (BackgroundWorker)sender;

			for(int i=0;i<NBuf;i++){
                ReadRestWav(mdsFStreams[i], mdsSBufs[i], mdsWritePos[i], mdsDescs[i]);
				if( worker.CancellationPending == true){
                    args.Cancel = true;
					break;
				}				
			}

            lock (AsyncReading)
            {
                AsyncReading.Reading = false;
            }
		}

		private void ReadRestWav(System.IO.Stream fs, SecondaryBuffer sbuf,int WritePos, BufferDescription desc){
            // Writes from WritePos to the buffer's end, taking the bytes from the stream's current
            // position.
            sbuf.Write(WritePos, fs, desc.BufferBytes - WritePos, LockFlag.None);
		}

		// キャンセルのイベント処理
		public void CompleteBackgroundWavRead(object sender, RunWorkerCompletedEventArgs args){

            // Raised when the worker ends, cancelled or not; the flag may already be false from
            // ReadRestWavAll.
            lock (AsyncReading)
            {
                AsyncReading.Reading = false;
            }
		}

		#endregion コード

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
        	this.SuspendLayout();
        	// 
        	// IMSoundForm
        	// 
        	this.ClientSize = new System.Drawing.Size(292, 273);
        	this.Name = "IMSoundForm";
        	this.ResumeLayout(false);
        }
        #endregion Windows フォーム デザイナで生成されたコード
	}
}
