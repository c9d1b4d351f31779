// Stand-in for ZallaLor.Client.Settings (the maker's library is not here): settings with no members, so nothing to persist.
namespace ZallaLor.Client.Settings.Interfaces
{
    /// <summary>The output settings.</summary>
    public interface IOutputSettings
    {
    }

    /// <summary>Loads settings of type <typeparamref name="T"/>.</summary>
    /// <typeparam name="T">The settings.</typeparam>
    public interface IPersistence<T>
    {
        /// <summary>Loads the settings.</summary>
        /// <returns>The settings.</returns>
        T Load();
    }
}

namespace ZallaLor.Client.Settings
{
    using ZallaLor.Client.Settings.Interfaces;

    /// <summary>The output settings.</summary>
    public class OutputSettings : IOutputSettings
    {
    }
}

namespace ZallaLor.Client.Settings.Persistence
{
    using ZallaLor.Client.Settings;
    using ZallaLor.Client.Settings.Interfaces;

    /// <summary>Loads the output settings.</summary>
    public class PersistOutputSettings : IPersistence<IOutputSettings>
    {
        /// <summary>Loads the output settings.</summary>
        /// <returns>New settings: they have nothing to load.</returns>
        public IOutputSettings Load()
        {
            return new OutputSettings();
        }
    }
}
