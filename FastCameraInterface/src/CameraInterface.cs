/*
 * Connects a native camera capture layer to managed callers through native-callable callbacks and
 * a request-driven camera worker. The public request methods only store parameters and write one
 * pending command into currentCameraProcess_externCommands. Because that field holds a single
 * value, a newer request replaces one the worker has not yet taken. Command 10000 starts
 * FastCameraProcessFunc on a thread. The native frame callback copies each frame into FrameBuffer
 * and passes that array to every registered spectator while holding a mutex. Session events from
 * native code arrive through MediafoundatioSessionCallback and become internal or external
 * commands.
 */
using System;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing.Imaging;

namespace FastCameraInterface
{
    public partial class CameraInterface : IDisposable
    {
        /// <summary>
        /// SetText invokes this delegate with index 10, a one-element array and the text; Command
        /// uses 10000 and 10002 on the same signature.
        /// </summary>
        public delegate void CommandReceiver(int CommandIndex, uint[] Commands, string Text);//Command 10000: Preview start   Command 10002: preview stop

        public delegate void NewFrameDelegate_managed(byte[] frameBuffer);

        /// <summary>
        /// Native callback signature: a sample time, a pointer to the raw frame bytes and the
        /// buffer length in bytes.
        /// </summary>
        unsafe private delegate uint NET_ISampleGrabberCallback_BufferCB(Int64 SampleTime, Byte* FrameBuffer,  UInt32 BufferLen);

        NET_ISampleGrabberCallback_BufferCB currentDelegateNET_ISampleGrabberCallback_BufferCB;//prevent GC to delete from reference

        GCHandle GCpreventer_NET_ISampleGrabberCallback;

        unsafe private delegate void NET_SetTextzerochar(sbyte* Text);        

        NET_SetTextzerochar currentNET_SetTextzerochar;//prevent GC to delete from reference

        GCHandle GCpreventercurrent_SetTextzerochar;

        private delegate void MF_SessionEventCallback(UInt32 index);
        MF_SessionEventCallback currentNET_MF_SessionEventCallback;//prevent GC to delete from reference

        GCHandle GCpreventer_MFSessionEventCallback;

        //--------------------------------------managed code api------------------

        private static Mutex SpectatorAddRemoveProcess;
        /// <summary>
        /// Holds only the spectator from the latest Subscribe, UnSubscribe, UnSubscribeandOff or
        /// three-argument connect call, so rapid calls keep only the last one.
        /// </summary>
        private ICameraSpectator SpectatatorsubscribeRequest;

        /// <summary>
        /// Static, so every instance shares one thread slot, while the ON and OFF flags below are
        /// per instance.
        /// </summary>
        private static Thread FastCameraProcess;

        /// <summary>
        /// Command reads FastCameraProcessON to decide whether 10000 starts a thread or 10002 asks
        /// it to stop; this class never changes it.
        /// </summary>
        private bool FastCameraProcessON = false;
        private bool FastCameraProcessOFF = true;
        private bool AskforFastCameraProcessOFF = false;    
        
        /// <summary>
        /// States of the camera worker, from device lookup and graph building through acquisition
        /// to teardown and Failure.
        /// </summary>
        private enum CameraProcessStates {
                Init,
                IdleStop, 
                IdleRun,
                FindDevice,
                BuildTopography,
                ChangeFramerate,
                WaitforStopChangeFramerate,
                SetExposure,GetExposure,
                EnableAuoexposure,
                UnsubscribeSpectator,
                EnumerateUVC, BuildCamGraph, GetVideoData, PrepareLocalImageBuffers, RunCamGraph, WaitforRunComplete, ImageAcquisitionWaitforFirstImage, ImageAcquisition, AdjustBrightnessandContrast,
            StopCamGraph, WaitforStopComplete, RemoveCamGraph, UnloadBuffers, Failure
            }

        unsafe void* DirectShowPointer;
        int DirectShowDeviceEnumSelect = 0;
        unsafe void* PointertoCamera;

        CameraProcessStates currentCameraProcessStates;

        /// <summary>
        /// nothing means no pending request; each request method overwrites this field.
        /// </summary>
        CameraProcess_externCommands currentCameraProcess_externCommands = CameraProcess_externCommands.nothing;
        private enum CameraProcess_externCommands { BrightnessContrastRequest, SetExposureRequest, GetExposureRequest, FrameRateRequest, AutoexposureReqeust, ConnectRequest, ConnectandSubscribeRequest, VanishRequest, DisconnectRequest, UnsubscribeRequest, UnsubscribeandCameraOffRequest , SubscribeRequest , nothing}

        /// <summary>
        /// Written only by MediafoundatioSessionCallback from native session events.
        /// </summary>
        CameraProcess_internCommands currentCameraProcess_internCommands = CameraProcess_internCommands.nothing;
        private enum CameraProcess_internCommands { MF_SessionStoppedEvent, MF_SessionStartEvent ,nothing }

        string ConnectRequest_CameraDevicePath = "";

        bool ConnectRequest = false;                
        bool VanishedRequest = false;

        bool FirstImage = false;
        /// <summary>
        /// The callback copies exactly FrameBuffer.Length bytes into this array, so it must be
        /// allocated before frames arrive. A null array makes the callback throw.
        /// </summary>
        byte[] FrameBuffer;

        public CommandReceiver CommandToMainForm;
        public NewFrameDelegate_managed NewFrameDelegate_managedForm;

        public int RawFrameWidth = 1280;
        public int RawFrameHeight = 720;
        public Int64 RawFrameRate = 0;        
              
        /// <summary>
        /// Set by both connect overloads and by SetAntiflicker, all of which use the same field.
        /// </summary>
        int franerateRequest = 30;
        int exposureRequest = -1;
        public int Min_Exposure = -13;
        public int Max_Exposure = -1;
           

        int CountImages = 0;
        Stopwatch checktime;

        /// <summary>
        /// The constructor sizes currentSpectators from this value. The frame callback loops up to
        /// MaxSpectorCount, so raising it above the array length afterwards makes the loop index
        /// past the end.
        /// </summary>
        public int MaxSpectorCount = 10;
        public ICameraSpectator[] currentSpectators;

        public bool currentAutoexposureState = false;

        /// <summary>
        /// Sets defaults: 30 frames per second, exposure -1, a new mutex and ten empty spectator
        /// slots.
        /// </summary>
        public CameraInterface()
        {
            checktime = new Stopwatch();
            checktime.Reset();
            CountImages = 0;
            franerateRequest = 30;
            exposureRequest = -1;

            SpectatorAddRemoveProcess = new Mutex();

            MaxSpectorCount = 10;
            currentSpectators = new ICameraSpectator[MaxSpectorCount];
        }
        void lr()
        {
        }         

        /// <summary>
        /// U1 marshals the returned bool as a single byte for native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean InstallCallback(CommandReceiver currentCommandReceiver)
        {             
           CommandToMainForm = currentCommandReceiver;

            return true;
        }

        /// <summary>
        /// Ignores BufferLen and copies the length of the managed buffer. Every spectator receives
        /// the same array, which the next callback overwrites.
        /// </summary>
        unsafe public uint ISampleGrabberCallbackRoutine_BufferCB(Int64 SampleTime, Byte* FrameBuffer, UInt32 BufferLen)
        {
            IntPtr intptFrame = (IntPtr)FrameBuffer;

            byte[] localFrameBuffer = this.FrameBuffer;

            Marshal.Copy(intptFrame, localFrameBuffer, 0, localFrameBuffer.Length);

            // The mutex stays held while each OnNewFrame runs, so a slow spectator delays this
            // callback and anyone else waiting on the mutex.
            SpectatorAddRemoveProcess.WaitOne();

            ICameraSpectator locSpectator;
            // Null slots are skipped, so spectators may sit at any index below MaxSpectorCount.
            for (int i = 0; i<MaxSpectorCount;i++)
            {
                locSpectator = currentSpectators[i];
                if (locSpectator != null)
                {
                   locSpectator.OnNewFrame(this.FrameBuffer);
                }
            }

            SpectatorAddRemoveProcess.ReleaseMutex();

            // Blocks the calling native thread for 10 ms on every frame before returning 0.
            Thread.Sleep(10);

            // Keeps this instance reachable until the callback finishes.
            GC.KeepAlive (this);

            return 0;

        }

        /// <summary>
        /// Turns a null-terminated native char pointer into a string and forwards it through
        /// SetText.
        /// </summary>
        unsafe public void SetText_zeroTermchar(sbyte* text)
        {
            SetText(new string(text));
        }

        /// <summary>
        /// Maps native session codes. For example, 800 queues VanishRequest, 103 sets
        /// MF_SessionStartEvent and 105 sets MF_SessionStoppedEvent. Other codes change nothing.
        /// </summary>
        public void MediafoundatioSessionCallback(UInt32 index)
        {            
            if (index == 800)//CameraOff
            {
                currentCameraProcess_externCommands = CameraProcess_externCommands.VanishRequest;
            }
            // This chain is separate from the 800 check, so code 800 leaves the internal command
            // untouched.
            if (index == 103)//MF_SessionStarted
            {
                currentCameraProcess_internCommands = CameraProcess_internCommands.MF_SessionStartEvent;
            }
            else if (index == 105)//MF_SessionStoppedEvent
            {
                currentCameraProcess_internCommands = CameraProcess_internCommands.MF_SessionStoppedEvent;
            }

        }

        /// <summary>
        /// Throws NullReferenceException if InstallCallback has not yet supplied CommandToMainForm.
        /// </summary>
        public void SetText( string Text)
        {
            uint[] launchcommand = new uint[1];
            CommandToMainForm(10, launchcommand, Text);
            GC.KeepAlive(this);
        }

        //--------------------------------------managed code api------------------
        public void Subscribe(ICameraSpectator locSpectator)
        {
            this.SpectatatorsubscribeRequest = locSpectator;

            currentCameraProcess_externCommands = CameraProcess_externCommands.SubscribeRequest;
        }

        public void UnSubscribe(ICameraSpectator locSpectator)
        {
            this.SpectatatorsubscribeRequest = locSpectator;

            currentCameraProcess_externCommands = CameraProcess_externCommands.UnsubscribeRequest;
        }

        public void UnSubscribeandOff(ICameraSpectator locSpectator)
        {
            this.SpectatatorsubscribeRequest = locSpectator;

            currentCameraProcess_externCommands = CameraProcess_externCommands.UnsubscribeandCameraOffRequest;
        }

        /// <summary>
        /// Queues a connect together with a subscription of locSpectator, after storing the device
        /// path and frame rate.
        /// </summary>
        public void CameraConnectRequest(string locDevice, int framerate, ICameraSpectator locSpectator)
        {
            SpectatatorsubscribeRequest = locSpectator;

            franerateRequest = framerate;
            ConnectRequest_CameraDevicePath = locDevice;
            currentCameraProcess_externCommands = CameraProcess_externCommands.ConnectandSubscribeRequest;
        }

        /// <summary>
        /// Same as the overload above but queues ConnectRequest without touching the pending
        /// spectator.
        /// </summary>
        public void CameraConnectRequest(string locDevice, int framerate)
        {
            franerateRequest = framerate;
            ConnectRequest_CameraDevicePath = locDevice;
            currentCameraProcess_externCommands = CameraProcess_externCommands.ConnectRequest;
        }

        public void CameraVanishedRequest()
        {
            currentCameraProcess_externCommands = CameraProcess_externCommands.VanishRequest;
        }

        public void CameraStopDisconnectRequest()
        {
            currentCameraProcess_externCommands = CameraProcess_externCommands.DisconnectRequest;
        }

        /// <summary>
        /// Stores the value as the requested frame rate and queues the same FrameRateRequest that
        /// connect settings use.
        /// </summary>
        public void SetAntiflicker(int framerate)
        {
            franerateRequest = framerate;
            currentCameraProcess_externCommands = CameraProcess_externCommands.FrameRateRequest;
        }

        /// <summary>
        /// Updates the public state immediately, before the worker acts on AutoexposureReqeust.
        /// </summary>
        public void SetAutoexposure([MarshalAs(UnmanagedType.U1)] Boolean locAutoexposure)
        {
            currentAutoexposureState = locAutoexposure;

            currentCameraProcess_externCommands = CameraProcess_externCommands.AutoexposureReqeust;
        }

        public void SetExposure(int loc_Exposure)
        {
            exposureRequest = loc_Exposure;        

            currentCameraProcess_externCommands = CameraProcess_externCommands.SetExposureRequest;
        }

        public void GetExposureRequest()
        {
            currentCameraProcess_externCommands = CameraProcess_externCommands.GetExposureRequest;
        }


        //Command 10000: Preview start   Command 10002: preview stop
        public void Command(int CommandIndex, uint[] Commands, string Text)
        {
            // A new thread starts only while FastCameraProcessON is false; other command indexes
            // are ignored.
            if (CommandIndex == 10000 && FastCameraProcessON == false)
            {
                FastCameraProcess = new Thread(FastCameraProcessFunc);
                FastCameraProcess.Start();
            }
            // Only sets a flag asking the worker to stop; it does not wait for the thread.
            if (CommandIndex == 10002 && FastCameraProcessON == true)
            {
                AskforFastCameraProcessOFF = true;
            }
        }

        /// <summary>
        /// The disposing flag is marshalled as one byte; the body releases nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// Suppresses finalization after Dispose(true) and keeps this instance reachable until the
        /// call returns.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
