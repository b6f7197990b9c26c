/*
 * A StackLayout base for templates that loads its compiled XAML and exposes three untyped bindable
 * properties for a parent binding context, a parent element and a child element.
 */
using Belvevel.Ops.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemplateBase : StackLayout
    {
        public TemplateBase()
        {
            // Builds the views declared in the paired XAML.
            InitializeComponent();
        }

        /// <summary>
        /// The registered name matches the wrapper property so XAML bindings resolve; the type is
        /// object and the default is null.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(TemplateBase));

        public static BindableProperty ParentElementProperty = BindableProperty.Create("ParentElement", typeof(object), typeof(TemplateBase));

        public static BindableProperty ChildElementProperty = BindableProperty.Create("ChildElement", typeof(object), typeof(TemplateBase));

        public object ParentBindingContext
        {
            set { SetValue(ParentBindingContextProperty, value); }
            get { return GetValue(ParentBindingContextProperty); }
        }

        /// <summary>
        /// Reads and writes go through the bindable store, so bindings update it.
        /// </summary>
        public object ParentElement
        {
            set
            {
                SetValue(ParentElementProperty, value);
            }

            get
            {
                return GetValue(ParentElementProperty);
            }
        }

        public object ChildElement
        {
            set { SetValue(ChildElementProperty, value); }
            get { return GetValue(ChildElementProperty); }
        }
    }
}
