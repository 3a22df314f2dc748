/*
 * A canvas unit for six LEDs. Each LED gets three radio buttons that set its mode to flash (2),
 * ever (1) or close (0). After the control loads, the constructor copies each LED value from the
 * SetLEDBrightnessEntity into the buttons. It then attaches click handlers that write the new
 * value back into that same entity and pass a MultiOptionCommand with the old and new values to
 * HistoryManager. The entity is shared between the initial display and every handler, so the
 * displayed selection and the stored value stay linked only through these handlers.
 */
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Entity;
using System.Windows;
using System.Windows.Controls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for SetLEDBrightnessUnit.xaml
    /// </summary>
    public partial class SetLEDBrightnessUnit : SpreadUnitBase
    {
        #region construction

        /// <summary>
        /// objEntityData is captured by every lambda below, so it is this object, not a copy, that
        /// later clicks modify. The base constructor receives it along with the parent container.
        /// </summary>
        public SetLEDBrightnessUnit(SpreadContainer parentContainer, SetLEDBrightnessEntity objEntityData)
            : base(parentContainer, objEntityData)
        {
            // Named XAML elements such as the radio buttons and ConnectorStub are only assigned by
            // InitializeComponent, so everything below must come after it.
            InitializeComponent();
            // Hands the XAML-created ConnectorStub to the base class. Reading it any earlier would
            // pass null, because InitializeComponent assigns it.
            base.ConnectorStub = this.ConnectorStub;

            // The variable is declared and set to null first so the lambda can refer to itself and
            // unsubscribe. C# does not allow a lambda to use a local in its own initializer.
            RoutedEventHandler loaded = null;
            // Setup waits for Loaded, and the handler removes itself on its first run. That way
            // the radio states are set and the click handlers attached once, even if the control
            // is unloaded and loaded again.
            this.Loaded += loaded = (sender, args) => {
                this.Loaded -= loaded;
                // Initial states are set before any Click handler exists. For example, LED1 = 2
                // checks FlashRadioGroup1 without creating a history command.
                this.SetCheckState(FlashRadioGroup1, EverRadioGroup1, CloseRadioGroup1,objEntityData.LED1);
                this.SetCheckState(FlashRadioGroup2, EverRadioGroup2, CloseRadioGroup2, objEntityData.LED2);
                this.SetCheckState(FlashRadioGroup3, EverRadioGroup3, CloseRadioGroup3, objEntityData.LED3);
                this.SetCheckState(FlashRadioGroup4, EverRadioGroup4, CloseRadioGroup4, objEntityData.LED4);
                this.SetCheckState(FlashRadioGroup5, EverRadioGroup5, CloseRadioGroup5, objEntityData.LED5);
                this.SetCheckState(FlashRadioGroup6, EverRadioGroup6, CloseRadioGroup6, objEntityData.LED6);

                // Each of the eighteen handlers follows the same pattern: read the LED's current
                // value, store the fixed value for the clicked button, and register a command with
                // both values. Clicking the button that is already checked still registers a
                // command whose before and after values are equal.
                this.FlashRadioGroup1.Click += (s, e) =>
                    {
                        // The old value must be read before the assignment on the next line, or
                        // BeforeValue would equal AfterValue.
                        var oldvaule = objEntityData.LED1;
                        // The entity is changed first, and AfterValue then reads it back, so the
                        // command always carries what was actually stored.
                        objEntityData.LED1 = 2;

                        // The three group strings equal the names of LED1's buttons, and they are
                        // what the command gets instead of the button objects. If a button in the
                        // XAML is renamed, these strings must be renamed with it.
                        IActionCommand command = new MultiOptionCommand
                        {
                            UnitBase = this,
                            CloseRadioGroup = "CloseRadioGroup1",
                            EverRadioGroup = "EverRadioGroup1",
                            FlashRadioGroup = "FlashRadioGroup1",
                            BeforeValue = oldvaule,
                            AfterValue = objEntityData.LED1
                        };

                        // Registration happens only after the entity is already updated, so
                        // HistoryManager receives a change that has already been applied.
                        HistoryManager.RegisterCommand(command);
                    };

                // Same pattern as the flash handler for LED1, but it stores 1. For example, moving
                // from flash to ever gives BeforeValue 2 and AfterValue 1.
                this.EverRadioGroup1.Click += (s, e) =>
                {

                    var oldvaule = objEntityData.LED1;
                    // 1 is also the value SetCheckState falls back to for unknown codes, so ever
                    // is the mode shown for any out-of-range LED value.
                    objEntityData.LED1 = 1;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup1",
                        EverRadioGroup = "EverRadioGroup1",
                        FlashRadioGroup = "FlashRadioGroup1",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED1
                    };

                    HistoryManager.RegisterCommand(command);
                };

                // The close button for LED1 stores 0. Going from ever to close registers
                // BeforeValue 1 and AfterValue 0.
                this.CloseRadioGroup1.Click += (s, e) =>
                {
                    var oldvaule = objEntityData.LED1;
                    // 0 selects closeRadio in SetCheckState, so this value round-trips to the same
                    // button the next time the unit loads.
                    objEntityData.LED1 = 0;

                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup1",
                        EverRadioGroup = "EverRadioGroup1",
                        FlashRadioGroup = "FlashRadioGroup1",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED1
                    };

                    HistoryManager.RegisterCommand(command);
                };


                // From here, LED2 repeats the LED1 handlers. The group strings change to the
                // suffix 2, and both the read and the write use LED2.
                this.FlashRadioGroup2.Click += (s, e) =>
                {
                      var oldvaule = objEntityData.LED2;
                      objEntityData.LED2 = 2;

                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup2",
                        EverRadioGroup = "EverRadioGroup2",
                        FlashRadioGroup = "FlashRadioGroup2",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED2
                    };

                    HistoryManager.RegisterCommand(command);
                };

                // In the LED2 ever handler, every string suffix and entity property must match. A
                // copy-paste slip here would record a command naming LED1's buttons while LED2
                // changed.
                this.EverRadioGroup2.Click += (s, e) =>
                {
                    var oldvaule = objEntityData.LED2;
                    objEntityData.LED2 = 1;

                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup2",
                        EverRadioGroup = "EverRadioGroup2",
                        FlashRadioGroup = "FlashRadioGroup2",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED2
                    };

                    HistoryManager.RegisterCommand(command);
                };

                // The LED2 close handler stores 0, with the same ordering: read old, write new,
                // build, register.
                this.CloseRadioGroup2.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED2;
                     objEntityData.LED2 = 0;

                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup2",
                        EverRadioGroup = "EverRadioGroup2",
                        FlashRadioGroup = "FlashRadioGroup2",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED2
                    };


                    HistoryManager.RegisterCommand(command);
                };


                // LED3 handlers, with the same three codes (2, 1, 0) and string suffix 3.
                this.FlashRadioGroup3.Click += (s, e) =>
                    {
                     var oldvaule = objEntityData.LED3;
                     objEntityData.LED3 = 2;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup3",
                        EverRadioGroup = "EverRadioGroup3",
                        FlashRadioGroup = "FlashRadioGroup3",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED3
                    };

                    HistoryManager.RegisterCommand(command);
                };

                this.EverRadioGroup3.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED3;
                     objEntityData.LED3 = 1;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup3",
                        EverRadioGroup = "EverRadioGroup3",
                        FlashRadioGroup = "FlashRadioGroup3",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED3
                    };

                    HistoryManager.RegisterCommand(command);
                };

                this.CloseRadioGroup3.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED3;
                     objEntityData.LED3 = 0;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup3",
                        EverRadioGroup = "EverRadioGroup3",
                        FlashRadioGroup = "FlashRadioGroup3",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED3
                    };
                    HistoryManager.RegisterCommand(command);
                };


                // LED4 handlers, with the same structure; only the property and the suffix 4
                // differ.
                this.FlashRadioGroup4.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED4;
                     objEntityData.LED4 = 2;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup4",
                        EverRadioGroup = "EverRadioGroup4",
                        FlashRadioGroup = "FlashRadioGroup4",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED4
                    };

                    HistoryManager.RegisterCommand(command);
                };

                this.EverRadioGroup4.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED4;
                     objEntityData.LED4 = 1;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup4",
                        EverRadioGroup = "EverRadioGroup4",
                        FlashRadioGroup = "FlashRadioGroup4",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED4
                    };

                    HistoryManager.RegisterCommand(command);
                };

                this.CloseRadioGroup4.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED4;
                     objEntityData.LED4 = 0;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup4",
                        EverRadioGroup = "EverRadioGroup4",
                        FlashRadioGroup = "FlashRadioGroup4",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED4
                    };
                    HistoryManager.RegisterCommand(command);
                };


                // LED5 handlers, with the same structure, using LED5 and suffix 5.
                this.FlashRadioGroup5.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED5;
                     objEntityData.LED5 = 2;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup5",
                        EverRadioGroup = "EverRadioGroup5",
                        FlashRadioGroup = "FlashRadioGroup5",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED5
                    };

                    HistoryManager.RegisterCommand(command);
                };

                this.EverRadioGroup5.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED5;
                     objEntityData.LED5 = 1;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup5",
                        EverRadioGroup = "EverRadioGroup5",
                        FlashRadioGroup = "FlashRadioGroup5",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED5
                    };

                    HistoryManager.RegisterCommand(command);
                };

                this.CloseRadioGroup5.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED5;
                     objEntityData.LED5 = 0;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup5",
                        EverRadioGroup = "EverRadioGroup5",
                        FlashRadioGroup = "FlashRadioGroup5",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED5
                    };
                    HistoryManager.RegisterCommand(command);
                };


                // LED6 handlers, with the same structure, using LED6 and suffix 6.
                this.FlashRadioGroup6.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED6;
                     objEntityData.LED6 = 2;

                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup6",
                        EverRadioGroup = "EverRadioGroup6",
                        FlashRadioGroup = "FlashRadioGroup6",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED6
                    };

                    HistoryManager.RegisterCommand(command);
                };

                this.EverRadioGroup6.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED6;
                     objEntityData.LED6 = 1;


                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup6",
                        EverRadioGroup = "EverRadioGroup6",
                        FlashRadioGroup = "FlashRadioGroup6",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED6
                    };

                    HistoryManager.RegisterCommand(command);
                };

                // This is the last of the eighteen handlers, and it closes the Loaded lambda.
                // Adding a seventh LED would need its own SetCheckState call and three more
                // handlers in this block.
                this.CloseRadioGroup6.Click += (s, e) =>
                {
                     var oldvaule = objEntityData.LED6;
                     objEntityData.LED6 = 0;
                    IActionCommand command = new MultiOptionCommand
                    {
                        UnitBase = this,
                        CloseRadioGroup = "CloseRadioGroup6",
                        EverRadioGroup = "EverRadioGroup6",
                        FlashRadioGroup = "FlashRadioGroup6",
                        BeforeValue = oldvaule,
                        AfterValue = objEntityData.LED6
                    };

                    // As in every handler, the command is built from the entity's value after
                    // assignment, here 0 for LED6.
                    HistoryManager.RegisterCommand(command);
                };
                
                };
                
           
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps a stored LED code to one checked button of its group. Setting IsChecked on one of
        /// the three group buttons unchecks the others in the same group.
        /// </summary>
        private void SetCheckState(RadioButton flashRadio, RadioButton everRadio, RadioButton closeRadio, int flag)
        {
            // Only 0, 1 and 2 have a button of their own.
            switch (flag)
            {
                case 0: closeRadio.IsChecked = true; break;
                case 1: everRadio.IsChecked = true; break;
                case 2: flashRadio.IsChecked = true; break;
                // Any other code, such as 5 or -1, checks the ever button but leaves the entity
                // value as it was. The display then shows 1 while the entity still holds the odd
                // code until the user clicks a button.
                default: everRadio.IsChecked = true; break;
            }
        }






        #endregion

    }
}
