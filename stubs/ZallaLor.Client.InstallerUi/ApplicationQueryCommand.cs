// Stand-in for ZallaLor.Client.Common's queries of the registry and the running processes (the maker's library is not here):
// nothing is installed and no application is running.
namespace ZallaLor.Client.Common
{
    /// <summary>Queries the installed and running applications.</summary>
    public static class ApplicationQueryCommand
    {
        /// <summary>Gets the version of the installed product.</summary>
        /// <returns>null: nothing is installed.</returns>
        public static string GetPreviousVersionNumber()
        {
            return null;
        }

        /// <summary>Gets a value indicating whether any of the product's applications is running.</summary>
        /// <returns>false: none is running.</returns>
        public static bool ExecuteStatic()
        {
            return false;
        }
    }
}
