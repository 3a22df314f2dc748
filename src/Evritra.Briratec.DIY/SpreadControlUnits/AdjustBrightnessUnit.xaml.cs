/*
 * Edits one stored boolean option through two radio buttons. When the unit loads, the entity's
 * value picks the button to check. A later click on the other button writes the new value into the
 * entity and registers an OptionCommand with HistoryManager; the command holds that value and both
 * button names.
 */
using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Common;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for AdjustBrightnessUnit.xaml
    /// </summary>
    public partial class AdjustBrightnessUnit : SpreadUnitBase
    {
        public AdjustBrightnessUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData )
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which builds the markup; the base-class
            // ConnectorStub is then pointed at this unit's own one.
            base.ConnectorStub = this.ConnectorStub;
            this.Loaded += new RoutedEventHandler(RadioButton_Loaded);
        }

        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            // EntityData must hold a boxed bool, because the unboxing cast throws on null or any
            // other type.
            if ((bool)SpreadUnitEntity.EntityData == true)
            {
                HighBrightnessRadio.IsChecked = true;
            }
            else
            {
                LowBrightnessRadio.IsChecked = true;
            }
            // Click is raised by user input, not by the IsChecked assignments above, so loading
            // the unit registers no command.
            HighBrightnessRadio.Click += new RoutedEventHandler(HighBrightnessRadio_Click);
            LowBrightnessRadio.Click += new RoutedEventHandler(LowBrightnessRadio_Click);
        }

        private void LowBrightnessRadio_Click(object sender, RoutedEventArgs e)
        {
            // Clicking the button that is already checked changes nothing and registers nothing.
            if ((bool)SpreadUnitEntity.EntityData == true)
            {
                // The entity is updated directly here; the command is only registered, not
                // executed.
                SpreadUnitEntity.EntityData = false;
                IActionCommand command = new OptionCommand() {  UnitBase = this, EntityData = false , radioButton1Name = "HighBrightnessRadio", radioButton2Name = "LowBrightnessRadio"};
                HistoryManager.RegisterCommand(command);
            }
        }

        private void HighBrightnessRadio_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)SpreadUnitEntity.EntityData == false)
            {
                SpreadUnitEntity.EntityData = true;
                IActionCommand command = new OptionCommand() { UnitBase = this, EntityData = true, radioButton1Name = "HighBrightnessRadio", radioButton2Name = "LowBrightnessRadio" };
                HistoryManager.RegisterCommand(command);
            }
        }
    }
}
