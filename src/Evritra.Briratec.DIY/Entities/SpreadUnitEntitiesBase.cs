using System;
using System.ComponentModel;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The data a spread unit edits; it is saved with the project and read by the script.
    /// </summary>
    [Serializable]
    public class SpreadUnitEntitiesBase : INotifyPropertyChanged
    {
        private object entityData;

        /// <summary>
        /// Gets or sets the plain value of the unit (a bool, an int, a string or an entity).
        /// </summary>
        public object EntityData
        {
            get { return this.entityData; }
            set
            {
                this.entityData = value;
                this.OnPropertyChanged("EntityData");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the last change came from the history (undo/redo).
        /// </summary>
        public bool IsChangedByCommand { get; set; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
