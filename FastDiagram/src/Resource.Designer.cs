namespace FastDiagram
{
    /// <summary>
    /// Strongly typed access to Resource.resx (written in the form the resource designer
    /// generates).
    /// </summary>
    internal class Resource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("FastDiagram.Resource", typeof(Resource).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// 20x20 marker drawn at a data point that has a video snapshot.
        /// </summary>
        internal static global::System.Drawing.Bitmap Snapshot01
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Snapshot01"); }
        }
    }
}
