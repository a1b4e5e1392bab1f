/*
 * Drives a camera through a state machine on its own worker thread: the public side leaves one
 * pending request in currentCameraProcess_externCommands, and the loop takes it only in the idle
 * or acquisition states, then steps through the states needed to carry it out, sleeping 5 ms after
 * each step. Connecting runs FindDevice, BuildCamGraph, GetVideoData, PrepareLocalImageBuffers,
 * RunCamGraph and WaitforRunComplete into ImageAcquisition. Disconnecting runs StopCamGraph,
 * WaitforStopComplete, RemoveCamGraph and UnloadBuffers, then returns to IdleStop, or to
 * FindDevice while ConnectRequest is still set. Start and stop are confirmed through
 * currentCameraProcess_internCommands, with a 5000 ms limit timed by checktime. Spectators sit in
 * the fixed array currentSpectators under the SpectatorAddRemoveProcess mutex.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using CameraStandIn;

namespace FastCameraInterface
{
    public partial class CameraInterface
    {
        /// <summary>
        /// The opened camera; the capture layer beneath is the camera stand-in (stubs/CameraStandIn).
        /// </summary>
        StandInCamera currentCamera;
        /// <summary>
        /// Set when a camera is opened; ImageAcquisition compares a new connect path with it to
        /// choose between switching cameras and only changing the frame rate.
        /// </summary>
        string connectedCameraDevicePath;

        /// <summary>
        /// Lists the device paths of all cameras that are plugged in.
        /// </summary>
        public void GetAllConnectedCameras(out string[] CameraDevicePaths)
        {
            CameraDevicePaths = StandInCamera.Enumerate();
        }

        /// <summary>
        /// The worker started by Command(10000). It owns the camera: it connects, streams, serves the
        /// requests that the public methods leave in currentCameraProcess_externCommands, and on
        /// Command(10002) turns the camera off and ends. It reports 10000 when it runs and 10002 when
        /// it ends, from its own thread.
        /// </summary>
        private void FastCameraProcessFunc()
        {
            // All three flags are reset on entry, so a shutdown request left over from an earlier
            // run does not end this one at once.
            FastCameraProcessOFF = false;
            AskforFastCameraProcessOFF = false;
            FastCameraProcessON = true;
            currentCameraProcessStates = CameraProcessStates.Init;
            CommandToMainForm(10000, new uint[1], "CameraInterface started");

            // One state is handled per pass, so a connect or disconnect takes several passes of at
            // least 5 ms each.
            while (FastCameraProcessOFF == false)
            {
                switch (currentCameraProcessStates)
                {
                    case CameraProcessStates.Init:
                        ConnectRequest = false;
                        VanishedRequest = false;
                        currentCameraProcessStates = CameraProcessStates.IdleStop;
                        break;

                    case CameraProcessStates.IdleStop:
                        // With no camera open, a shutdown request ends the loop directly, without
                        // the stop and teardown states.
                        if (AskforFastCameraProcessOFF)
                        {
                            FastCameraProcessOFF = true;
                            break;
                        }
                        // The request is consumed whatever it is, so DisconnectRequest,
                        // VanishRequest and the other requests not listed have no effect in this
                        // state.
                        switch (TakeExternCommand())
                        {
                            case CameraProcess_externCommands.ConnectandSubscribeRequest:
                                // The spectator is added before the connect begins, so it is in
                                // the list once frames start.
                                AddSpectator(SpectatatorsubscribeRequest);
                                ConnectRequest = true;
                                currentCameraProcessStates = CameraProcessStates.FindDevice;
                                break;
                            case CameraProcess_externCommands.ConnectRequest:
                                ConnectRequest = true;
                                currentCameraProcessStates = CameraProcessStates.FindDevice;
                                break;
                            case CameraProcess_externCommands.SubscribeRequest:
                                AddSpectator(SpectatatorsubscribeRequest);
                                break;
                            case CameraProcess_externCommands.UnsubscribeRequest:
                            case CameraProcess_externCommands.UnsubscribeandCameraOffRequest:
                                RemoveSpectator(SpectatatorsubscribeRequest);
                                break;
                        }
                        // Exposure, auto exposure and frame rate requests without a camera keep their
                        // values, which the next connect applies.
                        break;

                    case CameraProcessStates.FindDevice:
                    case CameraProcessStates.EnumerateUVC:
                        string[] cameras;
                        GetAllConnectedCameras(out cameras);
                        // The path must match a listed device exactly, because Array.IndexOf
                        // compares strings with Equals; a missing camera goes to Failure, which
                        // tears down and returns to IdleStop.
                        if (Array.IndexOf(cameras, ConnectRequest_CameraDevicePath) < 0)
                        {
                            SetText("Camera not found: " + ConnectRequest_CameraDevicePath);
                            currentCameraProcessStates = CameraProcessStates.Failure;
                            break;
                        }
                        currentCameraProcessStates = CameraProcessStates.BuildCamGraph;
                        break;

                    case CameraProcessStates.BuildCamGraph:
                        unsafe
                        {
                            // The delegates are kept in fields and held by GCHandles because
                            // native code keeps the function pointers from
                            // Marshal.GetFunctionPointerForDelegate; if the garbage collector took
                            // a delegate, a later callback would jump through a dead pointer.
                            // RemoveCamGraph frees the handles.
                            currentDelegateNET_ISampleGrabberCallback_BufferCB = ISampleGrabberCallbackRoutine_BufferCB;
                            currentNET_SetTextzerochar = SetText_zeroTermchar;
                        }
                        currentNET_MF_SessionEventCallback = MediafoundatioSessionCallback;
                        GCpreventer_NET_ISampleGrabberCallback = GCHandle.Alloc(currentDelegateNET_ISampleGrabberCallback_BufferCB);
                        GCpreventercurrent_SetTextzerochar = GCHandle.Alloc(currentNET_SetTextzerochar);
                        GCpreventer_MFSessionEventCallback = GCHandle.Alloc(currentNET_MF_SessionEventCallback);
                        currentCamera = StandInCamera.Open(ConnectRequest_CameraDevicePath,
                            Marshal.GetFunctionPointerForDelegate(currentDelegateNET_ISampleGrabberCallback_BufferCB),
                            Marshal.GetFunctionPointerForDelegate(currentNET_MF_SessionEventCallback),
                            Marshal.GetFunctionPointerForDelegate(currentNET_SetTextzerochar));
                        connectedCameraDevicePath = ConnectRequest_CameraDevicePath;
                        // A null camera from Open goes to Failure, and through it to
                        // RemoveCamGraph, which frees the three handles allocated above.
                        currentCameraProcessStates = currentCamera == null ? CameraProcessStates.Failure : CameraProcessStates.GetVideoData;
                        break;

                    case CameraProcessStates.GetVideoData:
                        RawFrameWidth = currentCamera.Width;
                        RawFrameHeight = currentCamera.Height;
                        currentCameraProcessStates = CameraProcessStates.PrepareLocalImageBuffers;
                        break;

                    // For example, a 640x480 frame gives 640 * 480 * 4 = 1,228,800 bytes.
                    case CameraProcessStates.PrepareLocalImageBuffers:
                        // 32 bits per pixel; the frame callback copies exactly this many bytes.
                        FrameBuffer = new byte[RawFrameWidth * RawFrameHeight * 4];
                        currentCameraProcessStates = CameraProcessStates.RunCamGraph;
                        break;

                    case CameraProcessStates.RunCamGraph:
                        // Frame rate, auto exposure and exposure are set before Start, so values
                        // requested while idle take effect here. RawFrameRate keeps the requested
                        // rate, not a read back. Exposure is clamped: a request above Max_Exposure
                        // is sent as Max_Exposure.
                        currentCamera.FrameRate = franerateRequest;
                        RawFrameRate = franerateRequest;
                        currentCamera.AutoExposure = currentAutoexposureState;
                        currentCamera.Exposure = Math.Max(Min_Exposure, Math.Min(Max_Exposure, exposureRequest));
                        // Cleared before Start so that an earlier start or stop event is not taken
                        // for this start; checktime is restarted to time the wait that follows.
                        currentCameraProcess_internCommands = CameraProcess_internCommands.nothing;
                        checktime.Restart();
                        currentCamera.Start();
                        currentCameraProcessStates = CameraProcessStates.WaitforRunComplete;
                        break;

                    case CameraProcessStates.WaitforRunComplete:
                        // Success clears ConnectRequest, so a later teardown ends in IdleStop
                        // instead of reconnecting; without the start event within 5000 ms the
                        // camera goes to Failure.
                        if (currentCameraProcess_internCommands == CameraProcess_internCommands.MF_SessionStartEvent)
                        {
                            currentCameraProcess_internCommands = CameraProcess_internCommands.nothing;
                            ConnectRequest = false;
                            SetText("Camera connected: " + ConnectRequest_CameraDevicePath);
                            ReportCameraSettings();
                            currentCameraProcessStates = CameraProcessStates.ImageAcquisition;
                        }
                        else if (checktime.ElapsedMilliseconds > 5000)
                        {
                            SetText("Camera does not start");
                            currentCameraProcessStates = CameraProcessStates.Failure;
                        }
                        break;

                    case CameraProcessStates.IdleRun:
                    case CameraProcessStates.ImageAcquisition:
                        // AskforFastCameraProcessOFF stays set, so after the stop and teardown
                        // states IdleStop sees it again and ends the loop.
                        if (AskforFastCameraProcessOFF)
                        {
                            currentCameraProcessStates = CameraProcessStates.StopCamGraph;
                            break;
                        }
                        switch (TakeExternCommand())
                        {
                            case CameraProcess_externCommands.ConnectandSubscribeRequest:
                                AddSpectator(SpectatatorsubscribeRequest);
                                // Falls through to the connect handling after subscribing.
                                goto case CameraProcess_externCommands.ConnectRequest;
                            case CameraProcess_externCommands.ConnectRequest:
                                // Another camera: the running one is turned off first; the same
                                // camera only takes the frame rate.
                                if (ConnectRequest_CameraDevicePath != connectedCameraDevicePath)
                                {
                                    // ConnectRequest makes UnloadBuffers go on to FindDevice,
                                    // which opens the new path; the same path at the same rate
                                    // changes nothing.
                                    ConnectRequest = true;
                                    currentCameraProcessStates = CameraProcessStates.StopCamGraph;
                                }
                                else if (RawFrameRate != franerateRequest)
                                {
                                    currentCameraProcessStates = CameraProcessStates.ChangeFramerate;
                                }
                                break;
                            case CameraProcess_externCommands.SubscribeRequest:
                                AddSpectator(SpectatatorsubscribeRequest);
                                break;
                            case CameraProcess_externCommands.UnsubscribeRequest:
                                RemoveSpectator(SpectatatorsubscribeRequest);
                                break;
                            case CameraProcess_externCommands.UnsubscribeandCameraOffRequest:
                                RemoveSpectator(SpectatatorsubscribeRequest);
                                currentCameraProcessStates = CameraProcessStates.StopCamGraph;
                                break;
                            case CameraProcess_externCommands.DisconnectRequest:
                                currentCameraProcessStates = CameraProcessStates.StopCamGraph;
                                break;
                            case CameraProcess_externCommands.VanishRequest:
                                // Goes straight to RemoveCamGraph, without the stop and its wait;
                                // VanishedRequest selects the "Camera vanished" message in
                                // UnloadBuffers.
                                VanishedRequest = true;
                                currentCameraProcessStates = CameraProcessStates.RemoveCamGraph;
                                break;
                            case CameraProcess_externCommands.SetExposureRequest:
                                currentCameraProcessStates = CameraProcessStates.SetExposure;
                                break;
                            case CameraProcess_externCommands.GetExposureRequest:
                                currentCameraProcessStates = CameraProcessStates.GetExposure;
                                break;
                            case CameraProcess_externCommands.AutoexposureReqeust:
                                currentCameraProcessStates = CameraProcessStates.EnableAuoexposure;
                                break;
                            case CameraProcess_externCommands.FrameRateRequest:
                                currentCameraProcessStates = CameraProcessStates.ChangeFramerate;
                                break;
                        }
                        break;

                    case CameraProcessStates.SetExposure:
                        // A manual exposure turns auto exposure off both in the stored state and
                        // on the camera, so the next RunCamGraph keeps it off.
                        currentAutoexposureState = false;
                        currentCamera.AutoExposure = false;
                        currentCamera.Exposure = Math.Max(Min_Exposure, Math.Min(Max_Exposure, exposureRequest));
                        ReportCameraSettings();
                        currentCameraProcessStates = CameraProcessStates.ImageAcquisition;
                        break;

                    case CameraProcessStates.GetExposure:
                        ReportCameraSettings();
                        currentCameraProcessStates = CameraProcessStates.ImageAcquisition;
                        break;

                    case CameraProcessStates.EnableAuoexposure:
                        // Applies currentAutoexposureState as it is stored when this state runs.
                        currentCamera.AutoExposure = currentAutoexposureState;
                        ReportCameraSettings();
                        currentCameraProcessStates = CameraProcessStates.ImageAcquisition;
                        break;

                    case CameraProcessStates.ChangeFramerate:
                        // A frame rate change stops the camera and goes back to RunCamGraph, which
                        // applies franerateRequest and reapplies the exposure settings; the camera
                        // and the frame buffer stay as they are.
                        currentCameraProcess_internCommands = CameraProcess_internCommands.nothing;
                        checktime.Restart();
                        currentCamera.Stop();
                        currentCameraProcessStates = CameraProcessStates.WaitforStopChangeFramerate;
                        break;

                    case CameraProcessStates.WaitforStopChangeFramerate:
                        // A stop that is never confirmed still goes on after 5000 ms.
                        if (currentCameraProcess_internCommands == CameraProcess_internCommands.MF_SessionStoppedEvent
                            || checktime.ElapsedMilliseconds > 5000)
                        {
                            currentCameraProcessStates = CameraProcessStates.RunCamGraph;
                        }
                        break;

                    case CameraProcessStates.StopCamGraph:
                        // Same order as for a start: old event cleared and timer restarted before
                        // Stop.
                        currentCameraProcess_internCommands = CameraProcess_internCommands.nothing;
                        checktime.Restart();
                        currentCamera.Stop();
                        currentCameraProcessStates = CameraProcessStates.WaitforStopComplete;
                        break;

                    case CameraProcessStates.WaitforStopComplete:
                        if (currentCameraProcess_internCommands == CameraProcess_internCommands.MF_SessionStoppedEvent
                            || checktime.ElapsedMilliseconds > 5000)
                        {
                            currentCameraProcessStates = CameraProcessStates.RemoveCamGraph;
                        }
                        break;

                    case CameraProcessStates.RemoveCamGraph:
                        // The null check is needed because Failure can arrive from FindDevice or a
                        // failed Open with no camera.
                        if (currentCamera != null)
                        {
                            currentCamera.Dispose();
                            currentCamera = null;
                        }
                        // The three handles are allocated together, so the first stands for all;
                        // Free on the field clears it, so IsAllocated is false afterwards and a
                        // second teardown frees nothing twice.
                        if (GCpreventer_NET_ISampleGrabberCallback.IsAllocated)
                        {
                            GCpreventer_NET_ISampleGrabberCallback.Free();
                            GCpreventercurrent_SetTextzerochar.Free();
                            GCpreventer_MFSessionEventCallback.Free();
                        }
                        currentCameraProcessStates = CameraProcessStates.UnloadBuffers;
                        break;

                    case CameraProcessStates.UnloadBuffers:
                        FrameBuffer = null;
                        SetText(VanishedRequest ? "Camera vanished" : "Camera off");
                        VanishedRequest = false;
                        // ConnectRequest picks the next state: switching cameras runs Stop, Remove
                        // and Unload and then FindDevice with the new path; a plain disconnect
                        // ends in IdleStop.
                        currentCameraProcessStates = ConnectRequest ? CameraProcessStates.FindDevice : CameraProcessStates.IdleStop;
                        break;

                    case CameraProcessStates.Failure:
                        // Clearing ConnectRequest makes the teardown end in IdleStop, so a failed
                        // connect is not retried over and over.
                        ConnectRequest = false;
                        currentCameraProcessStates = CameraProcessStates.RemoveCamGraph;
                        break;

                    default:
                        // Any state without its own case is treated as a failure and torn down.
                        currentCameraProcessStates = CameraProcessStates.Failure;
                        break;
                }
                Thread.Sleep(5);
            }

            // The stop report, like the start report, is sent from this worker thread.
            FastCameraProcessON = false;
            CommandToMainForm(10002, new uint[1], "CameraInterface stopped");
        }

        private CameraProcess_externCommands TakeExternCommand()
        {
            // The pending request is a single field, so it holds one command at a time; it is
            // cleared once read.
            CameraProcess_externCommands command = currentCameraProcess_externCommands;
            if (command != CameraProcess_externCommands.nothing)
            {
                currentCameraProcess_externCommands = CameraProcess_externCommands.nothing;
            }
            return command;
        }

        private void AddSpectator(ICameraSpectator locSpectator)
        {
            if (locSpectator == null)
                return;
            // The mutex guards currentSpectators against ReportCameraSettings, which copies it
            // under the same mutex. A spectator already listed is not added again; otherwise it
            // takes the first null slot, and with no free slot it is reported and left out.
            SpectatorAddRemoveProcess.WaitOne();
            if (Array.IndexOf(currentSpectators, locSpectator) < 0)
            {
                int free = Array.IndexOf(currentSpectators, null);
                if (free >= 0)
                    currentSpectators[free] = locSpectator;
                else
                    SetText("Camera: no room for another spectator");
            }
            SpectatorAddRemoveProcess.ReleaseMutex();
        }

        private void RemoveSpectator(ICameraSpectator locSpectator)
        {
            if (locSpectator == null)
                return;
            SpectatorAddRemoveProcess.WaitOne();
            // Every slot holding the spectator is cleared. UnsubscribeMessage is called after the
            // mutex is released, and also for a spectator that was not in the list.
            for (int i = 0; i < MaxSpectorCount; i++)
            {
                if (currentSpectators[i] == locSpectator)
                    currentSpectators[i] = null;
            }
            SpectatorAddRemoveProcess.ReleaseMutex();
            locSpectator.UnsubscribeMessage();
        }

        /// <summary>
        /// Reads exposure and auto exposure back from the camera and hands them, with the
        /// anti-flicker state (30 frames per second), to every spectator.
        /// </summary>
        private void ReportCameraSettings()
        {
            // Reading back keeps exposureRequest and currentAutoexposureState equal to the camera,
            // and the next RunCamGraph applies these values again.
            exposureRequest = currentCamera.Exposure;
            currentAutoexposureState = currentCamera.AutoExposure;
            SpectatorAddRemoveProcess.WaitOne();
            // The list is copied under the mutex and the callbacks run outside it; antiflicker is
            // true only at exactly 30 frames per second, so 25 gives false.
            ICameraSpectator[] spectators = (ICameraSpectator[])currentSpectators.Clone();
            SpectatorAddRemoveProcess.ReleaseMutex();
            foreach (ICameraSpectator spectator in spectators)
            {
                spectator?.CameraSettingsCallback(exposureRequest, currentAutoexposureState, RawFrameRate == 30);
            }
        }
    }
}
