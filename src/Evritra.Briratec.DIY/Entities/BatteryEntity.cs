using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The battery range of a Battery condition.
    /// </summary>
    [Serializable]
    public class BatteryEntity : SpreadUnitEntitiesBase
    {
        public double LowerValue { get; set; }

        public double UpperValue { get; set; }
    }
}
