// Stand-in for Syncfusion's step progress bar (not served here): a layout of StepViews, each showing its status and formatted text.
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.XForms.ProgressBar
{
    public enum StepStatus { NotStarted, InProgress, Completed }
    public enum TitleAlignment { Start }
    public enum MarkerShapeType { Circle }
    public enum MarkerContentType { None, Dot }
    public class NotStartedStepState { }
    public class InProgressStepState { }
    public class CompletedStepState { }

    public class StepStyle<T>
    {
        public double MarkerContentSize { get; set; }
        public MarkerShapeType MarkerShapeType { get; set; }
        public MarkerContentType MarkerContentType { get; set; }
        public Color MarkerFillColor { get; set; }
        public Color MarkerStrokeColor { get; set; }
        public Color ProgressLineColor { get; set; }
        public Color MarkerContentFillColor { get; set; }
    }

    public class SfStepProgressBar : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public TitleAlignment TitleAlignment { get; set; }
        public double TitleSpace { get; set; }
        public StepStyle<NotStartedStepState> NotStartedStepStyle { get; set; }
        public StepStyle<InProgressStepState> InProgressStepStyle { get; set; }
        public StepStyle<CompletedStepState> CompletedStepStyle { get; set; }

        /// <summary>
        /// Steps are always stacked top to bottom and no style is drawn; the library lays steps
        /// along Orientation with markers and progress lines.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint) => VStack.Measure(Children, widthConstraint);
        protected override void LayoutChildren(double x, double y, double width, double height) => VStack.Arrange(Children, x, y, width);
    }

    public class StepView : ContentView
    {
        /// <summary>
        /// ProgressValue is only stored; the library fills the step's progress line by it.
        /// </summary>
        public static readonly BindableProperty ProgressValueProperty = Bp.P<StepView, double>(nameof(ProgressValue));
        public static readonly BindableProperty StatusProperty = Bp.P<StepView, StepStatus>(nameof(Status),
            changed: (b, o, n) => ((StepView)b).status.Text = (StepStatus)n == StepStatus.Completed ? "[done]" : (StepStatus)n == StepStatus.InProgress ? "[in progress]" : "[not started]");
        public static readonly BindableProperty PrimaryFormattedTextProperty = Bp.P<StepView, FormattedString>(nameof(PrimaryFormattedText),
            changed: (b, o, n) => ((StepView)b).text.FormattedText = (FormattedString)n);

        readonly Label status = new Label { Text = "[not started]" }, text = new Label();

        public StepView() { Content = new StackLayout { Spacing = 0, Children = { status, text } }; }

        public double ProgressValue { get => (double)GetValue(ProgressValueProperty); set => SetValue(ProgressValueProperty, value); }
        public StepStatus Status { get => (StepStatus)GetValue(StatusProperty); set => SetValue(StatusProperty, value); }
        public FormattedString PrimaryFormattedText { get => (FormattedString)GetValue(PrimaryFormattedTextProperty); set => SetValue(PrimaryFormattedTextProperty, value); }
    }
}
