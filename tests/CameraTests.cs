using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using FastCameraInterface;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The camera interface as VideoControl drives it, with the camera stand-in beneath.
    /// </summary>
    public class CameraTests : ICameraSpectator, IDisposable
    {
        readonly CameraInterface camera = new CameraInterface();
        /// <summary>
        /// These are filled from the camera callbacks and read from the test thread, so the queues
        /// are concurrent and the flag is volatile.
        /// </summary>
        readonly ConcurrentQueue<int> messages = new ConcurrentQueue<int>();
        readonly ConcurrentQueue<string> texts = new ConcurrentQueue<string>();
        readonly ConcurrentQueue<byte[]> frames = new ConcurrentQueue<byte[]>();
        readonly ConcurrentQueue<Tuple<int, bool, bool>> settings = new ConcurrentQueue<Tuple<int, bool, bool>>();
        volatile bool unsubscribed;

        /// <summary>
        /// A copy is stored, so a later reuse of the caller's array cannot change a frame already
        /// kept.
        /// </summary>
        public void OnNewFrame(byte[] frame) { frames.Enqueue((byte[])frame.Clone()); }
        public void CameraSettingsCallback(int exposure, bool autoexposure, bool antiflicker) { settings.Enqueue(Tuple.Create(exposure, autoexposure, antiflicker)); }
        public void UnsubscribeMessage() { unsubscribed = true; }

        public CameraTests()
        {
            camera.InstallCallback((index, commands, text) => { messages.Enqueue(index); texts.Enqueue(text); });
            // Done once the callback reports the same index back.
            camera.Command(10000, new uint[1] { 0 }, "");
            Assert.True(WaitFor(() => messages.Contains(10000)));
        }

        public void Dispose()
        {
            camera.Command(10002, new uint[1], "");
            Assert.True(WaitFor(() => messages.Contains(10002)));
        }

        static bool WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Gives up after 5 s and returns false, which fails the calling Assert.True.
                if (watch.ElapsedMilliseconds > 5000)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }

        Tuple<int, bool, bool> NextSettings()
        {
            Tuple<int, bool, bool> reported = null;
            // Each call takes exactly one report, oldest first, so every report must be consumed
            // in turn.
            Assert.True(WaitFor(() => settings.TryDequeue(out reported)));
            return reported;
        }

        [Fact]
        public void ConnectedCameraSendsFramesToItsSpectatorUntilItIsTurnedOff()
        {
            string[] cameras;
            camera.GetAllConnectedCameras(out cameras);

            camera.CameraConnectRequest(cameras.Single(), 30, this);

            Assert.True(WaitFor(() => frames.Count >= 3));
            // Four bytes per pixel.
            Assert.Equal(camera.RawFrameWidth * camera.RawFrameHeight * 4, frames.First().Length);

            camera.UnSubscribeandOff(this);

            Assert.True(WaitFor(() => unsubscribed));
            Assert.True(WaitFor(() => texts.Contains("Camera off")));
            // No frame may arrive during the 200 ms after the off message.
            int count = frames.Count;
            Thread.Sleep(200);
            Assert.Equal(count, frames.Count);
        }

        [Fact]
        public void ExposureAutoExposureAndAntiFlickerAreSetAndReadBack()
        {
            string[] cameras;
            camera.GetAllConnectedCameras(out cameras);
            camera.CameraConnectRequest(cameras[0], 30, this);
            // Connecting alone must produce one report.
            Assert.Equal(Tuple.Create(-1, false, true), NextSettings());

            camera.SetExposure(-5);
            Assert.Equal(Tuple.Create(-5, false, true), NextSettings());
            camera.GetExposureRequest();
            Assert.Equal(Tuple.Create(-5, false, true), NextSettings());
            camera.SetExposure(-20);
            // Values below the minimum must be reported back as Min_Exposure.
            Assert.Equal(camera.Min_Exposure, NextSettings().Item1);

            camera.SetAutoexposure(true);
            Assert.True(NextSettings().Item2);
            camera.SetAntiflicker(25);
            Assert.False(NextSettings().Item3);

            camera.CameraStopDisconnectRequest();
            Assert.True(WaitFor(() => texts.Contains("Camera off")));
        }

        [Fact]
        public void UnknownCameraIsReportedAndSendsNoFrames()
        {
            camera.CameraConnectRequest(@"\\?\usb#vid_ffff&pid_ffff&mi_00#none", 30, this);

            Assert.True(WaitFor(() => texts.Any(t => t.StartsWith("Camera not found"))));
            // A further 100 ms, to show that no frame follows the error either.
            Thread.Sleep(100);
            Assert.Empty(frames);
        }
    }
}
