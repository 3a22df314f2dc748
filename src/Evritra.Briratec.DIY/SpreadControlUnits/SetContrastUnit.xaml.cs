#region using
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.Entity;
using Evritra.Briratec.DeskTop.Common;
using Evritra.Briratec.Common.Constants;

#endregion
namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for SetContrastUnit.xaml
    /// </summary>
    public partial class SetContrastUnit : SpreadUnitBase
    {
        public SetContrastUnit(SpreadContainer container, SpreadUnitEntitiesBase entityData)
            : base(container, entityData)
        {
            this.InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            // Binds to the entity passed in, which is the same one the base constructor received.
            this.containerGrid.DataContext = entityData;
        }

    }
}
