using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.DIY.Commands;
using System.Windows.Controls.Primitives;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for Set3GCardUnit.xaml
    /// </summary>
    public partial class Set3GCardUnit : SpreadUnitBase
    {
        public Set3GCardUnit(SpreadContainer parentContainer,SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = this.SpreadUnitEntity;
            this.Loaded += new RoutedEventHandler(Set3GCardUnit_Loaded);
        }

        private void Set3GCardUnit_Loaded(object sender, RoutedEventArgs e)
        {
            if ((bool)this.SpreadUnitEntity.EntityData)
            {
                this.Display3G.IsChecked = true;
            }
            else
            {
                this.Hidden3G.IsChecked = true;
            }
            this.Display3G.Click += new RoutedEventHandler(Display3GRadio_Click);
            this.Hidden3G.Click += new RoutedEventHandler(Hidden3GRadio_Click);
        }

        private void Display3GRadio_Click(object sender, RoutedEventArgs e)
        {
                if (!(bool)this.SpreadUnitEntity.EntityData)
                {
                    this.SpreadUnitEntity.EntityData = true;

                    IActionCommand ConfirmCommand = new OptionCommand
                    {
                        UnitBase = this,
                        EntityData = true,
                        radioButton1Name = "Display3G",
                        radioButton2Name = "Hidden3G"
                    };

                    HistoryManager.RegisterCommand(ConfirmCommand);
                }

        }
        private void Hidden3GRadio_Click(object sender, RoutedEventArgs e)
        {
                if ((bool)this.SpreadUnitEntity.EntityData)
                {
                    this.SpreadUnitEntity.EntityData = false;
                    IActionCommand ConfirmCommand = new OptionCommand
                    {
                        UnitBase = this,
                        EntityData = false,
                        radioButton1Name = "Display3G",
                        radioButton2Name = "Hidden3G"
                    };

                    HistoryManager.RegisterCommand(ConfirmCommand);
                }

        }
    }
}
