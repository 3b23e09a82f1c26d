// Stand-in for XNA's microphone and sound effect on the phone, which are devices: the microphone
// hears the 16-bit mono PCM WAV file that PHONE_MICROPHONE names (silence when unset or past its
// end), and SoundEffect.Play writes its samples as a WAV file to PHONE_SPEAKER.
using System;
using System.IO;
using System.Text;

namespace Microsoft.Xna.Framework
{
    public static class FrameworkDispatcher
    {
        /// <summary>Services the audio: a started microphone raises BufferReady here once a buffer
        /// of sound has come in.</summary>
        public static void Update()
        {
            Audio.Microphone.Default.Update();
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioChannels { Mono = 1, Stereo = 2 }

    public sealed class Microphone
    {
        private static readonly Microphone microphone = new Microphone();
        private byte[] heard;
        private int position;
        private bool started;
        private DateTime startTime;
        private int buffersReady;

        private Microphone()
        {
            BufferDuration = TimeSpan.FromSeconds(1);
        }

        public static Microphone Default { get { return microphone; } }
        public TimeSpan BufferDuration { get; set; }
        public int SampleRate { get { return 16000; } }

        public event EventHandler<EventArgs> BufferReady;

        public int GetSampleSizeInBytes(TimeSpan duration)
        {
            return (int)(duration.Ticks * SampleRate / TimeSpan.TicksPerSecond) * 2;
        }

        public void Start()
        {
            if (heard == null)
            {
                var file = Environment.GetEnvironmentVariable("PHONE_MICROPHONE");
                heard = string.IsNullOrEmpty(file) ? new byte[0] : Wave.Read(file);
            }
            started = true;
            startTime = DateTime.UtcNow;
            buffersReady = 0;
        }

        public void Stop()
        {
            started = false;
        }

        /// <summary>Fills the buffer with the next samples heard.</summary>
        public int GetData(byte[] buffer)
        {
            for (var i = 0; i < buffer.Length; i++, position++)
                buffer[i] = position < heard.Length ? heard[position] : (byte)0;
            return buffer.Length;
        }

        internal void Update()
        {
            if (!started || DateTime.UtcNow - startTime < TimeSpan.FromTicks(BufferDuration.Ticks * (buffersReady + 1))) return;
            buffersReady++;
            BufferReady?.Invoke(this, EventArgs.Empty);
        }
    }

    public sealed class SoundEffect
    {
        private readonly byte[] buffer;
        private readonly int sampleRate;
        private readonly AudioChannels channels;

        /// <summary>
        /// Neither the buffer nor the sample rate is checked here, unlike XNA's SoundEffect
        /// constructor, which rejects a sample rate outside 8000 to 48000 Hz.
        /// </summary>
        public SoundEffect(byte[] buffer, int sampleRate, AudioChannels channels)
        {
            this.buffer = buffer;
            this.sampleRate = sampleRate;
            this.channels = channels;
        }

        public bool Play()
        {
            var file = Environment.GetEnvironmentVariable("PHONE_SPEAKER");
            if (!string.IsNullOrEmpty(file)) Wave.Write(file, buffer, sampleRate, (short)channels);
            return true;
        }
    }

    internal static class Wave
    {
        /// <summary>The PCM bytes of a WAV file's data chunk.</summary>
        public static byte[] Read(string file)
        {
            using (var reader = new BinaryReader(File.OpenRead(file)))
            {
                reader.ReadBytes(12);
                while (true)
                {
                    var id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    var size = reader.ReadInt32();
                    if (id == "data") return reader.ReadBytes(size);
                    reader.ReadBytes(size + size % 2);
                }
            }
        }

        public static void Write(string file, byte[] data, int sampleRate, short channels)
        {
            using (var writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + data.Length);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write(channels);
                writer.Write(sampleRate);
                writer.Write(sampleRate * channels * 2);
                writer.Write((short)(channels * 2));
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(data.Length);
                writer.Write(data);
            }
        }
    }
}
