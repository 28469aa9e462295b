// Stand-in for Managed DirectX's Microsoft.DirectX.DirectSound, which can't be had here.
// It holds only the members IMSoundForm calls and reaches no sound card: a SecondaryBuffer
// keeps the PCM bytes written to it, and while it plays its play cursor moves on with the
// clock at the format's AverageBytesPerSecond, stopping at the buffer's end.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
	public enum CooperativeLevel { Priority = 2 }
	public enum BufferPlayFlags { Default = 0 }
	public enum LockFlag { None = 0 }
	public enum WaveFormatTag { Pcm = 1 }

	public struct WaveFormat
	{
		public WaveFormatTag FormatTag;
		public short Channels;
		public int SamplesPerSecond;
		public int AverageBytesPerSecond;
		public short BlockAlign;
		public short BitsPerSample;
	}

	public class Device : IDisposable
	{
		public void SetCooperativeLevel(Control owner, CooperativeLevel level) { }
		public void Dispose() { }
	}

	public class BufferDescription : IDisposable
	{
		public WaveFormat Format;
		public int BufferBytes;
		public bool ControlVolume, ControlPan, GlobalFocus, ControlPositionNotify,
			CanGetCurrentPosition, LocateInHardware, LocateInSoftware, DeferLocation;

		public BufferDescription(WaveFormat format) { Format = format; }
		public void Dispose() { }
	}

	public class SecondaryBuffer : IDisposable
	{
		byte[] data;
		int bytesPerSecond;
		int startPos;
		bool playing;
		Stopwatch clock = new Stopwatch();

		public int Volume;
		public int Pan;

		public SecondaryBuffer(BufferDescription desc, Device device)
		{
			data = new byte[desc.BufferBytes];
			bytesPerSecond = desc.Format.AverageBytesPerSecond;
		}

		int Position
		{
			get
			{
				if (!playing) return startPos;
				long pos = startPos + (long)(clock.Elapsed.TotalSeconds * bytesPerSecond);
				return (int)Math.Min(pos, data.Length);
			}
		}

		public void Write(int offset, Stream source, int count, LockFlag flags)
		{
			count = Math.Min(count, data.Length - offset);
			int read;
			while (count > 0 && (read = source.Read(data, offset, count)) > 0)
			{
				offset += read;
				count -= read;
			}
		}

		public void Read(int offset, Stream destination, int count, LockFlag flags)
		{
			destination.Write(data, offset, Math.Min(count, data.Length - offset));
		}

		public void Play(int priority, BufferPlayFlags flags)
		{
			if (playing) return;
			startPos = Position;
			clock.Restart();
			playing = true;
		}

		public void Stop()
		{
			startPos = Position;
			playing = false;
		}

		public void GetCurrentPosition(out int playPosition, out int writePosition)
		{
			playPosition = writePosition = Position;
		}

		public void SetCurrentPosition(int newPosition)
		{
			startPos = Math.Min(newPosition, data.Length);
			clock.Restart();
		}

		public void Dispose() { Stop(); }
	}
}
