/*
 * Shows a two-radio toggle bound to a boolean entity value and records each change as an undoable
 * command. The constructor binds the grid to the entity and defers radio setup to Loaded. There
 * the current value checks one radio before the click handlers are attached, so the initial
 * selection registers no command.
 */
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Entity;
using System.Windows;
using System.Windows.Controls;
namespace Evritra.Briratec.DIY.SpreadControlUnits {
    /// <summary>
    /// OptimizeNormalVideoUnit.xaml 的交互逻辑
    /// </summary>
    public partial class OptimizeNormalVideoUnit : SpreadUnitBase {
        public OptimizeNormalVideoUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData) {
            InitializeComponent();
            base.ConnectorStub = ConnectorStub;
            containerGrid.DataContext = this.SpreadUnitEntity;
            Loaded += new RoutedEventHandler(RadioButton_Loaded);
        }

        private void RadioButton_Loaded(object sender, RoutedEventArgs e) {
            // EntityData must hold a boxed bool here; the cast throws on any other type or null.
            if ((bool)SpreadUnitEntity.EntityData)
                this.DisplayNormalVideoRadio.IsChecked = true;
            else
                this.HiddenNormalVideoRadio.IsChecked = true;

            DisplayNormalVideoRadio.Click += new RoutedEventHandler(DisplayNormalVideoRadio_Click);
            HiddenNormalVideoRadio.Click += new RoutedEventHandler(HiddenNormalVideoRadio_Click);
        }

        void HiddenNormalVideoRadio_Click(object sender, RoutedEventArgs e) {
            // Clicking the option already in effect does nothing, so no duplicate command enters
            // history. The entity is updated first, then a command carrying the new value and both
            // radio names is registered.
            if ((bool)SpreadUnitEntity.EntityData) {
                SpreadUnitEntity.EntityData = false;
                IActionCommand command = new OptionCommand() { UnitBase = this, EntityData = false, radioButton1Name = "DisplayNormalVideoRadio", radioButton2Name = "HiddenNormalVideoRadio" };
                HistoryManager.RegisterCommand(command);
            }
        }

        void DisplayNormalVideoRadio_Click(object sender, RoutedEventArgs e) {
            // Mirrors the hidden handler: only a false-to-true change is written and recorded.
            if (!(bool)SpreadUnitEntity.EntityData) {
                SpreadUnitEntity.EntityData = true;
                IActionCommand command = new OptionCommand(){UnitBase = this,EntityData=true,radioButton1Name="DisplayNormalVideoRadio",radioButton2Name="HiddenNormalVideoRadio"};
                HistoryManager.RegisterCommand(command);
            }
        }
    }
}
