// Stand-in for ZallaLor.Installer.Common's Windows Installer session (the maker's library, and Windows Installer, are not here):
// no package is opened, so it carries no version and is never a reinstall.
namespace ZallaLor.Installer.Common
{
    /// <summary>A Windows Installer session on a package.</summary>
    public interface ISvMsiSession
    {
    }

    /// <summary>A Windows Installer session on a package; without Windows Installer the package is not opened.</summary>
    public class SvMsiSession : ISvMsiSession
    {
        /// <summary>Initializes a new instance of the <see cref="SvMsiSession"/> class.</summary>
        /// <param name="msiPath">The path of the package.</param>
        /// <param name="readOnly">Whether the package is opened read-only.</param>
        public SvMsiSession(string msiPath, bool readOnly)
        {
        }
    }

    /// <summary>Reads the properties of a session.</summary>
    public static class MsiSessionHandler
    {
        /// <summary>Gets the package's product version.</summary>
        /// <param name="session">The session.</param>
        /// <returns>null: no package is opened.</returns>
        public static string GetVersionNumber(ISvMsiSession session)
        {
            return null;
        }

        /// <summary>Gets a value indicating whether the package's product is installed already.</summary>
        /// <param name="session">The session.</param>
        /// <returns>false: nothing is installed.</returns>
        public static bool IsAReinstall(ISvMsiSession session)
        {
            return false;
        }
    }
}
