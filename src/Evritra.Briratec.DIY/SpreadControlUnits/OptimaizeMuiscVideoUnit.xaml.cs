/*
 * Shows a stored boolean as one of two checked radio buttons once the unit loads, and turns later
 * clicks into entity updates. A click that flips the value writes it into the entity. It then
 * registers an OptionCommand with HistoryManager, holding the new value and both button names.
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
    /// Interaction logic for OptimaizeMuiscVideoUnit.xaml
    /// </summary>
    public partial class OptimaizeMuiscVideoUnit : SpreadUnitBase
    {
        public OptimaizeMuiscVideoUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();

            // Needs the elements that InitializeComponent creates; the radio state itself is set
            // in Loaded rather than here.
            base.ConnectorStub = this.ConnectorStub;
            this.Loaded += new RoutedEventHandler(RadioButton_Loaded);
        }

        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {            
            // True checks the display button and false the hidden one; the unboxing cast throws if
            // EntityData is null or not a bool.
            if ((bool)SpreadUnitEntity.EntityData == true)
            {
                DisplayMuiscVideoRadio.IsChecked = true;
            }
            else
            {
                HiddenMuiscVideoRadio.IsChecked = true;
            }
            // Handlers are attached after the initial check; Click comes only from user input, not
            // from setting IsChecked.
            DisplayMuiscVideoRadio.Click += new RoutedEventHandler(DisplayMuiscVideoRadio_Click);
            HiddenMuiscVideoRadio.Click += new RoutedEventHandler(HiddenMuiscVideoRadio_Click);
            
        }

        private void HiddenMuiscVideoRadio_Click(object sender, RoutedEventArgs e)
        {
            // Guarded so that clicking the button that is already checked changes nothing and
            // registers no command.
            if ((bool)SpreadUnitEntity.EntityData == true)
            {
                SpreadUnitEntity.EntityData = false;
                IActionCommand command = new OptionCommand() { UnitBase = this, EntityData = false , radioButton1Name = "DisplayMuiscVideoRadio", radioButton2Name = "HiddenMuiscVideoRadio"};
                HistoryManager.RegisterCommand(command);
            }
        }

        private void DisplayMuiscVideoRadio_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)SpreadUnitEntity.EntityData == false)
            {
                // The entity is set directly; the command is only registered, not executed.
                SpreadUnitEntity.EntityData = true;                
                IActionCommand command = new OptionCommand() { UnitBase = this, EntityData = true, radioButton1Name = "DisplayMuiscVideoRadio", radioButton2Name = "HiddenMuiscVideoRadio"};
                HistoryManager.RegisterCommand(command);
            }
        }
    }
}
