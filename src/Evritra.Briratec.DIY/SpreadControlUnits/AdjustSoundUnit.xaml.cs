/*
 * A spread unit with high and low radio buttons backed by a boolean EntityData on its entity. When
 * it loads, it checks the button that matches the stored value and then attaches the click
 * handlers. A click that changes the value writes the new boolean to the entity and registers an
 * OptionCommand with HistoryManager. Clicking the option that is already selected records nothing.
 */
using System;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.Entity;
using System.Windows.Controls;
using System.Windows;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Entity.Enums;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Object is multimedia button component.
    /// Mediator 
    /// </summary>
    public partial class AdjustSoundUnit : SpreadUnitBase
    {
        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustSoundUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entityData">The entity data.</param>
        public AdjustSoundUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            // Passes the ConnectorStub element declared in this unit's markup to the base class.
            base.ConnectorStub = ConnectorStub;
            Loaded += RadioButton_Loaded;
        }

        /// <summary>
        /// Handles the Loaded event of the RadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            // EntityData is unboxed as bool, so it must hold a boolean. True checks High and false
            // checks Low.
            if ((bool)SpreadUnitEntity.EntityData)
            {
                HighSoundRadio.IsChecked = true;
            }
            else
            {
                LowSoundRadio.IsChecked = true;
            } 

            HighSoundRadio.Click += new RoutedEventHandler(HighSoundRadio_Click);
            LowSoundRadio.Click += new RoutedEventHandler(LowSoundRadio_Click);
        }

        private void HighSoundRadio_Click(object sender, RoutedEventArgs e)
        {
            // A command is registered only when the value changes from false to true, so repeated
            // clicks on High add nothing to the history.
            if (!(bool)SpreadUnitEntity.EntityData)
            {
                SpreadUnitEntity.EntityData = true;

                // The command carries this unit, the new value and the names of both radio
                // buttons.
                IActionCommand action = new OptionCommand()
                {
                    UnitBase = this,
                    EntityData = true,
                    radioButton1Name = "HighSoundRadio",
                    radioButton2Name = "LowSoundRadio"
                };

                HistoryManager.RegisterCommand(action);
            }
        }

        private void LowSoundRadio_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the High handler: a command is registered only when the value changes from
            // true to false.
            if ((bool)SpreadUnitEntity.EntityData)
            {
                SpreadUnitEntity.EntityData = false;

                IActionCommand action = new OptionCommand()
                {
                    UnitBase = this,
                    EntityData = false,
                    radioButton1Name = "HighSoundRadio",
                    radioButton2Name = "LowSoundRadio"
                };

                HistoryManager.RegisterCommand(action);
            }
        }

        #endregion
    }
}
