//------------------------------------------------------------------------------
// Strongly typed access to Resources.resx (in the form the resource generator writes).
//------------------------------------------------------------------------------

namespace CompactPlusConnect.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.Runtime.CompilerServices.CompilerGenerated()]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new System.Resources.ResourceManager("CompactPlusConnect.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap BlueCircle1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("BlueCircle1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Filter0
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Filter0", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Filter1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Filter1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Filter2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Filter2", resourceCulture); }
        }

        internal static System.Drawing.Bitmap GreenCircle1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("GreenCircle1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap GreenLaserIcon
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("GreenLaserIcon", resourceCulture); }
        }

        internal static System.Drawing.Bitmap OPT_CPC_Icons_rotation_mod
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OPT_CPC_Icons_rotation_mod", resourceCulture); }
        }

        internal static System.Drawing.Bitmap OPT_CPC_Icons_zoom_Center
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OPT_CPC_Icons_zoom_Center", resourceCulture); }
        }

        internal static System.Drawing.Bitmap OPT_CPC_Icons_zoom_DOWN
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OPT_CPC_Icons_zoom_DOWN", resourceCulture); }
        }

        internal static System.Drawing.Bitmap OPT_CPC_Icons_zoom_UP
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OPT_CPC_Icons_zoom_UP", resourceCulture); }
        }

        internal static System.Drawing.Bitmap OPT_CPC_Icons_zoom_off_mod
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OPT_CPC_Icons_zoom_off_mod", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Pause
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Pause", resourceCulture); }
        }

        internal static System.Drawing.Bitmap RedCircle
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RedCircle", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Snapshot01
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Snapshot01", resourceCulture); }
        }

        internal static System.Drawing.Bitmap VideoONoff
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("VideoONoff", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnDeviceInfo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnDeviceInfo", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnLoopMaintenance
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnLoopMaintenance", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnScan
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnScan", resourceCulture); }
        }

        internal static System.Drawing.Bitmap hammerandpincer
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("hammerandpincer", resourceCulture); }
        }

        internal static System.Drawing.Bitmap play
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("play", resourceCulture); }
        }

        internal static System.Drawing.Bitmap stop
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("stop", resourceCulture); }
        }
    }
}
