// Stand-in for Prism.Unity.PrismApplication (Prism is not served here): after the Startup event it
// lets the application register its types, creates the shell, makes it the main window and shows it.
using System.Windows;
using Prism.Ioc;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        public IContainerProvider Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new PrismContainer();
            Container = container;
            RegisterTypes(container);
            Window shell = CreateShell();
            MainWindow = shell;
            shell.Show();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();
    }
}
