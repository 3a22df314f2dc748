/*
 * Builds a spread unit for a lock-desktop entity, hands the base its connector stub and picks the
 * content label from the entity's IsLocked value.
 */
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Entity;
using System.Windows;
using System.Windows.Controls;
namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    public partial class LockDesktopNotificationUnit : SpreadUnitBase
    {
        public LockDesktopNotificationUnit( SpreadContainer parentContainer, LockDesktopNotificationEntity entity
                                           )
            : base(parentContainer, entity)
        {
            InitializeComponent();

            base.ConnectorStub = ConnectorStub;
            // Only 0 and 1 set a label; any other IsLocked value leaves the content from the XAML.
            if (entity.IsLocked == 0)
                contentBlock.Content = "确认锁屏";
            else if (entity.IsLocked == 1)
                contentBlock.Content = "取消锁屏";
        }
    }
}
