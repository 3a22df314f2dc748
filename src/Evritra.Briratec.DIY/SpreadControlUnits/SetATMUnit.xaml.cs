/*
 * A settings unit with two radio buttons that show or hide the ATM, backed by a boolean in
 * SpreadUnitEntity.EntityData. On load the buttons are set from the stored value. Each click that
 * changes the value writes it and registers an OptionCommand, naming both radio buttons, with
 * HistoryManager.
 */
using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.DIY.Commands;


namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// SetATMUnit.xaml 的交互逻辑
    /// </summary>
    public partial class SetATMUnit : SpreadUnitBase
    {
        public SetATMUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            // Bindings inside containerGrid read from the unit's entity.
            this.containerGrid.DataContext = this.SpreadUnitEntity;

            this.Loaded += new RoutedEventHandler(SetATMUnit_Loaded);
        }
        #region 事件
        private void SetATMUnit_Loaded(object sender, RoutedEventArgs e)
        {
            // EntityData is unboxed to bool here and in both handlers, so it must hold a bool;
            // null or any other type throws.
            if ((bool)SpreadUnitEntity.EntityData)
            {
                this.DisplayATM.IsChecked = true;
            }
            else
            {
                this.HiddenATM.IsChecked = true;
            }
            this.DisplayATM.Click += new RoutedEventHandler(DisplayATMRadio_Click);
            this.HiddenATM.Click += new RoutedEventHandler(HiddenATMRadio_Click);
        }

        private void HiddenATMRadio_Click(object sender, RoutedEventArgs e)
        {
            // Clicking the option that is already selected registers nothing, so the history only
            // receives real changes.
            if ((bool)SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = false;
                IActionCommand cmd = new OptionCommand()
                {
                    UnitBase = this,
                    EntityData = false,
                    radioButton1Name = "DisplayATM",
                    radioButton2Name = "HiddenATM"
                };
                HistoryManager.RegisterCommand(cmd);
            }

        }

        private void DisplayATMRadio_Click(object sender, RoutedEventArgs e)
        {
            if (!(bool)SpreadUnitEntity.EntityData)
            {

                this.SpreadUnitEntity.EntityData = true;
                IActionCommand cmd = new OptionCommand()
                {
                    UnitBase = this,
                    EntityData = true,
                    radioButton1Name = "DisplayATM",
                    radioButton2Name = "HiddenATM"
                };
                HistoryManager.RegisterCommand(cmd);
            }
        }

        #endregion
    }
}
