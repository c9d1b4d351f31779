namespace ZallaLor.CapturePack.Installer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using Autofac;
    using Caliburn.Micro;
    using Caliburn.Micro.Autofac;
    using Microsoft.Win32;
    using ZallaLor.Client.Common;
    using ZallaLor.Client.Settings;
    using ZallaLor.Client.Settings.Interfaces;
    using ZallaLor.Client.Settings.Persistence;
    using ZallaLor.Client.Ui.Common;
    using ZallaLor.Installer.Common;
    using ZallaLor.Installer.Common.ViewModels;
    using ZallaLor.Client.InstallerUi;
    using ZallaLor.Client.InstallerUi.Interfaces;
    using ZallaLor.Client.InstallerUi.ViewModels;

    /// <summary>
    /// Builds the Autofac container, checks installed versions and picks the first installer screen
    /// before the shell window is shown.
    /// </summary>
    public class AppBootstrapper : AutofacBootstrapper<InstallerShellViewModel>
    {
        private ISvMsiSession _msiSession;

        public static string QualetoTheEngineVersionNumber => "10.3.0.1242";

        public AppBootstrapper()
        {
            this.Initialize();
        }

        protected override void ConfigureBootstrapper()
        {
            base.ConfigureBootstrapper();

            this.EnforceNamespaceConvention = false;
        }

        private static ISvMsiSession GetSession()
        {
            // Get the installer and save it to a temporary file
            var msiData = Properties.Resources.Qualeto_Capture;
            // GetTempFileName creates an empty file with a unique name, which the next line
            // overwrites with the package bytes.
            var msiPath = Path.GetTempFileName();
            File.WriteAllBytes(msiPath, msiData);

            var session = new SvMsiSession(msiPath, true);

            return session;
        }

        protected override void ConfigureContainer(ContainerBuilder builder)
        {
            // The session is created before any registration so the lambdas below capture an
            // instance that already exists; the embedded package is written to disk once per run.
            this._msiSession = GetSession();

            builder.RegisterType<TelerikWindowManager>().As<IWindowManager>();

            // Shell framework
            builder.RegisterType<InstallerShellViewModel>().As<IInstallerShell>();
            // The lambda returns the same field on every resolve, so all consumers share one
            // session.
            builder.Register(c => this._msiSession).As<ISvMsiSession>();

            // Screens
            builder.RegisterType<ComponentsViewModel>().As<IComponentsScreen>();
            builder.RegisterType<EulaViewModel>().As<IEulaScreen>();
            builder.RegisterType<RequisitesViewModel>().As<IRequisitesScreen>();
            // Built by lambda because the view model also needs the session and the
            // redistributable bytes, which are read from resources each time this screen is
            // resolved.
            builder.Register(c => new ProgressViewModel(c.Resolve<IEventAggregator>(), this._msiSession, Properties.Resources.VC_redist_x64)).As<IProgressScreen>();
            builder.RegisterType<InstallationTypeViewModel>().As<IInstallationTypeScreen>();
            builder.RegisterType<ConfigureViewModel>().As<IConfigureScreen>();
            builder.RegisterType<CompleteViewModel>().As<ICompleteScreen>();
            builder.RegisterType<AppsRunningViewModel>().As<IAppsRunningScreen>();
            builder.RegisterType<InstallOptionsViewModel>().As<IInstallOptionsScreen>();

            builder.RegisterType<InstallerShellViewModel>().As<IInstallerShell>().SingleInstance();

            // Register SV Server settings bds
            ConfigureSvServerSettings(builder);
        }

        private static void ConfigureSvServerSettings(ContainerBuilder builder)
        {
            builder.RegisterType<PersistOutputSettings>().As<IPersistence<IOutputSettings>>();

            if (Environment.UserInteractive)
            {
                var pers = new PersistOutputSettings();
                // Settings are loaded from persistence on the first resolve only; when not
                // user-interactive, defaults are used instead.
                builder.Register(s => pers.Load()).As<IOutputSettings>().SingleInstance();
            }
            else
            {
                builder.Register(s => new OutputSettings()).As<IOutputSettings>().SingleInstance();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the installed Qualeto The Engine is at least the major version this installer requires.
        /// </summary>
        /// <value>null if nothing is installed; false if the installed major version is older.</value>
        private static bool? IsQualetoTheEngineUpToDate(string installerVersion)
        {
            var installedVersionNumber = ApplicationQueryCommand.GetPreviousVersionNumber();
            if (installedVersionNumber == null)
            {
                return null;
            }

            // Only major versions are compared, against the constant rather than the package.
            // Installed "9.8" gives 9 >= 10, false. A string Version cannot parse throws here.
            return new Version(installedVersionNumber).Major >= new Version(QualetoTheEngineVersionNumber).Major;
        }

        /// <summary>
        /// Gets a value indicating whether a newer version is installed than the one this installer carries.
        /// </summary>
        /// <value>null if nothing is installed; true if the installed version is newer.</value>
        private static bool? IsNewerVersionInstalled(string installerVersion)
        {
            var existingVersionNumber = ApplicationQueryCommand.GetPreviousVersionNumber();

            if (existingVersionNumber == null)
            {
                return null;
            }

            // Both parts must hold: installed 11.4 against 10.3 is true, while 10.9 against 10.3
            // is false because the majors are equal.
            return new Version(existingVersionNumber).Major > new Version(installerVersion).Major
                && new Version(existingVersionNumber).Minor >= new Version(installerVersion).Minor;
        }

        /// <summary>Called when start up is complete</summary>
        /// <param name="sender">TheApplication object</param>
        /// <param name="e">StartupEventArgs</param>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            var shell = this.Container.Resolve<IInstallerShell>();

            var isEngineUpToDate = IsQualetoTheEngineUpToDate(MsiSessionHandler.GetVersionNumber(_msiSession));
            // Null (nothing installed) passes; only an explicit false stops the install.
            if (isEngineUpToDate.HasValue && !isEngineUpToDate.Value)
            {
                MessageBox.Show("InstallingToOlderEngine", "OlderAxiomUpdateTitle", MessageBoxButton.OK);
                // Returning here skips DisplayRootViewFor, so no installer window opens.
                return;
            }

            var isNewerVersionInstalled = IsNewerVersionInstalled(MsiSessionHandler.GetVersionNumber(_msiSession));
            if (isNewerVersionInstalled.HasValue && isNewerVersionInstalled.Value)
            {
                MessageBox.Show("InstallingToOlderCapture", "OlderCaptureUpdateTitle", MessageBoxButton.OK);
                return;
            }

            // Check for running applications which haven't been closed before allowing the user to progress to the rest of the installation UI.
            if (ApplicationQueryCommand.ExecuteStatic())
            {
                shell.ActivateItem(this.Container.Resolve<IAppsRunningScreen>());
            }
            else if (MsiSessionHandler.IsAReinstall(this._msiSession))
            {
                shell.ActivateItem(this.Container.Resolve<IComponentsScreen>());
            }
            else if (Environment.GetCommandLineArgs().Contains("--no-immediate-install"))
            {
                var requisitesScreen = this.Container.Resolve<IRequisitesScreen>();
                requisitesScreen.IsDebugMode = true;
                shell.ActivateItem(requisitesScreen);
            }
            else if (!CheckDotNet(out var netRequired, out var netInstalled))
            {
                var requisitesScreen = this.Container.Resolve<IRequisitesScreen>();
                requisitesScreen.NetFrameworkRequiredVersion = netRequired;
                requisitesScreen.NetFrameworkInstalledVersion = netInstalled;
                shell.ActivateItem(requisitesScreen);
            }
            else
            {
                shell.ActivateItem(this.Container.Resolve<IEulaScreen>());
            }

            this.DisplayRootViewFor<IInstallerShell>();
        }

        /// <summary>Called to get the list of assemblies to use when searching for addendum classes.</summary>
        /// <returns>A collection of assemblies to search.</returns>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();

            // Adds referenced assemblies that are not loaded yet, matched by full name; only one
            // level of references is followed.
            assemblies.SelectMany(x => x.GetReferencedAssemblies()).Distinct().Where(y => !assemblies.Any(x => x.FullName == y.FullName)).ToList().ForEach(z => assemblies.Add(AppDomain.CurrentDomain.Load(z)));

            // Get the loaded assemblies that match the Caliburn.Micro.View and InstallerUi names and add them to the list of operational assemblies
            var caliburnViewAssembly = assemblies.SingleOrDefault(a => a.FullName.Contains("Caliburn.Micro.View"));
            // SingleOrDefault yields null when no name matches and throws when more than one does.
            var installerUiAssembly = assemblies.SingleOrDefault(a => a.FullName.Contains("InstallerUi"));

            return base.SelectAssemblies().Concat(new[] { caliburnViewAssembly, installerUiAssembly });
        }

        /// <summary>
        /// Makes sure the correct .Net framework is installed
        /// </summary>
        /// <param name="required">The release the installer requires.</param>
        /// <param name="installed">The release that is installed.</param>
        /// <returns>True if the correct .Net framework is installed.</returns>
        private static bool CheckDotNet(out string required, out string installed)
        {
            // Display text for the requisites screen; the actual threshold is the release number
            // below.
            required = "Version 4.8";
            installed = null;

            try
            {
                using (var net = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\NET Framework Setup\NDP\v4\Full"))
                {
                    // A missing key or Release value reports failure with installed left null.
                    var release = net?.GetValue("Release");
                    if (release == null)
                    {
                        return false;
                    }

                    // Set before the threshold test so the requisites screen can show the
                    // installed version even when it is too old.
                    installed = (string)net.GetValue("Version");

                    // https://learn.microsoft.com/en-us/dotnet/framework/migration-guide/how-to-determine-which-versions-are-installed#minimum-version
                    // https://learn.microsoft.com/en-us/dotnet/framework/migration-guide/versions-and-dependencies#version-history-1
                    // 528040 - Framework 4.8
                    // 528372 - Framework 4.8.1
                    if ((int)release < 528040)
                    {
                        return false;
                    }

                    return true;
                }
            }
            catch
            {
                // ignored
            }

            // Reached after any exception, such as a registry access error or a value of an
            // unexpected type.
            return false;
        }
    }
}
