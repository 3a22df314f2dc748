using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Utilities;

using System.Windows.Controls.Primitives;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for OptimizeMovieEffectUnit.xaml
    /// </summary>
    public partial class OptimizeMovieEffectUnit : SpreadUnitBase
    {
        public OptimizeMovieEffectUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.Loaded += new RoutedEventHandler(RadioButton_Loaded);
        }

        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            if ((bool)this.SpreadUnitEntity.EntityData)
            {
                this.DisplayMovieEffectRadio.IsChecked = true;
            }
            else
            {
                this.HiddenMovieEffectRadio.IsChecked = true;
            }

            DisplayMovieEffectRadio.Click += new RoutedEventHandler(DisplayMovieEffectRadio_Click);
            HiddenMovieEffectRadio.Click += new RoutedEventHandler(HiddenMovieEffectRadio_Click);
        }

        private void HiddenMovieEffectRadio_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = false;
                IActionCommand ConfirmCommand = new OptionCommand
                {
                    UnitBase = this,
                    EntityData = false,
                    radioButton1Name = "DisplayMovieEffectRadio",
                    radioButton2Name = "HiddenMovieEffectRadio"
                };
                HistoryManager.RegisterCommand(ConfirmCommand);
            }
        }

        private void DisplayMovieEffectRadio_Click(object sender, RoutedEventArgs e)
        {
            if (!(bool)this.SpreadUnitEntity.EntityData)
            {
                this.SpreadUnitEntity.EntityData = true;
                IActionCommand ConfirmCommand = new OptionCommand
               {
                   UnitBase = this,
                   EntityData = true,
                   radioButton1Name = "DisplayMovieEffectRadio",
                   radioButton2Name = "HiddenMovieEffectRadio"
               };

               HistoryManager.RegisterCommand(ConfirmCommand);
            }
        }
    }
}
