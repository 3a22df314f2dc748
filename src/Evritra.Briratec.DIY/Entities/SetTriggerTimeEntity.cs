using System;
using System.Collections.Generic;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The time of a trigger: Sort 1 every day, 2 week days, 3 one day.
    /// </summary>
    [Serializable]
    public class SetTriggerTimeEntity : SpreadUnitEntitiesBase
    {
        public int Sort { get; set; }

        public DateTime? Date { get; set; }

        public TimeSpan Time { get; set; }

        public List<int> Weeks { get; set; }
    }
}
