using System.Globalization;
using System.Resources;

namespace Belvevel.Ops.Properties
{
    /// <summary>
    /// Typed access to the strings of Resources.resx (keys as the resx code generator names them).
    /// </summary>
    public class Resources
    {
        static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("Belvevel.Ops.Properties.Resources", typeof(Resources).Assembly));

        public static CultureInfo Culture { get; set; }

        static string Get(string name) => ResourceManager.GetString(name, Culture);

        public static string AccountDisabled => Get(nameof(AccountDisabled));
        public static string AccountEnabled => Get(nameof(AccountEnabled));
        public static string AccountPickListPageTitle => Get(nameof(AccountPickListPageTitle));
        public static string AdditionalFee => Get(nameof(AdditionalFee));
        public static string ChangesApplied => Get(nameof(ChangesApplied));
        public static string ClientSelect => Get(nameof(ClientSelect));
        public static string CompleteDocument => Get(nameof(CompleteDocument));
        public static string Credit => Get(nameof(Credit));
        public static string CreditCardPageTitle => Get(nameof(CreditCardPageTitle));
        public static string DiscardChanges => Get(nameof(DiscardChanges));
        public static string DocumentApproved => Get(nameof(DocumentApproved));
        public static string ESignaturePageTitle => Get(nameof(ESignaturePageTitle));
        public static string EmailSent => Get(nameof(EmailSent));
        public static string Error => Get(nameof(Error));
        public static string MyFileViewer => Get(nameof(MyFileViewer));
        public static string NewAccountPageTitle => Get(nameof(NewAccountPageTitle));
        public static string NewClientPageTitle => Get(nameof(NewClientPageTitle));
        public static string NoPayment => Get(nameof(NoPayment));
        public static string OK => Get(nameof(OK));
        public static string PasswordDontMatch => Get(nameof(PasswordDontMatch));
        public static string Payment => Get(nameof(Payment));
        public static string PaymentFailedWithReason => Get(nameof(PaymentFailedWithReason));
        public static string PaymentInfoMissing => Get(nameof(PaymentInfoMissing));
        public static string PaymentProcessForAmount => Get(nameof(PaymentProcessForAmount));
        public static string PaymentProcessedSuccessfully => Get(nameof(PaymentProcessedSuccessfully));
        public static string PaymentRefund => Get(nameof(PaymentRefund));
        public static string PaymentRefundError => Get(nameof(PaymentRefundError));
        public static string ProcessRefund => Get(nameof(ProcessRefund));
        public static string ProcessingFee => Get(nameof(ProcessingFee));
        public static string Refund => Get(nameof(Refund));
        public static string RefundProcessedSuccessfully => Get(nameof(RefundProcessedSuccessfully));
        public static string RequisitionComplete => Get(nameof(RequisitionComplete));
        public static string RequisitionCompleted => Get(nameof(RequisitionCompleted));
        public static string RequisitionCompletedSuccessfully => Get(nameof(RequisitionCompletedSuccessfully));
        public static string RequisitionDraftCreated => Get(nameof(RequisitionDraftCreated));
        public static string RequisitionProcess => Get(nameof(RequisitionProcess));
        public static string RequisitionProcessed => Get(nameof(RequisitionProcessed));
        public static string RequisitionProcessedSuccessfully => Get(nameof(RequisitionProcessedSuccessfully));
        public static string RequisitionSavedSuccessfully => Get(nameof(RequisitionSavedSuccessfully));
        public static string RequisitionSubmit => Get(nameof(RequisitionSubmit));
        public static string RequisitionSubmitted => Get(nameof(RequisitionSubmitted));
        public static string RequisitionSubmittedSuccessfully => Get(nameof(RequisitionSubmittedSuccessfully));
        public static string RequsitionPrice => Get(nameof(RequsitionPrice));
        public static string SignUpSuccess => Get(nameof(SignUpSuccess));
        public static string SignatureEmpty => Get(nameof(SignatureEmpty));
        public static string SignaturePad => Get(nameof(SignaturePad));
        public static string SomethingWentWrong => Get(nameof(SomethingWentWrong));
        public static string UpdatedSuccess => Get(nameof(UpdatedSuccess));
        public static string UserDisabled => Get(nameof(UserDisabled));
        public static string UserNotRegistered => Get(nameof(UserNotRegistered));
    }
}
