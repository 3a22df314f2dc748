/*
 * Spread unit that edits a boolean entity data through two radio buttons. On load it checks the
 * radio that matches the stored value, then hooks both Click handlers. A click that changes the
 * value writes the new bool and registers an OptionCommand with HistoryManager, naming both radios
 * so the command can reach them.
 */
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// OptimizeMovieUnit.xaml 的交互逻辑
    /// </summary>
    public partial class OptimizeMovieUnit : SpreadUnitBase
    {
        #region Constructor

        public OptimizeMovieUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();

            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = this.SpreadUnitEntity;

            this.Loaded += RadioButton_Loaded;
        }

        #endregion

        #region Loaded Handlers

        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            // EntityData must hold a bool; null or another type makes this cast throw.
            if ((bool)this.SpreadUnitEntity.EntityData)
            {
                this.DisplayMovieRadio.IsChecked = true;
            }
            else
            {
                this.HiddenMovieRadio.IsChecked = true;
            }

            // The handlers are attached after the initial IsChecked is set, so restoring the
            // stored value adds no history entry.
            this.DisplayMovieRadio.Click += DisplayMovieRadio_Click;
            this.HiddenMovieRadio.Click += HiddenMovieRadio_Click;
        }
        
        #endregion

        #region Click Handler

        private void HiddenMovieRadio_Click(object sender, RoutedEventArgs e)
        {
            // Clicking the radio that is already selected changes nothing and records no command.
            if ((bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = false;
                // The command carries the new value, false here, along with the names of both
                // radios.
                IActionCommand cmd = new OptionCommand() { UnitBase = this, EntityData = false, radioButton1Name = "DisplayMovieRadio", radioButton2Name = "HiddenMovieRadio" };
                HistoryManager.RegisterCommand(cmd);
            }
        }

        private void DisplayMovieRadio_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors HiddenMovieRadio_Click: only a change from false to true is stored and
            // recorded.
            if (!(bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = true;
                IActionCommand cmd = new OptionCommand() { UnitBase = this, EntityData = true, radioButton1Name = "DisplayMovieRadio", radioButton2Name = "HiddenMovieRadio" };
                HistoryManager.RegisterCommand(cmd);
            }
        }

        #endregion
    }
}
