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
            // Convert.ToInt32 accepts any convertible value and turns null into 0. So null or 0
            // selects radio1, and every other number selects radio2.
            this.radio1.IsChecked = System.Convert.ToInt32(this.SpreadUnitEntity.EntityData) == 0;
            this.radio2.IsChecked = !this.radio1.IsChecked;
            // Clicks store 0 or 1 as a boxed int straight into the entity. No history command is
            // registered for this unit.
            this.radio1.Click += (s, args) => this.SpreadUnitEntity.EntityData = 0;
            this.radio2.Click += (s, args) => this.SpreadUnitEntity.EntityData = 1;
        }

    }
}
