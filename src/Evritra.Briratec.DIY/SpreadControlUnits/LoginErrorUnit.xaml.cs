#region using
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.Entity;
using System.Windows;
using System.Windows.Controls;
#endregion
namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for LoginErrorUnit.xaml
    /// </summary>
    public partial class LoginErrorUnit : SpreadUnitBase
    {
        public LoginErrorUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the XAML-named stub is null until then; the
            // base gets this unit's own stub.
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = this.SpreadUnitEntity;
        }

    }
}
