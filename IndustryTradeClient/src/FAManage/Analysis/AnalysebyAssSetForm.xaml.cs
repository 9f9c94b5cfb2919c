/*
 * Binds the controls of a form holding two parallel groups of settings, one prefixed An and one
 * prefixed Cn. Each group has a path box, a file-dialog button, row and column start/end spin
 * editors, and Hurdle and Number spin editors. The form also has two sets of asset and debt cell
 * text boxes. InitializeAction fetches each control by its markup name into a field, then casts
 * base.Action to AnalysebyAssSetAction and routes the two file buttons and the OK button to that
 * action. The form itself neither reads nor checks any of the values.
 */
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Analysis
{
    public class AnalysebyAssSetForm : Form
    {
		/// <summary>
		/// These fields stay null until InitializeAction assigns them, so nothing may read them
		/// before that call.
		/// </summary>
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
		internal TextEdit edtAnDebtStartcell;
		internal TextEdit edtAnDebtEndcell;
		internal TextEdit edtCnPath;
		internal Button btnCnFileDailog;
		internal SpinEdit edtCnRowStart;
		internal SpinEdit edtCnRowEnd;
		internal SpinEdit edtCnColStart;
		internal SpinEdit edtCnColEnd;
		internal SpinEdit edtCnHurdle;
		internal SpinEdit edtCnNumber;
		/// <summary>
		/// These four carry the An prefix although they follow the Cn fields. The string key passed
		/// to GetControl, not the field name, ties each field to its control.
		/// </summary>
		internal TextEdit edtAnAssStartcellOther;
		internal TextEdit edtAnAssEndcellOther;
		internal TextEdit edtAnDebtStartcellOther;
		internal TextEdit edtAnDebtEndcellOther;
		protected override void InitializeAction()
		{
			this.edtAnPath = base.GetControl<TextEdit>("edtAnPath");
			this.btnAnFileDailog = base.GetControl<Button>("btnAnFileDailog");
			this.edtAnRowStart = base.GetControl<SpinEdit>("edtAnRowStart");
			this.edtAnRowEnd = base.GetControl<SpinEdit>("edtAnRowEnd");
			this.edtAnColStart = base.GetControl<SpinEdit>("edtAnColStart");
			this.edtAnColEnd = base.GetControl<SpinEdit>("edtAnColEnd");
			this.edtAnHurdle = base.GetControl<SpinEdit>("edtAnHurdle");
			this.edtAnNumber = base.GetControl<SpinEdit>("edtAnNumber");
			this.edtAnAssStartcell = base.GetControl<TextEdit>("edtAnAssStartcell");
			this.edtAnAssEndcell = base.GetControl<TextEdit>("edtAnAssEndcell");
			this.edtAnDebtStartcell = base.GetControl<TextEdit>("edtAnDebtStartcell");
			this.edtAnDebtEndcell = base.GetControl<TextEdit>("edtAnDebtEndcell");
			this.edtCnPath = base.GetControl<TextEdit>("edtCnPath");
			this.btnCnFileDailog = base.GetControl<Button>("btnCnFileDailog");
			this.edtCnRowStart = base.GetControl<SpinEdit>("edtCnRowStart");
			this.edtCnRowEnd = base.GetControl<SpinEdit>("edtCnRowEnd");
			this.edtCnColStart = base.GetControl<SpinEdit>("edtCnColStart");
			this.edtCnColEnd = base.GetControl<SpinEdit>("edtCnColEnd");
			this.edtCnHurdle = base.GetControl<SpinEdit>("edtCnHurdle");
			this.edtCnNumber = base.GetControl<SpinEdit>("edtCnNumber");
			this.edtAnAssStartcellOther = base.GetControl<TextEdit>("edtAnAssStartcellOther");
			this.edtAnAssEndcellOther = base.GetControl<TextEdit>("edtAnAssEndcellOther");
			this.edtAnDebtStartcellOther = base.GetControl<TextEdit>("edtAnDebtStartcellOther");
			this.edtAnDebtEndcellOther = base.GetControl<TextEdit>("edtAnDebtEndcellOther");
			// The OK button is only needed to attach a handler, so it lives in a local rather than
			// a field.
			OkButton okButton = base.GetControl<OkButton>("__okButton1");
			// The explicit cast throws InvalidCastException if the form was given any other action
			// type, and no handler below is attached in that case.
			AnalysebyAssSetAction analysebyAssSetAction = (AnalysebyAssSetAction)base.Action;
			// Each file button gets its own handler, one for the An path box and one for the Cn
			// path box.
			this.btnAnFileDailog.Click += new System.EventHandler(analysebyAssSetAction.btnAnFileOpen);
			this.btnCnFileDailog.Click += new System.EventHandler(analysebyAssSetAction.btnCnFileOpen);
			okButton.Click += new System.EventHandler(analysebyAssSetAction.FormOk_Click);
		}
    }
}
