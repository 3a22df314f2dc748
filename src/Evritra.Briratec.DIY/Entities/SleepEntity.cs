using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The minutes of a Sleep action.
    /// </summary>
    [Serializable]
    public class SleepEntity : SpreadUnitEntitiesBase
    {
        public int Second { get; set; } = 5;
    }
}
