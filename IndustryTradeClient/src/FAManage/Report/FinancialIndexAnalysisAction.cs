/*
 * Computes eight financial ratios for a chosen accounting period and shows them in a four-column
 * grid. The values come from cells of a balance-sheet file and an income-statement file, read
 * through a report reader. File paths and cell names come from two comma-separated entries in a
 * settings file. The period comes from SetCondition (month, quarter or year per GetAnalysePeriod)
 * and SetValue in PageParams; the arithmetic treats SetValue as year × 100 plus a month or quarter
 * number. Every failed check goes through ShowMessege, which puts the last successful pair back
 * into PageParams. The reader is created in Initialize and disposed when the form closes.
 */
using System;
using System.ComponentModel;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using IndustryTradeClient.FAManage.Analysis;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 财务指标分析-Action
    /// </summary>
    public class FinancialIndexAnalysisAction : FAManageAction<FinancialIndexAnalysisForm, FinancialIndexAnalysisServiceProxy>
    {
        #region 成员变量
        /// <summary>
        /// Last condition/value pair that loaded successfully; ShowMessege writes these back into
        /// PageParams after a failed load.
        /// </summary>
        private int oldSetCondition = 0;
        private int oldSetValue = 0;
        /// <summary>
        /// Absolute values not above this count as zero in every ratio guard, so no ratio divides
        /// by zero or a near-zero amount; a guarded ratio shows 0 instead.
        /// </summary>
        private const double DOUBLE_ZERO = 0.00001d;
        /// <summary>
        /// Report-file reader used by every file check and cell lookup; created in Initialize and
        /// disposed in FormClosing.
        /// </summary>
        private ClientCommonLibrary.DalteLin.DalteLinInfo reaportInfo;
        #endregion

        #region 构造函数

        /// <summary>
        /// 财务指标分析-Action
        /// </summary>
        /// <param name="form">财务指标分析-窗体</param>
        public FinancialIndexAnalysisAction(FinancialIndexAnalysisForm form) : base(form) { }

        /// <summary>
        /// 财务指标分析-Action
        /// </summary>
        public FinancialIndexAnalysisAction(){ }
        #endregion

        #region 重载函数

        /// <summary>
        /// 创建窗体对象
        /// </summary>
        /// <returns>财务指标分析</returns>
        protected override FinancialIndexAnalysisForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<FinancialIndexAnalysisForm>("FAManage/Report/FinancialIndexAnalysis.gaml");
        }

        /// <summary>
        /// 窗体初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The reader must exist before the first load, since every file check and cell read
            // goes through it.
            reaportInfo = new ClientCommonLibrary.DalteLin.DalteLinInfo();
            IniGrid();
            SetDefaultPageParams();
            GetFinancialIndexAnalysisData();
        }
        #endregion

        #region 设置缺省值为: 会计期间
        /// <summary>
        /// 设置缺省值为: 会计期间
        /// </summary>
        private void SetDefaultPageParams()
        {
            // Fills only the rollback pair, not PageParams: if the first load fails, ShowMessege
            // restores condition 0 with the service's current period.
            oldSetCondition = 0;
            oldSetValue = Service.GetPeriod();
        }
        #endregion

        #region 单击查询按钮

        /// <summary>
        /// 单击查询按钮
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        internal void btnQueryClick(object sender, EventArgs e)
        {
            FinancialIndexAnalysisQueryAction query = new FinancialIndexAnalysisQueryAction();
            // The dialog edits a clone, so its changes reach this form only through the Ok handler
            // below.
            query.Form.PageParams = Form.PageParams.Clone();
            query.Form.ShowModal();
            query.Form.Ok += (s1, e1) =>
            {
                // On Ok: the current parameters are saved, the query's parameters are applied and
                // a load is tried.
                IHashObject lastPageParms = Form.PageParams.Clone();
                              
                Form.PageParams = query.Form.PageParams.Clone();
                if(!GetFinancialIndexAnalysisData())
                {
                    // ShowMessege has already written the old pair back, so the query's parameters
                    // are applied again so SetLabelCondition shows the requested period over the
                    // cleared grid. The pre-query parameters are then restored.
                    Form.PageParams = query.Form.PageParams.Clone();
                    Form.grid.Clear();
                    SetLabelCondition();
                    Form.PageParams = lastPageParms;
                }
                
            };
        }
        #endregion

        #region 在grid重新设置之后
        /// <summary>
        /// 在grid重新设置之后
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        internal void gridAfterReset(object sender, EventArgs e)
        {
            // Rebuilds the four columns after a reset and rebinds the current data source, so the
            // loaded rows stay visible.
            IniGrid();
            Form.grid.Refresh(Form.grid.DataSource);
        }
        #endregion

        #region 单击设置按钮
        /// <summary>
        /// 单击设置按钮
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        internal void btnSetClick(object sender, EventArgs e)
        {
            FinancialIndexAnalysisSettingAction setting = new FinancialIndexAnalysisSettingAction();
            setting.Form.ShowModal();
            // Settings can change the file paths and cell names read during the load, so accepting
            // them triggers a reload.
            setting.Form.Ok += (s1, e1) =>
            {
                GetFinancialIndexAnalysisData();
            };
        }
        #endregion

        #region 窗体关闭
        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        internal void FormClosing(object sender, CancelEventArgs e)
        {
            // Releases the reader created in Initialize.
            reaportInfo.DoDispose();
        }
        #endregion

        #region 打印时取表头数据

        /// <summary>
        /// 打印时取表头数据
        /// </summary>
        /// <param name="e">打印表头事件参数</param>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            // A null label text prints as an empty period field.
            string sCondition = Form.lblCondition.Text == null ? "" : Form.lblCondition.Text.Trim();

            AddMasterField("分析期间", sCondition, ref e);
        }
        #endregion

        #region 初始化Grid
        private void IniGrid()
        {
            // Cleared first so repeated calls from gridAfterReset do not duplicate columns; each
            // DataField matches a key written by ConstructRowData.
            Form.grid.Columns.Clear();

            Form.grid.Columns.Add(new TextColumn()
                                      {
                                          Caption = "比率类型",
                                          DataField = "RateType",
                                          Width = new DataGridLength(100),
                                          HeaderAlign = System.Windows.HorizontalAlignment.Center
                                      });

            Form.grid.Columns.Add(new TextColumn()
                                      {
                                          Caption = "比率名称",
                                          DataField = "RateName",
                                          Width = new DataGridLength(120),
                                          HeaderAlign = System.Windows.HorizontalAlignment.Center
                                      });

            Form.grid.Columns.Add(new TextColumn()
                                      {
                                          Caption = "单位",
                                          DataField = "Unit",
                                          Width = new DataGridLength(80),
                                          HeaderAlign = System.Windows.HorizontalAlignment.Center
                                      });

            Form.grid.Columns.Add(new TextColumn()
                                      {
                                          Caption = "指标",
                                          DataField = "Rate",
                                          Width = new DataGridLength(80),
                                          HeaderAlign = System.Windows.HorizontalAlignment.Center
                                      });
        }
        #endregion

        #region 取数
        /// <summary>
        /// 取数
        /// </summary>
        /// <returns>成功 True, 不成功 False</returns>
        private bool GetFinancialIndexAnalysisData()
        {
            try
            {
                AnalyseComFunc com = new AnalyseComFunc();

                // Both entries are comma-separated lists under the same section of
                // com.settingFile; a missing key reads as empty and stops the load.
                string sConfigAssetDebtFile = reaportInfo.ReadIniConfig(com.settingFile, "财务指标分析", "AssetDebtFile", "");
                string sConfigProfitFile = reaportInfo.ReadIniConfig(com.settingFile, "财务指标分析", "ProfitFile", "");

                if (string.IsNullOrEmpty(sConfigAssetDebtFile) || string.IsNullOrEmpty(sConfigProfitFile))
                {
                    ShowMessege("设置有问题，请重新设置。");
                    return false;
                }

                // Index 0 holds the file path and indices 7 to 10 hold cell names. A list with
                // fewer entries throws IndexOutOfRangeException, which the catch below reports.
                string[] assetArrayInfo = sConfigAssetDebtFile.Split(',');
                string[] profitArrayInfo = sConfigProfitFile.Split(',');

                // An empty path falls back to the default report file of that name under the trade
                // report path.
                string assetPathName = string.IsNullOrEmpty(assetArrayInfo[0]) ? com.GetTradeReportPath("资产负债表.gcp") : assetArrayInfo[0];
                string profitPathName = string.IsNullOrEmpty(profitArrayInfo[0]) ? com.GetTradeReportPath("利润表.gcp") : profitArrayInfo[0];

                // A result of 0 from CheckGraspFileExists means the file was not found.
                if (reaportInfo.CheckGraspFileExists(assetPathName) == 0)
                {
                    ShowMessege(string.Format("资产负债表文件“{0}”没有找到。", assetPathName));
                    return false;
                }

                if (reaportInfo.CheckGraspFileExists(profitPathName) == 0)
                {
                    ShowMessege(string.Format("利润表文件”{0}”没有找到。", profitPathName));
                    return false;
                }

                int conditionValue = PageParams.GetValue<int>("SetCondition");
                int setValue = PageParams.GetValue<int>("SetValue");
                // GetAnalysePeriod turns the pair into the end period; a page index of 0 or less
                // means that period has no page.
                int balPage = reaportInfo.GetReportPageIndex(assetPathName, GetAnalysePeriod(conditionValue, setValue));

                if (balPage <= 0)
                {
                    ShowMessege("没有找到资产负债表分析期间的报表数据页。");
                    return false;
                }

                // Closing values of the analysis period: cell names 9, 7 and 8 give dStock,
                // dCAssets and dCLiab.
                double dStock = AppUtils.ToDouble(reaportInfo.GetDalteLinCellsValueByName(assetPathName, balPage, assetArrayInfo[9]));
                double dCAssets = AppUtils.ToDouble(reaportInfo.GetDalteLinCellsValueByName(assetPathName, balPage, assetArrayInfo[7]));
                double dCLiab = AppUtils.ToDouble(reaportInfo.GetDalteLinCellsValueByName(assetPathName, balPage, assetArrayInfo[8]));
                double dAvgStock = 0;
                double dAvgArAp = 0;

                // The averages combine an opening and a closing balance point; see LoadAssetAvg.
                LoadAssetAvg(conditionValue, setValue, assetPathName, assetArrayInfo, out dAvgStock, out dAvgArAp);

                var profitPeriodArray = new Carpa.Collections.ArrayList();

                // Year: SetValue 202400 gives 202401 to 202412, so twelve monthly pages are
                // summed.
                if (conditionValue == 2)
                {
                    for (int i = 0; i < 12; i++)
                    {
                        profitPeriodArray.Add(setValue + i + 1);
                    }
                }
                else
                {
                    if (conditionValue == 0)
                    {
                        // Month: SetValue 202403 gives 202403, then 202400 twice.
                        profitPeriodArray.Add(setValue);
                        profitPeriodArray.Add((setValue / 100 * 100));
                        profitPeriodArray.Add((setValue / 100 * 100));
                    }
                    else if (conditionValue == 1)
                    {
                        // Quarter: SetValue 202402 gives period 6, so 202404, 202405 and 202406.
                        int period = setValue % 100 * 3;
                        profitPeriodArray.Add(setValue / 100 * 100 + period - 2);
                        profitPeriodArray.Add(setValue / 100 * 100 + period - 1);
                        profitPeriodArray.Add(setValue / 100 * 100 + period);
                    }
                    else
                    {
                        // Any other condition gives three copies of year × 100.
                        profitPeriodArray.Add(setValue / 100 * 100);
                        profitPeriodArray.Add(setValue / 100 * 100);
                        profitPeriodArray.Add(setValue / 100 * 100);
                    }
                }

                double dAnnSales = 0;
                double dAnnCost = 0;
                double dAnnProfit = 0;

                bool isOnePage = false;
                // Periods with no page are skipped. Each found page adds its three cells, so a
                // period listed twice adds twice when its page exists. The load fails only if no
                // listed period had a page.
                for (int i = 0; i < profitPeriodArray.Count; i++)
                {
                    int profitPage = reaportInfo.GetReportPageIndex(profitPathName, profitPeriodArray[i].ToString());
                    if (profitPage > 0)
                        isOnePage = true;
                    else
                        continue;

                    dAnnSales += AppUtils.ToDouble(reaportInfo.GetDalteLinCellsValueByName(profitPathName, profitPage, profitArrayInfo[7]));
                    dAnnCost += AppUtils.ToDouble(reaportInfo.GetDalteLinCellsValueByName(profitPathName, profitPage, profitArrayInfo[8]));
                    dAnnProfit += AppUtils.ToDouble(reaportInfo.GetDalteLinCellsValueByName(profitPathName, profitPage, profitArrayInfo[9]));
                }

                if (!isOnePage)
                {
                    ShowMessege("没有找到利润表分析期间的报表数据页。");
                    return false;
                }

                HashObjectList objList = new HashObjectList();

                string sRateType;
                string sRateName;
                string sUnit;
                double dRate;
                double dDays;

                sRateType = "变现能力比率";
                sRateName = "流动比率";
                sUnit = string.Empty;
                // Rows with an empty RateType sit under the last named type. Example: dCAssets 200
                // and dCLiab 100 give 2.00; either side near zero gives 0.
                dRate = (System.Math.Abs(dCAssets) > DOUBLE_ZERO && System.Math.Abs(dCLiab) > DOUBLE_ZERO) ? dCAssets / dCLiab : 0;
                objList.Add(ConstructRowData(sRateType, sRateName, sUnit, dRate));

                sRateType = string.Empty;
                sRateName = "速动比率";
                sUnit = string.Empty;
                // Inventory is removed from current assets before dividing by current liabilities.
                dRate = (dCAssets - dStock);
                dRate = (System.Math.Abs(dRate) > DOUBLE_ZERO && System.Math.Abs(dCLiab) > DOUBLE_ZERO) ? dRate / dCLiab : 0;
                objList.Add(ConstructRowData(sRateType, sRateName, sUnit, dRate));

                sRateType = "资产管理比率";
                sRateName = "存货周转率";
                sUnit = "次";
                // Cost summed over the analysis period divided by the average inventory from
                // LoadAssetAvg.
                dRate = (System.Math.Abs(dAvgStock) > DOUBLE_ZERO && System.Math.Abs(dAnnCost) > DOUBLE_ZERO) ? dAnnCost / dAvgStock : 0;
                objList.Add(ConstructRowData(sRateType, sRateName, sUnit, dRate));

                sRateType = string.Empty;
                sRateName = "存货周转天数";
                sUnit = "天";
                dDays = GetPeriodtoDay(conditionValue);
                // Divides by dRate from the row just above, so the two rows must stay in this
                // order. Example: a quarter (90 days) with a turnover of 3 that Func.ToTotal
                // leaves at 3 gives 30 days.
                dRate = (System.Math.Abs(dRate) > DOUBLE_ZERO && System.Math.Abs(dDays) > DOUBLE_ZERO) ? dDays / Func.ToTotal(dRate) : 0;
                objList.Add(ConstructRowData(sRateType, sRateName, sUnit, dRate));

                sRateType = "";
                sRateName = "应收账款周转率";
                sUnit = "次";
                // Sales summed over the period divided by the average of the cell-10 balances.
                dRate = (System.Math.Abs(dAvgArAp) > DOUBLE_ZERO && System.Math.Abs(dAnnSales) > DOUBLE_ZERO) ? dAnnSales / dAvgArAp : 0;
                objList.Add(ConstructRowData(sRateType, sRateName, sUnit, dRate));

                sRateType = "";
                sRateName = "应收账款周转天数";
                sUnit = "天";
                dDays = GetPeriodtoDay(conditionValue);
                // Same dependence as the inventory days row: dRate here is still the receivables
                // turnover from the row above.
                dRate = (System.Math.Abs(dRate) > DOUBLE_ZERO && System.Math.Abs(dDays) > DOUBLE_ZERO) ? dDays / Func.ToTotal(dRate) : 0;
                objList.Add(ConstructRowData(sRateType, sRateName, sUnit, dRate));

                sRateType = "盈利能力比率";
                sRateName = "销售净利率";
                sUnit = "";
                // The trailing true makes ConstructRowData format this row and the next as
                // percentages.
                dRate = (System.Math.Abs(dAnnSales) > DOUBLE_ZERO && System.Math.Abs(dAnnProfit) > DOUBLE_ZERO) ? dAnnProfit / dAnnSales : 0;
                objList.Add(ConstructRowData(sRateType, sRateName, sUnit, dRate, true));

                sRateType = "";
                sRateName = "销售毛利率";
                sUnit = "";
                dRate = dAnnSales - dAnnCost;
                // Sales minus cost over sales; e.g. sales 1000 and cost 750 give 0.25, shown as a
                // percentage.
                dRate = (System.Math.Abs(dAnnSales) > DOUBLE_ZERO && System.Math.Abs(dRate) > DOUBLE_ZERO) ? dRate / dAnnSales : 0;
                objList.Add(ConstructRowData(sRateType, sRateName, sUnit, dRate, true));

                // The rollback pair changes only after every check has passed, so it always holds
                // a pair that loaded.
                oldSetCondition = conditionValue;
                oldSetValue = setValue;

                Form.grid.DataSource = objList;
                SetLabelCondition();

                return true;
            }
            catch (Exception e)
            {
                // Any exception is only shown; unlike the checks above, this path does not restore
                // SetCondition/SetValue.
                MessageBox.Show(e.Message);
                return false;
            }
        }
        #endregion

        #region 组织数据行
        /// <summary>
        /// 组织数据行
        /// </summary>
        /// <param name="AType">类型</param>
        /// <param name="AName">比率</param>
        /// <param name="AUnit">单位</param>
        /// <param name="AValue">值</param>
        /// <param name="HasPercentSign">有百分比吗？</param>
        /// <returns>数据行对象</returns>
        private HashObject ConstructRowData(string AType, string AName, string AUnit, double AValue, bool HasPercentSign = false)
        {
            HashObject obj = new HashObject();

            obj["RateType"] = AType;
            obj["RateName"] = AName;
            obj["Unit"] = AUnit;
            // Percentage rows are multiplied by 100 after Func.StringToDouble(…, 4) and get a
            // trailing %; other rows pass through Func.ToTotal. Both use two decimals.
            obj["Rate"] = HasPercentSign ?
            (Func.StringToDouble(AValue, 4) * 100).ToString("f2") + "%"
            : Func.ToTotal(AValue).ToString("f2");

            return obj;
        }
        #endregion

        #region 计算存货与应收账款的平均值
        /// <summary>
        /// Averages inventory (cell 9) and the cell-10 balance over two balance points, an opening
        /// and a closing period, and returns them through the out parameters.
        /// </summary>
        private void LoadAssetAvg(int conditionValue, int setValue, string PathName, string[] assetArrayInfo, out double dAvgStock, out double dAvgArAp)
        {
            int[] balPage = new int[2];

            if (conditionValue == 0)
            {
                // Month: opening point is the service's previous period, closing point is the
                // month itself.
                balPage[0] = Service.GetPrePeriod(setValue);
                balPage[1] = setValue;
            }
            else if (conditionValue == 1)
            {
                // Quarter: 202402 gives 202403 and 202406; 202401 gives 202400 and 202403, and the
                // 00 point takes the fallback branch below.
                balPage[0] = ((setValue - 1) / 100 * 100) + (((setValue - 1) % 100) * 3);// 季初
                balPage[1] = (setValue / 100 * 100) + (setValue % 100) * 3;// 季末
            }
            else
            {
                // Year: 202400 and 202412; the 00 opening point always takes the fallback branch.
                balPage[0] = (setValue / 100 * 100);// 年初月
                balPage[1] = setValue / 100 * 100 + 12;// 年末月
            }

            double dStock = 0;
            double dArAp = 0;
            dAvgStock = 0;
            dAvgArAp = 0;

            int iCol = 0, iRow = 0;

            for (int i = 0; i < balPage.Length; i++)
            {
                // A point ending in 00 is not a month; it skips the page search and goes to the
                // else branch.
                if (balPage[i] % 100 != 0)
                {
                    int page = reaportInfo.GetReportPageIndex(PathName, balPage[i].ToString());

                    if (page <= 0)
                    {
                        // Walks back month by month from the previous period to the year's first
                        // month and takes the latest page found. If the previous period is below
                        // that first month, the loop does not run.
                        int iPrePeriod = Service.GetPrePeriod(balPage[i]);
                        int iYearBegin = balPage[i] / 100 * 100 + 1;// 年初月
                        bool isFound = false;

                        for (int j = iPrePeriod; j >= iYearBegin; j--)
                        {
                            int prePage = reaportInfo.GetReportPageIndex(PathName, j.ToString());
                            if (prePage > 0)
                            {
                                dStock = AppUtils.ToDouble(reaportInfo.GetDalteLinCellsValueByName(PathName, prePage, assetArrayInfo[9]));
                                dArAp = AppUtils.ToDouble(reaportInfo.GetDalteLinCellsValueByName(PathName, prePage, assetArrayInfo[10]));
                                isFound = true;
                                break;
                            }
                        }

                        if (!isFound)
                        {
                            // With no earlier page in the year, the values come from the analysis
                            // period's page as in the 00 branch, or are 0 if that page is missing
                            // too.
                            int analysePage = reaportInfo.GetReportPageIndex(PathName, GetAnalysePeriod(conditionValue, setValue));
                            if (analysePage <= 0)
                            {
                                dStock = 0;
                                dArAp = 0;
                            }
                            else
                            {
                                // Reads the cell one column left of the named cell's position on
                                // the analysis page, clamped to column 0.
                                reaportInfo.GetDalteLinCellsName(PathName, assetArrayInfo[9], ref iCol, ref iRow);
                                iCol = iCol - 1;
                                if (iCol < 0)
                                    iCol = 0;
                                dStock = AppUtils.ToDouble(reaportInfo.GetReportCellsValue(PathName, analysePage, iCol, iRow));
                                reaportInfo.GetDalteLinCellsName(PathName, assetArrayInfo[10], ref iCol, ref iRow);
                                iCol = iCol - 1;
                                if (iCol < 0)
                                    iCol = 0;
                                dArAp = AppUtils.ToDouble(reaportInfo.GetReportCellsValue(PathName, analysePage, iCol, iRow));
                            }
                        }
                    }
                    else
                    {

                        dStock = AppUtils.ToDouble(reaportInfo.GetDalteLinCellsValueByName(PathName, page, assetArrayInfo[9]));
                        dArAp = AppUtils.ToDouble(reaportInfo.GetDalteLinCellsValueByName(PathName, page, assetArrayInfo[10]));
                    }
                }
                else
                {
                    // The 00 point reads the analysis period's page, one column left of each named
                    // cell; with no page both values are 0.
                    int page = reaportInfo.GetReportPageIndex(PathName, GetAnalysePeriod(conditionValue, setValue));
                    if (page <= 0)
                    {
                        dStock = 0;
                        dArAp = 0;
                    }
                    else
                    {
                        reaportInfo.GetDalteLinCellsName(PathName, assetArrayInfo[9], ref iCol, ref iRow);
                        iCol = iCol - 1;
                        if (iCol < 0)
                            iCol = 0;
                        dStock = AppUtils.ToDouble(reaportInfo.GetReportCellsValue(PathName, page, iCol, iRow));
                        reaportInfo.GetDalteLinCellsName(PathName, assetArrayInfo[10], ref iCol, ref iRow);
                        iCol = iCol - 1;
                        if (iCol < 0)
                            iCol = 0;
                        dArAp = AppUtils.ToDouble(reaportInfo.GetReportCellsValue(PathName, page, iCol, iRow));
                    }
                }

                // Every branch assigns both values, so each point contributes exactly one amount
                // to the sums.
                dAvgStock = dAvgStock + dStock;
                dAvgArAp = dAvgArAp + dArAp;
            }

            // Divided by the two points: 100 and 140 average 120. A near-zero sum is left as is.
            if (System.Math.Abs(dAvgStock) > DOUBLE_ZERO)
                dAvgStock = dAvgStock / balPage.Length;

            if (System.Math.Abs(dAvgArAp) > DOUBLE_ZERO)
                dAvgArAp = dAvgArAp / balPage.Length;
        }
        #endregion

        #region 设置月份说明
        private void SetLabelCondition()
        {
            int conditionValue = PageParams.GetValue<int>("SetCondition");
            int valueIndex = PageParams.GetValue<int>("SetValue");

            // Year shows only the year number (202400 gives 2024 followed by 年); other conditions
            // use AnalyseComFunc.FormatAnalysePeriod.
            Form.lblCondition.Text = (conditionValue == 2) ?
                (valueIndex / 100).ToString() + "年"
                : AnalyseComFunc.FormatAnalysePeriod(conditionValue, valueIndex);

            // The "分析期间" prefix is dropped when there is no period text.
            if (string.IsNullOrEmpty(Form.lblCondition.Text.Trim()))
                Form.lblCondition.Label = "";
            else
                Form.lblCondition.Label = "分析期间: ";
        }
        #endregion

        #region 返回指定会计期间分析的截止期间
        private string GetAnalysePeriod(int conditionValue, int setValue)
        {
            // Examples: month 202403 gives "202403", quarter 202402 gives "202406", year 202400
            // gives "202412"; an unknown condition gives "0", which finds no page.
            if (conditionValue == 0)// 会计月
                return setValue.ToString();
            else if (conditionValue == 1)// 会计季度
                return (setValue / 100 * 100 + setValue % 100 * 3).ToString();
            else if (conditionValue == 2)// 会计年度
                return (setValue + 12).ToString();
            else
                return "0";
        }
        #endregion

        #region 把期间转换为天
        private int GetPeriodtoDay(int setCondition)
        {
            // An unknown condition gives 0 days, which makes both turnover-day rows 0 through the
            // DOUBLE_ZERO guard.
            if (setCondition == 0)
                return 30;
            else if (setCondition == 1)
                return 90;
            else if (setCondition == 2)
                return 360;
            else
                return 0;
        }
        #endregion

        #region 出现错误时的信息方法
        private void ShowMessege(string MessageInfo)
        {
            // Rolls PageParams back to the last successful pair before the message; btnQueryClick
            // depends on this when it restores its own state after a failure.
            PageParams["SetCondition"] = oldSetCondition;
            PageParams["SetValue"] = oldSetValue;
            MessageBox.Show(MessageInfo);
        }
        #endregion

        #region 单击关闭按钮
        /// <summary>
        /// 单击关闭按钮
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion
    }
}
