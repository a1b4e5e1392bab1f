namespace Diagram.Properties
{
    /// <summary>
    /// Strongly typed access to Properties/Resources.resx (written in the form the resource
    /// designer generates).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Diagram.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// 20x20 marker drawn where a video snapshot belongs to a data point.
        /// </summary>
        internal static global::System.Drawing.Bitmap Snapshot01
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Snapshot01"); }
        }
    }
}
