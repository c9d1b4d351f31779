namespace ZallaLor.CapturePack.Installer.Properties
{
    using System.Globalization;
    using System.Reflection;

    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    internal sealed class Resources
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
                if (ZallaLor.CapturePack.Installer.Properties.Resources.resourceMan == null)
                {
                    ZallaLor.CapturePack.Installer.Properties.Resources.resourceMan = new System.Resources.ResourceManager("ZallaLor.CapturePack.Installer.Properties.Resources", typeof(Resources).Assembly);
                }

                return ZallaLor.CapturePack.Installer.Properties.Resources.resourceMan;
            }
        }

        internal static byte[] Qualeto_Capture
        {
            get
            {
                return ((byte[])(ZallaLor.CapturePack.Installer.Properties.Resources.ResourceManager.GetObject("Qualeto_Capture", ZallaLor.CapturePack.Installer.Properties.Resources.resourceCulture)));
            }
        }

        internal static byte[] VC_redist_x64
        {
            get
            {
                return ((byte[])(ZallaLor.CapturePack.Installer.Properties.Resources.ResourceManager.GetObject("VC_redist_x64", ZallaLor.CapturePack.Installer.Properties.Resources.resourceCulture)));
            }
        }
    }
}
