/*
 * A reusable Grid whose layout comes from compiled XAML. It exposes three untyped bindable
 * properties, each defaulting to null, so that markup using the template can hand in outside
 * context. The preserve attribute keeps all members from being stripped by the linker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Templates {
	[Xamarin.Forms.Internals.PreserveAttribute(AllMembers=true)]
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ArticleListTemplate : global::Xamarin.Forms.Grid {
		
		/// <summary>
		/// Two-way mode makes any binding on this property write changes made here back to its
		/// source.
		/// </summary>
		public static BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(ArticleListTemplate), null, BindingMode.TwoWay);
		public object ParentBindingContext {
			get {
				return GetValue(ParentBindingContextProperty);
			}
			set {
				this.SetValue(ParentBindingContextProperty, value);
			}
		}
		
		public static BindableProperty ParentElementProperty = BindableProperty.Create("ParentElement", typeof(object), typeof(ArticleListTemplate), null, BindingMode.TwoWay);
		public object ParentElement {
			get {
				return GetValue(ParentElementProperty);
			}
			set {
				this.SetValue(ParentElementProperty, value);
			}
		}
		
		public static BindableProperty ChildElementProperty = BindableProperty.Create("ChildElement", typeof(object), typeof(ArticleListTemplate), null, BindingMode.TwoWay);
		public object ChildElement {
			get {
				return GetValue(ChildElementProperty);
			}
			set {
				this.SetValue(ChildElementProperty, value);
			}
		}
		
		public ArticleListTemplate ()
		{
			// Loads the compiled XAML layout; elements declared there exist only after this call.
			InitializeComponent ();
		}
	}
}
