namespace Evritra.MelneVo.Common.Properties
{
    /// <summary>
    /// The images of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("Evritra.MelneVo.Common.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Appshop64
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Appshop64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Category_Top
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Category_Top", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Category_Bottom
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Category_Bottom", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Category_Background
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Category_Background", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Top_Left
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Top_Left", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Top_Right
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Top_Right", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Bottom_Left
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Bottom_Left", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Bottom_Right
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Bottom_Right", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Down_Arrow
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Down_Arrow", resourceCulture); }
        }
    }
}
