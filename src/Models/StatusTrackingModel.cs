/*
 * Holds the texts, step state and progress value of one tracker step. Each property is backed by
 * its own field and raises PropertyChanged through the shared Set helper, so a view bound to a
 * step sees it change in place.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Syncfusion.XForms.ProgressBar;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// One step of a status tracker; changes are raised, so steps can be updated in place.
    /// </summary>
    public class StatusTrackingModel : INotifyPropertyChanged
    {
        string _title, _titleStatus, _date, _orderStatus, _orderDate;
        StepStatus _stepStatus;
        double _progressValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get => _title; set => Set(ref _title, value); }
        public string TitleStatus { get => _titleStatus; set => Set(ref _titleStatus, value); }
        public string Date { get => _date; set => Set(ref _date, value); }
        public StepStatus StepStatus { get => _stepStatus; set => Set(ref _stepStatus, value); }
        public string OrderStatus { get => _orderStatus; set => Set(ref _orderStatus, value); }
        public string OrderDate { get => _orderDate; set => Set(ref _orderDate, value); }
        public double ProgressValue { get => _progressValue; set => Set(ref _progressValue, value); }

        /// <summary>
        /// Stores the value and raises PropertyChanged under the calling property's name even when
        /// the value is unchanged. As a result, every assignment notifies bound views, including
        /// one that sets the same value again.
        /// </summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
