#region using
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.Entity;
using System.Windows;
using System.Windows.Controls;
#endregion
namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for HotKeyCheckUnit.xaml
    /// </summary>
    public partial class HotKeyCheckUnit : SpreadUnitBase
    {
        public HotKeyCheckUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = this.SpreadUnitEntity;
            this.Loaded += new RoutedEventHandler(HotKeyCheckUnit_Loaded);
        }
        private void HotKeyCheckUnit_Loaded(object sender, RoutedEventArgs e)
        {
                       
        }

    }
}
