using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The data of a range slider unit.
    /// </summary>
    [Serializable]
    public class RangeSliderEntity : SpreadUnitEntitiesBase
    {
    }
}
