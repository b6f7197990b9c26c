// Stand-in for Syncfusion's orientation markup extensions (not served here): they answer the portrait value for the current idiom.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syncfusion.XForms.Core
{
    public class OnPlatformOrientationThickness : IMarkupExtension
    {
        public Thickness PhonePortrait { get; set; }
        public Thickness PhoneLandscape { get; set; }
        public Thickness TabletPortrait { get; set; }
        public Thickness TabletLandscape { get; set; }
        public Thickness Desktop { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider) =>
            Device.Idiom == TargetIdiom.Desktop ? Desktop : Device.Idiom == TargetIdiom.Tablet ? TabletPortrait : PhonePortrait;
    }

    public class OnPlatformOrientationStringValue : IMarkupExtension
    {
        public string Default { get; set; }
        public string AndroidPhoneLandscape { get; set; }
        public string AndroidTabletLandscape { get; set; }
        public string iOSPhoneLandscape { get; set; }
        public string iOSTabletLandscape { get; set; }

        // Portrait has only the default; an ImageSource target gets the string as an image source.
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetProperty;
            var type = (target as BindableProperty)?.ReturnType ?? (target as System.Reflection.PropertyInfo)?.PropertyType;
            return type == typeof(ImageSource) && Default != null ? (ImageSource)Default : (object)Default;
        }
    }
}
