/*
 * Records from the default microphone and shows the level as 30 vertical bars. Start allocates a
 * 100 ms buffer and a memory stream. On each BufferReady event, the page reads the buffer, turns
 * its RMS into decibels, widens the min/max range, moves the bars and text, and appends the raw
 * bytes to the stream. End stops the microphone and copies the stream into sound, which Play wraps
 * as mono audio. A 50 ms timer pumps XNA's dispatcher, which the XNA microphone and sound classes
 * need in order to work.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Audio;
using System.IO;
using System.Collections.Generic;
using System.Windows.Media;
using Coding4Fun.Phone.Controls;
using Microsoft.Xna.Framework;
using System.Windows.Threading;

namespace MicrophoneDecibelMeter
{
    public partial class MainPage : PhoneApplicationPage
    {
        Microphone mic;
        /// <summary>
        /// Allocated by Start, so BufferReady depends on Start having run first; it holds 16-bit
        /// samples of two bytes each.
        /// </summary>
        byte[] soundBuffer;
        MemoryStream mStream;

        double sum;
        double sample;

        /// <summary>
        /// The range starts at -24 to -22 and only ever widens, e.g. a buffer at -30 dB lowers the
        /// minimum to -30 for the rest of the page's life.
        /// </summary>
        double minimumDecibel = -24;
        double maximumDecibel = -22;

        Random random = new Random();

        List<SuperSlider> superSliders;

        /// <summary>
        /// Stays null until End runs, and Play does nothing while it is null.
        /// </summary>
        byte[] sound = null;
        SoundEffect sePlay;

        // コンストラクター
        public MainPage()
        {
            InitializeComponent();

            mic = Microphone.Default;
            mic.BufferReady += new EventHandler<EventArgs>(mic_BufferReady);

            // スライダの色
            LinearGradientBrush lgb = new LinearGradientBrush();
            // With the default start point (0,0), this end point makes the gradient run top to
            // bottom.
            lgb.EndPoint = new Point(0, 1);
            lgb.MappingMode = BrushMappingMode.RelativeToBoundingBox;

            GradientStopCollection gsc = new GradientStopCollection();
            lgb.GradientStops = gsc;

            GradientStop gs1 = new GradientStop() { Offset = 0, Color = Colors.Red };
            gsc.Add(gs1);

            GradientStop gs2 = new GradientStop() { Offset = 0.2, Color = Colors.Red };
            gsc.Add(gs2);

            // Repeating offset 0.2 gives a hard red-to-white edge rather than a blend; the same is
            // done at 0.8.
            GradientStop gs3 = new GradientStop() { Offset = 0.2, Color = Colors.White };
            gsc.Add(gs3);

            GradientStop gs4 = new GradientStop() { Offset = 0.8, Color = Colors.White };
            gsc.Add(gs4);

            GradientStop gs5 = new GradientStop() { Offset = 0.8, Color = Colors.Gray };
            gsc.Add(gs5);

            superSliders = new List<SuperSlider>();

            // スライダ 30 本を追加。
            for (int i = 0; i < 30; i++)
            {
                // Every bar shares the same brush and starts at the minimum.
                SuperSlider superSlider = new SuperSlider()
                {
                    Minimum = minimumDecibel,
                    Maximum = maximumDecibel,
                    Value = minimumDecibel,
                    Height = 100,
                    Width = 5,
                    Fill = lgb,
                    ProgressSize = 24,
                    BackgroundSize = 12,
                    BarWidth = 5,
                    Margin = new Thickness(2, 0, 0, 0),
                    Orientation = System.Windows.Controls.Orientation.Vertical
                };

                panelMeter.Children.Add(superSlider);
                superSliders.Add(superSlider);
            }

            textblockDecibel.Text = minimumDecibel.ToString();
            textblockDecibelMinimum.Text = minimumDecibel.ToString();
            textblockDecibelMaximum.Text = maximumDecibel.ToString();

            // マイクデータを定期的に取りに行くタイマー
            DispatcherTimer dt = new DispatcherTimer();
            dt.Interval = TimeSpan.FromMilliseconds(50);
            dt.Tick += delegate
            {
                try
                {
                    // Exceptions are swallowed so that a failed update does not escape the Tick
                    // handler.
                    FrameworkDispatcher.Update();
                }
                catch { }

            };
            dt.Start();
        }

        void mic_BufferReady(object sender, EventArgs e)
        {
            mic.GetData(soundBuffer);

            sum = 0;
            // Steps two bytes at a time, reading each little-endian 16-bit sample.
            for (int i = 0; i < soundBuffer.Length; i = i + 2)
            {
                // Dividing by 32768 scales each sample into the range -1 up to just under 1.
                sample = BitConverter.ToInt16(soundBuffer, i) / 32768.0;
                sum = sum + (sample * sample);
            }
            // The sum is divided by the sample count, which is half of the byte count.
            double rms = Math.Sqrt(sum / (soundBuffer.Length / 2));
            // Full-scale RMS gives 0 dB and quieter input gives negative values, e.g. rms 0.1
            // gives -20. An all-zero buffer gives rms 0, which has no level, so it shows the
            // running minimum.
            double db = rms > 0 ? 20 * Math.Log10(rms) : minimumDecibel;

            if (db < minimumDecibel)
            {
                minimumDecibel = db;
            }

            if (db > maximumDecibel)
            {
                maximumDecibel = db;
            }

            textblockDecibel.Text = db.ToString();

            // The distance from the running minimum sets how far each bar may fall below the
            // current level.
            double d = db - minimumDecibel;

            foreach (var s in superSliders)
            {
                // NextDouble is in [0,1), so each bar lands in (minimum, db]; e.g. with db -20 and
                // minimum -30, the bars fall between -30 and -20.
                s.Value = db - (random.NextDouble() * d);

                // The range is reset on every buffer so the bars follow the widened minimum and
                // maximum.
                s.Minimum = minimumDecibel;
                s.Maximum = maximumDecibel;

                // Red 0-0.2
                // White 0.2-0.8
                // Gray 0.8-1
            }

            textblockDecibelMinimum.Text = minimumDecibel.ToString();
            textblockDecibelMaximum.Text = maximumDecibel.ToString();

            // Keeps the raw PCM for playback after End.
            mStream.Write(soundBuffer, 0, soundBuffer.Length);
        }


        private void buttonStart_Click(object sender, RoutedEventArgs e)
        {
            mStream = new MemoryStream();
            // The duration must be set before sizing the buffer, because GetSampleSizeInBytes
            // reads it; each BufferReady then carries 100 ms.
            mic.BufferDuration = TimeSpan.FromMilliseconds(100);
            soundBuffer = new byte[mic.GetSampleSizeInBytes(mic.BufferDuration)];
            mic.Start();
        }

        private void buttonEnd_Click(object sender, RoutedEventArgs e)
        {
            mic.Stop();
            if (mStream == null)
            {
                return;
            }
            // The stream is copied out before it is disposed; the next Start creates a fresh
            // stream.
            sound = mStream.ToArray();
            mStream.Dispose();
        }

        private void buttonPlay_Click(object sender, RoutedEventArgs e)
        {
            if (sound != null)
            {
                // A new SoundEffect is built on each press from the recorded 16-bit mono data, at
                // the microphone's sample rate.
                sePlay = new SoundEffect(sound, mic.SampleRate, AudioChannels.Mono);
                sePlay.Play();
            }
        }

    }
}
