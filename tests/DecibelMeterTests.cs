/*
 * Tests the microphone level meter app by feeding it a generated WAV file as microphone input,
 * then reading back its screens and the file it writes as speaker output. The constructor builds
 * that input in a fresh temporary folder. Run points PHONE_MICROPHONE and PHONE_SPEAKER at the two
 * paths, and Bars and Labels parse the numbers out of a returned screen. xUnit creates a new
 * instance for each test, so each test gets its own folder and input file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    public class DecibelMeterTests
    {
        private const string App = "MicrophoneDecibelMeter";
        private readonly string microphone;
        private readonly string speaker;
        /// <summary>
        /// Raw 16-bit PCM bytes as BitConverter produced them; playback is compared against these.
        /// </summary>
        private readonly byte[] samples;

        /// <summary>The microphone hears three seconds of a 1 kHz sine at amplitude 0.5, 16-bit mono at 16 kHz.</summary>
        public DecibelMeterTests()
        {
            var folder = Phone.NewFolder();
            microphone = Path.Combine(folder, "sine.wav");
            speaker = Path.Combine(folder, "speaker.wav");
            // 48000 samples at 16000 per second make three seconds, and at 1000 Hz each cycle
            // spans 16 samples; 0.5 * 32767 puts the peak near 16384.
            samples = Enumerable.Range(0, 48000)
                .SelectMany(i => BitConverter.GetBytes((short)Math.Round(0.5 * 32767 * Math.Sin(2 * Math.PI * 1000 * i / 16000))))
                .ToArray();
            // Writes the canonical 44-byte PCM WAV header followed by the data; the playback test
            // reads the speaker file at the same offsets.
            using (var writer = new BinaryWriter(File.Create(microphone)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size counts everything after this field: the 36 remaining header bytes
                // plus the data.
                writer.Write(36 + samples.Length);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // Each int packs little-endian fields: fmt chunk size 16; 0x10001 is format 1
                // (PCM) then 1 channel; 16000 Hz; 32000 bytes per second (16000 × 2); 0x100002 is
                // block align 2 then 16 bits per sample.
                foreach (var field in new[] { 16, 0x10001, 16000, 32000, 0x100002 }) writer.Write(field);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(samples.Length);
                writer.Write(samples);
            }
        }

        private List<string> Run(string commands)
        {
            return Phone.Run(App, commands, devices: new Dictionary<string, string> { { "PHONE_MICROPHONE", microphone }, { "PHONE_SPEAKER", speaker } });
        }

        private static double[] Bars(string screen)
        {
            // Single fails unless exactly one line starts with "bar "; the entries are split on "
            // | ", and each loses its first four characters before parsing.
            var line = screen.Split('\n').Single(l => l.StartsWith("bar "));
            return line.Split(new[] { " | " }, StringSplitOptions.None).Select(b => double.Parse(b.Substring(4), CultureInfo.CurrentCulture)).ToArray();
        }

        private static double[] Labels(string screen)
        {
            // Takes the three lines right after the [Play] button line and parses each one as a
            // number.
            return screen.Split('\n').SkipWhile(l => l != "[Play]").Skip(1).Take(3).Select(l => double.Parse(l, CultureInfo.CurrentCulture)).ToArray();
        }

        [Fact]
        public void StartShowsThirtyBarsAtTheMinimum()
        {
            // Index 0 is the screen printed at start, before any command.
            var start = Run("")[0];
            Assert.Equal(Enumerable.Repeat(-24.0, 30), Bars(start));
            Assert.Equal(new[] { -24.0, -24, -22 }, Labels(start));
        }

        [Fact]
        public void RecordingMetersTheLevel()
        {
            // Screens are start, then after tap Start, then after one second of recording.
            var screen = Run("tap Start; wait 1")[2];
            var labels = Labels(screen);
            // The range brackets 20·log10(0.5/√2) ≈ -9.03, the RMS of a 0.5-amplitude sine in
            // decibels of full scale.
            Assert.InRange(labels[0], -9.04, -9.02);
            Assert.Equal(-24, labels[1]);
            Assert.InRange(labels[2], -9.04, -9.02);
            Assert.All(Bars(screen), bar => Assert.InRange(bar, -24, labels[0]));
        }

        [Fact]
        public void SilenceKeepsTheMeterAtItsMinimum()
        {
            // Calls Phone.Run directly, so no microphone or speaker variable reaches the host.
            var screen = Phone.Run(App, "tap Start; wait 1")[2];
            Assert.Equal(new[] { -24.0, -24, -22 }, Labels(screen));
            Assert.Equal(Enumerable.Repeat(-24.0, 30), Bars(screen));
        }

        [Fact]
        public void PlayBackGivesTheRecordedSamples()
        {
            Run("tap Start; wait 1; tap End; tap Play");
            var played = File.ReadAllBytes(speaker);
            // In a 44-byte WAV header, offset 24 holds the sample rate and offset 40 the data
            // size.
            Assert.Equal(16000, BitConverter.ToInt32(played, 24));
            var data = played.Skip(44).ToArray();
            Assert.Equal(data.Length, BitConverter.ToInt32(played, 40));
            // 3200 bytes are 1600 16-bit samples, or 0.1 s at 16 kHz, so the recording holds at
            // least half a second and only whole 0.1 s blocks.
            Assert.True(data.Length >= 5 * 3200 && data.Length % 3200 == 0);
            // The played data must match the start of the microphone input byte for byte.
            Assert.Equal(samples.Take(data.Length), data);
        }

        [Fact]
        public void EndBeforeStartChangesNothing()
        {
            var screens = Run("tap End; tap Play");
            // Each screen begins with the echoed command. Dropping "start" (5 chars) and "tap End"
            // (7 chars) compares only the bodies, so tapping End first must leave the screen
            // unchanged.
            Assert.Equal(screens[0].Substring(5), screens[1].Substring(7));
            // Tapping Play with no recording must not create the speaker file.
            Assert.False(File.Exists(speaker));
        }
    }
}
