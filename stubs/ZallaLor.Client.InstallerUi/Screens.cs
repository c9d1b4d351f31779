// Stand-in for the screens of ZallaLor.Client.InstallerUi and ZallaLor.Installer.Common (the maker's libraries are not here):
// the shell keeps the screen it activates; the screens have no views and do no work.
namespace ZallaLor.Client.InstallerUi
{
    /// <summary>The installer's window, which shows one screen at a time.</summary>
    public interface IInstallerShell
    {
        /// <summary>Shows the screen.</summary>
        /// <param name="item">The screen.</param>
        void ActivateItem(object item);
    }

    /// <summary>The installer's window, which shows one screen at a time.</summary>
    public class InstallerShellViewModel : IInstallerShell
    {
        /// <summary>Gets the screen shown.</summary>
        public object ActiveItem { get; private set; }

        /// <summary>Shows the screen.</summary>
        /// <param name="item">The screen.</param>
        public void ActivateItem(object item)
        {
            this.ActiveItem = item;
        }
    }
}

namespace ZallaLor.Client.InstallerUi.Interfaces
{
    /// <summary>Chooses the components of a reinstall.</summary>
    public interface IComponentsScreen
    {
    }

    /// <summary>Shows the licence agreement.</summary>
    public interface IEulaScreen
    {
    }

    /// <summary>Shows the requisites that are missing.</summary>
    public interface IRequisitesScreen
    {
        /// <summary>Gets or sets a value indicating whether the installation waits instead of starting at once.</summary>
        bool IsDebugMode { get; set; }

        /// <summary>Gets or sets the .NET Framework version required.</summary>
        string NetFrameworkRequiredVersion { get; set; }

        /// <summary>Gets or sets the .NET Framework version installed.</summary>
        string NetFrameworkInstalledVersion { get; set; }
    }

    /// <summary>Shows the progress of the installation.</summary>
    public interface IProgressScreen
    {
    }

    /// <summary>Chooses the type of installation.</summary>
    public interface IInstallationTypeScreen
    {
    }

    /// <summary>Configures the installation.</summary>
    public interface IConfigureScreen
    {
    }

    /// <summary>Shows that the installation is complete.</summary>
    public interface ICompleteScreen
    {
    }

    /// <summary>Lists the applications still running.</summary>
    public interface IAppsRunningScreen
    {
    }

    /// <summary>Chooses the options of the installation.</summary>
    public interface IInstallOptionsScreen
    {
    }
}

namespace ZallaLor.Client.InstallerUi.ViewModels
{
    using ZallaLor.Client.InstallerUi.Interfaces;

    /// <summary>Chooses the components of a reinstall.</summary>
    public class ComponentsViewModel : IComponentsScreen
    {
    }

    /// <summary>Shows the licence agreement.</summary>
    public class EulaViewModel : IEulaScreen
    {
    }

    /// <summary>Shows the requisites that are missing.</summary>
    public class RequisitesViewModel : IRequisitesScreen
    {
        /// <inheritdoc />
        public bool IsDebugMode { get; set; }

        /// <inheritdoc />
        public string NetFrameworkRequiredVersion { get; set; }

        /// <inheritdoc />
        public string NetFrameworkInstalledVersion { get; set; }
    }

    /// <summary>Chooses the type of installation.</summary>
    public class InstallationTypeViewModel : IInstallationTypeScreen
    {
    }

    /// <summary>Configures the installation.</summary>
    public class ConfigureViewModel : IConfigureScreen
    {
    }

    /// <summary>Shows that the installation is complete.</summary>
    public class CompleteViewModel : ICompleteScreen
    {
    }

    /// <summary>Lists the applications still running.</summary>
    public class AppsRunningViewModel : IAppsRunningScreen
    {
    }

    /// <summary>Chooses the options of the installation.</summary>
    public class InstallOptionsViewModel : IInstallOptionsScreen
    {
    }
}

namespace ZallaLor.Installer.Common.ViewModels
{
    using Caliburn.Micro;
    using ZallaLor.Client.InstallerUi.Interfaces;
    using ZallaLor.Installer.Common;

    /// <summary>Shows the progress of the installation.</summary>
    public class ProgressViewModel : IProgressScreen
    {
        /// <summary>Initializes a new instance of the <see cref="ProgressViewModel"/> class.</summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="msiSession">The session on the package to install.</param>
        /// <param name="vcRedist">The VC++ redistributable installed beside it.</param>
        public ProgressViewModel(IEventAggregator eventAggregator, ISvMsiSession msiSession, byte[] vcRedist)
        {
        }
    }
}
