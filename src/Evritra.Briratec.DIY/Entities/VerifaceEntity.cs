using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The branch of a Veriface condition.
    /// </summary>
    [Serializable]
    public class VerifaceEntity : SpreadUnitEntitiesBase
    {
        public bool ValidateResult { get; set; }
    }
}
