using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The branch and the photo of a has-face condition.
    /// </summary>
    [Serializable]
    public class HasFaceInImageEntity : SpreadUnitEntitiesBase
    {
        private string photoImagePath = string.Empty;
        private bool isAutoAttachment;

        public bool ValidateResult { get; set; }

        public string PhotoImagePath
        {
            get { return this.photoImagePath; }
            set
            {
                this.photoImagePath = value;
                this.OnPropertyChanged("PhotoImagePath");
            }
        }

        public bool IsAutoAttachment
        {
            get { return this.isAutoAttachment; }
            set
            {
                this.isAutoAttachment = value;
                this.OnPropertyChanged("IsAutoAttachment");
            }
        }
    }
}
