using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The password of a LockscreenByPassword action.
    /// </summary>
    [Serializable]
    public class LockscreenByPasswordEntity : SpreadUnitEntitiesBase
    {
        public string Password { get; set; }

        public bool ShowPassWord { get; set; }
    }
}
