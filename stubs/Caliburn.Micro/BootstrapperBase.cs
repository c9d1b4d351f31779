// Stand-in for Caliburn.Micro, which the NuGet here does not serve: only what AppBootstrapper uses.
namespace Caliburn.Micro
{
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows;

    /// <summary>Starts the framework: takes the selected assemblies, builds the container and hooks the application's start-up.</summary>
    public abstract class BootstrapperBase
    {
        /// <summary>Builds the container from the selected assemblies and calls <see cref="OnStartup"/> when the application starts.</summary>
        public void Initialize()
        {
            this.Configure(this.SelectAssemblies());
            Application.Current.Startup += this.OnStartup;
        }

        /// <summary>Called to get the list of assemblies to search for view models.</summary>
        /// <returns>The entry assembly.</returns>
        protected virtual IEnumerable<Assembly> SelectAssemblies()
        {
            return new[] { Assembly.GetEntryAssembly() };
        }

        /// <summary>Builds the container.</summary>
        /// <param name="assemblies">The assemblies that <see cref="SelectAssemblies"/> gave.</param>
        protected abstract void Configure(IEnumerable<Assembly> assemblies);

        /// <summary>Called when the application starts.</summary>
        /// <param name="sender">The application.</param>
        /// <param name="e">The start-up arguments.</param>
        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }
    }

    /// <summary>Shows view models in windows.</summary>
    public interface IWindowManager
    {
        /// <summary>Shows the model in a new window.</summary>
        /// <param name="rootModel">The view model to show.</param>
        void ShowWindow(object rootModel);
    }

    /// <summary>Carries messages between view models.</summary>
    public interface IEventAggregator
    {
    }

    /// <summary>The event aggregator that the bootstrapper registers.</summary>
    public class EventAggregator : IEventAggregator
    {
    }
}
