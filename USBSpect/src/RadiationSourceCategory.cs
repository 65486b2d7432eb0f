/*
 * Holds a user-editable named category with a separate ANSI category string. It raises
 * PropertyChanged when any of its three properties actually changes, and Changed only when Name
 * does.
 */
using System;
using System.ComponentModel;

namespace USBSpect
{
    [Serializable]
    public class RadiationSourceCategory: IUserEditable, INamedItem, INotifyPropertyChanged
    {
        private bool _isUserEditable;

        private string _name = string.Empty;
        

        private string _ansicategory;
        
        public event EventHandler Changed;
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// A new category starts user editable and with an empty, not null, AnsiCategory; the
        /// setters raise PropertyChanged here, before anyone can have subscribed.
        /// </summary>
        public RadiationSourceCategory()
        {
            IsUserEditable = true;
            AnsiCategory = "";
        }

        public bool IsUserEditable
        {
            get
            {
                return _isUserEditable;
            }
            set
            {
                if (_isUserEditable == value)
                    return;

                _isUserEditable = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsUserEditable)));
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {                
                // String inequality here is ordinal, so a change of letter case alone counts as a
                // change and fires both events.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
                    OnChanged();
                }
            }
        }

        public string AnsiCategory
        {
            get
            {
                return _ansicategory;
            }
            set
            {
                // Ordinal comparison treats null and the empty string as different, so going from
                // one to the other still raises PropertyChanged.
                if (string.Equals(_ansicategory, value, StringComparison.Ordinal) == true)
                    return;

                _ansicategory = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AnsiCategory)));
            }
        }

        public override string ToString()
        {
            return Name;
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copies the delegate first so that a handler removed on another thread between the
            // check and the call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, eventArgs);
        }
    }
}
