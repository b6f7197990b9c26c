/*
 * Fills the page's drop-down entry from a new MyFileViewModel when the page is built, and empties
 * it when the entry raises its remove event. Both lists start with the same items, and the handler
 * clears both before calling the view model's ClearBindingContext.
 */
using FFImageLoading.Forms;
using Belvevel.Ops.Clients;
using Belvevel.Ops.Controls;
using Belvevel.Ops.Converters;
using Belvevel.Ops.Helpers;
using Belvevel.Ops.Helpers.BackPopupHelper;
using Belvevel.Ops.Services;
using Belvevel.Ops.Services.Interface;
using Belvevel.Ops.Services.Interface.Repositories;
using Belvevel.Ops.ViewModels;
using Belvevel.Ops.ViewModels.Base;
using Belvevel.Ops.Views.Tracking;
using Newtonsoft.Json;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using SkiaSharp.Views.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPdfViewer.XForms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using static Belvevel.Ops.ViewModels.FilteredViewModel;

namespace Belvevel.Ops.Views.Forms
{
	public partial class MyFilePage : ContentPage
	{
		public MyFilePage()
		{
			// InitializeComponent must run first, because it creates the dropDownEntry control
			// used below.
			InitializeComponent();
			// This must be set before the AddRange calls, which read dropdownSource through this
			// BindingContext.
			this.BindingContext = new MyFileViewModel();
			dropDownEntry.FilterDataSource.AddRange((this.BindingContext as MyFileViewModel).dropdownSource);
			dropDownEntry.FilteredDataSource.AddRange((this.BindingContext as MyFileViewModel).dropdownSource);
		}
		private void DropDownEntry_RemoveBindingContext(object sender, EventArgs e)
		{
			dropDownEntry.FilterDataSource.Clear();
			dropDownEntry.FilteredDataSource.Clear();
			(this.BindingContext as MyFileViewModel).ClearBindingContext();
		}

	}
}
