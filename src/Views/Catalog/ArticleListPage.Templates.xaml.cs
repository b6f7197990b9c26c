/*
 * Builds the cells for the article list's templates: a group header put together in code, an item
 * row, a right-swipe view and a footer. Each loader carries the page as `root` and an array of
 * `parentValues`. Only the group header reads `parentValues`, where its resource lookup searches
 * them before the application's resources. The other three loaders dereference `root`, so it must
 * be assigned before `LoadDataTemplate` is called.
 */
using Xamarin.Forms;

namespace Belvevel.Ops.Views.Catalog {
	public partial class ArticleListPage : ContentPage {
		
		private sealed partial class GroupHeaderTemplateLoader {
			
			internal object LoadDataTemplate() {
				Label headerLabel = new Label();
				headerLabel.SetBinding(Label.TextProperty, "Key");
				headerLabel.FontSize = 16D;
				headerLabel.Margin = new Thickness(16D, 8D);
				// A missing key or a non-string resource yields null through the `as` cast,
				// leaving `FontFamily` null.
				headerLabel.FontFamily = FindResource("Montserrat-Medium") as string;
				// Unlike the one-time font lookup, a dynamic resource follows later changes to the
				// "Gray-900" entry.
				headerLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
				headerLabel.VerticalOptions = LayoutOptions.Center;
				headerLabel.HorizontalOptions = LayoutOptions.Start;

				StackLayout headerLayout = new StackLayout();
				headerLayout.Spacing = 0D;
				headerLayout.Orientation = StackOrientation.Horizontal;
				headerLayout.HeightRequest = 40D;
				headerLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
				headerLayout.Children.Add(headerLabel);

				ViewCell viewCell = new ViewCell();
				viewCell.View = headerLayout;
				return viewCell;
			}
			
			/// <summary>
			/// The first `VisualElement` in `parentValues` whose `Resources` holds the key wins.
			/// Other entries are skipped, then application resources are tried, and null is
			/// returned otherwise.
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
				// Every call builds a fresh cell and template instance.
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
				// `CreateContent` instantiates the page's template anew for each call.
				return root.CreateNewItemTemplate().CreateContent();
			}
		}
	}
}
