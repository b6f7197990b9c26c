/*
 * Backs a signature pad screen for any ISignature model. CurrentSignature reads and writes the
 * model's point array, while SavedSignature keeps a separate snapshot. The constructor snapshots
 * the model's existing points. LoadVector copies that snapshot back into the pad, after a short
 * delay on Android. Saving snapshots the current points, stores the pad's image bytes in the model
 * and pops the page. A Client model that already has a stored points string makes the pad
 * read-only and hides the clear text.
 */
using System.Windows.Input;
using Belvevel.Ops.AppLayout.Views;
using Xamarin.Forms;
using System;
using Belvevel.Ops.Properties;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Belvevel.Ops.Models;
using Belvevel.Ops.Controls;

namespace Belvevel.Ops.ViewModels.Forms
{
    public class SignatureViewModel : BaseViewModel
    {
        #region - Member Variables -

        /// <summary>
        /// Becomes null when the model is not an ISignature. CurrentSignature dereferences it
        /// without a check.
        /// </summary>
        private ISignature _signatureModel;

        #endregion

        #region - Constructor -
        public SignatureViewModel(object model)
        {
            SaveCommand = new Command(SaveButtonClicked);
            ClearedCommand = new Command(ClearClicked);
            StrokeCompletedCommand = new Command(StrokeCompleted);
            SaveVectorCommand = new Command(SaveVector);
            LoadVectorCommand = new Command(async () => await LoadVector());

            // The model must be assigned before SaveVector, because the snapshot reads
            // CurrentSignature.
            _signatureModel = model as ISignature;
            SaveVector();
        }

        #endregion

        #region - Properties -
        public bool IsReadOnly
        {
            get
            {
                // Only a Client model can be read-only, and only when its stored points string is
                // set.
                return _signatureModel is Client clientSignature && clientSignature.SignaturePointsString != null;
            }
            // The assigned value is ignored. Setting the property only re-raises the notification,
            // so bindings read the computed value again.
            set
            {
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        public string ClearText
        {
            get
            {
                if (IsReadOnly)
                {
                    return string.Empty;
                }
                else
                {
                    return "Clear";
                }
            }
            set
            {
                OnPropertyChanged(nameof(ClearText));
            }
        }

        public ISignature Model
        {
            get
            {
                return _signatureModel;
            }
        }

        public IEnumerable<Point> CurrentSignature
        {
            set
            {
                // Stored as an array copy of the incoming points; a null value clears them.
                _signatureModel.SignaturePoints = value?.ToArray();
                OnPropertyChanged(nameof(CurrentSignature));
            }
            get
            {
                return _signatureModel.SignaturePoints;
            }
        }

        public Point[] SavedSignature
        {
            set
            {
                _savedSignature = value;
                OnPropertyChanged(nameof(SavedSignature));
                OnPropertyChanged(nameof(HasSavedSignature));
            }
            get
            {
                return _savedSignature;
            }
        }

        public bool HasSavedSignature
        {
            get
            {
                // True only for a non-null array with at least one point.
                return SavedSignature?.Any() == true;
            }
        }

        public Command StrokeCompletedCommand { get; set; }
        public Command ClearedCommand { get; set; }
        public Command SaveCommand { get; set; }
        public ICommand SaveVectorCommand { get; }
        public ICommand LoadVectorCommand { get; }

        #endregion

        #region - Member Variables - 

        Point[] _savedSignature;

        #endregion

        #region - Custom Commands

        async void SaveButtonClicked(object obj)
        {
            // The command parameter is expected to be the pad view. It is used only when points
            // exist, and it is not checked for null.
            var signaturePadView = obj as ESignaturePadView;

            // Snapshots the current points, so an empty pad makes HasSavedSignature false.
            SavedSignature = CurrentSignature?.ToArray();
            if (HasSavedSignature)
            {
                // The model's image bytes come from the pad's rendering, not from the stored
                // points.
                _signatureModel.Signature = await signaturePadView.GetSignatureImageBytesAsync();
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            else
            {
                await App.DisplayAlert(Resources.SignaturePad, Resources.SignatureEmpty, Resources.OK);
            }
        }

        async Task LoadVector()
        {
            // A bit of delay needed to load the vector. Have to avoid this delay on iOS - loads instantly.
            if (Device.RuntimePlatform == Device.Android)
            {
                await Task.Delay(500);
            }
            // Copying the snapshot back through the setter refreshes the pad's bound points.
            CurrentSignature = SavedSignature;
        }

        void StrokeCompleted(object obj)
        {
        }

        void ClearClicked(object obj)
        {
        }

        void SaveVector()
        {
            // Save the vector file to the memory as the default signature.
            SavedSignature = CurrentSignature?.ToArray();
        }       

        #endregion
    }
}
