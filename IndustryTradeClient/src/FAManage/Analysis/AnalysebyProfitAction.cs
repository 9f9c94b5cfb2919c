/*
 * Compares a profit statement between an analysis period and a contrast period and shows the
 * result in a grid. IniForm reads the period settings from PageParams, builds the grid columns and
 * loads two report definitions from an ini file. Analyse then loads both reports' rows through
 * DalteLinBook and merges them by item number into dataSource. Each merged row carries both
 * amounts, their share of the matching main business income total, and the difference. The
 * condition and settings dialogs rerun the same sequence, and the period strings built for the
 * title labels are also used as print header fields.
 */
using System;
using Galbenia.Windows.Controls;
using IndustryTradeClient.FAManage.Common;
using Galbenia.Windows.Common;
using IndustryTradeServer.FAManage.Common.Proxy;
using IndustryTradeServer.FAManage.Analysis.Proxy;
using ClientCommonLibrary.DalteLin;
using ClientCommonLibrary.Common;
using Carpa.Collections;


namespace IndustryTradeClient.FAManage.Analysis
{
    public class AnalysebyProfitAction: FAManageAction<AnalysebyProfitForm, AnalysebyProfitServiceProxy>
    {
        #region 业务变量定义区
        /// <summary>
        /// Ini file holding the comma-separated definitions read by GetAnalyseCfg under the "利润表"
        /// section.
        /// </summary>
        private const string CfgFile = "FinanceAnalyseCfg.ini";
        private const int digits = 4;//指标计算小数点位数
        /// <summary>
        /// Report definition for the analysis period, filled by GetAnalyseCfg and passed to the
        /// analysis DalteLinBook in Analyse.
        /// </summary>
        private TRepAnalyseInfo FAnalyse = new TRepAnalyseInfo();//分析 
        private TRepAnalyseInfo FContrast = new TRepAnalyseInfo();
        DalteLinInfo reportInfo = new DalteLinInfo();
        /// <summary>
        /// The period codes and the analysis item come from PageParams keys "AsPeriod", "CsPeriod"
        /// and "AsItem". The item selects the month, cumulative or year branch in IniGrid,
        /// ShowConditiontoTitle and the period builders.
        /// </summary>
        private int FAnalysePeriod;
        private int FContrastPeriod;
        private int FAnalyseItem;

        //数据集
        private System.Collections.IList dataSource = new ArrayList();
        /// <summary>
        /// LoadReportData fills this by ref for the analysis period, and WriteGridData divides by
        /// it; when it is zero the structure cells stay empty.
        /// </summary>
        private double dAnMasterInComeTotal;//主营业务收入总额，主要为了计算结构
        private double dCnMasterInComeTotal;//主营业务收入总额，主要为了计算结构
        /// <summary>
        /// Set by ShowConditiontoTitle and reused by LoadPrintMasterData, so both stay empty until
        /// a successful analysis has set the title.
        /// </summary>
        private string FAnalysePeriodStr = "";
        private string FContrastPeriodStr = "";
        #endregion
        #region 业务方法定义区

        #region 界面相关
        public override void Initialize()
        {            
            // IniForm must run before Analyse, because Analyse reads the period fields and report
            // definitions that IniForm sets.
            base.Initialize();   

            IniForm();
            //分析 默认分析读取当月
            if (Analyse())
            {
                Form.grid.Refresh(dataSource);
                ShowConditiontoTitle(); 
            }
            else
            {
                // When the first analysis fails, PageParams is reset to defaults but keeps the
                // period values already read, so the condition dialog opens with them.
                SetDefaultPageParams();
            }
            Form.grid.AllowResetConfig = false;

        }
        /// <summary>
        /// 配置读取失败时如何初始化页面
        /// </summary>
        private void SetDefaultPageParams()
        {
            PageParams.Clear();
            PageParams["FMode"] = 1;
            PageParams["CfgName"] = "利润表";
            PageParams["FAnalyseItem"] = 0;
            PageParams["CMbtCustom08"] = 1;

            PageParams["AsItem"] = FAnalyseItem;
            PageParams["AsPeriod"] = FAnalysePeriod;
            PageParams["CsPeriod"] = FContrastPeriod;
        }
        private void IniForm()
        {
            // Missing keys default to 0. For the contrast period, 0 is shown as the start of the
            // year by ShowConditiontoTitle.
            FAnalysePeriod = PageParams.GetValue<int>("AsPeriod", 0);
            FContrastPeriod = PageParams.GetValue<int>("CsPeriod", 0);
            FAnalyseItem = PageParams.GetValue<int>("AsItem", 0);
            
            IniGrid();
            GetAnalyseCfg();
        }
        /// <summary>
        /// Rebuilds the columns from scratch, including bands. Each DataField must match a key
        /// written by WriteGridData, such as CurTotal or LastRate, or that column shows nothing.
        /// </summary>
        private void IniGrid()
        {
            Form.grid.Clear();
            Form.grid.Columns.Clear();
            Form.grid.RemoveBands();
            Form.grid.Columns.Add(new TextColumn { Caption = "项目", DataField = "DataItem" });
            Column clm;

            // Cases 0 and 1 build the same two period groups and differ only in the item passed to
            // FormatAnalysePeriod for the captions. Any other item value leaves only the item
            // column and the difference group.
            switch (FAnalyseItem)
            {

                case 0://月
                    clm = new Column { Caption = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FAnalysePeriod) };
                    clm.Children.Add(new XWNumberColumn { DataField = "CurTotal", Caption = "金额", DisplayEmptyForZero = true, ReportField = "本期金额", DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
                    clm.Children.Add(new TextColumn { DataField = "CurRate", Caption = "结构", ReportField = "本期结构" });
                    Form.grid.Columns.Add(clm);

                    clm = new Column { Caption = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FContrastPeriod) };
                    clm.Children.Add(new XWNumberColumn { DataField = "LastTotal", Caption = "金额", ReportField = "对比金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
                    clm.Children.Add(new TextColumn { DataField = "LastRate", Caption = "结构", ReportField = "对比结构" });
                    Form.grid.Columns.Add(clm);

                    break;
                case 1://累计
                    #region 累计方式
                    AnalyseComFunc acf = new AnalyseComFunc();
                    clm = new Column { Caption = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FAnalysePeriod) };
                    clm.Children.Add(new XWNumberColumn { DataField = "CurTotal", Caption = "金额", ReportField = "本期金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
                    clm.Children.Add(new TextColumn { DataField = "CurRate", Caption = "结构", ReportField = "本期结构" });
                    Form.grid.Columns.Add(clm);

                    clm = new Column { Caption = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FContrastPeriod) };
                    clm.Children.Add(new XWNumberColumn { DataField = "LastTotal", Caption = "金额", ReportField = "对比金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
                    clm.Children.Add(new TextColumn { DataField = "LastRate", Caption = "结构", ReportField = "对比结构" });
                    Form.grid.Columns.Add(clm);
                    #endregion
                    break;
            }
            // The difference group is added for every item value, after the period groups.
            clm = new Column { Caption = "结构增减" };
            clm.Children.Add(new XWNumberColumn { DataField = "DiffTotal", Caption = "金额", ReportField = "增减金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
            clm.Children.Add(new TextColumn { DataField = "DiffRate", Caption = "结构", ReportField = "增减结构" });
            Form.grid.Columns.Add(clm);

        }
        /// <summary>
        /// Builds the two label texts for the current item. Month and cumulative items format the
        /// real periods, while a contrast period of 0 becomes "本年年初". The year item formats the
        /// freshly cleared strings, so it yields just "本年" and "本年年初".
        /// </summary>
        private void ShowConditiontoTitle()
        {
            FAnalysePeriodStr = "";
            FContrastPeriodStr = "";
            switch (FAnalyseItem)
            {
                case (int)PeriodType.Month:
                    FAnalysePeriodStr = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FAnalysePeriod);
                    if (FContrastPeriod == 0) // 对比年度年初；
                        FContrastPeriodStr = string.Format("{0}本年年初", FContrastPeriodStr);
                    else
                        FContrastPeriodStr = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FContrastPeriod);
                    break;
                case (int)PeriodType.Accumulat:
                    AnalyseComFunc acf = new AnalyseComFunc();
                    FAnalysePeriodStr = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FAnalysePeriod);
                    if (FContrastPeriod == 0) // 对比年度年初；
                        FContrastPeriodStr = string.Format("{0}本年年初", FContrastPeriodStr);
                    else
                        FContrastPeriodStr = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FContrastPeriod);
                    break;
                case (int)PeriodType.Year:
                    FAnalysePeriodStr = string.Format("{0}本年", FAnalysePeriodStr);
                    FContrastPeriodStr = string.Format("{0}本年年初", FContrastPeriodStr);
                    break;
            }
            Form.label1.Text = string.Format("分析期间：{0}", FAnalysePeriodStr);
            Form.label2.Text = string.Format("对比期间：{0}", FContrastPeriodStr);
        }
        /// <summary>
        /// 更新基本环境配置(报表及行列数据)
        /// </summary>
        private void GetAnalyseCfg()
        {
            // sFile is the fallback report path for both definitions when the ini entry names no
            // file.
            AnalyseComFunc acf = new AnalyseComFunc();
            string sFile = acf.GetTradeReportPath("利润表.gcp");
            string sAnalyseInfo;
            string sContrastInfo;

            //分析

            sAnalyseInfo = reportInfo.ReadIniConfig(CfgFile, "利润表", "AnalyseFile", "");
            // Appending eight commas guarantees at least nine parts, so indexes 0 to 8 exist even
            // for an empty or short entry. For example, "a.gcp,1,5" splits into "a.gcp", "1", "5"
            // and blanks, and the blanks become 0 through StrToIntDef.
            string[] ArrA1 = (sAnalyseInfo + ",,,,,,,,").Split(',');
            FAnalyse.rasName = "利润表";
            FAnalyse.rasFileName = string.IsNullOrEmpty(ArrA1[0].Trim()) ? sFile : ArrA1[0].Trim();
            FAnalyse.rasColStart = BasicFun.StrToIntDef(ArrA1[1], 0);
            FAnalyse.rasColEnd = BasicFun.StrToIntDef(ArrA1[2], 0);
            FAnalyse.rasRowStart = BasicFun.StrToIntDef(ArrA1[3], 0);
            FAnalyse.rasRowEnd = BasicFun.StrToIntDef(ArrA1[4], 0);
            FAnalyse.rasHurdle = BasicFun.StrToIntDef(ArrA1[5], 0);
            FAnalyse.rasNumberCol = BasicFun.StrToIntDef(ArrA1[6], 0);
            FAnalyse.rasTotalStart1 = ArrA1[7];
            FAnalyse.rasTotalEnd1 = ArrA1[8];
            // Only the first total range comes from the ini entry; the second is always cleared.
            FAnalyse.rasTotalStart2 = "";
            FAnalyse.rasTotalEnd2 = "";
            //对比

            sContrastInfo = reportInfo.ReadIniConfig(CfgFile, "利润表", "ContrastFile", "");

            // Same layout and padding as the analysis entry, read from the "ContrastFile" key.
            string[] ArrB1 = (sContrastInfo + ",,,,,,,,").Split(',');
            FContrast.rasName = "利润表";
            FContrast.rasFileName = string.IsNullOrEmpty(ArrB1[0].Trim()) ? sFile : ArrB1[0].Trim();
            FContrast.rasColStart = BasicFun.StrToIntDef(ArrB1[1], 0);
            FContrast.rasColEnd = BasicFun.StrToIntDef(ArrB1[2], 0);
            FContrast.rasRowStart = BasicFun.StrToIntDef(ArrB1[3], 0);
            FContrast.rasRowEnd = BasicFun.StrToIntDef(ArrB1[4], 0);
            FContrast.rasHurdle = BasicFun.StrToIntDef(ArrB1[5], 0);
            FContrast.rasNumberCol = BasicFun.StrToIntDef(ArrB1[6], 0);
            FContrast.rasTotalStart1 = ArrB1[7];
            FContrast.rasTotalEnd1 = ArrB1[8];
            FContrast.rasTotalStart2 = "";
            FContrast.rasTotalEnd2 = "";
        }
        #endregion
        #region 取数和插王赋值

        /// <summary>
        /// 分析
        /// </summary>
        /// <returns></returns>
        private bool Analyse()
        {

            bool AnalyseOk = false;
            bool ContrastOk = false;
            // Each period has its own book built from its own period code and definition; both
            // take the "IniOver" flag from ServerContext.
            DalteLinData anData = new DalteLinData();
            DalteLinData cnData = new DalteLinData();
            DalteLinBook BookA = new DalteLinBook(FAnalysePeriod, AppUtils.ToBoolean(ServerContext["IniOver"]), FAnalyse);
            DalteLinBook BookC = new DalteLinBook(FContrastPeriod, AppUtils.ToBoolean(ServerContext["IniOver"]), FContrast);

            // The analysis side is checked and loaded first. Any failure shows a message and
            // returns false before the contrast book is touched, leaving dataSource as it was.
            if (!BookA.CheckReportFileExists())
            {
                MessageBox.Show(string.Format("利润表文件“{0}”没有找到，请重新设置。", FAnalyse.rasFileName));
                return false;
            }
            // Three slots are filled by GetAnalysePeriod before LoadReportData reads them.
            System.Collections.IList arrA = new ArrayList();
            arrA.Add(0);
            arrA.Add(0);
            arrA.Add(0);
            GetAnalysePeriod(ref arrA);
            // Reset before loading, so a value from a previous run cannot carry into this one's
            // structure percentages.
            dAnMasterInComeTotal = 0;
            anData = BookA.LoadReportData(ref AnalyseOk, arrA, ref dAnMasterInComeTotal);
            if (!AnalyseOk)
            {
                MessageBox.Show("没有对应期间的分析报表数据页，不能对比。");
                return false;
            }
            else
            {
                if (!BookC.CheckReportFileExists())
                {
                    MessageBox.Show(string.Format("利润表文件“{0}”没有找到，请重新设置。", FContrast.rasFileName));
                    return false;
                }
                System.Collections.IList arrC = new ArrayList();
                arrC.Add(0);
                arrC.Add(0);
                arrC.Add(0);
                GetContrastPeriod(ref arrC);
                dCnMasterInComeTotal = 0;
                cnData = BookC.LoadReportData(ref ContrastOk, arrC, ref dCnMasterInComeTotal);
                if (!ContrastOk)
                {
                    MessageBox.Show("没有对应期间的对比报表数据页，不能对比。");
                    return false;
                }

                //2线表对照输出
                if (dataSource.Count != 0) dataSource.Clear();
                // r walks the analysis rows, c marks the next contrast row not yet written, and p
                // is the position of the current analysis item in the contrast report. For
                // analysis A,B,C and contrast X,A,C, A finds p=1, so X is written as
                // contrast-only, then A is paired. B has p=-1 and is written with contrast 0, then
                // C pairs with p=2, giving X, A, B, C.
                int r = 0;
                int c = 0;
                int p = 0;
                while (r <= anData.Count - 1)
                {
                    string AnId = anData.ItemNumber[r];
                    p = cnData.IndexOfItemsNumber(AnId);
                    // The item exists only in the analysis report, so its contrast amount is
                    // written as 0 and c stays put.
                    if (p < 0)
                    {
                        //对比报表中没有此项目，状态：往对比报表追加
                        WriteGridData(1, anData.Items[r].Text, anData.Items[r].Total, 0);
                        r++;
                        continue;
                    }
                    else if (r < p)
                    {
                        //实际锁定在两个表（分析/对比）如果在第一个表中找到位置，要输出这项数据。必须先输出对比报表开始锁定的项目；
                        while (c < p)
                        {
                            WriteGridData(1, cnData.Items[c].Text, 0, cnData.Items[c].Total);
                            c++;
                        }
                        //直到对比报表中开始锁定的项目被定位到
                        if (c == p)
                        {
                            // Guard so that cnData.Items[c] is only read while c is inside the
                            // contrast list.
                            if (!(c < cnData.Count))
                            {
                                r++;
                                continue;
                            }
                            WriteGridData(1, anData.Items[r].Text, anData.Items[r].Total, cnData.Items[c].Total);
                            r++;
                            c++;
                        }
                        else
                        {
                            WriteGridData(1, anData.Items[r].Text, anData.Items[r].Total, cnData.Items[p].Total);
                            r++;
                        }
                    }
                    else if (r >= p)
                    {
                        // Contrast rows before p that were not yet written are emitted first as
                        // contrast-only rows, keeping the contrast order.
                        while (c < p)
                        {
                            WriteGridData(1, cnData.Items[c].Text, 0, cnData.Items[c].Total);
                            c++;
                        }
                        if (!(p < cnData.Count))
                        {
                            r++;
                            continue;
                        }
                        WriteGridData(1, anData.Items[r].Text, anData.Items[r].Total, cnData.Items[p].Total);
                        r++;
                        // c advances only when the paired contrast row is the next unwritten one,
                        // so that row is not written again by a later flush or by the tail loop.
                        if (c == p) c++;
                    }

                }//end while
                // Contrast rows left after every analysis row is handled appear at the end, with
                // analysis amount 0.
                while (c <= cnData.Count - 1)
                {
                    WriteGridData(1, cnData.Items[c].Text, 0, cnData.Items[c].Total);
                    c++;
                }
                IniGrid();//重新初始化显示，怪网格导出不正常
                // Reloading the definitions after IniGrid keeps FAnalyse and FContrast in step
                // with the ini file before the next run.
                GetAnalyseCfg();
                return true;

            }
        }
        /// <summary>
        /// Fills the three period slots used by the analysis book. Month puts the chosen period in
        /// slot 0 and CurrentYear*100 in the others; any item other than month or cumulative puts
        /// CurrentYear*100 in all three.
        /// </summary>
        private void GetAnalysePeriod(ref System.Collections.IList arrPeriod)
        {
            switch (FAnalyseItem)
            {
                case (int)PeriodType.Month:
                    arrPeriod[0] = FAnalysePeriod;
                    arrPeriod[1] = AppUtils.ToInt32(ServerContext["CurrentYear"]) * 100;
                    arrPeriod[2] = AppUtils.ToInt32(ServerContext["CurrentYear"]) * 100;
                    break;
                case (int)PeriodType.Accumulat:
                    //当前期间即季度内月数:
                    arrPeriod[2] = (FAnalysePeriod / 100) * 100 + (FAnalysePeriod % 100) * 3;
                    //前个期间即上个季度数
                    arrPeriod[1] = Service.GetPrePeriod(AppUtils.ToInt32(arrPeriod[2]));
                    //当前年度前个期间即上个年度数
                    arrPeriod[0] = Service.GetPrePeriod(AppUtils.ToInt32(arrPeriod[1]));
                    break;
                default:
                    arrPeriod[0] = AppUtils.ToInt32(ServerContext["CurrentYear"]) * 100;
                    arrPeriod[1] = AppUtils.ToInt32(ServerContext["CurrentYear"]) * 100;
                    arrPeriod[2] = AppUtils.ToInt32(ServerContext["CurrentYear"]) * 100;
                    break;
            }
        }
        /// <summary>
        /// Mirrors GetAnalysePeriod but uses FContrastPeriod, so both books get periods built the
        /// same way.
        /// </summary>
        private void GetContrastPeriod(ref System.Collections.IList arrPeriod)
        {
            switch (FAnalyseItem)
            {
                case (int)PeriodType.Month:
                    arrPeriod[0] = FContrastPeriod;
                    arrPeriod[1] = AppUtils.ToInt32(ServerContext["CurrentYear"]) * 100;
                    arrPeriod[2] = AppUtils.ToInt32(ServerContext["CurrentYear"]) * 100;
                    break;
                case (int)PeriodType.Accumulat:
                    //当前期间即季度内月数:
                    arrPeriod[2] = (FContrastPeriod / 100) * 100 + (FContrastPeriod % 100) * 3;
                    //前个期间即上个季度数
                    arrPeriod[1] = Service.GetPrePeriod(AppUtils.ToInt32(arrPeriod[2]));
                    //当前年度前个期间即上个年度数
                    arrPeriod[0] = Service.GetPrePeriod(AppUtils.ToInt32(arrPeriod[1]));
                    break;
                default:
                    arrPeriod[0] = AppUtils.ToInt32(ServerContext["CurrentYear"]) * 100;
                    arrPeriod[1] = AppUtils.ToInt32(ServerContext["CurrentYear"]) * 100;
                    arrPeriod[2] = AppUtils.ToInt32(ServerContext["CurrentYear"]) * 100;
                    break;
            }
        }
        /// <summary>
        /// Adds one grid row. The amounts are stored as two-decimal strings. Each share is the
        /// amount divided by its period's main income total, using digits places, and is left empty
        /// when either value is zero.
        /// </summary>
        private void WriteGridData(int nHur, string AName, double AValue, double CValue)
        {
            double dAnValue = 0;
            double dCnValue = 0;
            IHashObject dataInfo = new HashObject();

            dataInfo["DataItem"] = AName;
            dataInfo["CurTotal"] = AValue.ToString("f2");
            if (BasicFun.IsZero(AValue) || BasicFun.IsZero(dAnMasterInComeTotal))
                dataInfo["CurRate"] = "";
            else
            {
                // For an amount of 250 and a total of 1000, the ratio is 0.25 and the cell shows
                // "25.00%".
                dAnValue = BasicFun.FloatToFloatBit(AValue / dAnMasterInComeTotal, digits);
                dataInfo["CurRate"] = string.Format("{0}%", (dAnValue * 100).ToString("f2"));

            }
            dataInfo["LastTotal"] = CValue.ToString("f2");
            if (BasicFun.IsZero(CValue) || BasicFun.IsZero(dCnMasterInComeTotal))
                dataInfo["LastRate"] = "";
            else
            {
                dCnValue = BasicFun.FloatToFloatBit(CValue / dCnMasterInComeTotal, digits);
                dataInfo["LastRate"] = string.Format("{0}%", (dCnValue * 100).ToString("f2"));

            }
            // The difference amount is always written. The difference share uses the two ratios,
            // which stay 0 when their side was empty. For example, 0.25 and 0.20 give "5.00%", and
            // equal ratios give an empty cell.
            dataInfo["DiffTotal"] = (AValue - CValue).ToString("f2");
            if (!BasicFun.IsZero(dAnValue - dCnValue))
                dataInfo["DiffRate"] = string.Format("{0}%", ((dAnValue - dCnValue) * 100).ToString("f2"));
            else
                dataInfo["DiffRate"] = "";
            dataSource.Add(dataInfo);
        }

        #endregion



        #endregion
        public AnalysebyProfitAction(AnalysebyProfitForm form) : base(form) { }
        public AnalysebyProfitAction() { }
        /// <summary>
        /// Loads the form layout from its gaml resource; the base class uses this when no form is
        /// supplied.
        /// </summary>
        protected override AnalysebyProfitForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<AnalysebyProfitForm>("FAManage/Analysis/AnalysebyProfit.gaml");
        }
        #region Action处理函数
        internal void btnSet_Click(object sender, EventArgs e)
        {
            AnalysebyProfitSetAction action = new AnalysebyProfitSetAction();
            action.Form.ShowModal();
            // On Ok, the definitions and grid are rebuilt from the current PageParams before
            // analysing again. Unlike the condition dialog, nothing is restored if the analysis
            // fails.
            action.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                IniForm();

                //分析 默认分析读取当月
                if (Analyse())
                {
                    Form.grid.Refresh(dataSource);
                    ShowConditiontoTitle();
                }
            };
        }
        internal void btnCond_Click(object sender, EventArgs e)
        {
            var analysebyCond = new AnalysebyCondAction();
            // The dialog edits a clone, so the action's PageParams change only when Ok is
            // confirmed.
            analysebyCond.Form.PageParams = PageParams.Clone();
            analysebyCond.Form.ShowModal();
            // A copy of the current conditions is kept so that they can be put back if the new
            // ones cannot be analysed.
            Carpa.Collections.IHashObject oldPageParams = PageParams.Clone();
            analysebyCond.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                PageParams = analysebyCond.Form.PageParams.Clone();

                FAnalysePeriod = PageParams.GetValue<int>("AsPeriod", 0);
                FContrastPeriod = PageParams.GetValue<int>("CsPeriod", 0);
                FAnalyseItem = PageParams.GetValue<int>("AsItem", 0);
                // The report definitions are not reloaded here, so only the periods and item
                // change.
                if (Analyse())
                {
                    Form.grid.Refresh(dataSource);
                    ShowConditiontoTitle();
                }
                else
                {
                    // On failure, the grid and labels are rebuilt from the rejected conditions
                    // before the saved PageParams and period fields are restored.
                    IniGrid();
                    ShowConditiontoTitle();
                    PageParams = oldPageParams.Clone();
                    FAnalysePeriod = PageParams.GetValue<int>("AsPeriod", 0);
                    FContrastPeriod = PageParams.GetValue<int>("CsPeriod", 0);
                    FAnalyseItem = PageParams.GetValue<int>("AsItem", 0);
                }
            };
        }
        internal void gridAfterReset(object sender, EventArgs e)
        {
            // Refreshes the grid with its own current data source after a reset.
            Form.grid.Refresh(Form.grid.DataSource);
        }

        #endregion
        //报表打印
        protected override void LoadPrintMasterData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // Adds the period strings set by ShowConditiontoTitle as print header fields.
            AddMasterField("分析期间", FAnalysePeriodStr, ref e);
            AddMasterField("对比期间", FContrastPeriodStr, ref e);
        }

        //关闭报表查询窗口
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            // Closes the query form.
            Form.Close();
        }
    }
}
