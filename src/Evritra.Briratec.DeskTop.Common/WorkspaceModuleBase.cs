using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Unity;

namespace Evritra.Briratec.DeskTop.Common
{
    /// <summary>
    /// Base of the desktop modules the shell builds through its container: each has a workspace region name and a view,
    /// and one module's view is shown at a time.
    /// </summary>
    public class WorkspaceModuleBase
    {
        /// <summary>
        /// The modules built so far.
        /// </summary>
        private static readonly List<WorkspaceModuleBase> Modules = new List<WorkspaceModuleBase>();

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceModuleBase"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public WorkspaceModuleBase(IUnityContainer container)
        {
            this.EventAggregator = container.Resolve<IEventAggregator>();
            Modules.Add(this);
        }

        /// <summary>
        /// Gets the event aggregator of the shell.
        /// </summary>
        public IEventAggregator EventAggregator
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the name of the workspace region the module fills.
        /// </summary>
        public string WorkSpaceName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the view of the module.
        /// </summary>
        public object ModuleView
        {
            get;
            set;
        }

        /// <summary>
        /// Shows the view of the module of that region and hides the views of the other modules.
        /// </summary>
        /// <param name="regionName">Name of the region.</param>
        public static void SwitchToModule(string regionName)
        {
            foreach (WorkspaceModuleBase module in Modules)
            {
                ((UIElement)module.ModuleView).Visibility = module.WorkSpaceName == regionName ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
