/*
 * Reads account codes, names and balances from one report file through a DalteLinInfo component,
 * using the rows, columns and total cells described by a TRepAnalyseInfo. Each LoadReportData
 * overload finds the page for a period, reads total cells, then walks the configured rows (two
 * overloads also step through several column bands). It gathers every row whose code is nonzero
 * into a DalteLinData, placing new codes by NearItemsNumber and adding balances when a code
 * repeats. The component instance is created with the object and shared by all methods, and each
 * overload calls DoDispose on it at the end of every load that found a page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using Galbenia.Windows.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace ClientCommonLibrary.DalteLin
{
    /// <summary>
    /// 封装DalteLin方法
    /// </summary>
    public class DalteLinBook
    {
        private int nPeriod = 0;
        private bool isInit = true;
        private TRepAnalyseInfo FRepAnalyseInfo = new TRepAnalyseInfo(); // 分析设置参数
        /// <summary>
        /// Created when DalteLinBook is constructed, so the component is instantiated even if no
        /// method is called; all methods below go through this one instance.
        /// </summary>
        private DalteLinInfo dalteLinInfo = new DalteLinInfo();

        /// <summary>
        /// The settings object is stored by reference, so later changes the caller makes to it are
        /// seen by the loads here.
        /// </summary>
        public DalteLinBook(int APeriod, bool AisInit, TRepAnalyseInfo ARepAnalyseInfo)
        {
            this.nPeriod = APeriod;
            this.isInit = AisInit;
            this.FRepAnalyseInfo = ARepAnalyseInfo;
        }


        /// <summary>
        /// 判断是否是期初
        /// </summary>
        public bool IsInit
        {
            set { this.isInit = value; }
            get { return this.isInit; }
        }

        /// <summary>
        /// 验证报表文件是否存在
        /// </summary>
        /// <returns></returns>
        public bool CheckReportFileExists()
        {
            // Only a return value of exactly 1 counts as present; any other number gives false.
            return dalteLinInfo.CheckGraspFileExists(FRepAnalyseInfo.rasFileName) == 1;
        }

        /// <summary>
        /// 加载文件项目
        /// </summary>
        /// <param name="hasReportPage"></param>
        /// <param name="dCnAssTotal"></param>
        /// <param name="dCnDebTotal"></param>
        /// <returns></returns>
        public DalteLinData LoadReportData(ref bool hasReportPage, ref double dCnAssTotal, ref double dCnDebTotal)
        {
            // hasReportPage is cleared first, while dCnAssTotal and dCnDebTotal keep the caller's
            // values when no page exists for nPeriod.
            hasReportPage = false;
            DalteLinData reportData = new DalteLinData();
            // 获取月份对应的页数            
            int localPage = dalteLinInfo.GetReportPageIndex(FRepAnalyseInfo.rasFileName, nPeriod.ToString());

            // Only a negative index means no page; index 0 is treated as a page here, unlike in
            // the multi-period overload.
            if (localPage < 0)                  // 不存在该月样表
            {
                dalteLinInfo.DoDispose();
                return reportData;
            }

            hasReportPage = true;

            // Columns per band: with rasColStart 1, rasColEnd 8 and rasHurdle 2, nSpan is (8 - 1 +
            // 1) / 2 = 4. Integer division drops any remainder, and a zero band count takes the
            // whole range as one band instead of dividing by zero.
            int nSpan = 0;                        // 每栏列数
            if (FRepAnalyseInfo.rasHurdle != 0)
                nSpan = (FRepAnalyseInfo.rasColEnd - FRepAnalyseInfo.rasColStart + 1) / FRepAnalyseInfo.rasHurdle;
            else
                nSpan = FRepAnalyseInfo.rasColEnd - FRepAnalyseInfo.rasColStart + 1;

            // With rasColStart 1 and rasNumberCol 2, kind is 1, the zero-based column of the code
            // cell in the first band; ki is the zero-based form of rasRowStart.
            int ki = FRepAnalyseInfo.rasRowStart - 1;        // 行下标
            int kind = FRepAnalyseInfo.rasNumberCol - FRepAnalyseInfo.rasColStart;    // 科目代码列
            int jk = 1;                        // 栏下标

            #region 期初合计值
            // isInit chooses the opening (rasTotalStart1/2) or closing (rasTotalEnd1/2) total
            // cells; both are read by cell name, such as "A1".
            if (isInit)
            {
                //初值
                string caption1 = FRepAnalyseInfo.rasTotalStart1;
                string caption2 = FRepAnalyseInfo.rasTotalStart2;
                dCnAssTotal = Func.ToTotal(dalteLinInfo.GetDalteLinCellsValueByName(FRepAnalyseInfo.rasFileName, localPage, caption1));
                dCnDebTotal = Func.ToTotal(dalteLinInfo.GetDalteLinCellsValueByName(FRepAnalyseInfo.rasFileName, localPage, caption2));
            }
            else
            {
                string caption1 = FRepAnalyseInfo.rasTotalEnd1;
                string caption2 = FRepAnalyseInfo.rasTotalEnd2;
                dCnAssTotal = Func.ToTotal(dalteLinInfo.GetDalteLinCellsValueByName(FRepAnalyseInfo.rasFileName, localPage, caption1));
                dCnDebTotal = Func.ToTotal(dalteLinInfo.GetDalteLinCellsValueByName(FRepAnalyseInfo.rasFileName, localPage, caption2));
            }
            #endregion

            // Rows run from rasRowStart - 1 to rasRowEnd - 1 and then restart for each further
            // band: with rasRowStart 3, rasRowEnd 10 and two bands, rows 2 to 9 are read in band 1
            // and again in band 2, 16 rows in all.
            while (ki <= (FRepAnalyseInfo.rasRowEnd - 1))  //逐行分析
            {
                // Each band shifts every column by nSpan: with kind 1 and nSpan 4, the code is
                // read from column 1 in band 1 and from column 5 in band 2.
                string caption1 = dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, localPage, kind + nSpan * (jk - 1), ki);

                // Rows whose code cell is empty or converts to 0 are skipped.
                if ((AppUtils.ToInt32(caption1) != 0) && (caption1 != ""))
                {
                    // The name sits one column left of the band start, and the balance one
                    // (opening) or two (closing) columns right of it: with rasColStart 1 in band
                    // 1, the name is in column 0, the opening balance in 2 and the closing balance
                    // in 3.
                    string caption = dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, localPage, FRepAnalyseInfo.rasColStart + nSpan * (jk - 1) - 1, ki);
                    double t = 0;                        // 余额
                    if (isInit)
                        t = Func.ToTotal(dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, localPage, FRepAnalyseInfo.rasColStart + nSpan * (jk - 1) + 1, ki)); //期初余额
                    else
                        t = Func.ToTotal(dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, localPage, FRepAnalyseInfo.rasColStart + nSpan * (jk - 1) + 2, ki)); //期末余额

                    // A code not yet in the list is placed right after the position
                    // NearItemsNumber returns; when that position is negative, the item is
                    // appended with Add and filled at Count - 1.
                    int m = reportData.IndexOfItemsNumber(caption1);

                    if (m < 0)           // 没有科目代码        
                    {
                        m = reportData.NearItemsNumber(caption1, true);

                        if (m < 0)      //字典序最小，插在最前面
                        {
                            reportData.Add();
                            reportData.Items[reportData.Count - 1].Text = caption;
                            reportData.Items[reportData.Count - 1].Number = AppUtils.ToInt32(caption1);
                            reportData.Items[reportData.Count - 1].Total = Func.ToTotal(t);
                            reportData.Items[reportData.Count - 1].Hurdle = jk;
                            // ItemNumber keeps the code text as read, next to its integer form in
                            // Number.
                            reportData.ItemNumber[reportData.Count - 1] = caption1;
                        }
                        else            // 插入到int數組中
                        {
                            reportData.Insert(m + 1);
                            reportData.Items[m + 1].Text = caption;
                            reportData.Items[m + 1].Number = AppUtils.ToInt32(caption1);
                            reportData.Items[m + 1].Total = Func.ToTotal(t);
                            reportData.Items[m + 1].Hurdle = jk;
                            reportData.ItemNumber[m + 1] = caption1;
                        }
                    }
                    else                     //  重复科目代码
                    {
                        // A repeated code only adds to Total; Text and Hurdle stay as set by its
                        // first row, so code 1001 with 500 in band 1 and 300 in band 2 ends with
                        // Total 800 and Hurdle 1.
                        reportData.Items[m].Total = reportData.Items[m].Total + Func.ToTotal(t); // 科目代码重复，余额累计                        
                    }
                }

                ki++;
                // The band switch runs only after the last row and only while bands remain, so a
                // rasHurdle of 0 or 1 reads the rows in a single pass.
                if ((ki >= FRepAnalyseInfo.rasRowEnd) && (jk < FRepAnalyseInfo.rasHurdle))  // 分栏
                {
                    ki = FRepAnalyseInfo.rasRowStart - 1;
                    jk++;
                }
            }
            //释放掉插件实例
            dalteLinInfo.DoDispose();
            return reportData;
        }

        /// <summary>
        /// 加载文件项目(无法过滤多栏)
        /// </summary>
        /// <param name="hasReportPage"></param>
        /// <returns></returns>
        public DalteLinData LoadReportData(ref bool hasReportPage, System.Collections.IList arrPeriod, ref double srTotal)
        {
            // Reads the same file for several periods, with one pass of rows per page and no
            // column bands, summing the opening total cell of every page into srTotal.
            DalteLinData reportData = new DalteLinData();
            System.Collections.IList rkArr = new Carpa.Collections.ArrayList();
            hasReportPage = false;
            srTotal = 0;

            // 获取月份对应的页数

            for (int i = 0; i < arrPeriod.Count; i++)
            {
                // rkArr holds one page index for each entry of arrPeriod, at the same position.
                rkArr.Add(0);
            }

            bool haveBook = false;
            for (int k = 0; k < rkArr.Count; k++)
            {
                // A period value divisible by 100 is given page 0 without asking the component:
                // 300 gives 0, while 301 is looked up.
                if (AppUtils.ToInt32(arrPeriod[k]) % 100 == 0)
                    rkArr[k] = 0;
                else
                    rkArr[k] = dalteLinInfo.GetReportPageIndex(FRepAnalyseInfo.rasFileName, arrPeriod[k].ToString());
                // Only indexes above 0 count here, so a period found on page 0 is treated like a
                // missing one.
                if ((!haveBook) && (AppUtils.ToInt32(rkArr[k]) > 0))
                {
                    haveBook = true;
                }
            }

            // With no usable page, the method returns an empty result with hasReportPage false and
            // srTotal 0, before DoDispose is reached.
            if (!haveBook)
                return reportData;

            #region 这里变量声明提到前面，是为了循环里面不用重复声明变量，提高效率，不知道下次真正需要循环的时候会不会因提前声明而出现错误，但是本来也不需要再次声明变量！
            int ki;
            int kind;
            int n;
            string tmpStr1;
            string tmpStr2;
            string tmpStr3;
            #endregion

            for (int k = 0; k < rkArr.Count; k++)
            {
                if (AppUtils.ToInt32(rkArr[k]) <= 0)
                {
                }
                else
                {
                    ki = FRepAnalyseInfo.rasRowStart - 1;           // 行下标
                    kind = FRepAnalyseInfo.rasNumberCol - FRepAnalyseInfo.rasColStart;   // 科目代码列

                    // Each usable page adds its rasTotalStart1 cell to srTotal: pages holding 1000
                    // and 250 give 1250.
                    srTotal = srTotal + Func.ToTotal(dalteLinInfo.GetDalteLinCellsValueByName(FRepAnalyseInfo.rasFileName, AppUtils.ToInt32(rkArr[k]), FRepAnalyseInfo.rasTotalStart1));

                    while (ki <= (FRepAnalyseInfo.rasRowEnd - 1))      // 逐行分析
                    {
                        // The code column is kind alone, with no rasColStart or band offset added,
                        // and rows are read once per page.
                        tmpStr1 = dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, AppUtils.ToInt32(rkArr[k]), kind, ki);

                        // The empty check runs before StringToInt, and rows whose code converts to
                        // 0 are skipped.
                        if ((tmpStr1 != "") && (Func.StringToInt(tmpStr1) != 0))
                        {
                            // The name comes from column rasColStart - 1 and the balance from
                            // rasColStart + 1, the column the other overloads use for opening
                            // balances; items here always get Hurdle 1.
                            tmpStr2 = dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, AppUtils.ToInt32(rkArr[k]), FRepAnalyseInfo.rasColStart - 1, ki);
                            tmpStr3 = dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, AppUtils.ToInt32(rkArr[k]), FRepAnalyseInfo.rasColStart + 1, ki);

                            n = reportData.IndexOfItemsNumber(tmpStr1);
                            if (n < 0)           // 没有科目代码
                            {
                                n = reportData.NearItemsNumber(tmpStr1, true);
                                if (n < 0)      //入到当前最小科目
                                {
                                    reportData.Add();
                                    reportData.Items[reportData.Count - 1].Text = tmpStr2;
                                    reportData.Items[reportData.Count - 1].Number = Func.StringToInt(tmpStr1);
                                    reportData.Items[reportData.Count - 1].Total = Func.StringToTotal(tmpStr3);
                                    reportData.Items[reportData.Count - 1].Hurdle = 1;
                                    reportData.ItemNumber[reportData.Count - 1] = tmpStr1;
                                }
                                else            // 插入到int數組中
                                {
                                    reportData.Insert(n + 1);
                                    reportData.Items[n + 1].Text = tmpStr2;
                                    reportData.Items[n + 1].Number = Func.StringToInt(tmpStr1);
                                    reportData.Items[n + 1].Total = Func.StringToTotal(tmpStr3);
                                    reportData.Items[n + 1].Hurdle = 1;
                                    reportData.ItemNumber[n + 1] = tmpStr1;
                                }
                            }
                            else                     //  重复科目代码
                            {
                                // The same code on the pages of several periods adds up: 100 on
                                // one page and 40 on another give 140.
                                reportData.Items[n].Total = reportData.Items[n].Total + Func.StringToTotal(tmpStr3); // 科目代码重复，余额累计
                            }
                        }
                        ki += 1;
                    }
                }
            }
            // Reached only when at least one page index was above 0.
            hasReportPage = true;

            //释放掉插件实例
            dalteLinInfo.DoDispose();

            return reportData;
        }

        /// <summary>
        /// 加载文件项目
        /// </summary>
        /// <param name="hasReportPage"></param>
        /// <returns></returns>
        public DalteLinData LoadReportData(ref bool hasReportPage, int aPeriod, bool isInit, ref double dCnAssTotal, ref double dCnDebTotal)
        {
            // The isInit parameter hides the field of the same name, so IsInit does not affect
            // this overload, and the page is looked up for aPeriod rather than the stored nPeriod.
            hasReportPage = false;
            DalteLinData reportData = new DalteLinData();
            // 获取月份对应的页数            
            int localPage = dalteLinInfo.GetReportPageIndex(FRepAnalyseInfo.rasFileName, aPeriod.ToString());


            // When the index is negative the whole block is skipped: the result stays empty, the
            // two totals keep the caller's values, and DoDispose still runs.
            if (localPage >= 0)        // 存在该月样表
            {

                hasReportPage = true;

                // Band width follows the same rule as in the nPeriod overload: for example, 8
                // columns over 2 bands give 4, and a zero band count gives one band of all the
                // columns.
                int nSpan = 0;                        // 每栏列数
                if (FRepAnalyseInfo.rasHurdle != 0)
                    nSpan = (FRepAnalyseInfo.rasColEnd - FRepAnalyseInfo.rasColStart + 1) / FRepAnalyseInfo.rasHurdle;
                else
                    nSpan = FRepAnalyseInfo.rasColEnd - FRepAnalyseInfo.rasColStart + 1;

                int ki = FRepAnalyseInfo.rasRowStart - 1;        // 行下标
                int kind = FRepAnalyseInfo.rasNumberCol - FRepAnalyseInfo.rasColStart;    // 科目代码列
                int jk = 1;                                      // 栏下标

                #region 期初合计值
                if (isInit)
                {
                    //初值
                    string caption1 = FRepAnalyseInfo.rasTotalStart1;
                    string caption2 = FRepAnalyseInfo.rasTotalStart2;
                    dCnAssTotal = Func.ToTotal(dalteLinInfo.GetDalteLinCellsValueByName(FRepAnalyseInfo.rasFileName, localPage, caption1));
                    dCnDebTotal = Func.ToTotal(dalteLinInfo.GetDalteLinCellsValueByName(FRepAnalyseInfo.rasFileName, localPage, caption2));
                }
                else
                {
                    string caption1 = FRepAnalyseInfo.rasTotalEnd1;
                    string caption2 = FRepAnalyseInfo.rasTotalEnd2;
                    dCnAssTotal = Func.ToTotal(dalteLinInfo.GetDalteLinCellsValueByName(FRepAnalyseInfo.rasFileName, localPage, caption1));
                    dCnDebTotal = Func.ToTotal(dalteLinInfo.GetDalteLinCellsValueByName(FRepAnalyseInfo.rasFileName, localPage, caption2));
                }
                #endregion

                while (ki <= (FRepAnalyseInfo.rasRowEnd - 1)) //逐行分析
                {
                    // Code, name and balance columns shift by nSpan * (jk - 1) for each band, as
                    // in the nPeriod overload.
                    string caption1 = dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, localPage, kind + nSpan * (jk - 1), ki);

                    if ((AppUtils.ToInt32(caption1) != 0) && (caption1 != ""))
                    {
                        string caption = dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, localPage, FRepAnalyseInfo.rasColStart + nSpan * (jk - 1) - 1, ki);
                        double t = 0;             // 余额
                        // isInit chooses the column after the band start (opening) or the one
                        // after that (closing), the same offsets as in the nPeriod overload.
                        if (isInit) t = Func.ToTotal(dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, localPage, FRepAnalyseInfo.rasColStart + nSpan * (jk - 1) + 1, ki)); else t = Func.ToTotal(dalteLinInfo.GetReportCellsValue(FRepAnalyseInfo.rasFileName, localPage, FRepAnalyseInfo.rasColStart + nSpan * (jk - 1) + 2, ki)); //期初余额
                        int m = reportData.IndexOfItemsNumber(caption1);

                        if (m < 0)                      // 没有科目代码  
                        {
                            m = reportData.NearItemsNumber(caption1, true);

                            if (m < 0)                  //字典序最小，插在最前面
                            {
                                reportData.Add();
                                reportData.Items[reportData.Count - 1].Text = caption;
                                reportData.Items[reportData.Count - 1].Number = AppUtils.ToInt32(caption1);
                                reportData.Items[reportData.Count - 1].Total = Func.ToTotal(t);
                                reportData.Items[reportData.Count - 1].Hurdle = jk;
                                reportData.ItemNumber[reportData.Count - 1] = caption1;
                            }
                            else                        // 插入到int數組中
                            {
                                reportData.Insert(m + 1);
                                reportData.Items[m + 1].Text = caption;
                                reportData.Items[m + 1].Number = AppUtils.ToInt32(caption1);
                                reportData.Items[m + 1].Total = Func.ToTotal(t);
                                reportData.Items[m + 1].Hurdle = jk;
                                reportData.ItemNumber[m + 1] = caption1;
                            }
                        }
                        else                     //  重复科目代码
                        {
                            // A repeated code adds its balance to the first item's Total and keeps
                            // that item's Text and Hurdle.
                            reportData.Items[m].Total = reportData.Items[m].Total + Func.ToTotal(t); // 科目代码重复，余额累计                        
                        }
                    }

                    ki++;
                    // After the last row, the scan returns to the first row of the next band while
                    // jk is below rasHurdle; otherwise ki passes rasRowEnd - 1 and the loop ends.
                    if ((ki >= FRepAnalyseInfo.rasRowEnd) && (jk < FRepAnalyseInfo.rasHurdle))  // 分栏
                    {
                        ki = FRepAnalyseInfo.rasRowStart - 1;
                        jk++;
                    }
                }
            }
            //释放掉插件实例
            dalteLinInfo.DoDispose();
            return reportData;
        }

    }
}
