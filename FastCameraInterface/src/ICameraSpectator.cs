namespace FastCameraInterface
{
    /// <summary>
    /// A subscriber of the camera interface: it gets every frame, the camera settings when they
    /// change or are asked for, and a notice once it has been unsubscribed.
    /// </summary>
    public interface ICameraSpectator
    {
        void OnNewFrame(byte[] frame);

        void CameraSettingsCallback(int exposure, bool autoexposure, bool antiflicker);

        void UnsubscribeMessage();
    }
}
