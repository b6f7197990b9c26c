using Xamarin.Forms;

namespace Belvevel.Ops.Views.Catalog {
	public partial class ArticleListPage : ContentPage {
		
		private sealed partial class GroupHeaderTemplateLoader {
			
			internal object LoadDataTemplate() {
				Label fc = new Label();
				fc.SetBinding(Label.TextProperty, "Key");
				fc.FontSize = 16D;
				fc.Margin = new Thickness(16D, 8D);
				// The font is resolved once, when the row is built, so later resource changes
				// don't reach it; a missing key yields null and the default font.
				fc.FontFamily = FindResource("Montserrat-Medium") as string;
				// Colours use dynamic resources so rows follow theme changes at runtime.
				fc.SetDynamicResource(Label.TextColorProperty, "Gray-900");
				fc.VerticalOptions = LayoutOptions.Center;
				fc.HorizontalOptions = LayoutOptions.Start;

				StackLayout eb = new StackLayout();
				eb.Spacing = 0D;
				eb.Orientation = StackOrientation.Horizontal;
				eb.HeightRequest = 40D;
				eb.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
				eb.Children.Add(fc);

				ViewCell e = new ViewCell();
				e.View = eb;
				return e;
			}
			
			/// <summary>
			/// Parent elements are searched in array order before application resources, so the
			/// first match wins.
			/// </summary>
			private object FindResource(string key) {
				if (parentValues != null) {
					foreach (object value in parentValues) {
						VisualElement element = value as VisualElement;
						object resource;
						if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out resource)) {
							return resource;
						}
					}
				}
				object appResource;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out appResource)) {
					return appResource;
				}
				return null;
			}
		}
		
		private sealed partial class GroupHeaderTemplateLoader {
			
			internal object[] parentValues;
			
			internal ArticleListPage root;
			
			public GroupHeaderTemplateLoader() {
			}
		}
		
		/// <summary>
		/// A requisition row: the tap inside the template reaches the page's view model.
		/// </summary>
		private sealed class ItemTemplateLoader {
			
			internal object[] parentValues;
			
			internal ArticleListPage root;
			
			internal object LoadDataTemplate() {
				return new ViewCell { View = new Templates.ArticleListTemplate { ParentBindingContext = root.viewModel } };
			}
		}
		
		private sealed class RightSwipeTemplateLoader {
			
			internal object[] parentValues;
			
			internal ArticleListPage root;
			
			internal object LoadDataTemplate() {
				return root.LoadDataTemplate();
			}
		}
		
		private sealed class FooterTemplateLoader {
			
			internal object[] parentValues;
			
			internal ArticleListPage root;
			
			internal object LoadDataTemplate() {
				return root.CreateNewItemTemplate().CreateContent();
			}
		}
	}
}
