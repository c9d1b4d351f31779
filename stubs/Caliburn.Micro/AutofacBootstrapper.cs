// Stand-in for Caliburn.Micro.Autofac, which the NuGet here does not serve: only what AppBootstrapper uses.
namespace Caliburn.Micro.Autofac
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using global::Autofac;

    /// <summary>Bootstrapper that builds an Autofac container and shows <typeparamref name="TRootViewModel"/> at start-up.</summary>
    /// <typeparam name="TRootViewModel">The view model shown first.</typeparam>
    public class AutofacBootstrapper<TRootViewModel> : BootstrapperBase
    {
        /// <summary>Gets or sets a value indicating whether only view models in a namespace ending in "ViewModels" are registered.</summary>
        public bool EnforceNamespaceConvention { get; set; }

        /// <summary>Gets the container that <see cref="BootstrapperBase.Initialize"/> built.</summary>
        protected IContainer Container { get; private set; }

        /// <summary>Called before the container is built, to set the bootstrapper's options.</summary>
        protected virtual void ConfigureBootstrapper()
        {
            this.EnforceNamespaceConvention = true;
        }

        /// <summary>Called to add the application's own registrations.</summary>
        /// <param name="builder">The builder of the container.</param>
        protected virtual void ConfigureContainer(ContainerBuilder builder)
        {
        }

        /// <summary>Registers the view models of the assemblies and the event aggregator, then the application's own registrations.</summary>
        /// <param name="assemblies">The assemblies to search for view models.</param>
        protected override void Configure(IEnumerable<Assembly> assemblies)
        {
            this.ConfigureBootstrapper();

            var builder = new ContainerBuilder();
            builder.RegisterAssemblyTypes(assemblies.Where(assembly => assembly != null).ToArray())
                .Where(type => type.Name.EndsWith("ViewModel") && (!this.EnforceNamespaceConvention || (type.Namespace ?? string.Empty).EndsWith("ViewModels")))
                .AsSelf();
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().SingleInstance();
            this.ConfigureContainer(builder);
            this.Container = builder.Build();
        }

        /// <summary>Shows the root view model.</summary>
        /// <param name="sender">The application.</param>
        /// <param name="e">The start-up arguments.</param>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            this.DisplayRootViewFor<TRootViewModel>();
        }

        /// <summary>Resolves the view model and shows it through the registered window manager.</summary>
        /// <typeparam name="TViewModel">The view model to show.</typeparam>
        protected void DisplayRootViewFor<TViewModel>()
        {
            this.Container.Resolve<IWindowManager>().ShowWindow(this.Container.Resolve<TViewModel>());
        }
    }
}
