using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The branch and the two photos of a same-person condition.
    /// </summary>
    [Serializable]
    public class VerifyIsSamePersonEntity : SpreadUnitEntitiesBase
    {
        private string firstPersonPhoto = string.Empty;
        private string secondPersonPhoto = string.Empty;
        private bool isAutoAttachment;

        public bool ValidateResult { get; set; }

        public string FirstPersonPhoto
        {
            get { return this.firstPersonPhoto; }
            set
            {
                this.firstPersonPhoto = value;
                this.OnPropertyChanged("FirstPersonPhoto");
            }
        }

        public string SecondPersonPhoto
        {
            get { return this.secondPersonPhoto; }
            set
            {
                this.secondPersonPhoto = value;
                this.OnPropertyChanged("SecondPersonPhoto");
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
