using System.ComponentModel;
using Evritra.Briratec.Entity.Enums;

namespace Evritra.Briratec.DIYBusiness.Entity
{
    /// <summary>
    /// An item of a menu.
    /// </summary>
    public class NavbarEntity : INotifyPropertyChanged
    {
        private bool isEnable;

        public string Title { get; set; }

        public EditMenuItem Type { get; set; }

        public bool IsEnable
        {
            get { return this.isEnable; }
            set
            {
                this.isEnable = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsEnable"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
