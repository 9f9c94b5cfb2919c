/*
 * Edits the profit-statement analysis settings stored in FinanceAnalyseCfg.ini, section 利润表, under
 * AnalyseFile and ContrastFile. On initialization each value is split on commas into nine fields
 * that fill the form's analysis and contrast edit boxes. An empty path falls back to the trade
 * report path of 利润表.gcp. On OK the inputs are checked and both sets are joined back in the same
 * nine-field order, so reading and writing must keep that order matched. The browse buttons
 * replace a path only when the dialog returns a non-empty one.
 */
using System;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.FAManage.Analysis.Proxy;
using ClientCommonLibrary.DalteLin;
using ClientCommonLibrary.Common;
using CommonClient;

namespace IndustryTradeClient.FAManage.Analysis
{
    public class AnalysebyProfitSetAction : PageAction<AnalysebyProfitSetForm, AnalysebyProfitSetServiceProxy>
    {
        /// <summary>
        /// Shared by reading and writing the ini file, checking report files and showing the file
        /// dialog.
        /// </summary>
        private DalteLinInfo reportInfo = new DalteLinInfo();

        public AnalysebyProfitSetAction(AnalysebyProfitSetForm form)
            : base(form)
        { }

        public AnalysebyProfitSetAction() { }

        protected override AnalysebyProfitSetForm CreateForm()
        {
            return GamlReader.LoadForm<AnalysebyProfitSetForm>("FAManage/Analysis/AnalysebyProfitSet.gaml");
        }

        public override void Initialize()
        {
             base.Initialize();
             // Runs after base initialization so the form's edit boxes can be filled from the
             // stored settings.
             IniSet();
        }
        
        /// <summary>
        /// 初始化设置
        /// </summary>
        private void IniSet()
        {
            // A missing key yields the empty default, which SplitString turns into nine empty
            // fields with the default path.
            string analyseFile = reportInfo.ReadIniConfig(@"FinanceAnalyseCfg.ini", "利润表", "AnalyseFile", "");
            string contrastFile = reportInfo.ReadIniConfig(@"FinanceAnalyseCfg.ini", "利润表", "ContrastFile", "");
            
            SplitString(analyseFile, contrastFile);
        }

        /// <summary>
        ///分解分析报表和对比报表设置
        /// </summary>
        /// <param name="analyseFile">分析报表设置</param>
        /// <param name="contrastFile">对比报表设置</param>
        private void SplitString(string analyseFile, string contrastFile)
        {
            AnalyseComFunc analyseFunc = new AnalyseComFunc();
            // Padding with commas gives at least nine fields even for the default "", with missing
            // ones left empty; a stored value holds nine fields: path, column start
            // and end, row start and end, hurdle, number, start cell, end cell.
            string[] analyseFields = (analyseFile + ",,,,,,,,").Split(',');
            // An empty stored path falls back to the trade report path for 利润表.gcp.
            if (analyseFields[0] == "")
                this.Form.edtAnPath.Text = analyseFunc.GetTradeReportPath("利润表.gcp");
            else
                this.Form.edtAnPath.Text = analyseFields[0];

            this.Form.edtAnColStart.Text = analyseFields[1];
            this.Form.edtAnColEnd.Text = analyseFields[2];
            this.Form.edtAnRowStart.Text = analyseFields[3];
            this.Form.edtAnRowEnd.Text = analyseFields[4];
            this.Form.edtAnHurdle.Text = analyseFields[5];
            this.Form.edtAnNumber.Text = analyseFields[6];
            this.Form.edtAnAssStartcell.Text = analyseFields[7];
            this.Form.edtAnAssEndcell.Text = analyseFields[8];

            // Same nine-field layout as the analysis setting, padded the same way when fewer than nine
            // fields are stored.
            string[] contrastFields = (contrastFile + ",,,,,,,,").Split(',');
            // The contrast path falls back to the same default report as the analysis path.
            if (contrastFields[0] == "")
                this.Form.edtCnPath.Text = analyseFunc.GetTradeReportPath("利润表.gcp");
            else
                this.Form.edtCnPath.Text = contrastFields[0];

            this.Form.edtCnColStart.Text = contrastFields[1];
            this.Form.edtCnColEnd.Text = contrastFields[2];
            this.Form.edtCnRowStart.Text = contrastFields[3];
            this.Form.edtCnRowEnd.Text = contrastFields[4];
            this.Form.edtCnHurdle.Text = contrastFields[5];
            this.Form.edtCnNumber.Text = contrastFields[6];
            this.Form.edtCnAssStartcell.Text = contrastFields[7];
            this.Form.edtCnAssEndcell.Text = contrastFields[8];

        }

        /// <summary>
        ///确定按钮被单击
        /// </summary>
        internal void FormOk_Click(object sender, EventArgs e)
        {
            //进行输入有效性检查
            Check();

            // Nine placeholders match the nine fields SplitString reads back; a value holding a
            // comma would split into extra fields on the next read.
            string strFormat1 = "{0},{1},{2},{3},{4},{5},{6},{7},{8}";
            object[] objArr1 = new object[] { this.Form.edtAnPath.Text, this.Form.edtAnColStart.Text, this.Form.edtAnColEnd.Text, this.Form.edtAnRowStart.Text, 
                this.Form.edtAnRowEnd.Text, this.Form.edtAnHurdle.Text, this.Form.edtAnNumber.Text, this.Form.edtAnAssStartcell.Text, this.Form.edtAnAssEndcell.Text };
            string strTemp1 = string.Format(strFormat1, objArr1);
            // Writing starts once Check returns; each failed test in Check focuses the offending
            // box and calls UIUtils.CheckError with true.
            reportInfo.WriteIniConfig(@"FinanceAnalyseCfg.ini", "利润表", "AnalyseFile", strTemp1);

            string strFormat2 = "{0},{1},{2},{3},{4},{5},{6},{7},{8}";
            object[] objArr2 = new object[] { this.Form.edtCnPath.Text, this.Form.edtCnColStart.Text, this.Form.edtCnColEnd.Text, this.Form.edtCnRowStart.Text, 
                this.Form.edtCnRowEnd.Text, this.Form.edtCnHurdle.Text, this.Form.edtCnNumber.Text, this.Form.edtCnAssStartcell.Text, this.Form.edtCnAssEndcell.Text };
            string strTemp2 = string.Format(strFormat2, objArr2);
            reportInfo.WriteIniConfig(@"FinanceAnalyseCfg.ini", "利润表", "ContrastFile", strTemp2);
        }

        /// <summary>
        /// 进行输入有效性检查
        /// </summary>
        private void Check()
        {
            //分析报表文件不存在
            if (reportInfo.CheckGraspFileExists(this.Form.edtAnPath.Text) == -1)
            {
                // A result of -1 from CheckGraspFileExists is treated as a missing file.
                this.Form.edtAnPath.Focus(true);
                UIUtils.CheckError(true, string.Format("文件{0}不存在，请重新选择分析报表文件。", this.Form.edtAnPath.Text));
            }
            //对比报表文件不存在
            if (reportInfo.CheckGraspFileExists(this.Form.edtCnPath.Text) == -1)
            {
                this.Form.edtCnPath.Focus(true);
                UIUtils.CheckError(true, string.Format("文件{0}不存在，请重新选择分析报表文件。", this.Form.edtCnPath.Text));
            }
            //检查分析报表文件列次
            if (AppUtils.ToInt32(this.Form.edtAnNumber.Text) > AppUtils.ToInt32(this.Form.edtAnColEnd.Text)
                || AppUtils.ToInt32(this.Form.edtAnNumber.Text) < AppUtils.ToInt32(this.Form.edtAnColStart.Text))
            {
                // The number must lie within the column range after integer conversion: with start
                // 2 and end 5, a number of 6 or 1 fails.
                this.Form.edtAnNumber.Focus(true);
                UIUtils.CheckError(true, "分析报表文件列次所在行不在列范围内，请重新设置列次所在行。");
            }
            //检查对比报表文件列次
            if (AppUtils.ToInt32(this.Form.edtCnNumber.Text) > AppUtils.ToInt32(this.Form.edtCnColEnd.Text)
                || AppUtils.ToInt32(this.Form.edtCnNumber.Text) < AppUtils.ToInt32(this.Form.edtCnColStart.Text))
            {
                this.Form.edtCnNumber.Focus(true);
                UIUtils.CheckError(true, "分析报表文件列次所在行不在列范围内，请重新设置列次所在行。");
            }

            // Only the start cells are validated; the end cells are saved as entered.
            AnalyseComFunc analyseFunc = new AnalyseComFunc();
            //检查分析报表文件主营业务收入本月数单元
            if (!analyseFunc.CheckCellName(this.Form.edtAnAssStartcell.Text))
            {
                this.Form.edtAnAssStartcell.Focus(true);
                UIUtils.CheckError(true, "分析报表文件主营业务收入本月数单元输入错误。");
            }
            //检查对比报表文件主营业务收入本月数单元
            if (!analyseFunc.CheckCellName(this.Form.edtCnAssStartcell.Text))
            {
                this.Form.edtCnAssStartcell.Focus(true);
                UIUtils.CheckError(true, "对比报表文件主营业务收入本月数单元输入错误。");
            }
        }

        /// <summary>
        /// 浏览分析报表文件所在路径
        /// </summary>
        internal void btnAnFileOpen(object sender, EventArgs e)
        {
            string strOldPath = this.Form.edtAnPath.Text;
            string strPath = reportInfo.GetDialogPath("Grasp Cell Report 2005|*.gcp");
            // An empty dialog result keeps the old path, so cancelling leaves the box unchanged.
            this.Form.edtAnPath.Text = (strPath == "" ? strOldPath : strPath);

        }

        /// <summary>
        /// 浏览对比报表文件所在路径
        /// </summary>
        internal void btnCnFileOpen(object sender, EventArgs e)
        {
            string strOldPath = this.Form.edtCnPath.Text;
            string strPath = reportInfo.GetDialogPath("Grasp Cell Report 2005|*.gcp");
            // Same as the analysis browse: an empty result keeps the previous contrast path.
            this.Form.edtCnPath.Text = (strPath == "" ? strOldPath : strPath);
        }

    }
}
