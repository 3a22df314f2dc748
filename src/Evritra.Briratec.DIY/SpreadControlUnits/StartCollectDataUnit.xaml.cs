/*
 * Spread unit that shows a StartCollectDataEntity. The constructor hands the container and entity
 * to SpreadUnitBase, copies this control's ConnectorStub into the base property, and makes the
 * entity the DataContext of containerGrid so its bindings read entity properties.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Utilities;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for StartCollectDataUnit.xaml
    /// </summary>
    public partial class StartCollectDataUnit : SpreadUnitBase
    {
        private SpreadContainer currentObject;
        public StartCollectDataUnit(SpreadContainer parentContainer, StartCollectDataEntity startCollectDataEntity)
            : base(parentContainer, startCollectDataEntity)
        {
            InitializeComponent();
            currentObject = parentContainer;

            base.ConnectorStub = this.ConnectorStub;
            containerGrid.DataContext = startCollectDataEntity;
        }
    }
}
