using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The mail of a SendMail action.
    /// </summary>
    [Serializable]
    public class SendMailEntity : SpreadUnitEntitiesBase
    {
        private string attchmentLocation = string.Empty;

        public string MailToAddr { get; set; }

        public string MailSubject { get; set; }

        public string MailContent { get; set; }

        public string AttchmentLocation
        {
            get { return this.attchmentLocation; }
            set
            {
                this.attchmentLocation = value;
                this.OnPropertyChanged("AttchmentLocation");
            }
        }

        public bool IsAutoAttachment { get; set; }
    }
}
