using System.Windows;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Utilities;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Turns the movie mode on (EntityData true) or off (false).
    /// </summary>
    public partial class ChangeMovieModuleUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeMovieModuleUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entityData">The entity data (a bool).</param>
        public ChangeMovieModuleUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.Loaded += new RoutedEventHandler(this.RadioButton_Loaded);
        }

        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            if ((bool)this.SpreadUnitEntity.EntityData)
            {
                this.OpenMovieModuleRadio.IsChecked = true;
            }
            else
            {
                this.CloseMovieModuleRadio.IsChecked = true;
            }
        }

        private void OpenMovieModuleRadio_Click(object sender, RoutedEventArgs e)
        {
            if (!(bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = true;
                IActionCommand command = new OptionCommand
                {
                    UnitBase = this,
                    EntityData = true,
                    radioButton1Name = "OpenMovieModuleRadio",
                    radioButton2Name = "CloseMovieModuleRadio"
                };
                HistoryManager.RegisterCommand(command);
            }
        }

        private void CloseMovieModuleRadio_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = false;
                IActionCommand command = new OptionCommand
                {
                    UnitBase = this,
                    EntityData = false,
                    radioButton1Name = "OpenMovieModuleRadio",
                    radioButton2Name = "CloseMovieModuleRadio"
                };
                HistoryManager.RegisterCommand(command);
            }
        }
    }
}
