using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The lock state and delay of a desktop lock notification.
    /// </summary>
    [Serializable]
    public class LockDesktopNotificationEntity : SpreadUnitEntitiesBase
    {
        public int IsLocked { get; set; }

        public int Second { get; set; }

        public bool IsUsed { get; set; }
    }
}
