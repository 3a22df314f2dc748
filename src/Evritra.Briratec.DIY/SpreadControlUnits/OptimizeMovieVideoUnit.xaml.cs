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
    /// Interaction logic for OptimizeMovieVideoUnit.xaml
    /// </summary>
    public partial class OptimizeMovieVideoUnit : SpreadUnitBase
    {
        public OptimizeMovieVideoUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = this.SpreadUnitEntity;           
            // The radios are set from the entity only once the visual tree is loaded.
            this.Loaded += new RoutedEventHandler(RadioButton_Loaded);
        }
              
        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {                
            // EntityData is unboxed as bool, so it throws if it is null or another type.
            if((bool)this.SpreadUnitEntity.EntityData)
            {
                this.DisplayMovieVideoRadio.IsChecked = true;
            }
            else
            {
                this.HiddenMovieVideoRadio.IsChecked = true;
            }
            // Click handlers are attached only after the initial selection is set from the entity.
            this.DisplayMovieVideoRadio.Click += new RoutedEventHandler(DisplayMovieVideoRadio_Click);
            this.HiddenMovieVideoRadio.Click += new RoutedEventHandler(HiddenMovieVideoRadio_Click);
        }

        private void HiddenMovieVideoRadio_Click(object sender, RoutedEventArgs e)
        {                  
            // Click also fires on an already-checked radio; this guard keeps a no-op out of the
            // history.
            if ((bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = false;
                // The command records the new value and both radio names for the history entry.
                IActionCommand command = new OptionCommand
                {
                    UnitBase = this,
                    EntityData = false,
                    radioButton1Name="DisplayMovieVideoRadio",
                    radioButton2Name="HiddenMovieVideoRadio"
                };

                // Registered after the entity is updated, so the history holds the state already
                // applied.
                HistoryManager.RegisterCommand(command);
            }         
        }

        private void DisplayMovieVideoRadio_Click(object sender, RoutedEventArgs e)
        {          
            if (!(bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = true;

                IActionCommand command = new OptionCommand
                {
                    UnitBase = this,
                    EntityData = true,
                    radioButton1Name="DisplayMovieVideoRadio",
                    radioButton2Name="HiddenMovieVideoRadio"                    
                };

                HistoryManager.RegisterCommand(command);
            }                       
        }          
    }
}
