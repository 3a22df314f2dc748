using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The state of the six LEDs: 0 close, 1 ever, 2 flash.
    /// </summary>
    [Serializable]
    public class SetLEDBrightnessEntity : SpreadUnitEntitiesBase
    {
        public int LED1 { get; set; }

        public int LED2 { get; set; }

        public int LED3 { get; set; }

        public int LED4 { get; set; }

        public int LED5 { get; set; }

        public int LED6 { get; set; }
    }
}
