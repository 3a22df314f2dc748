/*
 * Undoable command that switches a unit's three-way option between two stored integers: Execute
 * applies AfterValue and Undo applies BeforeValue. Each application takes the same two steps.
 * First it checks one of three radio buttons found by name on UnitBase. Then it writes the same
 * integer through reflection into a property of UnitBase.SpreadUnitEntity whose name is built from
 * FlashRadioGroup. UnitBase and all three group names must be set before either call.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.SpreadControlUnits;
using Microsoft.Practices.EnterpriseLibrary.Logging;
namespace Evritra.Briratec.DIY.Commands
{
    public class MultiOptionCommand : IActionCommand
    {
        public SpreadUnitBase UnitBase { get; set; }

        public SetLEDBrightnessEntity EntityData { get; set; }

        public int BeforeValue { get; set; }

        public int AfterValue { get; set; }

        public string FlashRadioGroup { get; set; }

        public string EverRadioGroup { get; set; }

        public string CloseRadioGroup { get; set; }

        public void Execute()
        {
            try
            {
                SetCheckState(FlashRadioGroup, EverRadioGroup, CloseRadioGroup, AfterValue);
                SetLEDValue(AfterValue);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.Message);
                // A failure in Execute is logged by its message and rethrown as a new exception
                // with a fixed message; Undo has no such wrapping.
                throw new Exception("option redo...");
            }
        }

        public void Undo()
        {
            SetCheckState(FlashRadioGroup, EverRadioGroup, CloseRadioGroup, BeforeValue);
            SetLEDValue(BeforeValue);
        }
        private void SetLEDValue(int flag)
        {
            // The property name is "LED" plus whatever follows the first 15 characters of
            // FlashRadioGroup, so "FlashRadioGroup3" gives "LED3"; a name shorter than 15
            // characters makes Substring throw.
            string ledName = "LED" + FlashRadioGroup.Substring("FlashRadioGroup".Length);
            UnitBase.SpreadUnitEntity.GetType().InvokeMember(ledName, BindingFlags.SetProperty, null, UnitBase.SpreadUnitEntity, new object[] { flag });
        }
        private void SetCheckState(string flashRadioName, string everRadioName, string closeRadioName, int flag)
        {
            RadioButton flash=UnitBase.FindName(flashRadioName) as RadioButton;
            RadioButton ever=UnitBase.FindName(everRadioName) as RadioButton;
            RadioButton close=UnitBase.FindName(closeRadioName) as RadioButton;
            // 0 checks the close button, 1 the ever button and 2 the flash button, and any other
            // value falls back to ever, while SetLEDValue still receives the raw value.
            switch (flag)
            {
                case 0:
                    {
                        close.IsChecked = true;
                        break;
                    }
                case 1:
                    {
                        ever.IsChecked = true;
                        break;
                    }
                case 2:
                    {
                        flash.IsChecked = true;
                        break;
                    }
                default:
                    {
                        ever.IsChecked = true;
                        break;
                    }
            }
        }
    }
}
