using System.Windows.Controls;
using Evritra.Briratec.DIY.SpreadControlls;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Evritra.Briratec.DIY.Commands
{
    /// <summary>
    /// OptionCommand
    /// </summary>
    public class OptionCommand : IActionCommand
    {
        /// <summary>
        /// Gets or sets the unit base.
        /// </summary>
        /// <value>
        /// The unit base.
        /// </value>
        public SpreadUnitBase UnitBase { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [entity data].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [entity data]; otherwise, <c>false</c>.
        /// </value>
        public bool EntityData { get; set; }
        /// <summary>
        /// Gets or sets the radio button1 name.
        /// </summary>
        /// <value>
        /// The radio button1 name.
        /// </value>
        public string radioButton1Name { get; set; }
        /// <summary>
        /// Gets or sets the radio button2 name.
        /// </summary>
        /// <value>
        /// The radio button2 name.
        /// </value>
        public string radioButton2Name { get; set; }
        /// <summary>
        /// Executes this instance.
        /// </summary>
        public void Execute()
        {
            try
            {
                // Both names must resolve to RadioButtons inside UnitBase; any other result
                // reaches the catch below.
                var rdb1 = UnitBase.FindName(radioButton1Name) as RadioButton;
                var rdb2 = UnitBase.FindName(radioButton2Name) as RadioButton;
                // The two buttons always receive opposite values, so the first one shows
                // EntityData and the second its inverse.
                rdb1.IsChecked = EntityData;
                rdb2.IsChecked = !EntityData;
                UnitBase.SpreadUnitEntity.EntityData = EntityData;
            }
            catch (System.Exception ex)
            {
                // The original exception is logged here, and the rethrown one carries only a fixed
                // text naming the step that failed.
                Logger.Write(ex.Message);
                throw new System.Exception("option redo...");
            }
        }
        /// <summary>
        /// Undoes this instance.
        /// </summary>
        public void Undo()
        {
            try
            { 
                // Undo mirrors Execute with every value negated, so it restores the earlier state
                // only when that state was the opposite of EntityData.
                var rdb1 = UnitBase.FindName(radioButton1Name) as RadioButton;
                var rdb2 = UnitBase.FindName(radioButton2Name) as RadioButton;
                rdb1.IsChecked = !EntityData;
                rdb2.IsChecked = EntityData;
                UnitBase.SpreadUnitEntity.EntityData =  !EntityData;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.Message);
                throw new System.Exception("option undo...");
            }
        }
    }
}
