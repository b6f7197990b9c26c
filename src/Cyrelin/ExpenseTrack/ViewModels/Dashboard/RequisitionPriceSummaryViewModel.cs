using System.Collections.Generic;
using System.Resources;
using Cyrelin.ExpenseTrack.Models.Expense;
using static Belvevel.Ops.App;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Belvevel.Ops.ViewModels;
using Xamarin.Forms;

namespace Cyrelin.ExpenseTrack.ViewModels.Dashboard
{
    /// <summary>
    /// View model for one requisition's cost breakdown; every price or fee change rebuilds the
    /// chart so the view stays in step.
    /// </summary>
    public class RequisitionPriceSummaryViewModel : BaseViewModel
    {
        #region "Constructors"
        public RequisitionPriceSummaryViewModel(object model)
        {
            // Anything that is not a Requisition becomes null here and is stored, so the chart
            // rebuild in the setter reads a null request.
            RequisitionItem = model as Requisition;
        }

        #endregion


        #region "Fields"
        private SummaryChart<PriceSummaryInfo> _chart;
        private Requisition _req;

        #endregion


        #region "Properties"
       
        public SummaryChart<PriceSummaryInfo> PriceSummary {
            get {
                return _chart;
            }
            set {
               _chart = value;
               OnPropertyChanged(nameof(PriceSummary));
            }
        }

        public Requisition RequisitionItem
        {
            get { return _req; }
            set
            {
                // Don't do anything if the new value is the same.

                if (_req == value) return;
                _req = value;
                // The chart is rebuilt before the change notice, so bindings that react to
                // RequisitionItem already see the new PriceSummary.
                ReloadPriceSummary();
                OnPropertyChanged(nameof(RequisitionItem));

            }
        }


        public decimal Price {
            // Reads and writes go straight to the requisition, so a null request makes every
            // amount property throw.
            get { return _req.Price; }
            set {
                _req.Price = value;
                ReloadPriceSummary();
                OnPropertyChanged(nameof(Price));
                
            }
        }
        public decimal ProcessingFee
        {
            get { return _req.ProcessingFee; }
            set
            {
                _req.ProcessingFee = value;
                ReloadPriceSummary();
                OnPropertyChanged(nameof(ProcessingFee));

            }
        }
        public decimal AdditionalFee
        {
            get { return _req.AdditionalFee; }
            set
            {
                _req.AdditionalFee = value;
                ReloadPriceSummary();
                OnPropertyChanged(nameof(AdditionalFee));

            }
        }


        /// <summary>
        /// Not raised on status or user changes; bindings keep the old value until they re-read it.
        /// </summary>
        public bool IsReadOnly {
            get {

                // If the item is completed, then return true.
                if (_req.Status == RequisitionStatus.Completed) return true;

                // If the item is in Submitted status, and the current user is the one who submitted it, and the
                // current user is not the admin, then return true. 

                if (_req.Status == RequisitionStatus.Submitted && _req.CreatedById == LoginManager.CurrentUser.Id && !LoginManager.CurrentUser.IsAdmin)
                    return true;

                // If the item is in processing and the current user is not the admin, then return true
                if (_req.Status == RequisitionStatus.Processing)
                {
                    // In Processing only an administrator may edit, whoever created the request.
                    if (LoginManager.CurrentUser.IsAdmin)
                        return false;

                    return true;
                }
                    
                // If none of the above conditions are met, then return false and the form can be edited.
                return false;
            }
        }
        #endregion
        #region "Methods"
        public void ReloadPriceSummary()
        {
            var chart = new SummaryChart<PriceSummaryInfo>();

            // Each amount is rounded to two places with banker's rounding by default, e.g. 10.125
            // shows as 10.12 and 10.135 as 10.14.
            chart.Data = new List<PriceSummaryInfo>{
                    new PriceSummaryInfo{CategoryName = Resources.RequsitionPrice, Total = System.Math.Round(_req.Price,2)},
                    new PriceSummaryInfo{CategoryName = Resources.ProcessingFee, Total = System.Math.Round(_req.ProcessingFee, 2) },
                    new PriceSummaryInfo{CategoryName = Resources.AdditionalFee, Total = System.Math.Round(_req.AdditionalFee, 2)}
                };
            // A new chart is assigned rather than updating the old one, so the view always gets a
            // PriceSummary change notice.
            PriceSummary = chart;
        }
        #endregion
    }
}
