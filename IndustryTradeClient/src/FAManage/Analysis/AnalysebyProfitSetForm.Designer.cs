using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Analysis
{
    public partial class AnalysebyProfitSetForm : Form
    {
        #region control
        internal TextEdit edtAnPath;
		internal Button btnAnFileDailog;
		internal SpinEdit edtAnRowStart;
		internal SpinEdit edtAnRowEnd;
		internal SpinEdit edtAnColStart;
		internal SpinEdit edtAnColEnd;
		internal SpinEdit edtAnHurdle;
		internal SpinEdit edtAnNumber;
		internal TextEdit edtAnAssStartcell;
		internal TextEdit edtAnAssEndcell;
		internal TextEdit edtCnPath;
		internal Button btnCnFileDailog;
		internal SpinEdit edtCnRowStart;
		internal SpinEdit edtCnRowEnd;
		internal SpinEdit edtCnColStart;
		internal SpinEdit edtCnColEnd;
		internal SpinEdit edtCnHurdle;
		internal SpinEdit edtCnNumber;
		internal TextEdit edtCnAssStartcell;
		internal TextEdit edtCnAssEndcell;
        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            edtAnPath = GetControl<TextEdit>("edtAnPath");
            btnAnFileDailog = GetControl<Button>("btnAnFileDailog");
            edtAnRowStart = GetControl<SpinEdit>("edtAnRowStart");
            edtAnRowEnd = GetControl<SpinEdit>("edtAnRowEnd");
            edtAnColStart = GetControl<SpinEdit>("edtAnColStart");
            edtAnColEnd = GetControl<SpinEdit>("edtAnColEnd");
            edtAnHurdle = GetControl<SpinEdit>("edtAnHurdle");
            edtAnNumber = GetControl<SpinEdit>("edtAnNumber");
            edtAnAssStartcell = GetControl<TextEdit>("edtAnAssStartcell");
            edtAnAssEndcell = GetControl<TextEdit>("edtAnAssEndcell");
            edtCnPath = GetControl<TextEdit>("edtCnPath");
            btnCnFileDailog = GetControl<Button>("btnCnFileDailog");
            edtCnRowStart = GetControl<SpinEdit>("edtCnRowStart");
            edtCnRowEnd = GetControl<SpinEdit>("edtCnRowEnd");
            edtCnColStart = GetControl<SpinEdit>("edtCnColStart");
            edtCnColEnd = GetControl<SpinEdit>("edtCnColEnd");
            edtCnHurdle = GetControl<SpinEdit>("edtCnHurdle");
            edtCnNumber = GetControl<SpinEdit>("edtCnNumber");
            edtCnAssStartcell = GetControl<TextEdit>("edtCnAssStartcell");
            edtCnAssEndcell = GetControl<TextEdit>("edtCnAssEndcell");
            OkButton okButton = GetControl<OkButton>("__okButton1");
            AnalysebyProfitSetAction action = (AnalysebyProfitSetAction)Action;
            btnAnFileDailog.Click += action.btnAnFileOpen;
            btnCnFileDailog.Click += action.btnCnFileOpen;
            okButton.Click += action.FormOk_Click;
        }
    }
}
