/*
 * Bindable base item holding a position and a scale. Each property raises PropertyChanged only
 * when its value actually changes. Scale starts at 1 and Position at 0, and subclasses reuse
 * OnPropertyChanged for their own properties.
 */
using System.ComponentModel;

namespace Evritro.Mobile.SppMobile.Models
{
    public class CarouselItem : INotifyPropertyChanged
    {
        public double Position
        {
            get => _position;
            set
            {
                // This is an exact double comparison, so any difference, however small, raises a
                // change.
                if (_position == value)
                {
                    return;
                }

                _position = value;
                OnPropertyChanged(nameof(Position));
            }
        }

        public double Scale
        {
            get => _scale;
            set
            {
                if (_scale == value)
                {
                    return;
                }

                _scale = value;
                OnPropertyChanged(nameof(Scale));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private double _position;
        private double _scale = 1;
    }
}
