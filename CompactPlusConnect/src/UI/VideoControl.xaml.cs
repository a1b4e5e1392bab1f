/*
 * Shows a live camera image for a ratio pyrometer and drives the pyrometer's focus motor and
 * camera filter alongside the camera's exposure and anti-flicker settings. SelectandConnectCamera
 * matches a connected camera to the pyrometer, either through the Windows device tree or, for
 * WTNETUSB-attached devices, through registry entries, and then registers the control as the
 * camera's spectator; Initialize then loads motor positions and exposure limits into the controls.
 * The camera interface calls OnNewFrame and CameraSettingsCallback, and both marshal onto the UI
 * thread through the Dispatcher. Every second frame is drawn, the overlay, zoom, rotation and
 * target circle are recomputed from the shared VideoSettings preferences, and any pending snapshot
 * request is served. Mouse and button handlers only write zoom, rotation and display flags into
 * those preferences, so the visual effect appears with the next drawn frame.
 */
using CompactPlusConnect.DeviceTypes;
using CompactPlusConnect.Util;
using CompactPlusConnect.VideoSnapshot;
using FastCameraInterface;
using Microsoft.Win32;

using PyrometerCommunication;
using PyrometerCommunication.Devices;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Xml.Linq;


using Matrix = System.Windows.Media.Matrix;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;


namespace CompactPlusConnect.UI
{
    /// <summary>
    /// Interaction logic for VideoControl.xaml
    /// </summary>
    public partial class VideoControl : UserControl, ICameraSpectator
    {
        /// <summary>
        /// The mask taken from the XAML image, kept so UpdateImageForm can put it back after
        /// full-image mode has cleared image.OpacityMask to null.
        /// </summary>
        private readonly RadialGradientBrush opacityMask;
        // Pyrometer for controlling the focus and the filter position.
        private PyrometerCommunication.CTRatio.RatioDevice videoPyrometer;
     

        /// <summary>
        /// The focus position last sent to the pyrometer or read from its configuration. The focus
        /// buttons check it against the slider limits before starting a step.
        /// </summary>
        private double targetFocusPos;

        /// <summary>
        /// The filter position the control believes is active. SetCameraFilterPosition compares
        /// against it to skip redundant commands, and OnFilterButtonPressed uses it to choose the
        /// next position in the cycle.
        /// </summary>
        private VideoControl.FilterPosition targetFilterPos;
 
      
       
        /// <summary>
        /// True while Initialize writes values into controls. The slider, exposure and
        /// filter-button handlers return early while it is set, so these programmatic writes are
        /// not sent to the devices.
        /// </summary>
        private bool paramInitialization;


        /// <summary>
        /// Raised by OnParametersMenuItemClick with the menu item's sender and event arguments, so
        /// the host can show its own parameter view.
        /// </summary>
        public event EventHandler ParametersContextMenuItemClick;


        /// <summary>
        /// The image-grid position of the previous mouse event. OnMouseMove measures the rotation
        /// angle from it and overwrites it on every move.
        /// </summary>
        private Point startMousePos;
        /// <summary>
        /// Set by CreateSnapshot and cleared by the next frame drawn in OnNewFrame, so each request
        /// produces exactly one snapshot.
        /// </summary>
        private bool needToCreateSnapshot;

        /// <summary>
        /// The callback and the two fields below are stored by CreateSnapshot and handed unchanged
        /// to VideoSnapshotForm.GenerateSnapshot when the snapshot frame arrives.
        /// </summary>
        private VideoSnapshotForm.DelegateExecuteStringCommand currentDelegateforExecutingStringCommadsinMainForm;
        string SnapshotFilenameextension;
        byte[] SnapshotBurstData;
        /// <summary>
        /// The image scale factor, kept between 1 and 10 by every handler that changes it. It is
        /// mirrored into the preferences, and UpdateImageForm applies it to the image and the
        /// target circle.
        /// </summary>
        double currentZoomfactor;
     


        /// <summary>
        /// The distance vector from the image centre seen at the previous right-drag move. A zero
        /// length marks the first move after a button press or release, and no zoom step is taken
        /// on that move.
        /// </summary>
        private Vector previousMouseradius;
        /// <summary>
        /// The target circle radius in the same units as the displacement fields below.
        /// UpdateImageForm scales it by canvas width / 1280 and by the zoom factor.
        /// </summary>
        private double current_targetCircleradius;
        private double current_borderCircleradius;
        /// <summary>
        /// The target-circle offset from the image centre, in units scaled by canvas width / 1280
        /// horizontally and height / 960 vertically. These offsets are loaded from the pyrometer's
        /// model info.
        /// </summary>
        double TargetCircleDisplacePositionLeft;
        double TargetCircleDisplacePositionTop;



      

        /// <summary>
        /// Builds the control in its unconnected state. Initialize must be called before any
        /// pyrometer or camera member is used.
        /// </summary>
        public VideoControl()
        {
            InitializeComponent();

            // The cast requires the XAML image's OpacityMask to be a RadialGradientBrush,
            // otherwise construction throws InvalidCastException.
            this.opacityMask = (RadialGradientBrush)this.image.OpacityMask;
            this.paramsGrid.Visibility = Visibility.Collapsed;

            // A stored zoom of 0 would scale the image and target circle to nothing, so it is
            // replaced by 1 before the first use.
            if (State.Get().Preferences.VideoSettings.Zoomfactor == 0)
                State.Get().Preferences.VideoSettings.Zoomfactor = 1;

            currentZoomfactor = State.Get().Preferences.VideoSettings.Zoomfactor;

            this.previousMouseradius = new Vector(0, 0);
            // Defaults taken from the XAML circle sizes. Initialize and SelectandConnectCamera
            // replace the target radius when the pyrometer supplies a positive one.
            this.current_targetCircleradius = targetCircle.Width / 2.0;
            this.current_borderCircleradius = borderCircle.Width / 2.0;


            this.SnapshotFilenameextension = "";
            this.SnapshotBurstData = null;

            TargetCircleDisplacePositionLeft = 0;
            TargetCircleDisplacePositionTop = 0;


            // The resource bitmaps are GDI+ images, so each one is converted to a WPF BitmapImage
            // before it is assigned.
            Notifier.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.OPT_CPC_Icons_rotation_mod);
            NotifierLeft_Up.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.OPT_CPC_Icons_zoom_UP);
            NotifierLeft_Center.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.OPT_CPC_Icons_zoom_Center);
            NotifierLeft_Down.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.OPT_CPC_Icons_zoom_DOWN);
            Notifier3Image.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.OPT_CPC_Icons_zoom_off_mod);
            FilterButtonImage.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.Filter0);
         
            // A one-shot 100 ms timer (AutoReset false) that drives the focus motor. Its Elapsed
            // handler runs off the UI thread and restarts the timer itself while a focus button is
            // held, which gives a step every 100 ms.
            FocusmotorButtonRepeater = new System.Timers.Timer(100);
            FocusmotorButtonRepeater.Elapsed += FocusmotorButtonRepeater_Tick;
            FocusmotorButtonRepeater.AutoReset = false;

            FocusbuttonisPressed = false;
            FocusmotorButtonRepeater_ON = false;
         

            // The wheel delta is divided by 120, the size of one standard wheel notch, so a delta
            // of 240 moves the slider by two SmallChange steps. A negative delta moves it down.
            this.focusSlider.PreviewMouseWheel += (sender, e) =>{ this.focusSlider.Value = this.focusSlider.Value + (this.focusSlider.SmallChange * e.Delta / 120); };



            // Marked as unsubscribed until Initialize connects successfully, so Close and CloseOff
            // do not wait when no camera was ever attached.
            UnsuscribedOK = true;
            SuspendCamerInterfaceFeedback = false;
            framecounter = 0;

            // Applies the stored zoom, rotation and full-image setting once before any frame
            // arrives. The canvas sizes may still be 0 here, which puts the target circle at the
            // top-left corner until the first frame.
            this.UpdateImageForm();

        
         }
        /// <summary>
        /// Encodes the GDI+ bitmap as BMP into memory and decodes it as a BitmapImage. CacheOption
        /// OnLoad makes EndInit read the whole stream, so the stream can be disposed by the using
        /// block while the returned image stays valid.
        /// </summary>
        private BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                memory.Position = 0;
                BitmapImage bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = memory;
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimage.EndInit();

                return bitmapimage;
            }
        }




        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="pyrometer">The Pyrometer which contains the camera interface.</param>
        /// <param name="showAllParameters">Show all available interface control elements.</param>
        /// <param name="onSizeChanged">The SizeChangedEventHandler for this control.</param>
        /// <param name="locCameraInterface">The camera interface to use.</param>
        public void Initialize(PyrometerCommunication.Devices.Device pyrometer, bool showAllParameters,
            SizeChangedEventHandler onSizeChanged, CameraInterface locCameraInterface)
        {
            // The camera interface must be stored before SelectandConnectCamera, which lists
            // cameras and connects through it.
            currentCameraInterface = locCameraInterface;
            // On failure the method returns with no other control state changed:
            // paramInitialization stays false and UnsuscribedOK stays true.
            if ( SelectandConnectCamera(pyrometer) == false)
                return;


            // Suppresses the value-changed handlers while the sliders and check boxes below are
            // filled in. It is cleared again at the end of the method.
            paramInitialization = true;
            UnsuscribedOK = false;
            if (onSizeChanged != null)
            {
                this.SizeChanged += onSizeChanged;
            }

            // A positive radius from the pyrometer replaces the XAML default. The offsets are cast
            // to sbyte, so in the default unchecked context only their low 8 bits count and are
            // read as signed; for example, 246 becomes -10.
            if (videoPyrometer.ratioConfiguration.RatioModelInfo.CSvsionTargetCircleRadius>0)
            {
                current_targetCircleradius = videoPyrometer.ratioConfiguration.RatioModelInfo.CSvsionTargetCircleRadius;
                TargetCircleDisplacePositionLeft = (sbyte)videoPyrometer.ratioConfiguration.RatioModelInfo.CSvsionTargetXdisplacementfromCenter;
                TargetCircleDisplacePositionTop = (sbyte)videoPyrometer.ratioConfiguration.RatioModelInfo.CSvsionTargetYdisplacementfromCenter;

            }

            // All three filter radio buttons share one visibility, so they are hidden together on
            // a pyrometer without a camera filter.
            this.dimmedFilterRadioButton.Visibility = this.maxFilterRadioButton.Visibility = 
                this.videoPyrometer.HasCameraFilter ? Visibility.Visible : Visibility.Hidden;
            this.noFilterRadioButton.Visibility = this.dimmedFilterRadioButton.Visibility;

            this.targetFocusPos = videoPyrometer.ratioConfiguration.FocusPosition;
            this.focusSlider.Value = this.targetFocusPos;

            // The device's integer maps directly onto the enum: 0 is MAX_FILTER, 1 is
            // DIMMED_FILTER and 2 is NO_FILTER.
            this.targetFilterPos = (FilterPosition)videoPyrometer.ratioConfiguration.CameraFilterPosition;

            this.UpdateMotorPositions();

            // The exposure slider works in the camera's own exposure steps. The label shows 2
            // raised to the slider value as a fraction of a second.
            this.exposureSlider.Minimum = (double)this.currentCameraInterface.Min_Exposure;
            this.exposureSlider.Maximum = (double)this.currentCameraInterface.Max_Exposure;

            
            VideoSettings videoSettings = State.Get().Preferences.VideoSettings;

            this.fullImageCheckBox.IsChecked = videoSettings.ShowFullImage;
            // Setting IsChecked here fires AntiFlickerCheckBoxChanged, which has no
            // paramInitialization check and so sends the stored setting to the camera.
            this.antiFlickerCheckBox.IsChecked = videoSettings.AntiFlicker;
            this.AdjustImageAspectRatio();
            this.paramsGrid.Visibility = showAllParameters ? Visibility.Visible : Visibility.Collapsed;
            // When the parameter grid is shown the context menu is hidden, and the reverse, so the
            // parameter entry point appears in only one of the two places.
            this.mainDockPanel.ContextMenu.Visibility = showAllParameters ? Visibility.Hidden : Visibility.Visible;

            this.paramInitialization = false;
        }
        /// <summary>
        /// Re-reads focus, filter and zoom from the pyrometer configuration and the preferences
        /// without reconnecting, and asks the camera interface for its exposure.
        /// </summary>
        public void UpdateformUI()
        {
            this.targetFocusPos = videoPyrometer.ratioConfiguration.FocusPosition;
            this.focusSlider.Value = this.targetFocusPos;

            this.targetFilterPos = (FilterPosition)videoPyrometer.ratioConfiguration.CameraFilterPosition;
            // Picks the filter button icon for the current position. Values outside 0 to 2 match
            // no case and leave the icon unchanged.
            switch (targetFilterPos)
            {
                case FilterPosition.NO_FILTER:
                    this.FilterButtonImage.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.Filter0);
                    break;
                case FilterPosition.DIMMED_FILTER:
                    this.FilterButtonImage.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.Filter1);
                    break;
                case FilterPosition.MAX_FILTER:
                    this.FilterButtonImage.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.Filter2);
                    break;
                }
            currentCameraInterface.GetExposureRequest();
            currentZoomfactor = State.Get().Preferences.VideoSettings.Zoomfactor;
        }
        /// <summary>
        /// Converts the anti-flicker flag into the integer passed to CameraConnectRequest and
        /// SetAntiflicker: 30 when it is on, 25 when it is off.
        /// </summary>
        private int GetAntiflickerFrameratefromSetting(bool antiflicker)
        {
            return antiflicker ? 30 : 25;
        }


        // Looks through the subkeys within the given key until the key with the given name is located.
        // Returns the key or null if it not found.
        private RegistryKey SearchSubKey(RegistryKey Key, string KeyName)
        {
            // Walks the tree depth-first and returns the first key whose name matches KeyName
            // regardless of case. A subkey that cannot be opened ends the whole search with null
            // instead of skipping that subkey.
            RegistryKey TempKey;
            string[] KeyNames = Key.GetSubKeyNames();
            foreach (String s in KeyNames)
            {
                TempKey = null;
                try
                {
                    TempKey = Key.OpenSubKey(s);
                }
                catch (Exception)
                {
                    return null;
                }
                // The name is compared only after the key has been opened, so a matching key that
                // cannot be opened makes the search fail.
                if (s.ToUpper() == KeyName.ToUpper())
                {
                    return TempKey;
                }
                // Searches the children before moving to the next sibling, so a match deep in an
                // earlier branch wins over a shallow match in a later one.
                RegistryKey NewTempKey = SearchSubKey(TempKey, KeyName);
                if (NewTempKey != null) return NewTempKey;
            }
            return null;
        }


        /// <summary>
        /// Looks, under every hub entry of the WTNETUSB root-hub registry key, for a Device
        /// Parameters subkey whose child name contains NetPath. It returns that child's
        /// TargetAddress, a dot, and its TargetPosition without the last two characters; for "abc"
        /// and "xyz12" the result is "abc.xyz".
        /// </summary>
        private string GetWUTIPaddress_and_Topology(string NetPath)
        {
            RegistryKey key1 = null;
            RegistryKey key2 = null;
            RegistryKey key4 = null;

            // open place in register
            key1 = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\WTNETUSB\ROOT_HUB");

            // read subkeys
            foreach (var v in key1.GetSubKeyNames())
            {
                key2 = key1.OpenSubKey(v);

                key4 = SearchSubKey(key2, "Device Parameters");
                if (key4 != null)
                {
                    foreach (var b in key4.GetSubKeyNames())
                    {
                        if (b.Contains(NetPath))
                        {
                            RegistryKey key5 = key4.OpenSubKey(b);
                            if (key5 != null)
                            {
                                foreach (var c in key5.GetValueNames())
                                {
                                    // Only an entry that has a TargetAddress value is used. An
                                    // entry whose TargetPosition is missing or at most two
                                    // characters long is passed over and the scan continues.
                                    if (c.Equals("TargetAddress"))
                                    {
                                        string o = (string)key5.GetValue("TargetPosition");
                                        if ((o != null) && (o.Length > 2))
                                        
                                            return (string)key5.GetValue("TargetAddress") + "."  + o.Substring(0, o.Length-2);
                                    }
                                }
                            }
                        }
                    }

                }

            }
            return null;
        }

        /// <summary>
        /// Finds the first subkey of the fixed USB enumeration key whose name contains DeviceSubkey
        /// and returns its ContainerID value. Devices that share a ContainerID belong to one
        /// physical unit, and SelectandConnectCamera uses this to pair the camera with the
        /// pyrometer.
        /// </summary>
        private string GetContainerIDforCSvisionCameras(string DeviceSubkey)
        {
            RegistryKey key1 = null;
            RegistryKey key2 = null;

            // open place in register
            key1 = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\VID_0C45&PID_636B&MI_00");
            // read subkeys
            foreach (var v in key1.GetSubKeyNames())
            {

                // key2 is not reset between iterations, so once a match is found, later iterations
                // keep reading that same key.
                if (v.Contains(DeviceSubkey))
                    key2 = key1.OpenSubKey(v);
                if (key2 != null)
                {
                    foreach (var c in key2.GetValueNames())
                    {
                        // output value names and contents
                        if (c.Equals("ContainerID"))
                        {
                            return (string)key2.GetValue(c);
                        }
                    }

                }
            }
            return null;
        }





        /// <summary>
        /// Picks the camera that belongs to the given pyrometer and asks the camera interface to
        /// connect it. It returns false when no camera matches or when a camera path cannot be
        /// parsed. The pyrometer must be a RatioDevice, or the cast below throws.
        /// </summary>
        public bool SelectandConnectCamera(
          PyrometerCommunication.Devices.Device pyrometer
          )
        {
            string cameraPath = null;
            string driverstring = "Hallo";
            string ParentId = "Hallo";
            string ID = "Hallo";

            string[] Allcameras = new string[1];

    
            // Fills Allcameras with the device paths of every camera the interface reports. The
            // one-element array created above is replaced.
            currentCameraInterface.GetAllConnectedCameras(out Allcameras);

            this.videoPyrometer = (PyrometerCommunication.CTRatio.RatioDevice)pyrometer;


            int i = 0;
            // obtains the current targetpyrometer interface information
            string instanceIdpyrometer = null;
            // Gets the device-tree parent of the pyrometer's COM port and also returns the port's
            // instance ID. The WTNETUSB check below decides which matching strategy is used.
            ID = DeviceTree.GetParentId(videoPyrometer.PortName, DeviceSearchKeyType.ComPortName, ref instanceIdpyrometer);
    
            if (ID.Contains("WTNETUSB"))
            {
                // The pieces of the pyrometer's instance ID. A registry entry is taken as the
                // pyrometer only if its SymbolicName contains every piece.
                string[] ID_Splitted = instanceIdpyrometer.Split('\\');


                RegistryKey key1 = null;
                RegistryKey key2 = null;
                RegistryKey key3 = null;
                RegistryKey key4 = null;

                
                string containerid= null;
                string symbolicName = null;

                string NETStatus = null;

                string NetTimestamp = null;
                string port = null;
                string NETPath = null;
                string TargetAddress = null;

                string source_path = null;
                bool OK = false;

                // open place in register
                key1 = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\");
                
                // read subkeys
                foreach (var v in key1.GetSubKeyNames())
                {
                    key2 = key1.OpenSubKey(v);
               
                    foreach (var c in key2.GetSubKeyNames())
                    {
                        key3 = key2.OpenSubKey(c);


                        key4 = SearchSubKey(key3, "Device Parameters");
                        if (key4 != null)
                        {
                            foreach (var a in key4.GetValueNames())
                            {
                                if (a.Equals("UsbServerSourcePath"))
                                {
                                    symbolicName = (string)key4.GetValue("SymbolicName");
                                    OK = true;
                                    foreach (var xt in ID_Splitted)
                                    {
                                        // Every piece must occur, so a single missing piece
                                        // rejects the entry even if all the others match.
                                        if (!symbolicName.Contains(xt))
                                        {
                                            OK = false;
                                        }
                                    }
                                    if (OK == true)
                                    {
                                        source_path = (string)key4.GetValue("UsbServerSourcePath");
                                        TargetAddress = GetWUTIPaddress_and_Topology(source_path);
                                    }
                                }
                                if (OK == true)
                                    break;
                            

                            }
                        }
                        if (OK == true)
                            break;
                    }
                        
                    if (OK == true)
                        break;
                }

                // Second pass, run only when the pyrometer was found: look for a composite USB
                // device (Service usbccgp) whose resolved address equals the pyrometer's, then
                // find the camera path with the same ContainerID.
                if (OK == true)
                {

                    // read subkeys
                    OK = false;
                    foreach (var v in key1.GetSubKeyNames())
                    {
                        key2 = key1.OpenSubKey(v);

                        foreach (var c in key2.GetSubKeyNames())
                        {
                            // Each subkey is read on its own, and the pyrometer's own entry can
                            // also match here, since only the address and the ContainerID decide.
                            key3 = key2.OpenSubKey(c);
                            foreach (var d in key3.GetValueNames())
                            {
                                if (d.Equals("Service"))
                                {
                                    NETStatus = (string)key3.GetValue("Service");
                                    if (NETStatus != null)
                                    {
                                        if (NETStatus.Equals("usbccgp"))
                                        {
                                            key4 = SearchSubKey(key3, "Device Parameters");
                                            if (key4 != null)
                                            {
                                                foreach (var a in key4.GetValueNames())
                                                {
                                                    if (a.Equals("UsbServerSourcePath"))
                                                    {
                                                        containerid = (string)key3.GetValue("ContainerID");
                                                        NETPath = (string)key4.GetValue("UsbServerSourcePath");

                                                        NetTimestamp = GetWUTIPaddress_and_Topology(NETPath);
                                                        if (NetTimestamp != null)
                                                        {
                                                            if (NetTimestamp.Equals(TargetAddress))
                                                            {
                                                                // found the camera
                                                                // Refind the associated  CS-Vision pyrometer (except product number)
                                                                for (i = 0; i < Allcameras.Length; i++)
                                                                {

                                                                    try
                                                                    {
                                                                        // Takes the text after "mi_00" plus one more
                                                                        // character, up to "#{". For a path such as
                                                                        // "...mi_00#7&ab&0&0000#{...}" this gives
                                                                        // "7&ab&0&0000", which is then looked up with
                                                                        // GetContainerIDforCSvisionCameras. If the marker is
                                                                        // missing, Substring throws and the method returns
                                                                        // false.
                                                                        port = Allcameras[i].Substring(Allcameras[i].IndexOf("mi_00") + 6);
                                                                        port = port.Substring(0, port.IndexOf("#{"));
                                                                    }
                                                                    catch (Exception)
                                                                    {
                                                                        return false;
                                                                    }
                                                                    ID = GetContainerIDforCSvisionCameras(port);
                                                                    if (ID != null)
                                                                    {
                                                                        if (ID.Equals(containerid))
                                                                        {
                                                                            cameraPath = Allcameras[i];
                                                                            OK = true;
                                                                            break;
                                                                        }
                                                                    }

                                                                }
                                                            }
                                                            if (OK == true)
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (OK == true)
                                        break;

                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Direct connection: a camera matches when its grandparent in the device tree,
                // found by two GetParentId steps, equals the parent of the pyrometer's COM port,
                // meaning both hang off the same device.
                for (i = 0; i < Allcameras.Length; i++)
                {
                    driverstring = DeviceTree.GetParentId(Allcameras[i], DeviceSearchKeyType.DeviceId);
                    if (driverstring != null)
                        ParentId = DeviceTree.GetParentId(driverstring, DeviceSearchKeyType.DeviceId);
                    if ((ParentId != null) && (ParentId.Equals(ID)))
                    {
                        cameraPath = Allcameras[i];
                        break;
                    }
                }
                // The loop ran to its end without a break, so no camera shares the pyrometer's
                // parent.
                if (i == Allcameras.Length)
                    return false;
            }

            // The WTNETUSB path can finish without setting cameraPath, and this check covers that
            // case.
            if (cameraPath == null)
                return false;
            // Connects at the anti-flicker rate from the preferences and registers this control as
            // the ICameraSpectator. The camera interface delivers frames and settings to
            // OnNewFrame and CameraSettingsCallback.
            currentCameraInterface.CameraConnectRequest(cameraPath, GetAntiflickerFrameratefromSetting(State.Get().Preferences.VideoSettings.AntiFlicker),
              (ICameraSpectator)this);




            // Loads the same target-circle values as Initialize, so a reconnect through this
            // method alone also updates the overlay geometry.
            if (videoPyrometer.ratioConfiguration.RatioModelInfo.CSvsionTargetCircleRadius > 0)
            {
                current_targetCircleradius = videoPyrometer.ratioConfiguration.RatioModelInfo.CSvsionTargetCircleRadius;
                TargetCircleDisplacePositionLeft = (sbyte)videoPyrometer.ratioConfiguration.RatioModelInfo.CSvsionTargetXdisplacementfromCenter;
                TargetCircleDisplacePositionTop = (sbyte)videoPyrometer.ratioConfiguration.RatioModelInfo.CSvsionTargetYdisplacementfromCenter;

            }



                return true;

        }

        /// <summary>
        /// Matches CameraSettingsCallback, so that method can re-invoke itself on the UI thread
        /// through Dispatcher.Invoke.
        /// </summary>
        public delegate void CameraSettingsCallback_Consumer(int exposure, bool autoexposure, bool antiflicker);

        /// <summary>
        /// The values equal the integers the pyrometer uses for its filter position, so the enum is
        /// cast directly to and from ratioConfiguration.CameraFilterPosition.
        /// </summary>
        enum FilterPosition
        {
            MAX_FILTER = 0,
            DIMMED_FILTER = 1,
            NO_FILTER = 2
        }

        /// <summary>
        /// Counts every frame received. OnNewFrame draws only frames where it is even, so half of
        /// the frames are drawn.
        /// </summary>
        int framecounter;

        CameraInterface currentCameraInterface;

        /// <summary>
        /// Starts false in Initialize and is set by UnsubscribeMessage. Close and CloseOff poll it
        /// to wait until the camera interface confirms unsubscription.
        /// </summary>
        public bool UnsuscribedOK;
        /// <summary>
        /// New frame has arrived
        /// </summary>
        public void OnNewFrame(byte[] frame)
        {

            // The counter is incremented before the test, so frames 1, 3 and 5 are dropped and
            // frames 2, 4 and 6 are drawn.
            framecounter++;


            if (framecounter % 2 == 1)
                return;
            // BeginInvoke queues the drawing on the UI thread without blocking the caller; the
            // frame buffer is captured by the lambda and used only when it runs.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Layout, zoom and rotation are refreshed on every drawn frame, which is how
                // preference changes from the mouse and check-box handlers become visible.
                UpdateImageForm();
             
                // The buffer is read as 32-bit BGR with a stride of four bytes per pixel; for
                // example, a 640-pixel width gives a stride of 2560. The buffer must hold at least
                // stride × height bytes.
                BitmapSource frameToImgSrc = BitmapSource.Create(
                    currentCameraInterface.RawFrameWidth,
                    currentCameraInterface.RawFrameHeight, 96, 96,
                    PixelFormats.Bgr32, null, frame,
                    currentCameraInterface.RawFrameWidth * 4);

                this.image.Source = frameToImgSrc;

                if (this.needToCreateSnapshot)
                {
                    // The flag is cleared before the snapshot is generated, so a second request
                    // has to come from a new CreateSnapshot call.
                    this.needToCreateSnapshot = false;

                        System.Drawing.Bitmap tmp;
                        var encoder = new BmpBitmapEncoder();

                    // push the current frame to the encoder
                    encoder.Frames.Add(BitmapFrame.Create(frameToImgSrc));

                    // convert to Bitmap

                    using (MemoryStream stream = new MemoryStream())
                    {
                        // The frame is encoded as BMP and loaded into a GDI+ Bitmap. Copying it
                        // into tmp detaches it from the stream, so the stream and the source
                        // bitmap can be disposed before tmp is passed to GenerateSnapshot.
                        encoder.Save(stream);
                        using (System.Drawing.Bitmap source = new System.Drawing.Bitmap(stream))
                            tmp = new System.Drawing.Bitmap(source);
                    }

                    VideoSnapshotForm.GenerateSnapshot(tmp, true, SnapshotFilenameextension, currentDelegateforExecutingStringCommadsinMainForm, SnapshotBurstData);
                }
                }));
        }

        /// <summary>
        /// Called when camera settings change.
        /// </summary>
        public void CameraSettingsCallback(int exposure, bool autoexposure, bool antiflicker)
        {

            // Called from the camera side. Dispatcher.Invoke runs the same method on the UI thread
            // and blocks the caller until it has finished.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new CameraSettingsCallback_Consumer(CameraSettingsCallback), exposure, autoexposure, antiflicker);
                return;
            }
            // Set while the controls are written, so OnExposureSliderValueChanged,
            // OnAutoExposureCheckBoxChanged and AntiFlickerCheckBoxChanged update only the display
            // and do not echo these values back to the camera.
            SuspendCamerInterfaceFeedback = true;
            this.exposureSlider.Value = (double)exposure;
            // Exposure is a power-of-two step, so for example -5 gives 2^-5 = 0.03125 s before it
            // is approximated as a fraction for the label.
            Fraction fraction = Fraction.ApproximateFraction(Math.Pow(2, exposure));
            SetExposureTimeLabel(fraction);
            this.autoExposureCheckBox.IsChecked = autoexposure;
            this.antiFlickerCheckBox.IsChecked = antiflicker;
            if (autoexposure)
            {
                // The slider is dimmed while the camera sets exposure itself, but it can still be
                // moved.
                this.exposureSlider.Opacity = 0.3;
            }
            else
            {
                this.exposureSlider.Opacity = 1.0;
            }
            SuspendCamerInterfaceFeedback = false;
        }

        public void UnsubscribeMessage()
        {
            UnsuscribedOK = true;
        }

        /// <summary>
        /// Unsubscribes from the camera and then blocks the calling thread, polling every 30 ms for
        /// at most 30 polls (about 0.9 s) until UnsubscribeMessage sets UnsuscribedOK. It returns
        /// after that time even without confirmation.
        /// </summary>
        public void Close()
        {
            if (this.currentCameraInterface != null)
            {
                this.currentCameraInterface.UnSubscribe(this);
 
            }
            int i = 0;
            while (UnsuscribedOK == false)
            {
                if (i == 30)
                    break;
                Thread.Sleep(30);
                i++;
            }
        }

        /// <summary>
        /// Like Close, but uses UnSubscribeandOff. Its loop breaks only once i exceeds 10, so it
        /// sleeps 11 times, about 0.33 s at most.
        /// </summary>
        public void CloseOff()
        {
            if (this.currentCameraInterface != null)
            {
                this.currentCameraInterface.UnSubscribeandOff(this);
            }
            int i = 0;
            while (UnsuscribedOK == false)
            {
                if (i > 10)
                    break;
                Thread.Sleep(30);
                i++;
            }
        }

        /// <summary>
        /// Updates the image form.
        /// </summary>
        private void UpdateImageForm()
        {


            

            // Runs on the UI thread from the constructor and from each drawn frame. Everything it
            // shows comes from the preferences and the fields, so it can be called repeatedly
            // without side effects.
            VideoSettings videoSettings = State.Get().Preferences.VideoSettings;

            bool fullImage = videoSettings.ShowFullImage;

            this.imageBorder.BorderThickness = new Thickness(fullImage ? 1 : 0);
            // Full-image mode draws a 1-pixel border and removes the round mask, and the eyepiece
            // mask, zoom and rotation indicators and border circle are hidden below.
            this.image.OpacityMask = fullImage ? null : opacityMask;

             if (fullImage==true)
            {
                eyepieceMask.Visibility = Visibility.Hidden;
                Notifier.Visibility = Visibility.Hidden;
                NotifierLeft_Up.Visibility = Visibility.Hidden;
                NotifierLeft_Center.Visibility = Visibility.Hidden;
                NotifierLeft_Down.Visibility = Visibility.Hidden;
            }
            else
            {
                eyepieceMask.Visibility = Visibility.Visible;
                Notifier.Visibility = Visibility.Visible;
                NotifierLeft_Up.Visibility = Visibility.Visible;
                NotifierLeft_Center.Visibility = Visibility.Visible;
                NotifierLeft_Down.Visibility = Visibility.Visible;


            }
            
            borderCircle.Visibility = fullImage ? Visibility.Hidden : Visibility.Visible;






            double center_x = targetCircleCanvas.ActualWidth / 2.0;
            double center_y = targetCircleCanvas.ActualHeight / 2.0;

            // The stored offsets and radius are scaled by canvas width / 1280 and height / 960. On
            // a 640 × 480 canvas, an offset of 10 becomes 5 and a radius of 40 becomes 20.
            double delta_x = TargetCircleDisplacePositionLeft * (targetCircleCanvas.ActualWidth / 1280.0);
            double delta_y = TargetCircleDisplacePositionTop * (targetCircleCanvas.ActualHeight / 960.0);

            double radius = current_targetCircleradius * (targetCircleCanvas.ActualWidth / 1280.0);

            // The offset is rotated by the same angle as the image, so the circle follows the
            // rotated picture. At 90 degrees, an offset of (5, 0) becomes (0, 5).
            double rotationangle = (videoSettings.RotationAngle * Math.PI) / 180;

            double delta_xMove = delta_x * Math.Cos(rotationangle) - delta_y * Math.Sin(rotationangle);
            double delta_yMove = delta_x * Math.Sin(rotationangle) + delta_y * Math.Cos(rotationangle);



            targetCircle.Height = (radius * currentZoomfactor) * 2;
            targetCircle.Width = (radius * currentZoomfactor) *2;



            // The position is the canvas centre minus the zoomed radius minus the zoomed, rotated
            // offset. With a 640 × 480 canvas, radius 20, offset (0, 5) and zoom 2, the circle is
            // 80 wide at left 320 - 40 - 0 = 280 and top 240 - 40 - 10 = 190.
            Canvas.SetLeft(targetCircle, center_x - radius * currentZoomfactor - delta_xMove * currentZoomfactor);
            Canvas.SetTop(targetCircle, center_y - radius * currentZoomfactor - delta_yMove * currentZoomfactor);


            
           // The casts require the image's RenderTransform to be a TransformGroup whose first
           // child is a ScaleTransform and whose second is a RotateTransform; otherwise they throw
           // InvalidCastException.
           TransformGroup t = (TransformGroup)image.RenderTransform;
            ScaleTransform st = (ScaleTransform)t.Children[0];
           
            st.ScaleX = currentZoomfactor;
            st.ScaleY = currentZoomfactor;

            RotateTransform rotateTransform = (RotateTransform)t.Children[1];
            rotateTransform.Angle = videoSettings.RotationAngle;

        }

        /// <summary>
        /// Updates the motor positions display.
        /// </summary>
        private void UpdateMotorPositions()
        {
            // The focus label shows the position rounded to a whole number, for example 123.6 as
            // "124".
            this.focusLabel.Content = string.Format("{0:0}", this.targetFocusPos);
           // The filter shown is taken from the pyrometer configuration, not from the last
           // requested position.
           this.targetFilterPos = (FilterPosition)this.videoPyrometer.ratioConfiguration.CameraFilterPosition;

            switch (targetFilterPos)
            {
                case FilterPosition.NO_FILTER:
                    this.FilterButtonImage.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.Filter0);
                    break;
                case FilterPosition.DIMMED_FILTER:
                    this.FilterButtonImage.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.Filter1);
                    break;
                case FilterPosition.MAX_FILTER:
                    this.FilterButtonImage.Source = BitmapToImageSource(CompactPlusConnect.Properties.Resources.Filter2);
                    break;
            }
         

            // Setting IsChecked raises the Checked event, which calls SetCameraFilterPosition
            // again. That call returns at once because the position already equals
            // targetFilterPos.
            this.noFilterRadioButton.IsChecked = targetFilterPos == FilterPosition.NO_FILTER;
            this.dimmedFilterRadioButton.IsChecked = targetFilterPos == FilterPosition.DIMMED_FILTER;
            this.maxFilterRadioButton.IsChecked = targetFilterPos == FilterPosition.MAX_FILTER;
        }

        /// <summary>
        /// Sets a new camera filter position.
        /// </summary>
        private void SetCameraFilterPosition(FilterPosition newPos)
        {
            // The early return stops repeated commands when UpdateMotorPositions or
            // OnFilterButtonPressed re-checks the radio button for the current position.
            if (newPos == this.targetFilterPos)
                return;
            // Reading is stopped before the filter command and started again afterwards with the
            // real-time interval from the preferences. The 200 ms sleep blocks the UI thread
            // before the position is read back.
            this.videoPyrometer.StopReading();
            this.videoPyrometer.SetCameraFilterPosition((int)newPos);
            // Take 200 ms to be sure, the videoPyrometer has set the filter and give him some time !!!!!!!!!!!!

            Thread.Sleep(200);

            this.videoPyrometer.GetCameraFilterPosition();
            this.targetFilterPos = (FilterPosition)this.videoPyrometer.ratioConfiguration.CameraFilterPosition;

            this.videoPyrometer.StartReading(State.Get().Preferences.FastMeasurementSettings.RealTimeModedeltatinmicsec);
            // The requested position overwrites the value just read back, so targetFilterPos
            // equals newPos when UpdateMotorPositions runs, and that method then re-reads it from
            // the configuration.
            this.targetFilterPos = newPos;

            this.UpdateMotorPositions();
        }

        /// <summary>
        /// Does not move the motor at once. It starts the one-shot timer with a zero step, so the
        /// slider's value at that moment is sent about 100 ms later. Changes made while the timer
        /// is pending do not start it again.
        /// </summary>
        private void OnFocusSliderValueChanged(object sender,
           RoutedPropertyChangedEventArgs<double> e)
        {

            if (paramInitialization)
                return;
            // While a focus button is held, the repeater moves the slider itself, and those value
            // changes must not restart the timer.
            if (FocusbuttonisPressed == true)
                return;

            if (FocusmotorButtonRepeater_ON == false)
            {
                FocusbuttonStep = 0;
                FocusbuttonisPressed = false;

                FocusmotorButtonRepeater_ON = true;
                FocusmotorButtonRepeater.Start();

            }
                
        }

        /// <summary>
        /// Uses the same zero-step timer start as a value change, so releasing the slider thumb
        /// also sends the final position if no send is pending.
        /// </summary>
        private void OnFocusSliderLostMouseCapture(object sender,
        MouseEventArgs e)
        {

            if (paramInitialization)
                return;

            if (FocusbuttonisPressed == true)
                return;

            if (FocusmotorButtonRepeater_ON == false)
            {
                FocusbuttonStep = 0;
                FocusbuttonisPressed = false;

                FocusmotorButtonRepeater_ON = true;
                FocusmotorButtonRepeater.Start();



            }

        }


        // Focus Button Slightly Backward
        public bool FocusmotorButtonRepeater_ON;
        /// <summary>
        /// The focus repeater state shared by the button handlers, the slider handlers and the
        /// timer tick, which runs on a worker thread. FocusbuttonStep is the slider offset applied
        /// per tick: ±SmallChange for a held button, 0 for a slider change.
        /// </summary>
        public System.Timers.Timer FocusmotorButtonRepeater;
        public bool FocusbuttonisPressed;
        public double FocusbuttonStep;

        /// <summary>
        /// Starts repeated backward steps of one SmallChange unless the focus is already at the
        /// slider minimum. The steps continue until the release handler clears
        /// FocusbuttonisPressed.
        /// </summary>
        private void OnFocusSlightlyBackwardButtonClick(object sender, RoutedEventArgs e)
        {
          
            if (targetFocusPos <= focusSlider.Minimum)
                return;
            
            FocusbuttonStep = -focusSlider.SmallChange;   
                        
            FocusbuttonisPressed = true;
            FocusmotorButtonRepeater.Enabled = true;

        }

        private void OnFocusSlightlyBackwardButtonClick_OFF(object sender, RoutedEventArgs e)
        {

            FocusbuttonisPressed = false;

            
        }



        // Focus Button Slightly Forward
        private void OnFocusSlightlyForwardButtonClick(object sender, RoutedEventArgs e)
        {
            if (targetFocusPos >= focusSlider.Maximum)
                return;


            FocusbuttonStep = focusSlider.SmallChange;

            FocusbuttonisPressed = true;
            FocusmotorButtonRepeater.Enabled = true;

                  
        }
        private void OnFocusSlightlyForwardButtonClick_OFF(object sender, RoutedEventArgs e)
        {
            FocusbuttonisPressed = false;

         }

        /// <summary>
        /// Runs on a timer thread. It applies one step, and re-arms the one-shot timer only while
        /// the button is still held, so a release stops the steps after the current tick.
        /// </summary>
        private void FocusmotorButtonRepeater_Tick(Object state, System.Timers.ElapsedEventArgs e)
        {
            SetFocusPosition(FocusbuttonStep);
            if (FocusbuttonisPressed == true)
                FocusmotorButtonRepeater.Enabled = true;

            // Clearing the flag lets the next slider change start the timer again.
            FocusmotorButtonRepeater_ON = false;
        }


        public delegate void SetFocusPositionConsumer(double FoucusSliderOffset);

        /// <summary>
        /// Marshals onto the UI thread, adds the offset to the slider, and sends the resulting
        /// slider value to the pyrometer between StopReading and StartReading. A zero offset just
        /// sends the current slider value; the slider clamps values beyond its limits.
        /// </summary>
        private void SetFocusPosition(double FoucusSliderOffset)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new SetFocusPositionConsumer(SetFocusPosition), FoucusSliderOffset);
                return;
            }
            if (FoucusSliderOffset != 0)
                focusSlider.Value = focusSlider.Value + FoucusSliderOffset;
            double newPos = focusSlider.Value;

            this.videoPyrometer.StopReading();
            this.videoPyrometer.SetFocusPosition(newPos);
            this.videoPyrometer.StartReading(State.Get().Preferences.FastMeasurementSettings.RealTimeModedeltatinmicsec);
            this.targetFocusPos = newPos;

            this.UpdateMotorPositions();
        }

        /// <summary>
        /// Steps the zoom by 0.1 within 1 to 10 and stores it. The display changes with the next
        /// drawn frame.
        /// </summary>
        private void OnZoomUppressed(object sender, RoutedEventArgs e)
        {

            double ZoomMAX = 10, ZoomMIN = 1;

            currentZoomfactor = currentZoomfactor + 0.1;

            if (currentZoomfactor < ZoomMIN)
                currentZoomfactor = ZoomMIN;
            if (currentZoomfactor > ZoomMAX)
                currentZoomfactor = 10;
            State.Get().Preferences.VideoSettings.Zoomfactor = currentZoomfactor;

        }

        private void OnZoomDownpressed(object sender, RoutedEventArgs e)
        {
            double ZoomMAX = 10, ZoomMIN = 1;

            currentZoomfactor = currentZoomfactor - 0.1;

            if (currentZoomfactor < ZoomMIN)
                currentZoomfactor = ZoomMIN;
            if (currentZoomfactor > ZoomMAX)
                currentZoomfactor = 10;
            State.Get().Preferences.VideoSettings.Zoomfactor = currentZoomfactor;
        }

        /// <summary>
        /// Cycles the filter by checking the next radio button, NO to DIMMED to MAX and back to NO.
        /// The radio button's Checked handler then sends the new position.
        /// </summary>
        private void OnFilterButtonPressed(object sender, RoutedEventArgs e)
        {
            if (paramInitialization)
                return;

           switch (this.targetFilterPos)
            {
                case FilterPosition.NO_FILTER:
                    this.dimmedFilterRadioButton.IsChecked = true;
                    break;

                case FilterPosition.DIMMED_FILTER:
                    this.maxFilterRadioButton.IsChecked = true;
                    break;

                case FilterPosition.MAX_FILTER:
                    this.noFilterRadioButton.IsChecked = true;
                    break;
            }


        }

        /// <summary>
        /// The backward focus button got mouse capture.
        /// </summary>
        private void OnFocusBackwardButtonGotMouseCapture(object sender,
            MouseEventArgs e)
        {
            // Reading is stopped and a continuous motor move is started; the move's end is not
            // handled in this method.
            this.videoPyrometer.StopReading();
            this.videoPyrometer.StartFocusMoveBackward();
        }

        /// <summary>
        /// The "Min Focus" button was clicked.
        /// </summary>
        private void OnMinFocusButtonClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The forward focus button got mouse capture.
        /// </summary>
        private void OnFocusForwardButtonGotMouseCapture(object sender,
            MouseEventArgs e)
        {
            this.videoPyrometer.StopReading();
            this.videoPyrometer.StartFocusMoveForward();
        }

        /// <summary>
        /// The "Max Focus" button was clicked.
        /// </summary>
        private void OnMaxFocusButtonClick(object sender, RoutedEventArgs e)
        {
        }





        /// <summary>
        /// Filter radio button checked changed.
        /// </summary>
        private void OnFilterRadioButtonChecked(object sender,
            RoutedEventArgs e)
        {
            // Chooses the position from whichever radio button is checked, with NO_FILTER when
            // neither of the other two is checked. The work is then passed to
            // SetCameraFilterPosition, which ignores the call if the position is unchanged.
            FilterPosition newPos = FilterPosition.NO_FILTER;
            if (this.dimmedFilterRadioButton.IsChecked == true)
            {
                newPos = FilterPosition.DIMMED_FILTER;
            }
            else if (this.maxFilterRadioButton.IsChecked == true)
            {
                newPos = FilterPosition.MAX_FILTER;
            }
            this.SetCameraFilterPosition(newPos);
        }

       private void OnParametersMenuItemClick(object sender, RoutedEventArgs e)
        {
            if (this.ParametersContextMenuItemClick != null)
            {
                this.ParametersContextMenuItemClick(sender, e);
            }
        }



        #region Exposure Time

        /// <summary>
        /// AutoExposure CheckBox changed.
        /// </summary>
        private void OnAutoExposureCheckBoxChanged(object sender,
            RoutedEventArgs e)
        {
            if (this.paramInitialization)
                return;
            // The else belongs to the inner if, so nothing is sent while camera feedback is
            // suspended. Otherwise, unchecking sends the slider's current value as a fixed
            // exposure.
            if (SuspendCamerInterfaceFeedback == false)
                if (this.autoExposureCheckBox.IsChecked == true)
            {
                this.currentCameraInterface.SetAutoexposure(true);
            }
            else
            {
                this.currentCameraInterface.SetExposure((int)this.exposureSlider.Value);
            }
            if (this.autoExposureCheckBox.IsChecked == true)
            {
                this.exposureSlider.Opacity = 0.3;
            }
            else
            {
                this.exposureSlider.Opacity = 1.0;
            }
        }


        /// <summary>
        /// The exposure slider value changed.
        /// </summary>
        private void OnExposureSliderValueChanged(object sender,
            RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.paramInitialization)
                return;


            // The cast truncates toward zero, so for example -4.7 becomes -4. The label always
            // reflects that whole-step value.
            int exposure = (int)this.exposureSlider.Value;
            Fraction fraction = Fraction.ApproximateFraction(Math.Pow(2, exposure));

            if (SuspendCamerInterfaceFeedback == false)
                this.currentCameraInterface.SetExposure(exposure);

            SetExposureTimeLabel(fraction);
            // A manual slider change always shows full opacity, even if auto exposure is still
            // checked.
            this.exposureSlider.Opacity = 1.0;
        }

        /// <summary>
        /// Sets the exposure time label.
        /// </summary>
        private void SetExposureTimeLabel(Fraction fraction)
        {
            // The label and unit come from localized strings, with the defaults shown used as
            // fallbacks; the text is label, ": ", numerator "/" denominator, and the unit.
            string label = State.Get().LocalizedString(
                "CompactPlusConnect.VideoControl", "ExposureTime", "Exposuretime: ");
            string unit = State.Get().LocalizedString(
                "CompactPlusConnect.VideoControl", "ExposureTimeUnit", "s");
            this.exposureLabel.Content =
                label + ": " + fraction.Numerator + "/" + fraction.Denominator + " " + unit;
        }

        #endregion Exposure Time

        #region Parameters Options

        /// <summary>
        /// The antiflicker checkbox value was changed.
        /// </summary>
        private void AntiFlickerCheckBoxChanged(object sender, RoutedEventArgs e)
        {

                        // The preference is stored even during camera feedback. Only the command
                        // to the camera is suppressed then.
                        bool antiflicker = this.antiFlickerCheckBox.IsChecked.Value;
            State.Get().Preferences.VideoSettings.AntiFlicker = antiflicker;
            if (SuspendCamerInterfaceFeedback == false)
                this.currentCameraInterface.SetAntiflicker(GetAntiflickerFrameratefromSetting(antiflicker));
        }



        /// <summary>
        /// The "Show full image" checkbox value was changed.
        /// </summary>
        private void OnFullImageCheckBoxChanged(object sender, RoutedEventArgs e)
        {
            // Only the preference changes here; UpdateImageForm applies the border, mask and
            // overlay visibility on the next drawn frame.
            bool showFullImage = ((CheckBox)sender).IsChecked.GetValueOrDefault();
            State.Get().Preferences.VideoSettings.ShowFullImage = showFullImage;
        }

        #endregion Parameters Options

        #region Image Mouse events
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {

            // Resetting the stored radius makes the first right-drag move after a press only
            // record a reference distance, so the zoom does not jump.
            this.previousMouseradius = new Vector(0, 0);
            this.startMousePos = Mouse.GetPosition(imageGrid);
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.previousMouseradius = new Vector(0, 0);
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {

        }


        /// <summary>
        /// Update from a user moving the mouse.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {


            // Right drag zooms by the change in distance from the image centre, and left drag
            // rotates by the angle swept around the centre. Both results go only into the
            // preferences and the zoom field.
            if (e.LeftButton != MouseButtonState.Pressed && e.RightButton != MouseButtonState.Pressed)
                return;
            Point mousePos = Mouse.GetPosition(imageGrid);

            Point origin = new Point(this.imageGrid.ActualWidth / 2.0,
                this.imageGrid.ActualHeight / 2.0);
            Vector start = new Vector(this.startMousePos.X - origin.X,
                this.startMousePos.Y - origin.Y);
            Vector end = new Vector(mousePos.X - origin.X, mousePos.Y - origin.Y);

            // update start point
            this.startMousePos = mousePos;

            // This sleep runs on the UI thread and pauses every drag move by 10 ms.
            System.Threading.Thread.Sleep(10);
            if (e.RightButton == MouseButtonState.Pressed)
            {
                double localZoomMAX = 10, localZoomMin = 1;
                if (this.previousMouseradius.Length != 0 && e.RightButton == MouseButtonState.Pressed)
                {
                    double zoomscale;
                    // The zoom changes by one hundredth of the radial change in pixels, ignoring
                    // changes of 0.5 px or less; moving 20 px away from the centre adds 0.2,
                    // within the limits of 1 to 10.
                    zoomscale = ((end.Length - previousMouseradius.Length));


                    if (Math.Abs(zoomscale) > 0.5)
                    {
                        currentZoomfactor = currentZoomfactor + zoomscale / 100;

                        if (currentZoomfactor < localZoomMin)
                            currentZoomfactor = localZoomMin;
                        if (currentZoomfactor > localZoomMAX)
                            currentZoomfactor = localZoomMAX;
                        State.Get().Preferences.VideoSettings.Zoomfactor = currentZoomfactor;


                    }
                }

                this.previousMouseradius = end;


            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {

                // Vector.AngleBetween returns a signed angle in degrees between the normalized
                // start and end directions; a zero angle leaves the rotation unchanged.
                double rotationangle = Vector.AngleBetween(start / start.Length, end / end.Length);
                if (rotationangle == 0)
                    return;
                // hypothetical fast movements of mouse pointer should be filtered out
                if (rotationangle > 5.0)
                    return;
                // The angle is wrapped into [0, 360): 358 plus 4 gives 362, which is stored as 2.
                double rotationangleLowPass = State.Get().Preferences.VideoSettings.RotationAngle + rotationangle;
                if (rotationangleLowPass < 0)
                    rotationangleLowPass = rotationangleLowPass + 360;
                if (rotationangleLowPass >= 360)
                    rotationangleLowPass = rotationangleLowPass - 360;

                State.Get().Preferences.VideoSettings.RotationAngle = rotationangleLowPass;
            }

        }







        /// <summary>
        /// Called when the mouse wheel is scrolled.
        /// </summary>
        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Each wheel event changes the zoom by 0.1 regardless of the size of Delta, clamped to
            // 1 to 10, and stores the result for the next drawn frame.
            double localZoomMAX = 10, localZoomMin = 1;

            if (e.Delta > 0)


            { currentZoomfactor = currentZoomfactor + 0.1;
                if (currentZoomfactor < localZoomMin)
                    currentZoomfactor = localZoomMin;
                if (currentZoomfactor > localZoomMAX)
                    currentZoomfactor = localZoomMAX;
            }  else 
               {  currentZoomfactor = currentZoomfactor - 0.1;
                if (currentZoomfactor < localZoomMin)
                    currentZoomfactor = localZoomMin;
                if (currentZoomfactor > localZoomMAX)
                    currentZoomfactor = localZoomMAX;
            }
            State.Get().Preferences.VideoSettings.Zoomfactor = currentZoomfactor;
        }
        #endregion  Image Mouse events



        /// <summary>
        /// Create snapshot is pressed, doing Snapshot creation in muxim loop.
        /// </summary>
        /// 
        public void CreateSnapshot (string FilnameIdentiefier, byte[] locSnapshotBurstData, VideoSnapshotForm.DelegateExecuteStringCommand locDelegate)
        {
            // Only stores the request. The snapshot is built in OnNewFrame from the next drawn
            // frame, which requires a connected camera that is sending frames.
            currentDelegateforExecutingStringCommadsinMainForm = locDelegate;

            this.SnapshotBurstData = locSnapshotBurstData;
            this.SnapshotFilenameextension = FilnameIdentiefier;
            this.needToCreateSnapshot = true;
           
        }


        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.AdjustImageAspectRatio();
        }
        /// <summary>
        /// Used only when the parameter grid is visible. It gives the image a 4:3 width from its
        /// height and leaves the rest to the grid; a height of 480 gives 640, so a 1000-wide panel
        /// leaves 360.
        /// </summary>
        private void AdjustImageAspectRatio()
        {
            if (this.paramsGrid.Visibility != Visibility.Visible)
                return;
            double imageWidth = this.imageGrid.ActualHeight * 4.0 / 3.0;
            double paramsWidth = this.mainDockPanel.ActualWidth - imageWidth;
            this.paramsGrid.Width = paramsWidth;
        }


        /// <summary>
        /// Set only while CameraSettingsCallback writes camera values into the controls, so the
        /// change handlers do not send the same values back to the camera.
        /// </summary>
        private bool SuspendCamerInterfaceFeedback = false;
    }
}
