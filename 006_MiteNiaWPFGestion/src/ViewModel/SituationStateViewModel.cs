namespace MiteNia.WPF.Gestion.ViewModel
{
    using MiteNia.WPF.Gestion.Converter;

    /// <summary>
    /// Third situation: the invoice state as details or as a balance (Content, chosen on the
    /// screen).
    /// </summary>
    public class SituationStateViewModel : InvoiceStateViewModel
    {
        private StateContentEnum _content = StateContentEnum.Details;

        public StateContentEnum SelectedContent { get => _content; set { _content = value; RaisePropertyChanged(nameof(SelectedContent), true); } }
        protected override StateContentEnum Content => _content;
        protected override string ReportName => _content == StateContentEnum.Balance ? Constant.SituationStateBalanceReport : Constant.SituationStateReport;
        protected override string Title => "situation";
    }
}
