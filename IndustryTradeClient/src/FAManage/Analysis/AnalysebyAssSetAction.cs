/*
 * Edits two comma-separated settings lines under the balance-sheet section of
 * FinanceAnalyseCfg.ini: AnalyseFile for the analysed report and ContrastFile for the comparison
 * report. Initialize calls IniSet, which reads both lines, and SplitString spreads each line into
 * eleven text boxes. FormOk_Click runs Check, then joins the same boxes back in the same field
 * order and writes both lines. The two file buttons let the user pick a .gcp report path for
 * either side.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Analysis.Proxy;

namespace IndustryTradeClient.FAManage.Analysis
{
    public class AnalysebyAssSetAction : PageAction<AnalysebyAssSetForm, AnalysebyAssSetServiceProxy>
    {
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            IniSet();
        }

        #endregion

        /// <summary>
        /// The same helper handles reading and writing the ini file, checking whether report files
        /// exist, and showing the file dialog.
        /// </summary>
        ClientCommonLibrary.DalteLin.DalteLinInfo reportInfo = new ClientCommonLibrary.DalteLin.DalteLinInfo();
        private void IniSet()
        {
            // Both keys default to "" when missing, which SplitString turns into an all-empty
            // field set with the default report path.
            string analyseFile = reportInfo.ReadIniConfig("FinanceAnalyseCfg.ini",
             "资产负债表", "AnalyseFile", "");
            string contrastFile = reportInfo.ReadIniConfig("FinanceAnalyseCfg.ini",
             "资产负债表", "ContrastFile", "");
            SplitString(analyseFile, contrastFile);
        }

        private void SplitString(string analyseFile, string contrastFile)
        {
            // This helper supplies the default report path here; Check creates its own for the
            // cell-name check.
            AnalyseComFunc pComFunc = new AnalyseComFunc();

            string[] subStrArray;
            // Padding with commas gives at least 11 fields even for the default "", with missing
            // ones left empty. An empty path falls back to the default report path.
            subStrArray = (analyseFile + new string(',', 10)).Split(new char[] { ',' });
            if (subStrArray[0] == "")
                this.Form.edtAnPath.Text =pComFunc.GetTradeReportPath( "资产负债表.gcp");
            else
                this.Form.edtAnPath.Text = subStrArray[0];
            // Field order: 1-2 column start and end, 3-4 row start and end, 5 hurdle, 6 number,
            // 7-8 asset start and end cells, 9-10 debt start and end cells. FormOk_Click writes
            // them back in this order, and fields past index 10 are ignored.
            this.Form.edtAnColStart.Text = subStrArray[1];
            this.Form.edtAnColEnd.Text = subStrArray[2];
            this.Form.edtAnRowStart.Text = subStrArray[3];
            this.Form.edtAnRowEnd.Text = subStrArray[4];
            this.Form.edtAnHurdle.Text =subStrArray[5];
            this.Form.edtAnNumber.Text = subStrArray[6];
            this.Form.edtAnAssStartcell.Text = subStrArray[7];
            this.Form.edtAnAssEndcell.Text = subStrArray[8];
            this.Form.edtAnDebtStartcell.Text = subStrArray[9];
            this.Form.edtAnDebtEndcell.Text =subStrArray[10];
            string[] CsubStrArray;
            // The contrast line is split the same way, but its fields 7 to 10 fill the controls
            // ending in "Other", not edtCn controls.
            CsubStrArray = (contrastFile + new string(',', 10)).Split(new char[] { ',' });
            if (CsubStrArray[0] == "")
                this.Form.edtCnPath.Text =pComFunc.GetTradeReportPath( "资产负债表.gcp");
            else
                this.Form.edtCnPath.Text = CsubStrArray[0];
            this.Form.edtCnColStart.Text = CsubStrArray[1];
            this.Form.edtCnColEnd.Text = CsubStrArray[2];
            this.Form.edtCnRowStart.Text = CsubStrArray[3];
            this.Form.edtCnRowEnd.Text = CsubStrArray[4];
            this.Form.edtCnHurdle.Text =CsubStrArray[5];
            this.Form.edtCnNumber.Text = CsubStrArray[6];
            this.Form.edtAnAssStartcellOther.Text = CsubStrArray[7];
            this.Form.edtAnAssEndcellOther.Text = CsubStrArray[8];
            this.Form.edtAnDebtStartcellOther.Text = CsubStrArray[9];
            this.Form.edtAnDebtEndcellOther.Text =CsubStrArray[10];
       }

        internal void FormOk_Click(object sender, EventArgs e)
        {
            // Validation runs before either settings line is built and written.
            Check();
            // The eleven placeholders match the field order SplitString reads. A comma typed into
            // any box would add a field and shift every later one when the line is read back.
            string Temp = "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}";
            string AnValue;
            AnValue = string.Format(Temp,this.Form.edtAnPath.Text,this.Form.edtAnColStart.Text,this.Form.edtAnColEnd.Text,this.Form.edtAnRowStart.Text,
                this.Form.edtAnRowEnd.Text ,this.Form.edtAnHurdle.Text,this.Form.edtAnNumber.Text,this.Form.edtAnAssStartcell.Text,
                this.Form.edtAnAssEndcell.Text ,this.Form.edtAnDebtStartcell.Text ,this.Form.edtAnDebtEndcell.Text );
            // Writes to the same file, section and key that IniSet reads, so the next open shows
            // these values.
            reportInfo.WriteIniConfig("FinanceAnalyseCfg.ini",
            "资产负债表", "AnalyseFile", AnValue);
            string tt = "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}";
            string CnValue;
            CnValue = string.Format(tt, this.Form.edtCnPath.Text, this.Form.edtCnColStart.Text, this.Form.edtCnColEnd.Text, this.Form.edtCnRowStart.Text,
                this.Form.edtCnRowEnd.Text, this.Form.edtCnHurdle.Text, this.Form.edtCnNumber.Text, this.Form.edtAnAssStartcellOther.Text,
                this.Form.edtAnAssEndcellOther.Text, this.Form.edtAnDebtStartcellOther.Text, this.Form.edtAnDebtEndcellOther.Text);
            reportInfo.WriteIniConfig("FinanceAnalyseCfg.ini",
            "资产负债表", "ContrastFile", CnValue);
        }

        private void Check()
        {
            // A result of -1 from CheckGraspFileExists counts as a missing file; the box gets
            // focus so the user can pick another path.
            if (reportInfo.CheckGraspFileExists(this.Form.edtAnPath.Text) == -1)
            {
                this.Form.edtAnPath.Focus(true);
                UIUtils.CheckError(true, string.Format("文件{0}不存在，请重新选择分析报表文件。",this.Form.edtAnPath.Text)); 
            }
             if (reportInfo.CheckGraspFileExists(this.Form.edtCnPath.Text) == -1)
            {
                this.Form.edtCnPath.Focus(true);
                UIUtils.CheckError(true, string.Format("文件{0}不存在，请重新选择分析报表文件。",this.Form.edtCnPath.Text)); 
            }
             // The number must lie within the column range, compared as integers. With column
             // start 2 and end 6, a number of 7 or 1 is rejected, while 2 to 6 pass.
             if (AppUtils.ToInt32(this.Form.edtAnNumber.Text) > AppUtils.ToInt32(this.Form.edtAnColEnd.Text) ||
                AppUtils.ToInt32(this.Form.edtAnNumber.Text) < AppUtils.ToInt32(this.Form.edtAnColStart.Text))
             {
                 this.Form.edtAnNumber.Focus(true);
                 UIUtils.CheckError(true, "分析报表文件列次所在行不在列范围内，请重新设置列次所在行。"); 
             }
             // The same range rule applies to the contrast report's number and column boxes.
             if (AppUtils.ToInt32(this.Form.edtCnNumber.Text) > AppUtils.ToInt32(this.Form.edtCnColEnd.Text) ||
                AppUtils.ToInt32(this.Form.edtCnNumber.Text) < AppUtils.ToInt32(this.Form.edtCnColStart.Text))
             {
                 this.Form.edtCnNumber.Focus(true);
                 UIUtils.CheckError(true, "分析报表文件列次所在行不在列范围内，请重新设置列次所在行。");
             }
             AnalyseComFunc pComFunc = new AnalyseComFunc();
             // Of the eight cell boxes, only the analysed report's asset start cell goes through
             // the cell-name check.
             if (!pComFunc.CheckCellName(this.Form.edtAnAssStartcell.Text))
             {
                 this.Form.edtAnAssStartcell.Focus(true);
                 UIUtils.CheckError(true, "分析报表文件主营业务收入本月数单元输入错误。"); 
             }
        }

        internal void btnAnFileOpen(object sender, EventArgs e)
        {
            string path = this.Form.edtAnPath.Text;
            // An empty dialog result keeps the path that was in the box before the dialog opened.
            string DialogPath = reportInfo.GetDialogPath("Grasp Cell Report 2005|*.gcp");
            this.Form.edtAnPath.Text = DialogPath == "" ? path : DialogPath;
        }

        internal void btnCnFileOpen(object sender, EventArgs e)
        {
            string path =this.Form.edtCnPath.Text ;
            string DialogPath = reportInfo.GetDialogPath("Grasp Cell Report 2005|*.gcp");
            this.Form.edtCnPath.Text =  DialogPath == "" ? path : DialogPath;
        }

        #region 构造函数
        public AnalysebyAssSetAction(AnalysebyAssSetForm form)
            : base(form)
        {
        }

        public AnalysebyAssSetAction()
        {
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// 加载页面对象
        /// </summary>
        /// <returns></returns>
        protected override AnalysebyAssSetForm CreateForm()
        {
            return GamlReader.LoadForm<AnalysebyAssSetForm>("FAManage/Analysis/AnalysebyAssSet.gaml");
        }

        #endregion
    }
}
