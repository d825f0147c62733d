namespace ATV12OperatePanel.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        /// <summary>
        /// The resource manager of this assembly's Properties.Resources.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("ATV12OperatePanel.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The Find Next button's image.
        /// </summary>
        internal static Bitmap find_next
        {
            get { return (Bitmap)ResourceManager.GetObject("find_next", Culture); }
        }
    }
}
