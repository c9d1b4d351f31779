// Stand-in for ZallaLor.Client.Ui.Common's window manager (the maker's library is not here); Telerik's controls are not rebuilt.
namespace ZallaLor.Client.Ui.Common
{
    using System.Windows;
    using Caliburn.Micro;

    /// <summary>Shows view models in plain WPF windows.</summary>
    public class TelerikWindowManager : IWindowManager
    {
        /// <summary>Shows the model in a new window.</summary>
        /// <param name="rootModel">The view model to show.</param>
        public void ShowWindow(object rootModel)
        {
            new Window { Content = rootModel }.Show();
        }
    }
}
