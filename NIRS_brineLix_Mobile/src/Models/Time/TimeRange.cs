using System;

namespace NIRS_brineLix_Mobile.Models.Time
{
    /// <summary>
    /// A duration entered as hours, minutes and seconds.
    /// </summary>
    public class TimeRange : NotifyPropertyChanged, IComparable<TimeRange>
    {
        private int _hours;
        private int _minutes;
        private int _seconds;

        public TimeRange(int totalSeconds)
        {
            _hours = totalSeconds / 3600;
            _minutes = totalSeconds % 3600 / 60;
            _seconds = totalSeconds % 60;
        }

        public int Hours
        {
            get => _hours;
            set => SetProperty(ref _hours, value);
        }

        public int Minutes
        {
            get => _minutes;
            set => SetProperty(ref _minutes, value);
        }

        public int Seconds
        {
            get => _seconds;
            set => SetProperty(ref _seconds, value);
        }

        public int ToTotalSeconds() => Hours * 3600 + Minutes * 60 + Seconds;

        public int CompareTo(TimeRange other) => other is null ? 1 : ToTotalSeconds().CompareTo(other.ToTotalSeconds());
    }
}
