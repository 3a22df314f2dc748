using System;
using System.IO;
using System.Windows;
using Evritra.Briratec.DeskTop.Common.Events;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Entity.Enums;
using Microsoft.Practices.Composite.Events;
using Unity;

namespace Evritra.Briratec.DIY.Example
{
    /// <summary>
    /// Does the desktop shell's part for the DIY module: builds the module through the container, shows its view,
    /// switches to Design mode and opens the .project file given on the command line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Starts the example: <c>Example.exe [path\to\file.project]</c>.
        /// </summary>
        /// <param name="args">An optional .project path.</param>
        [STAThread]
        public static void Main(string[] args)
        {
            // the module reads its catalogue through Application.GetResourceStream, so the application comes first
            Application app = new Application();

            IUnityContainer container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            DIYWorkspaceModule module = container.Resolve<DIYWorkspaceModule>();

            Window window = new Window { Title = "DIY", Content = module.ModuleView };
            app.MainWindow = window;
            window.Show();

            IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<SwitchModuleEvent>().Publish(CurrentApplicationMode.Design);
            if (args.Length > 0)
            {
                string path = args[0];
                eventAggregator.GetEvent<EditDIYEvent>().Publish(new DownloadedSoftware { Name = Path.GetFileNameWithoutExtension(path), ProjectPath = path });
            }

            app.Run();
        }
    }
}
