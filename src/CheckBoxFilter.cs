/*
 * Pairs a checked state with a filter string for data binding. Each setter stores the value and
 * raises PropertyChanged with the property's name, even when the value has not changed.
 */
using System;
using System.ComponentModel;

namespace iCheck
{
    public class CheckBoxFilter : INotifyPropertyChanged
    {
        private bool _isChecked = false;
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                // The null check skips raising the event when nothing has subscribed.
                if (this.PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
            }
        }

        private String _filterString;
        public String FilterString
        {
            get
            {
                return _filterString;
            }
            set
            {
                _filterString = value;
                if (this.PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("FilterString"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
