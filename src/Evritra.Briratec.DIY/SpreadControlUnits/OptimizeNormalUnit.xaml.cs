#region using
using System.Windows;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Entity;
#endregion

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for OptimizeNormalUnit.xaml
    /// </summary>
    public partial class OptimizeNormalUnit : SpreadUnitBase
    {
        public OptimizeNormalUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = this.SpreadUnitEntity;           
            this.Loaded += new RoutedEventHandler(RadioButton_Loaded);           
        }
        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {                
            // EntityData is unboxed as bool, so it throws if it is null or not a bool.
            if((bool)this.SpreadUnitEntity.EntityData)
            {
                this.DisplayNormalRadio.IsChecked = true;
            }
            else
            {
                this.HiddenNormalRadio.IsChecked = true;
            }
            // Handlers are hooked up only after the starting selection comes from the entity.
            this.DisplayNormalRadio.Click += new RoutedEventHandler(DisplayNormalRadio_Click);
            this.HiddenNormalRadio.Click += new RoutedEventHandler(HiddenNormalRadio_Click);
        }

        private void HiddenNormalRadio_Click(object sender, RoutedEventArgs e)
        {                  
            // Clicking the radio that is already checked still raises Click; the guard stops an
            // empty history entry.
            if ((bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = false;
                // The command stores the new value and both radio names for the history.
                IActionCommand command = new OptionCommand
                {
                    UnitBase = this,
                    EntityData = false,
                    radioButton1Name="DisplayNormalRadio",
                    radioButton2Name="HiddenNormalRadio"
                };

                // Registered only after the entity already holds the new value.
                HistoryManager.RegisterCommand(command);
            }         
        }

        private void DisplayNormalRadio_Click(object sender, RoutedEventArgs e)
        {          
            if (!(bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = true;

                IActionCommand command = new OptionCommand
                {
                    UnitBase = this,
                    EntityData = true,
                    radioButton1Name="DisplayNormalRadio",
                    radioButton2Name="HiddenNormalRadio"                    
                };

                HistoryManager.RegisterCommand(command);
            }                       
        }          
    }
}
