/*
 * Builds barcode label print data from the main bill grid, recalculates grid formula columns when
 * a cell changes, opens the history-price picker and applies the chosen price and discount, and
 * picks a default warehouse. For barcodes, GetBarCodeTitleAndWidth and GetBarCodeFullData must
 * produce columns in the same order and under the same conditions, because the rows are joined
 * into one flat array for barCodePrint. For formulas, DoFormLoaded subscribes every column's
 * Change event to GridColumnChange, which leads to CalcGridFormula. CalcGridFormula fills a
 * TOtherData from the header user-defined controls and runs the grid's registered formula.
 * SetHistoryPrice reruns the discount and price calculations before the formula pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using CommonClient.Bills.BillSelector;
using CommonClient.BillAuditProcess;
using CommonClient.Selector;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Formula;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据功能父窗体处理类
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService> : Galbenia.Windows.Controls.PageAction<TForm, TService>,
        ClientCommonLibrary.Common.BillForm,
        ClientCommonLibrary.Common.IPrintReportInterceptor,
        ClientCommonLibrary.Common.IPrintReportCheckRight,
        ClientCommonLibrary.Common.IBillCheckColumnCanModify,
        ClientCommonLibrary.Common.IPrintGetPtypeImage,
        BillSelector.ISelectorParentForm, BillSelector.ICheckKRight,
        Galbenia.Windows.Controls.ICheckFormCanOpen
        where TForm : Galbenia.Windows.Controls.Form
        where TService : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        #region 条码打印
        /// <summary>
        /// Appends one trade-price title with width "20" only when the setting under fieldname
        /// reads exactly 1. Any other value, or a missing key (read as 0), adds nothing.
        /// BarCodeAddTradePriceValue uses the same test to add the matching cell, so the two must
        /// stay in step.
        /// </summary>
        private void BarCodeAddTradePrice(Carpa.Collections.IHashObject settings,
            List<string> colTitleList, List<string> colWidthList, string fieldname, string name)
        {
            int has = settings.GetValue<int>(fieldname, 0);
            if (has == 1)
            {
                colTitleList.Add(name);
                colWidthList.Add("20");
            }
        }
        /// <summary>
        /// Builds the parallel title and width arrays for barcode printing. Each Add to one list
        /// must be matched by an Add to the other at the same position. GetBarCodeFullData must add
        /// cells in exactly this order and under the same conditions, since every row is written as
        /// cells placed back to back.
        /// </summary>
        private void GetBarCodeTitleAndWidth(CMXWGrid grid,Carpa.Collections.IHashObject settings,
            bool isSetting,  out string[] colTitles, out string[] colWidths)
        {
            //设置列标题
            List<string> colTitleList = new List<string>();
            List<string> colWidthList = new List<string>();
            
            // The twelve widths below pair with these twelve titles by position; for example the
            // fourth title "规格" gets width "120" and the last title "零售价" gets "20".
            colTitleList.Add("存货编号");
            colTitleList.Add("存货全名");
            colTitleList.Add("存货简名");
            colTitleList.Add("规格");
            colTitleList.Add("型号");
            colTitleList.Add("品牌");
            colTitleList.Add("条码");
            colTitleList.Add("批号");
            colTitleList.Add("序列号");
            colTitleList.Add("单位");
            colTitleList.Add("单位关系");
            colTitleList.Add("零售价");
            colWidthList.Add("50");
            colWidthList.Add("66");
            colWidthList.Add("66");
            colWidthList.Add("120");
            colWidthList.Add("20");
            colWidthList.Add("66");
            colWidthList.Add("50");
            colWidthList.Add("50");
            colWidthList.Add("50");
            colWidthList.Add("20");
            colWidthList.Add("20");
            colWidthList.Add("20");
            // The "自定义" column exists only when printing (isSetting false). GetBarCodeFullData
            // adds an empty cell under the same condition, so both places must change together.
            if (!isSetting)
            {
                colTitleList.Add("自定义");
                colWidthList.Add("20");
            }
            // This column carries the print quantity; GetBarCodeFullData puts the qty argument in
            // this slot.
            colTitleList.Add("nPrintBarCount");
            colWidthList.Add("32");
            // Eight spare product fields, each with width "255". In the row data they are filled
            // from pcomment1 to pcomment8 in the same order.
            colTitleList.Add("存货备用1");
            colTitleList.Add("存货备用2");
            colTitleList.Add("存货备用3");
            colTitleList.Add("存货备用4");
            colTitleList.Add("存货备用5");
            colTitleList.Add("存货备用6");
            colTitleList.Add("存货备用7");
            colTitleList.Add("存货备用8");
            colWidthList.Add("255");
            colWidthList.Add("255");
            colWidthList.Add("255");
            colWidthList.Add("255");
            colWidthList.Add("255");
            colWidthList.Add("255");
            colWidthList.Add("255");
            colWidthList.Add("255");

            // Fifteen optional trade-price columns, checked in fixed order. For example, if only
            // tradeprice2 and tradeprice9 are 1 in settings, exactly two columns are appended:
            // "二级批发价" and then "九级批发价".
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice1", "一级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice2", "二级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice3", "三级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice4", "四级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice5", "五级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice6", "六级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice7", "七级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice8", "八级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice9", "九级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice10", "十级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice11", "十一级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice12", "十二级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice13", "十三级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice14", "十四级批发价");
            BarCodeAddTradePrice(settings, colTitleList, colWidthList, "tradeprice15", "十五级批发价");

            // Four user-defined columns follow, each only when its grid column is visible.
            // GetBarCodeFullData repeats the same visibility checks, so header and rows match as
            // long as visibility does not change between the two calls.
            if (grid.CMVchNumbers[ TBillColumnNumField.i13] .visible)
            {
                colTitleList.Add("自定义项1");
                colWidthList.Add("66");
            }
            if (grid.CMVchNumbers[ TBillColumnNumField.i14] .visible)
            {
                colTitleList.Add("自定义项2");
                colWidthList.Add("66");
            }
            if (grid.CMVchNumbers[ TBillColumnNumField.i125] .visible)
            {
                colTitleList.Add("自定义项3");
                colWidthList.Add("200");
            }
            if (grid.CMVchNumbers[ TBillColumnNumField.i126] .visible)
            {
                colTitleList.Add("自定义项4");
                colWidthList.Add("200");
            }

            //输出信息
            colTitles = colTitleList.ToArray();
            colWidths = colWidthList.ToArray();
        }
        /// <summary>
        /// Adds the value stored under fieldname in the price object when the setting reads 1,
        /// mirroring BarCodeAddTradePrice so each optional price cell sits under its title.
        /// </summary>
        private void BarCodeAddTradePriceValue(Carpa.Collections.IHashObject settings,Carpa.Collections.IHashObject price,
            List<string>  datas, string fieldname)
        {
            int has = settings.GetValue<int>(fieldname, 0);
            if (has == 1)
            {
                datas.Add(price.GetValue<string>(fieldname));
            }
        }
        /// <summary>
        /// Builds the cells for one grid row in the same order as GetBarCodeTitleAndWidth. It makes
        /// one service call per row for the retail and trade prices, then reads product fields from
        /// local basic info by ptypeid. Barcode, batch, serial number and unit come from the row
        /// itself, defaulting to "".
        /// </summary>
        private List<string> GetBarCodeFullData(CMXWGrid grid, Carpa.Collections.IHashObject obj,
            Carpa.Collections.IHashObject settings,
            bool isSetting, string qty)
        {
            List<string> rowdata = new List<string> ();
            string ptypeid =  obj.GetValue <String >("ptypeid");
            // unit decides the unit-rate cell below and is also passed to the price lookup, so
            // prices match the unit used in the row.
            int unit = obj.GetValue<int>("unit");
            //获取价格
            Carpa.Collections.IHashObject price = Service.GetRetailAndTradePrice(ptypeid, unit);

            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pusercode", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pname", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "standard", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "type", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pbrfullname", ptypeid));
            rowdata.Add(obj.GetValue<string>("barcode", ""));
            rowdata.Add(obj.GetValue<string>("blockno", ""));
            rowdata.Add(obj.GetValue<string>("serialno", ""));
            rowdata.Add(obj.GetValue<string>("billunit", ""));

            // Unit rate: unit 1 gives "1", unit 2 gives the product's unitrate1, and any other
            // value gives unitrate2. For example, unit 3 yields unitrate2.
            rowdata.Add(unit == 1 ? "1"
                : (unit == 2
                ? LocalBaseInfo.GetBasicLocalValueByString("ptype", "unitrate1", ptypeid)
                : LocalBaseInfo.GetBasicLocalValueByString("ptype", "unitrate2", ptypeid)
                ));

            rowdata.Add(price.GetValue<string>("retailprice"));
            if (!isSetting)
            {
                // Empty cell under the "自定义" title, added only when printing, matching the header
                // built with the same isSetting value.
                rowdata.Add("");
            }
            // qty fills the nPrintBarCount column, so the printer gets the number of labels to
            // print for this row.
            rowdata.Add(qty);
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pcomment1", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pcomment2", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pcomment3", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pcomment4", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pcomment5", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pcomment6", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pcomment7", ptypeid));
            rowdata.Add(LocalBaseInfo.GetBasicLocalValueByString("ptype", "pcomment8", ptypeid));

            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice1");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice2");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice3");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice4");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice5");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice6");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice7");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice8");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice9");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice10");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice11");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice12");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice13");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice14");
            BarCodeAddTradePriceValue(settings, price, rowdata, "tradeprice15");

            // Cells for the visible user-defined columns. Items 1 and 2 use the full names, while
            // items 3 and 4 take the c3typeid and c4typeid values as stored in the row.
            if (grid.CMVchNumbers[ TBillColumnNumField.i13] .visible)
            {
               rowdata.Add(obj.GetValue<string>("ct1fullname", ""));
            }
            if (grid.CMVchNumbers[ TBillColumnNumField.i14] .visible)
            {
                rowdata.Add(obj.GetValue<string>("ct2fullname", ""));
            }
            if (grid.CMVchNumbers[ TBillColumnNumField.i125] .visible)
            {
                rowdata.Add(obj.GetValue<string>("c3typeid", ""));
            }
            if (grid.CMVchNumbers[ TBillColumnNumField.i126] .visible)
            {
                rowdata.Add(obj.GetValue<string>("c4typeid", ""));
            }
            return rowdata;
        }

        /// <summary>
        /// Handles the barcode print-settings command. It collects rows via GetBarCodeData and
        /// builds header and rows with isSetting true, so there is no "自定义" column. It then writes
        /// the data to barCodePrint and opens its configuration, so the layout is set up with real
        /// row data.
        /// </summary>
        protected void DoBarCodePrintSetClick(object sender, EventArgs e)
        {
            Carpa.Collections.IHashObjectList list = GetBarCodeData(billMainGrid, false);
            // When the list is empty, CheckError receives the message saying no row has a barcode
            // or quantity for its current unit.
            Galbenia.Windows.Common.UIUtils.CheckError(list.Count == 0, "当前表格中所有存货当前使用的单位均没有条码或数量，不能使用条码打印设置功能。");

            Carpa.Collections.IHashObject settings = Service.GetTradePriceSetting();
            string[] titles, widths;
            GetBarCodeTitleAndWidth(billMainGrid,settings, true, out  titles, out widths);

            //设置行数据
            List<string> barCodeData = new List<string>();
            // Every row's cells are appended to one flat list, so each row must contribute exactly
            // as many cells as there are titles or later rows shift into the wrong columns.
            foreach (var rowdata in list)
            {
                barCodeData.AddRange(
                    GetBarCodeFullData(billMainGrid, rowdata, settings, true, rowdata.GetValue<int>("qty").ToString())
                    );
            }

            barCodePrint.WriteData(titles, widths, barCodeData.ToArray());
            barCodePrint.Config();
        }

        /// <summary>
        /// Handles barcode printing: builds the same data as the settings handler but with
        /// isSetting false, prints it, and shows a completion or failure message.
        /// </summary>
        protected void DoBarCodePrintClick(object sender, EventArgs e)
        {
            Carpa.Collections.IHashObjectList list = GetBarCodeData(billMainGrid, false);
            Galbenia.Windows.Common.UIUtils.CheckError(list.Count == 0, "当前表格中所有存货当前使用的单位均没有条码或数量，不能使用条码打印功能。");


            // Error starts false for each print and becomes true only when Print throws an
            // exception that has a message.
            PageParams["Error"] = false;
            string message = "";
            string str = "";
            
            Carpa.Collections.IHashObject settings = Service.GetTradePriceSetting();
            string[] titles, widths;
            GetBarCodeTitleAndWidth(billMainGrid, settings, false, out titles, out widths);

            //设置行数据
            List<string> barCodeData = new List<string>();
            foreach (var rowdata in list)
            {
                barCodeData.AddRange(
                    GetBarCodeFullData(billMainGrid, rowdata, settings, false, rowdata.GetValue<int>("qty").ToString())
                    );
            }

           barCodePrint.WriteData(titles, widths, barCodeData.ToArray());
            
            // boRet stays false when Print throws, so an exception leads to the failure message
            // rather than propagating.
            bool boRet = false;
            try
            {
               boRet = barCodePrint.Print();
            }
            catch (Exception e1)
            {
                if (e1.Message != null)
                {
                    message = e1.Message;
                    PageParams["Error"] = true;
                }

            }

            if (boRet == true)
            {
                str = "存货条码打印完成。";
            }
            else
            {
                str = "存货条码打印失败。";
            }

            if (str != "")
                Galbenia.Windows.Common.MessageBox.Show(str);
        }
        #endregion

        #region 设置单据使用的部门及仓库权限数据集
        /// <summary>
        /// 检查是否有仓库权限
        /// </summary>
        public bool CheckKRight(string ktypeid)
        {
            // A null or empty warehouse id counts as allowed; otherwise the service decides
            // whether the current user has rights to that warehouse.
            if (string.IsNullOrEmpty(ktypeid)) return true;

            return Service.HasKtypeRight(ktypeid);
        }
        #endregion

        #region 自定义项
        /// <summary>
        /// 获得一个文本自定义项目的值
        /// </summary>
        /// <param name="AControl"></param>
        /// <param name="AValue"></param>
        /// <param name="ACaption"></param>
        private void SetOneTextUserDefinedTitleData(Galbenia.Windows.Controls.Control AControl, ref string AValue, ref string ACaption)
        {
            // When the control is null, both ref values keep whatever the caller passed in. The
            // control is read as a SelectorEdit.
            if (AControl != null)
            {
                AValue = (AControl as SelectorEdit).Text;
                ACaption = (AControl as SelectorEdit).Label;
            }
        }

        /// <summary>
        /// 获得一个日期自定义项目的值
        /// </summary>
        /// <param name="AControl"></param>
        /// <param name="AValue"></param>
        /// <param name="ACaption"></param>
        private void SetOneDateUserDefinedTitleData(Galbenia.Windows.Controls.Control AControl, ref string AValue, ref string ACaption)
        {
            if (AControl != null)
            {
                AValue = (AControl as Galbenia.Windows.Controls.DateEdit).Text;
                ACaption = (AControl as Galbenia.Windows.Controls.DateEdit).Label;
            }
        }

        /// <summary>
        /// 获得一个数字自定义项目的值
        /// </summary>
        /// <param name="AControl"></param>
        /// <param name="AValue"></param>
        /// <param name="ACaption"></param>
        private void SetOneNumberUserDefinedTitleData(Galbenia.Windows.Controls.Control AControl, ref string AValue, ref string ACaption)
        {
            // Number items are trimmed. An empty or null result becomes "0" even when the control
            // is null, so a missing numeric item with no earlier value still yields "0".
            if (AControl != null)
            {
                AValue = (AControl as NumberEdit).Text.Trim();
                ACaption = (AControl as NumberEdit).Label;
            }
            if (string.IsNullOrEmpty(AValue)) AValue = "0";
        }
        #endregion

        #region 网格公式计算
        /// <summary>
        /// 保存单据表头自定义项的值
        /// </summary>
        /// <param name="AOtherData">保存计算公式反射参数的值</param>
        private void SaveUserDefinedTitleData(ref TOtherData AOtherData)
        {
            // Copies header items user1 to user16 into the formula parameters. Items 1–10 are read
            // as text, 11–13 as dates and 14–16 as numbers, each with its caption.
            SetOneTextUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user1].Controls, ref AOtherData.TitleUserDefined01, ref AOtherData.TitleUserDefined01Caption);
            SetOneTextUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user2].Controls, ref AOtherData.TitleUserDefined02, ref AOtherData.TitleUserDefined02Caption);
            SetOneTextUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user3].Controls, ref AOtherData.TitleUserDefined03, ref AOtherData.TitleUserDefined03Caption);
            SetOneTextUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user4].Controls, ref AOtherData.TitleUserDefined04, ref AOtherData.TitleUserDefined04Caption);
            SetOneTextUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user5].Controls, ref AOtherData.TitleUserDefined05, ref AOtherData.TitleUserDefined05Caption);
            SetOneTextUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user6].Controls, ref AOtherData.TitleUserDefined06, ref AOtherData.TitleUserDefined06Caption);
            SetOneTextUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user7].Controls, ref AOtherData.TitleUserDefined07, ref AOtherData.TitleUserDefined07Caption);
            SetOneTextUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user8].Controls, ref AOtherData.TitleUserDefined08, ref AOtherData.TitleUserDefined08Caption);
            SetOneTextUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user9].Controls, ref AOtherData.TitleUserDefined09, ref AOtherData.TitleUserDefined09Caption);
            SetOneTextUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user10].Controls, ref AOtherData.TitleUserDefined10, ref AOtherData.TitleUserDefined10Caption);
            SetOneDateUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user11].Controls, ref AOtherData.TitleUserDefined11, ref AOtherData.TitleUserDefined11Caption);
            SetOneDateUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user12].Controls, ref AOtherData.TitleUserDefined12, ref AOtherData.TitleUserDefined12Caption);
            SetOneDateUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user13].Controls, ref AOtherData.TitleUserDefined13, ref AOtherData.TitleUserDefined13Caption);
            SetOneNumberUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user14].Controls, ref AOtherData.TitleUserDefined14, ref AOtherData.TitleUserDefined14Caption);
            SetOneNumberUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user15].Controls, ref AOtherData.TitleUserDefined15, ref AOtherData.TitleUserDefined15Caption);
            SetOneNumberUserDefinedTitleData(FBills.BillTitles[TBillTitleProperty.user16].Controls, ref AOtherData.TitleUserDefined16, ref AOtherData.TitleUserDefined16Caption);
        }

        /// <summary>
        /// Recalculates formula columns for one grid row. Without ACalcAllFreeDom a non-blank
        /// column name is required; names are trimmed, so "  " also returns. The row must lie in 0
        /// to RecordCount-1; with RecordCount 5, rows 0–4 are accepted. The formula comes from
        /// FGridFormulaClassDic by grid name; a missing or null entry means nothing is calculated.
        /// </summary>
        protected void CalcGridFormula(CMXWGrid AGrid, string AColumnName, int ARow, bool ACalcAllFreeDom = false)
        {
            if (AGrid == null) return;

           

            if(!ACalcAllFreeDom) 
            {
                //不计算所有表达式单据项
                if(string.IsNullOrEmpty(AColumnName))
                { 
                    return;
                }
                AColumnName = AColumnName.Trim();
                if(string.IsNullOrEmpty(AColumnName)) 
                {
                    return ;
                }
            }
            if (ARow < 0 || ARow > AGrid.RecordCount - 1) return;
            

            GridFormulaClass formula;
            if (FGridFormulaClassDic.TryGetValue(AGrid.Name, out formula))
            {
                if (formula != null)
                {
                    // A fresh TOtherData on each call, so header user-defined values reflect the
                    // controls at the moment of the change.
                    TOtherData otherdata;
                    otherdata=new TOtherData ();
                    //保存单据表头自定义项的值
                    SaveUserDefinedTitleData(ref otherdata);
                    // After the formula pass, the hook is called with the bill, grid and row for
                    // extra processing.
                    formula.CalcGridColumn(AColumnName, ARow, otherdata,ACalcAllFreeDom, false);

                    //单据主表网格表达式计算后续，为二次开发提供事件
                    HookObject.HookBillCalcFormula(FBills, AGrid, ARow);
                }
            }
        }

        /// <summary>
        /// Runs the formula calculation for the changed column and row unless an earlier handler
        /// cancelled the change.
        /// </summary>
        public void GridColumnChange(Object sender, ColumnChangeEventArgs e)
        {
            if (!e.Cancel)
            {
                CalcGridFormula((e.Column.OwningGrid as CMXWGrid), e.Column.DataField, e.RowIndex);
            }
        }

        /// <summary>
        /// Adds GridColumnChange to every column's Change event. Each call adds another
        /// subscription, so it should run once per grid.
        /// </summary>
        private void SetGridColumnChangeEvent(CMXWGrid AGrid)
        {
            for (int i = 0; i < AGrid.Columns.Count; i++)
            {
                AGrid.Columns[i].Change += GridColumnChange;
            }
        }

       
        /// <summary>
        /// On form load, wires the change events for whichever of the three grids exist, then calls
        /// the bill title hook.
        /// </summary>
        public virtual void DoFormLoaded(Object sender, EventArgs e)
        {
            if (billMainGrid != null) SetGridColumnChangeEvent(billMainGrid);
            if (billOtherGrid != null) SetGridColumnChangeEvent(billOtherGrid);
            if (billProcessGrid != null) SetGridColumnChangeEvent(billProcessGrid);

            ClientCommonLibrary.Common.HookObject.HookBillTitle(FBills);
        }

        /// <summary>
        /// 计算网格单据项的公式值,公布公式计算方法
        /// </summary>
        /// <param name="AGrid">网格控件</param>
        /// <param name="AColumnName">列名</param>
        /// <param name="ARow">行数</param>
        /// <param name="ACalcAllFreeDom">重算所有自由项</param>
        public void CalcGridColumnFormula(CMXWGrid AGrid, string AColumnName, int ARow, bool ACalcAllFreeDom = false)
        {
            CalcGridFormula(AGrid, AColumnName, ARow,ACalcAllFreeDom);
        }
        #endregion 

        /// <summary>
        /// Opens the history-price picker for the selected main-grid row. It returns without action
        /// when no row is selected or the row has no ptypeid.
        /// </summary>
        private void DoHistoryPrice(Object sender, EventArgs e)
        {
            Carpa.Collections.IHashObject rowdata = billMainGrid.SelectedRowData;
            if (rowdata == null || string.IsNullOrEmpty(rowdata.GetValue<string>("ptypeid"))) return;
            // The business unit id comes from the subaccountid header selector; when its value
            // text is empty, "00000" is passed instead.
            string BTypeId = (string.IsNullOrEmpty(((FBills.BillTitles[TBillTitleProperty.subaccountid].Controls as Galbenia.Windows.Controls.XWSelectorEdit).Value.ToString())) ? "00000" : (FBills.BillTitles[TBillTitleProperty.subaccountid].Controls as Galbenia.Windows.Controls.XWSelectorEdit).Value.ToString());

            
            //前台参数
            CommonClient.Selector.HistoryPriceAction historyPrice = new  CommonClient.Selector.HistoryPriceAction();
            Carpa.Collections.IHashObject Params = new HashObject();
            Params["pfullname"] = rowdata.GetValue<string>("pfullname");
            Params["BTypeId"] = BTypeId;
            Params["VchType"] = FBills.realvchtype;
            Params["Vchcode"] = FBills.vchcode;
            Params["PTypeId"] = rowdata.GetValue<string>("ptypeid");
            Params["nUnit"] = rowdata.GetValue<int>("unit");
            Params["OperatorID"] = GlobalStaticParams.CurrOperatorId;
            // Editing is allowed only when the bill is not read-only. For vchtypes listed in
            // AllBillHaveGiftVchtypes, it is also limited to rows whose detailsign is 0.
            Params["CanModify"] = !billReadOnly 
                && (!BillBasicConfig.AllBillHaveGiftVchtypes.Contains(FBills.vchtype) || rowdata.GetValue<int>("detailsign") == 0);

            //单据打开历史成交价选择器时为二次开发提供接口。
            ClientCommonLibrary.Common.HookObject.HookBillHistoryPriceQueryParams(FBills, Params);

            historyPrice.PageParams = Params;

            historyPrice.Form.Width = 650;
            historyPrice.Form.Height = 450;
            historyPrice.Form.ShowModal();
            // On Ok, the price and discount held in the picker's PageParams are applied to the
            // same row object through SetHistoryPrice.
            historyPrice.Form.Ok += delegate(object o, System.ComponentModel.CancelEventArgs e1)
            {
                SetHistoryPrice(rowdata, historyPrice.PageParams);
            };
        }

        /// <summary>
        /// Applies a chosen price and discount to the selected row. The discount step runs first
        /// and only if a discount column exists; the price step follows. Each step clones the old
        /// row, writes the new value and runs the matching column-change calculation, using
        /// BillQtyZeroCalc for total-only vchtypes and BillCalc otherwise. It restores the clone if
        /// the calculation cancels.
        /// </summary>
        protected void SetHistoryPrice(Carpa.Collections.IHashObject rowdata, Carpa.Collections.IHashObject Params)
        {
            double price = Params.GetValue<double>("price");
            double discount = Params.GetValue<double>("discount");
            Galbenia.Windows.Controls.Column discountcol = billMainGrid.FindColumn("discount");
            int row = billMainGrid.SelectedRowIndex;
            if (discountcol != null)
            {
                // The clone is taken before writing, so a cancelled discount calculation can
                // restore the row exactly.
                Carpa.Collections.IHashObject oldrow = rowdata.Clone();
                rowdata["discount"] = discount;
                billMainGrid.ModifyRowData(row, rowdata, true);
                Galbenia.Windows.Controls.ColumnChangeEventArgs ch = new Galbenia.Windows.Controls.ColumnChangeEventArgs(
                    rowdata, row, discountcol, discount, oldrow.GetValue<double>("discount"));
                if (IsQtyZeroVchtype())
                    BillQtyZeroCalc.GridDiscountColumnChange(discountcol, ch, row, false, oldrow);
                else
                    BillCalc.GridDiscountColumnChange(discountcol, ch, row, false, oldrow);
                if (ch.Cancel) billMainGrid.ModifyRowData(row, oldrow, true);

            }

            // The clone is taken from the grid after the discount step, so cancelling the price
            // calculation undoes only the price and keeps an accepted discount.
            Carpa.Collections.IHashObject oldrow1 = billMainGrid.GetRowData(row).Clone();
            rowdata["price"] = price;
            billMainGrid.ModifyRowData(row, rowdata, true);
            Galbenia.Windows.Controls.Column pricecol = billMainGrid.FindColumn("price");
            Galbenia.Windows.Controls.ColumnChangeEventArgs ch1 = new Galbenia.Windows.Controls.ColumnChangeEventArgs(
            rowdata, row, pricecol, price, oldrow1.GetValue<double>("price"));
            if (IsQtyZeroVchtype())
                BillQtyZeroCalc.GridPriceColumnChange(pricecol, ch1, row, false, oldrow1);
            else
                BillCalc.GridPriceColumnChange(pricecol, ch1, row, false, oldrow1);
            if (ch1.Cancel) billMainGrid.ModifyRowData(row, oldrow1, true);

            // Finally recalculates formulas for the row, keyed on the database name of the i23
            // column.
            CalcGridFormula(billMainGrid, billMainGrid.CMVchNumbers[ TBillColumnNumField.i23] .szDataBaseName, row);
        }

        protected virtual bool IsIniBill()
        {
            // True when the bill's vchtype is one of the initial-entry voucher types.
            return BillBasicConfig.AllIniVchTypes.Contains(FBills.vchtype);
        }

        protected virtual bool IsQtyZeroVchtype()
        {
            // True for total-only voucher types; this decides whether BillQtyZeroCalc or BillCalc
            // handles price and discount changes.
            return BillBasicConfig.OnlyTotalVchTypes.Contains(FBills.vchtype);
        }

        protected virtual bool GetBillUseAuditing()
        {
            // Delegates to the bill's auditer to decide whether auditing is in use.
            return FBillAuditer.AuditOrNot();
        }

        /// <summary>
        /// 获得自动带出的仓库
        /// </summary>
        protected string GetAutoDefaultKtype(string gridKtypeid,string ptypeid, string titleKtypeid,string returnKtypeid)
        {
            //1.物料条码仓库
            if (!string.IsNullOrEmpty(returnKtypeid))
            {
                // Priority is returnKtypeid, then the grid's warehouse, then the header warehouse,
                // then the product's default stock. For example, an empty return and grid value
                // with header "K1" yields "K1".
                return returnKtypeid;
            }
            else if (!string.IsNullOrEmpty(gridKtypeid))
            {
                return gridKtypeid;
            }
            else if (!string.IsNullOrEmpty(titleKtypeid))  //2.单据头仓库
            {
                return titleKtypeid;
            }
            else
            {
                //3.取存货的默认仓库
                string stockCode = LocalBaseInfo.GetBasicLocalValueByString("ptype", "defaultstock", ptypeid);
                // The product's default stock is used only if the user has rights to it. Without
                // the right, "" is returned; an empty default is returned as is.
                if (!string.IsNullOrEmpty(stockCode))
                {
                    if (!CheckKRight(stockCode))
                    {
                        return "";
                    }
                }

                return stockCode;
            }

        }
    }
}
