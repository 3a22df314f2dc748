using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.Entity;
using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for LockscreenByPasswordUnit.xaml
    /// </summary>
    public partial class LockscreenByPasswordUnit : SpreadUnitBase
    {
        private SpreadContainer currentObject;
        private LockscreenByPasswordEntity entity;
        public LockscreenByPasswordUnit(SpreadContainer parentContainer, LockscreenByPasswordEntity lockscreenByPasswordEntity)
            : base(parentContainer, lockscreenByPasswordEntity)
        {
            InitializeComponent();
            currentObject = parentContainer;
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = lockscreenByPasswordEntity;
            entity = lockscreenByPasswordEntity;
            this.Loaded += new RoutedEventHandler(LockscreenByPasswordUnit_Loaded);
        }

        void LockscreenByPasswordUnit_Loaded(object sender, RoutedEventArgs e)
        {
            if (entity.ShowPassWord)
            {
                rdbShowPassword.IsChecked = true;
                rdbNotShowPassword.IsChecked = false;
            }
            else
            {
                rdbShowPassword.IsChecked = false;
                rdbNotShowPassword.IsChecked = true;
            }
            rdbShowPassword.Click += (send, eventArgs) =>
            {
                if (!entity.ShowPassWord)
                {
                    entity.ShowPassWord = true;
                }
            };
            rdbNotShowPassword.Click += (send, eventArgs) =>
            {
                if (entity.ShowPassWord)
                {
                    entity.ShowPassWord = false;
                }
            };
        }
    }
}
