// Stand-in for the USB video camera of a video pyrometer and the native capture layer beneath
// FastCameraInterface (it is not a camera driver and not Media Foundation). It lists one camera
// and, while started, hands 1280x720 32-bit frames of a moving stripe pattern to the native-style
// callbacks it was given, at the frame rate asked for; exposure and auto exposure are plain
// settings that brighten or darken the pattern. Compiled into FastCameraInterface.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace CameraStandIn
{
    public sealed unsafe class StandInCamera : IDisposable
    {
        public const string DevicePath = @"\\?\usb#vid_0000&pid_0000&mi_00#7&standin&0&0000#{e5323777-f976-4f5b-9b55-b94699c46e44}\global";

        public const uint SessionStarted = 103;
        public const uint SessionStopped = 105;

        public readonly int Width = 1280;
        public readonly int Height = 720;
        public int FrameRate = 30;
        public volatile int Exposure = -7;
        public volatile bool AutoExposure;

        private readonly delegate* unmanaged[Stdcall]<long, byte*, uint, uint> onSample;
        private readonly delegate* unmanaged[Stdcall]<uint, void> onSession;
        private readonly delegate* unmanaged[Stdcall]<sbyte*, void> onText;
        private Thread streamThread;
        private volatile bool streaming;

        /// <summary>The cameras that are plugged in: always the one stand-in camera.</summary>
        public static string[] Enumerate()
        {
            return new[] { DevicePath };
        }

        /// <summary>Opens the camera at devicePath (null if there is none) with function pointers
        /// for the sample, session-event and text callbacks, as a native capture layer takes them.</summary>
        public static StandInCamera Open(string devicePath, IntPtr sampleCallback, IntPtr sessionCallback, IntPtr textCallback)
        {
            if (Array.IndexOf(Enumerate(), devicePath) < 0)
                return null;
            return new StandInCamera(sampleCallback, sessionCallback, textCallback);
        }

        private StandInCamera(IntPtr sampleCallback, IntPtr sessionCallback, IntPtr textCallback)
        {
            onSample = (delegate* unmanaged[Stdcall]<long, byte*, uint, uint>)sampleCallback;
            onSession = (delegate* unmanaged[Stdcall]<uint, void>)sessionCallback;
            onText = (delegate* unmanaged[Stdcall]<sbyte*, void>)textCallback;
        }

        public void Start()
        {
            if (streaming)
                return;
            streaming = true;
            streamThread = new Thread(Stream) { IsBackground = true, Name = "camera stand-in" };
            streamThread.Start();
        }

        public void Stop()
        {
            if (!streaming)
                return;
            streaming = false;
            streamThread.Join();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Stream()
        {
            int stride = Width * 4;
            uint length = (uint)(stride * Height);
            IntPtr frame = Marshal.AllocHGlobal((int)length);
            // One row of the pattern, Height pixels longer than a frame row: row y starts y pixels in,
            // so the stripes run diagonally; the phase moves them by 4 pixels each frame.
            uint* line = (uint*)Marshal.AllocHGlobal((Width + Height) * 4);
            Text("camera stand-in: " + Width + "x" + Height + " at " + FrameRate + " fps");
            onSession(SessionStarted);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                for (long n = 0; streaming; n++)
                {
                    if (AutoExposure && Exposure != -7)
                        Exposure += Exposure < -7 ? 1 : -1;
                    double gain = Math.Pow(2, Exposure + 7);
                    for (int i = 0; i < Width + Height; i++)
                    {
                        int v = (int)(((i + n * 4) & 0xFF) * gain);
                        v = v > 255 ? 255 : v;
                        line[i] = 0xFF000000u | (uint)(v << 16) | (uint)((255 - v) << 8) | (uint)(v / 2);
                    }
                    for (int y = 0; y < Height; y++)
                        Buffer.MemoryCopy(line + y, (byte*)frame + y * stride, stride, stride);
                    onSample(clock.ElapsedTicks, (byte*)frame, length);
                    long next = (n + 1) * 1000 / Math.Max(1, FrameRate);
                    int wait = (int)(next - clock.ElapsedMilliseconds);
                    if (wait > 0)
                        Thread.Sleep(wait);
                }
            }
            finally
            {
                onSession(SessionStopped);
                Marshal.FreeHGlobal(frame);
                Marshal.FreeHGlobal((IntPtr)line);
            }
        }

        private void Text(string text)
        {
            IntPtr p = Marshal.StringToHGlobalAnsi(text);
            onText((sbyte*)p);
            Marshal.FreeHGlobal(p);
        }
    }
}
