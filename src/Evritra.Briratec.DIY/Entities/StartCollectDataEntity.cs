using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The blog a StartCollectData action collects.
    /// </summary>
    [Serializable]
    public class StartCollectDataEntity : SpreadUnitEntitiesBase
    {
        public string BlogName { get; set; }

        public string BlogUrl { get; set; }
    }
}
