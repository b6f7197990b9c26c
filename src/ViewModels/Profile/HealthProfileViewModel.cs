using System.Collections.ObjectModel;
using Belvevel.Ops.Models.Profile;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Profile
{
    /// <summary>
    /// The health profile page's sample person: name, place, the category cards and the age,
    /// weight and height summary. Nothing is loaded or saved.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class HealthProfileViewModel : BaseViewModel
    {
        public string ProfileName { get; } = "Alex Carter";
        public string State { get; } = "Ontario";
        public string Country { get; } = "Canada";
        public string Age { get; } = "34";
        public string Weight { get; } = "72 kg";
        public string Height { get; } = "178 cm";

        public ObservableCollection<HealthProfile> CardItems { get; } = new ObservableCollection<HealthProfile>
        {
            new HealthProfile { Category = "Steps", CategoryValue = "8,240", ImagePath = "Steps.svg" },
            new HealthProfile { Category = "Heart Rate", CategoryValue = "72 bpm", ImagePath = "HeartRate.svg" },
            new HealthProfile { Category = "Calories", CategoryValue = "1,860 kcal", ImagePath = "Calories.svg" },
            new HealthProfile { Category = "Sleep", CategoryValue = "7 h 20 m", ImagePath = "Sleep.svg" }
        };
    }
}
