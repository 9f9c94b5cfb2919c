/*
 * Lets the user pick a balance-sheet report file and a profit report file (.gcp) and the cells
 * that hold each figure, and stores the choices as two comma-separated entries in an INI settings
 * file. Initialize creates the INI/dialog helper (info) and the validation helper (checkFun), then
 * BindData reads both entries and fills the form. Every handler uses these two fields, so they
 * must be set before any handler runs. Saving validates all inputs, writes both entries and closes
 * the form with DoOk. Closing the form disposes info.
 */
using System;
using System.ComponentModel;

using Carpa;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.FAManage.Report;
using IndustryTradeServer.FAManage.Report.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.DalteLin;
using IndustryTradeClient.FAManage.Analysis;

namespace IndustryTradeClient.FAManage.Report
{
	public class FinancialIndexAnalysisSettingAction:PageAction<FinancialIndexAnalysisSettingForm,DepartLossProfitQueryServiceProxy>
	{
		public FinancialIndexAnalysisSettingAction(FinancialIndexAnalysisSettingForm form):base(form)
		{
		}
		
		public FinancialIndexAnalysisSettingAction()
		{
		}

		protected override FinancialIndexAnalysisSettingForm CreateForm()
		{
			return GamlReader.LoadForm<FinancialIndexAnalysisSettingForm>("FAManage/Report/FinancialIndexAnalysisSetting.gaml");
		}
		
		public override void Initialize()
		{
			base.Initialize();
            // Both helpers are created before BindData, which uses info to read the INI and
            // checkFun for the settings file path and the default report paths.
            info = new DalteLinInfo();
            checkFun = new AnalyseComFunc();
            BindData();
		}
        /// <summary>
        /// {0} is the entered path and {1} the report name shown in the message.
        /// </summary>
        const string isFileExist = "文件{0}不存在，请重新选择{1}文件。";
        /// <summary>
        /// {0} names the field that failed the cell-name check.
        /// </summary>
        const string errorMessage = "{0}单元输入错误。";
        private DalteLinInfo info = null;
        private AnalyseComFunc checkFun = null;

        internal void edtSaveClick(object sender, System.EventArgs e)
        {
            // Validation comes before the write, so a failing check is reported before anything
            // reaches the INI file.
            CheckInput();
            SaveInput();
            Form.DoOk();
        }
        /// <summary>
        /// Both browse buttons share this handler, and the sender decides which path box is read
        /// and updated.
        /// </summary>
        internal void edtGainPathClick(object sender, System.EventArgs e)
        {
            // The current text is kept so that a cancelled dialog, which returns an empty path,
            // leaves the box unchanged.
            string filePath = "";
            if (sender == Form.edtAssetPathButton)
                filePath = Form.edtAssetPath.Text;
            else
                filePath = Form.edtGainPath.Text;
            string path = info.GetDialogPath("Grasp Cell Report 2005|*.gcp");
            if (sender == Form.edtAssetPathButton)
                Form.edtAssetPath.Text = (string.IsNullOrEmpty(path)) ? filePath : path;
            else
                Form.edtGainPath.Text = (string.IsNullOrEmpty(path)) ? filePath : path;
        }
        internal void formClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Releases the helper created in Initialize. Any use of info after closing would touch
            // a disposed object.
            info.DoDispose();
        }

        private void BindData()
        {
            // Both keys come from the same section with an empty default, so an empty result means
            // the entry is missing.
            string assetIniInfo = info.ReadIniConfig(checkFun.settingFile, "财务指标分析", "AssetDebtFile", "");
            string gainIniInfo = info.ReadIniConfig(checkFun.settingFile, "财务指标分析", "ProfitFile", "");
            // Both entries must be present, because SetValueFromIni indexes fixed positions in
            // each string.
            UIUtils.CheckError(string.IsNullOrEmpty(assetIniInfo) || string.IsNullOrEmpty(gainIniInfo), "控件安装有问题，请重新安装。");
            SetValueFromIni(assetIniInfo, gainIniInfo);
        }

        private void CheckInput()
        {
            // An empty path and a path for which CheckGraspFileExists returns 0 give the same
            // "file does not exist" message.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAssetPath.Text.Trim()) || info.CheckGraspFileExists(Form.edtAssetPath.Text.Trim()) == 0, string.Format(isFileExist, Form.edtAssetPath.Text.Trim(), "资产负债表"));
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtGainPath.Text.Trim()) || info.CheckGraspFileExists(Form.edtGainPath.Text.Trim()) == 0, string.Format(isFileExist, Form.edtGainPath.Text.Trim(), "利润表"));
            AnalyseComFunc checkFun = new AnalyseComFunc();
            // Each of the seven cell boxes is checked with CheckCellName, and a failure names the
            // field in the message.
            UIUtils.CheckError(!checkFun.CheckCellName(Form.edtAssetCell.Text.Trim()), string.Format(errorMessage, "资产负债表文件流动资产"));
            UIUtils.CheckError(!checkFun.CheckCellName(Form.edtLendCell.Text.Trim()), string.Format(errorMessage, "资产负债表文件流动负债"));
            UIUtils.CheckError(!checkFun.CheckCellName(Form.edtPtypeCell.Text.Trim()), string.Format(errorMessage, "资产负债表文件存货"));
            UIUtils.CheckError(!checkFun.CheckCellName(Form.edtDebitCell.Text.Trim()), string.Format(errorMessage, "资产负债表文件应收账款"));
            UIUtils.CheckError(!checkFun.CheckCellName(Form.edtGetCell.Text.Trim()), string.Format(errorMessage, "利润表文件主营业务收入"));
            UIUtils.CheckError(!checkFun.CheckCellName(Form.edtCostCell.Text.Trim()), string.Format(errorMessage, "利润表文件主营业务成本"));
            UIUtils.CheckError(!checkFun.CheckCellName(Form.edtPureProfitCell.Text.Trim()), string.Format(errorMessage, "利润表文件净利润"));
        }

        private void SaveInput()
        {
            //资产负债表ini的信息
            string iniAssetInfoFormat = "{0},0,0,0,0,0,0,{1},{2},{3},{4}";
            string assetInfo = string.Format(iniAssetInfoFormat, Form.edtAssetPath.Text.Trim(), Form.edtAssetCell.Text.Trim(), Form.edtLendCell.Text.Trim(), Form.edtPtypeCell.Text.Trim(), Form.edtDebitCell.Text.Trim());
            info.WriteIniConfig(checkFun.settingFile, "财务指标分析", "AssetDebtFile", assetInfo);
            //利润表ini的信息
            string iniGainInfoFormat = "{0},0,0,0,0,0,0,{1},{2},{3}";
            // This entry has one cell fewer, so its cells sit at indexes 7 to 9. For example,
            // "a.gcp,0,0,0,0,0,0,B5,B6,B9" puts B5 in the income box.
            string gainInfo = string.Format(iniGainInfoFormat, Form.edtGainPath.Text.Trim(), Form.edtGetCell.Text.Trim(), Form.edtCostCell.Text.Trim(), Form.edtPureProfitCell.Text.Trim());
            info.WriteIniConfig(checkFun.settingFile, "财务指标分析", "ProfitFile", gainInfo);
        }

        private void SetValueFromIni(string assetIniInfo, string gainIniInfo)
        {
            // The asset entry needs at least 11 comma-separated fields and the profit entry at
            // least 10, or the indexing below fails.
            string[] assetInfo = assetIniInfo.Split(',');
            Form.edtAssetCell.Text = assetInfo[7];
            Form.edtLendCell.Text = assetInfo[8];
            Form.edtPtypeCell.Text = assetInfo[9];
            Form.edtDebitCell.Text = assetInfo[10];
            string[] gainInfo = gainIniInfo.Split(',');
            Form.edtGetCell.Text = gainInfo[7];
            Form.edtCostCell.Text = gainInfo[8];
            Form.edtPureProfitCell.Text = gainInfo[9];

            // An empty stored path falls back to the default report file located by
            // GetTradeReportPath.
            Form.edtAssetPath.Text = string.IsNullOrEmpty(assetInfo[0]) ? checkFun.GetTradeReportPath("资产负债表.gcp") : assetInfo[0];
            Form.edtGainPath.Text = string.IsNullOrEmpty(gainInfo[0]) ? checkFun.GetTradeReportPath("利润表.gcp") : gainInfo[0];
        }
	}
}
