/*
 * Canvas unit with a pair of radio buttons, DisplayODD and HiddenODD, that edits a boolean held in
 * the unit entity's EntityData. When the unit is loaded, it checks the button that matches the
 * stored value and then attaches both click handlers. Each handler acts only when the click
 * changes the stored value. It then writes the new value into the entity and registers an
 * OptionCommand naming both buttons with HistoryManager.
 */
namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    using System.Windows;
    using Evritra.Briratec.DIY.SpreadControlls;
    using Evritra.Briratec.Common;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Evritra.Briratec.Entity;
    using Evritra.Briratec.Entity.Enums;
    using System;
    using Evritra.Briratec.DeskTop.Common.Utilities;
    using System.Windows.Controls;
    using Evritra.Briratec.DeskTop.Common;
    using Evritra.Briratec.DIY.Commands;
    using Evritra.Briratec.DIY.Utilities;

    /// <summary>
    /// Optical drive display setting unit.
    /// </summary>
    public partial class SetODDUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetODDUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">Parent Container.</param>
        /// <param name="entityData">Entity Data.</param>
        public SetODDUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            this.InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = this.SpreadUnitEntity;

            this.Loaded += new System.Windows.RoutedEventHandler(this.SetODDUnit_Loaded);
        }
        private void SetODDUnit_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // EntityData must hold a boxed bool, because unboxing null or another type throws here
            // and in both click handlers.
            if ((bool)this.SpreadUnitEntity.EntityData == true)
            {
                this.DisplayODD.IsChecked = true;
            }
            else
            {
                this.HiddenODD.IsChecked = true;
            }
            this.DisplayODD.Click += new System.Windows.RoutedEventHandler(DisplayODDGRadio_Click);
            this.HiddenODD.Click += new System.Windows.RoutedEventHandler(HiddenODDGRadio_Click);
        }
        /// <summary>
        /// Hidden ODD radio click EventHandler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void HiddenODDGRadio_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clicking Hidden while the value is already false does nothing, so repeated clicks on
            // the checked button add no history entries.
            if ((bool)this.SpreadUnitEntity.EntityData == true)
            {
                this.SpreadUnitEntity.EntityData = false;
                // The entity is updated before the command is built, and the command receives the
                // new value false together with the names of both buttons.
                IActionCommand action = new OptionCommand()
                {
                    UnitBase = this,
                    EntityData = false,
                    radioButton1Name = "DisplayODD",
                    radioButton2Name = "HiddenODD"
                };
                HistoryManager.RegisterCommand(action);
            }
        }
        /// <summary>
        /// Display ODD radio click EventHandler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>

        private void DisplayODDGRadio_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // This mirrors the Hidden handler: only a change from false to true updates the entity
            // and registers a command that carries true.
            if ((bool)this.SpreadUnitEntity.EntityData != true)
            {
                this.SpreadUnitEntity.EntityData = true;
                IActionCommand action = new OptionCommand()
                {
                    UnitBase = this,
                    EntityData = true,
                    radioButton1Name = "DisplayODD",
                    radioButton2Name = "HiddenODD"
                };
                HistoryManager.RegisterCommand(action);
            }
        }
    }
}
