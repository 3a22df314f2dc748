using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The message, picture and font of a ShowMessage action.
    /// </summary>
    [Serializable]
    public class ShowMessageEntity : SpreadUnitEntitiesBase
    {
        public string MessageContent { get; set; }

        public string BackGroundPicture { get; set; } = string.Empty;

        public string FontFamily { get; set; }

        public float FontSize { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool UnderLine { get; set; }

        public bool StrikeThrough { get; set; }

        public int R { get; set; }

        public int G { get; set; }

        public int B { get; set; }
    }
}
