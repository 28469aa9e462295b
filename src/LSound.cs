/*
 * Wraps an IMSoundForm as the sound engine and forwards play, stop, seek and position calls to it.
 * The constructor builds the engine, which loads and aligns all files, starts a 10 ms Windows
 * Forms timer and then starts the background load. Callers attach one tick handler through
 * SetTickEvent and change singers through SingerUpdate, which keeps its own copy of the flags.
 */
using System;
using System.Windows.Forms;

namespace MilkyChorus
{
    public class LSound : System.Windows.Forms.Form
    {
        string[] FileNames;

        IMSoundForm IMSound;
		
		System.Windows.Forms.Timer SoundTimer;

        /// <summary>
        /// Copy of the last applied enable flags, one per file.
        /// </summary>
        bool[] SingerEnable;
        
		/// <summary>
		/// The tick handler this LSound set last, removed from its own timer by the next call.
		/// </summary>
		EventHandler lasthandle;


        
		

		#region プロパティ
		public bool Apart{
			get{
				// Reads as false when there is no engine.
				return IMSound != null && IMSound.Apart;
			}
			set{
				if(IMSound!=null) IMSound.Apart = value;
			}
		}
		
		public int TailPos{
			get{
				return IMSound.TailPos;
			}
		}

		#endregion プロパティ
		
		


		#region Form オーバーライドメンバー
        public LSound( string[] filenames, bool gomyway ){

			FileNames = filenames;

			IMSound = new IMSoundForm( FileNames, gomyway );
			SingerEnable = new bool[filenames.Length];

			SoundTimer = new System.Windows.Forms.Timer();
			SoundTimer.Interval = 10;
			// The timer ticks with no handler until SetTickEvent is called.
			SoundTimer.Start();

			IMSound.StartBackgroundWavRead();
        }
		// 破棄関数中での始末
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Disposing the engine waits for its background read to stop before the timer is
				// stopped.
				if(IMSound!=null) IMSound.Dispose();
				{
					if(SoundTimer!=null){
						SoundTimer.Stop();
						SoundTimer.Dispose();
					}
				}
				
			}
			base.Dispose( disposing );
		}
		#endregion Form オーバーライドメンバー


		#region メソッド
		public void Play(){
			IMSound.Play();
		}
		public void Stop(){
			IMSound.Stop();
		}
		public void Seek( int count ){
			IMSound.Seek( count );
		}
		public int GetCurrentPosition(){
			return IMSound.GetCurrentPosition() ;
		}
		public void SetTickEvent( EventHandler eh ){
			// Removes the handler set by the previous call, so repeated calls leave only the
			// newest attached.
			if(lasthandle != null)
				SoundTimer.Tick -= lasthandle;
			SoundTimer.Tick += eh;
			lasthandle = eh;
		}
		public void SingerUpdate(){
			// Reapplies the stored flags, e.g. after Apart changes.
			SingerUpdate( SingerEnable );
		}
		public void SingerUpdate( bool[] singerenable ){
			// Copies into the stored array first, so the argument must not be longer than the file
			// count.
			singerenable.CopyTo( SingerEnable, 0);
			if(IMSound!=null) IMSound.SingerUpdate( SingerEnable );
		}

		#endregion メソッド
	}
}
