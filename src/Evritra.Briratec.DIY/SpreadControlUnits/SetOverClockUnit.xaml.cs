using System.Windows;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Utilities;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Turns overclocking on (EntityData true) or off (false).
    /// </summary>
    public partial class SetOverClockUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetOverClockUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entityData">The entity data (a bool).</param>
        public SetOverClockUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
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
                this.OpenOverClockRadio.IsChecked = true;
            }
            else
            {
                this.CloseOverClockRadio.IsChecked = true;
            }
        }

        private void OpenOverClockRadio_Click(object sender, RoutedEventArgs e)
        {
            if (!(bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = true;
                IActionCommand command = new OptionCommand
                {
                    UnitBase = this,
                    EntityData = true,
                    radioButton1Name = "OpenOverClockRadio",
                    radioButton2Name = "CloseOverClockRadio"
                };
                HistoryManager.RegisterCommand(command);
            }
        }

        private void CloseOverClockRadio_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = false;
                IActionCommand command = new OptionCommand
                {
                    UnitBase = this,
                    EntityData = false,
                    radioButton1Name = "OpenOverClockRadio",
                    radioButton2Name = "CloseOverClockRadio"
                };
                HistoryManager.RegisterCommand(command);
            }
        }
    }
}
