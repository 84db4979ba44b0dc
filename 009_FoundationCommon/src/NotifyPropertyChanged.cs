/*
 * Serves as a base for classes that raise PropertyChanged: SetProperty stores a new value and
 * raises the event only when the given comparer, or the type's default comparer if none is given,
 * finds it different from the current one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Foundation.Common
{
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected static bool CanChangeValue<T>(T currentValue, T newValue, IEqualityComparer<T> comparer = null)
        {
            if (comparer == null)
            {
                comparer = EqualityComparer<T>.Default;
            }

            return !comparer.Equals(currentValue, newValue);
        }

        protected bool SetProperty<T>(
            ref T field,
            T value,
            IEqualityComparer<T> comparer = null,
            [CallerMemberName] string propertyName = "")
        {
            if (CanChangeValue(field, value, comparer))
            {
                // The field is assigned before raising, so handlers reading the property see the
                // new value; the name defaults to the calling property.
                field = value;
                RaisePropertyChanged(propertyName);
                return true;
            }

            return false;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
