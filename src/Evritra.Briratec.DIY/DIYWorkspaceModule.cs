using Microsoft.Practices.Composite.Modularity;
using Unity;
using Evritra.Briratec.DeskTop.Common;
using Evritra.Briratec.DeskTop.Common.Events;
using Evritra.Briratec.Entity;
using Microsoft.Practices.Composite.Events;
using Evritra.Briratec.Entity.Enums;
using Evritra.Briratec.DeskTop.Common.Utilities;
using System.Windows;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Common.Constants;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// DIY design module
    /// </summary>
    [Module(ModuleName = "WorkspaceRegionDIY", OnDemand = true)]
    public class DIYWorkspaceModule : WorkspaceModuleBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DIYWorkspaceModule"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public DIYWorkspaceModule(IUnityContainer container)
            : base(container)
        {
            DIYApplication.Init();

            //initialize work space region name
            this.WorkSpaceName = "WorkspaceRegionDIY";
            MainView = new WndDIYMain();
            ModuleView = MainView;

            //注册订阅  Edit event and module switch event
            EventAggregator.GetEvent<EditDIYEvent>().Subscribe(EditDIYProjectEventHandler);
            // EditDIYProjectEventHandler publishes this event itself, so SwitchModule also runs
            // during a project edit.
            EventAggregator.GetEvent<SwitchModuleEvent>().Subscribe(SwitchModule);

        }

        /// <summary>
        /// define one property of DIYmain.
        /// </summary>
        public WndDIYMain MainView
        {
            get;
            set;
        }

        /// <summary>
        /// Edits the DIY project event handler.
        /// </summary>
        /// <param name="soft">The soft.</param>
        private void EditDIYProjectEventHandler(DownloadedSoftware soft)
        {
            //switch to diy raibar 
            WorkspaceModuleBase.SwitchToModule("WorkspaceRegionDIY");

            //triger into edit user control
            BarHelper.ChangePosition(CurrentApplicationMode.Design);
            // This also reaches SwitchModule below, which shows MainView for Design mode.
            EventAggregator.GetEvent<SwitchModuleEvent>().Publish(CurrentApplicationMode.Design);

            // Animation stays off while the view is cleared and the project opened, and is turned
            // back on after.
            CommonValues.UseAnimationEffect = false;
            
            //clear container
            bool isSuc = MainView.Clear(false);
            // When Clear fails, the current content stays and Software is not replaced.
            if (isSuc)
            {
                MainView.Software = soft;
                MainView.Open(soft.ProjectPath);
            }

            CommonValues.UseAnimationEffect = true;

        }

        /// <summary>
        /// Switch module event handler
        /// </summary>
        /// <param name="mode">The mode.</param>
        private void SwitchModule(CurrentApplicationMode mode)
        {
            //当切换到其他模块的时候 重置title
            if (mode != CurrentApplicationMode.Advance)
            {
                // Every mode except Advance gets the glass adjustment; Advance gets it with false.
                GlassFrameSwitcher.MakeGlassAdjustment(Application.Current.MainWindow);
            }
            else
            {
                GlassFrameSwitcher.MakeGlassAdjustment(Application.Current.MainWindow, false);
            }

            // MainView is shown only in Design mode and hidden for every other mode.
            if (mode == CurrentApplicationMode.Design)
            {
                MainView.ShowModule(true);
            }
            else
            {
                MainView.ShowModule(false);
            }
        }
    }
}
