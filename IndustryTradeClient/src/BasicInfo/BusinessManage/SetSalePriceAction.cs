/*
 * Runs the product sale-price page. A product selector picks the products, and their ids are
 * wrapped as an XML filter that each grid reload sends to the service. Commands on the page edit
 * prices, apply formula prices, import, export and print. DoLoading fills FPtypePrices from the
 * service callback with the price column definitions, and price editing, ToXML and the formula
 * loop all read that list. FSysPriceSubNames is filled in Initialize, and its positions line up
 * with FPtypePrices positions. SelectList holds "ptypeid,nunit" keys so checked rows can be
 * checked again after a reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Controls;
using System.Text;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using CommonClient.Selector;
using CommonClient.Common;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// Page logic for the sale-price form, bound to the sale-price service proxy. It also
    /// implements IPrintReportInterceptor, so printing passes through DoBeforePrint and
    /// DoAfterReport.
    /// </summary>
    public class SetSalePriceAction : PageAction<SetSalePriceForm, SetSalePriceServiceProxy>, IPrintReportInterceptor
    {
        /// <summary>
        /// Filter options passed to the product selector under "SelectOption" each time
        /// ShowQuryForm opens it.
        /// </summary>
        private List<BaseSelectOption> selectOptions = new List<BaseSelectOption>() {
            BaseSelectOption.fsPType,BaseSelectOption.fsPCategory,
            BaseSelectOption.fsPOperProperty,BaseSelectOption.fbOnlySale,BaseSelectOption.IndetModeContrl
        };
        /// <summary>
        /// Holds the XML product filter, a Root element with one Record per product. QuryData and
        /// DoDropDownChange send it as ParTypeId. The selector's OK handler and ImportData rebuild
        /// it.
        /// </summary>
        private string ptypeId;

        private HashObject priceName = new HashObject();
        private HashObject operatName = new HashObject();
        private HashObject priceFullName = new HashObject();

        /// <summary>
        /// Shared buffer reused by ToXML and XMLAppend. ToXML clears it first, so each call returns
        /// only its own rows.
        /// </summary>
        private StringBuilder xmlBuild = new StringBuilder();
        /// <summary>
        /// Formula price names in the order the auto-price loop reads them. Position n holds the
        /// name looked up for price column n of FPtypePrices. The list has 17 entries: seven
        /// FormulaPrice names, then TradePrice6 to TradePrice15.
        /// </summary>
        private List<string> FSysPriceSubNames = new List<string>();
        private System.Collections.IList dataSource = new List<string>();
        /// <summary>
        /// Price column definitions from GetPtypePriceColumn, each carrying datafield, showname and
        /// visible. Stays null until the DoLoading callback runs.
        /// </summary>
        private System.Collections.IList FPtypePrices;
        /// <summary>
        /// Keys of the form "ptypeid,nunit" for rows that were checked when an update started.
        /// SetSelectState uses them after the next reload to check those rows again, then clears
        /// them.
        /// </summary>
        private System.Collections.IList SelectList = new List<string>();
        /// <summary>
        /// Row index saved before an edit or auto-price run. SetSelectState restores it after the
        /// reload if the grid still has that many rows.
        /// </summary>
        private int myIndex = 0;
        protected XWGrid grid;
        protected CMGridOperationTools gridOperationTools;
        private CMGridOperation mGridOperation;
        /// <summary>
        /// 默认显示列标题。
        /// </summary>
        protected List<string> defaultShowCaptions = new List<string>();
        /// <summary>
        /// Base-info field names passed together with defaultShowCaptions to
        /// CommonFunc.SetGridDefaultColumns.
        /// </summary>
        protected List<string> defaultShowBaseInfoFields = new List<string>();

    

        /// <summary>
        /// 初始化 SetSalePriceAction 类的新实例。
        /// </summary>
        public SetSalePriceAction(SetSalePriceForm form) : base(form) { }
        /// <summary>
        /// 初始化 SetSalePriceAction 类的新实例。
        /// </summary>
        public SetSalePriceAction() { }
        /// <summary>
        /// 加载界面。
        /// </summary>
        /// <returns></returns>
        protected override SetSalePriceForm CreateForm()
        {
            // Builds the form from its GAML layout file.
            return GamlReader.LoadForm<SetSalePriceForm>("BasicInfo/BusinessManage/SetSalePrice.gaml");
        }
        /// <summary>
        /// 初始化业务逻辑。
        /// </summary>
        public override void Initialize()
        {
            // SetRight runs before the rest because it reads the page's powerdetail parameter and
            // sets button and grid export visibility.
            base.Initialize();
            SetRight();
            // Without bill-detail rights, the three cost-related columns are hidden. Columns are
            // matched by caption text.
            if (!this.Service.CheckBillDetailLimit())
            {
                foreach (Column column in this.Form.mainGrid.Columns)
                {
                    if (column.Caption == "最近采购价" || column.Caption == "参考成本" || column.Caption == "成本均价")
                    {
                        column.IsVisible = false;
                    }
                }
            }
            // This must run before DoLoading's callback appends the dynamic price captions to
            // defaultShowCaptions.
            InitDefaultShowCaptions();
           
            // The order matters: index 0 is FormulaPrice6, index 2 is FormulaPrice1, and indexes 7
            // to 16 are TradePrice6 to TradePrice15.
            FSysPriceSubNames.Add("FormulaPrice6");
            FSysPriceSubNames.Add("FormulaPrice7");
            FSysPriceSubNames.Add("FormulaPrice1");
            FSysPriceSubNames.Add("FormulaPrice2");
            FSysPriceSubNames.Add("FormulaPrice3");
            FSysPriceSubNames.Add("FormulaPrice4");
            FSysPriceSubNames.Add("FormulaPrice5");
            for (int i = 6; i < 16; i++)
            {
                FSysPriceSubNames.Add(string.Format("TradePrice{0}", i));
            }
            
            priceName.Add("无公式", 0);
            priceName.Add("最近采购价", 1);
            priceName.Add("成本均价", 2);
            priceName.Add("参考零售价", 3);

            operatName.Add("+", 0);
            operatName.Add("-", 1);
            operatName.Add("*", 2);
            operatName.Add("/", 3);

            priceFullName.Add("1", "一级批发价");
            priceFullName.Add("2", "二级批发价");
            priceFullName.Add("3", "三级批发价");
            priceFullName.Add("4", "四级批发价");
            priceFullName.Add("5", "五级批发价");
            priceFullName.Add("6", "参考零售价");
            priceFullName.Add("7", "最低售价");

            //权限控制      
            CommonFunc.SetXWGridRightDisableFields(this.Form.mainGrid);
            // grid must be set before IniLocateAndFilter, which only creates mGridOperation when
            // grid is not null.
            grid = this.Form.mainGrid;
            gridOperationTools = (CMGridOperationTools)this.Form.FindControl("GridOperation");
            IniLocateAndFilter();
            IniGridOperationTools();
            // The product selector opens first. Closing it without confirming also closes this
            // page, so the page is never left open with no products chosen.
            Form form = ShowQuryForm();
            bool confirmed = false;
            form.Ok += (sender, eo) =>
            {
                confirmed = true;
            };
            form.Closing += (sender, eo) =>
            {
                if (!confirmed)
                    this.Form.Close();
            };
        }

        /// <summary>
        /// Registers the barcode and unit captions and the ptypeid field as default columns, then
        /// applies them to the main grid.
        /// </summary>
        protected void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("存货条码");
            defaultShowCaptions.Add("计量单位");
            defaultShowBaseInfoFields.Add("ptypeid");
            grid = this.Form.mainGrid;
            HiddenGridCaptions(grid as CMXWGrid);
        }
        protected void HiddenGridCaptions(CMXWGrid grid)
        {
            CommonFunc.SetGridDefaultColumns(grid, defaultShowCaptions, defaultShowBaseInfoFields, false);
        }

        /// <summary>
        /// The grid's own filter is shown only when the service reports that paging is not done on
        /// the database side.
        /// </summary>
        protected virtual void IniGridOperationTools()
        {
            if (this.gridOperationTools != null)
                this.gridOperationTools.GridFilterVisible = !this.Service.IsDBToPager();
        }

        /// <summary>
        /// Creates the helper used by DoFilterClick, DoLocateClick and DoGridRefresh. When there is
        /// no grid it stays null.
        /// </summary>
        protected virtual void IniLocateAndFilter()
        {
            if (this.grid != null)
            {
                this.mGridOperation = new CMGridOperation(this.grid);
            }
        }
        /// <summary>
        /// 点击查询弹出查询界面
        /// </summary>
        /// <returns></returns>
        private Form ShowQuryForm()
        {
            // The selector reopens under the parent last used for key "P". When there is none, it
            // starts at "00000".
            HashObject param = new HashObject();
            param["SelectOption"] = selectOptions;
            //获取上次的选择项
            param["ParID"] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("P") ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["P"] : "00000";
            Form form = PageManager.ShowModal("Common/Selector/PSelector.gaml", param);
         
            // On OK, the chosen products replace the current filter. Two products with ids X and Y
            // give <Root><Record PTypeId="X" /> <Record PTypeId="Y" /> </Root>. The grid then
            // reloads.
            form.Ok += (sendero, eo) =>
            {
                HiddenField txtTypeChioce = (HiddenField)form.FindControl("retRecords");
                IList<BaseInfo> temptypeChoice = (IList<BaseInfo>)txtTypeChioce.Value;
                // The filter is rebuilt from scratch, so products from an earlier selection do not
                // stay in the grid.
                this.ptypeId = "";
                StringBuilder build = new StringBuilder();
                build.Append("<Root>");
                for (int i = 0; i < temptypeChoice.Count; i++)
                {
                     build.Append("<Record ");
                     // The id goes through ReplaceSpecialChar, so characters such as & or a double
                     // quote do not break the XML attribute.
                     build.Append(ReplaceSpecialChar("PTypeId=\"{0}\"{1}", temptypeChoice[i].TypeId, " "));
                     build.Append("/> ");
                }
                build.Append("</Root>");
                this.ptypeId = build.ToString();
                QuryData();
            };
            return form;
        }

        /// <summary>
        /// 查询数据并显示在界面上
        /// </summary>
        private void QuryData()
        {
            // Query parameters: BaseMode "R", the product XML filter, and the unit chosen in the
            // dropdown. The callback runs after the pager has loaded the page.
            HashObject param = new HashObject();
            param.Add("BaseMode", "R");
            param.Add("ParTypeId", this.ptypeId);
            param.Add("nUnit", this.Form.dpFilter.Value.ToString());
            this.Form.mainGrid.Pager.Refresh(param, () =>
            {
                // Restores the saved row and the checked rows only after the data has arrived.
                // Doing it earlier would act on the old rows.
                this.SetSelectState();
            });
        }
        /// <summary>
        /// 点击查询弹出查询界面
        /// </summary>
        internal void DoQuryClick(object sender, EventArgs e)
        {
             // The returned form is not kept here. The OK handler attached in ShowQuryForm does
             // the reload.
             ShowQuryForm();
        }
        /// <summary>
        /// 点击设置流通价
        /// </summary>
        internal void DoSetSalePrice(object sender, EventArgs e)
        {
            // Returns at once on an empty grid. Otherwise the current row is saved so
            // SetSelectState can return to it after the reload.
            if (this.Form.mainGrid.RecordCount < 1) return;
            myIndex = this.Form.mainGrid.SelectedRowIndex;
            SetSalePrice();
        }

        /// <summary>
        /// Opens the modify-price dialog with the price column definitions. When no rows are
        /// checked, the dialog gets the current row's data. When rows are checked, it gets an empty
        /// object, because the new prices apply to all checked rows.
        /// </summary>
        private void SetSalePrice()
        {
            SetSaleModifyPriceAction queryform = new SetSaleModifyPriceAction();
            queryform.PageParams["PtypePrices"] = FPtypePrices;
            if (this.Form.mainGrid.SelectedItems.Count == 0)
                queryform.PageParams["RowData"] = this.Form.mainGrid.SelectedRowData;
            else
                queryform.PageParams["RowData"] = new HashObject();

            queryform.Form.ShowModal();
            queryform.Form.Ok += (sender, e) =>
            {
                // The dialog's SaveNewData is turned by ToXML into one ROW per target row. An
                // empty error string means success, and the grid reloads.
                this.Service.UpdateSalePrice(this.ToXML(queryform.Form.PageParams.GetValue<HashObject>("SaveNewData")),
                      error =>
                    {
                        if (string.IsNullOrEmpty(error))
                        {
                            // 重新加载数据
                            this.QuryData();
                        }
                        else
                        {
                            // The reload is passed as the message callback, so it runs after the
                            // user closes the error. The grid is refreshed on both paths.
                            MessageBox.Show(error, this.QuryData);
                        }
                    });
            };
        }

        /// <summary>
        /// 最后一次判断
        /// </summary>
        private void WhileCheckSalePrice(HashObject param)
        {
            if (CheckSalePrice(param))
            {
                string str = "所有价格都不能为负数。";
                MessageBox.Show(str, () =>
                {
                    //未定义的参数 限价和控双价
                    TBasicParams basicParams = new TBasicParams();
                    basicParams.SetDetailData(param);
                    ReportQueryCondition condition = new ReportQueryCondition(basicParams);
                    BaseQueryFormAction queryform = new BaseQueryFormAction(condition.SetSalePrice());
                    queryform.Form.ShowModal();
                    queryform.Form.Ok += (sender, e) =>
                    {
                        WhileCheckSalePrice((HashObject)queryform.Form.PageParams);
                    };
                    return; 
                });
            }
        }


        /// <summary>
        /// Runs after each QuryData reload. It sets the current row back to myIndex when that index
        /// is still in range. Then it sets the "selectd" flag on every row whose key is in
        /// SelectList. For example, ptypeid "00001" with nunit "2" matches the key "00001,2". The
        /// list is cleared at the end, so the marks are restored once only.
        /// </summary>
        private void SetSelectState()
        {
            if (this.Form.mainGrid.RecordCount == 0)
                return;
            if (myIndex < this.Form.mainGrid.RecordCount)
                this.Form.mainGrid.SelectedRowIndex = myIndex;
            if (SelectList.Count < 1)return;

            for (int i = 0; i < this.Form.mainGrid.RecordCount; i++)
            {

                IHashObject rowData = this.Form.mainGrid.GetRowData(i);
                string ptypeId = rowData.GetValue<string>("ptypeid");
                string nUnit = rowData.GetValue<string>("nunit");
                string strLog = ptypeId + "," +  nUnit;
                if ( SelectList.Contains(strLog))
                {
                    rowData["selectd"] = true;
                    // The row is written back with ModifyRowData so the grid shows the new flag.
                    this.Form.mainGrid.ModifyRowData(i, rowData, true);
                }
            }

            SelectList.Clear();
        }

        /// <summary>
        /// Writes one ROW element for a product and unit. Each FPtypePrices entry adds one
        /// attribute named by its lower-cased datafield, and its value comes from param under that
        /// same lower-cased name. The attribute values are written without ReplaceSpecialChar.
        /// </summary>
        private void XMLAppend(IHashObject rowData, HashObject param)
        {
            xmlBuild.Append("<ROW ");
            xmlBuild.Append("ptypeid=\"" + rowData.GetValue<string>("ptypeid") + "\" ");
            xmlBuild.Append("nunit=\"" + rowData.GetValue<string>("nunit") +  "\" ");
            string fieldName;
            foreach (IHashObject fPtypePrice in FPtypePrices)
            {
                fieldName = fPtypePrice.GetValue<string>("datafield").ToLower();
                xmlBuild.Append(fieldName + "=\"" + param.GetValue<string>(fieldName) + "\" ");
            }

            xmlBuild.Append("/>");
        }
         
        /// <summary>
        /// Builds the ROWDATA document for UpdateSalePrice. With no checked rows, only the current
        /// row is written and SelectList stays empty. Otherwise each checked row is written and its
        /// key is recorded, so SetSelectState can check it again after the reload.
        /// </summary>
        private string ToXML(HashObject param)
        {
            SelectList.Clear();
            xmlBuild.Clear();
            xmlBuild.Append("<ROWDATA>");
            //存储当前选中行标记
            if (this.Form.mainGrid.SelectedItems.Count == 0)
            {
                XMLAppend(this.Form.mainGrid.SelectedRowData, param);
            }
            else
            {
                foreach (IHashObject rowData in this.Form.mainGrid.SelectedItems)
                {
                    //存储选中记录标识
                    SelectList.Add(rowData.GetValue<string>("ptypeid") + "," + rowData.GetValue<string>("nunit"));
                    XMLAppend(rowData, param);
                }
            }

            xmlBuild.Append("</ROWDATA>");
            return xmlBuild.ToString();
        }

        /// <summary>
        /// 判断是否存在负数价格
        /// </summary>
        /// <param name="salePrice"></param>
        /// <returns></returns>
        private bool CheckSalePrice(HashObject salePrice)
        {
            if (salePrice.GetValue<double>("PrePrice1", 0) < 0
        || salePrice.GetValue<double>("PrePrice2", 0) < 0
        || salePrice.GetValue<double>("PrePrice3", 0) < 0
        || salePrice.GetValue<double>("PrePrice4", 0) < 0
        || salePrice.GetValue<double>("PrePrice5", 0) < 0
        || salePrice.GetValue<double>("PrePrice6", 0) < 0
        || salePrice.GetValue<double>("MinSalePrice", 0) < 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 点击自动调价
        /// </summary>
        internal void DoAutoPriceClick(object sender, EventArgs e)
        {
            // As with DoSetSalePrice, nothing happens on an empty grid, and the current row is
            // saved for after the reload.
            if (this.Form.mainGrid.RecordCount < 1) return;
            myIndex = this.Form.mainGrid.SelectedRowIndex;
            SetSaleAutoPriceAction autoPrice = new SetSaleAutoPriceAction();
            autoPrice.PageParams["PtypePrices"] = this.FPtypePrices;
            // On OK, fsModify from the auto-price dialog says which formula settings changed, one
            // character per price position.
            autoPrice.ExecuteModal();
            autoPrice.Form.Ok += (s, r) =>
            {
                UpdatePrice(autoPrice.fsModify);
            };
        }
        /// <summary>
        /// 公式价格更新后自动重新计算售价
        /// </summary>
        /// <param name="fsModify">公式价格设定是否改变，修改位为1</param>
        private void UpdatePrice( string fsModify)
        { 
            // Cleared here so that only rows touched by this run are checked again after the final
            // reload.
            SelectList.Clear();

            // The string of 17 zeros matches the 17 entries of FSysPriceSubNames, meaning no
            // formula changed. The user is asked before anything is recomputed. If they decline,
            // nothing is fetched or saved.
            if (fsModify == "00000000000000000")
            {
                MessageBox.ConfirmOk("公式没有变化，是否更新售价？", () =>
                {
                    this.Service.GetAutoSalePrice(result =>
                        UpdataFormulaPrice(result.Cast<HashObject>().ToList(), fsModify, 0));

                });
               
            }
            else
            {
                // At least one position changed, so the formulas are fetched and the loop starts
                // at price index 0 without asking.
                this.Service.GetAutoSalePrice(result =>
                    UpdataFormulaPrice(result.Cast<HashObject>().ToList(),fsModify,0));
            }
        }
        /// <summary>
        /// 取数组指定位置的值，越界时返回 "0"
        /// </summary>
        /// <param name="sTemp"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private string GetString(string[] sTemp, int index)
        {
            return sTemp.Length > index ? sTemp[index] : "0";
        }
        /// <summary>
        /// 按公式逐个价格更新所选存货的售价
        /// </summary>
        /// <param name="allSysVaule"></param>
        /// <param name="fsModify"></param>
        /// <param name="index"></param>
        private void UpdataFormulaPrice(List<HashObject> allSysVaule, string fsModify, int index)
        {
            // End condition: when every column has been handled, QuryData refreshes the grid, and
            // SetSelectState then uses the keys gathered in SelectList.
            if (index > FPtypePrices.Count - 1)
            {
                QuryData();
                return;
            }
            // Hidden price columns are skipped without prompting or saving.
            if (!(FPtypePrices[index] as IHashObject).GetValue<bool>("visible"))
            {
                UpdataFormulaPrice(allSysVaule, fsModify, ++index);
                return;
            }

            // Finds the formula whose pricename matches this position, for example FormulaPrice1
            // at index 2. SingleOrDefault throws if more than one entry matches. With no match,
            // the three formula values stay "0".
            var SysVaule = allSysVaule.SingleOrDefault(s => s.GetValue<string>("pricename") == FSysPriceSubNames[index]);
            string nPrice = "0";
            string nOperat = "0";
            string nValue = "0";
            if (SysVaule != null)
            {
                nPrice = SysVaule.GetValue<string>("priceindex");
                nOperat = SysVaule.GetValue<string>("operatorindex");
                nValue = SysVaule.GetValue<string>("pricevalue");
            }

            string sPName = (FPtypePrices[index] as IHashObject).GetValue<string>("showname");
            // A prompt appears only when this position's fsModify character is '0' (the formula
            // did not change) and a formula exists (nPrice is not "0"). Every other case saves at
            // once in the else branch.
            if (fsModify.ToCharArray()[index] == '0' && nPrice != "0")
            {
                string nRefresh = string.Format("<{0}>公式没有变化，是否更新<{0}>？", sPName);
                // The next index is processed after the answer, whether it was yes or no. A no
                // only skips saving this price.
                MessageBox.Confirm(nRefresh, (isOk) =>
                {
                    if (isOk)
                    {
                        int nUnit = 0;
                        string sPTypeID = "";
                        //选中行自动设置
                        if (this.Form.mainGrid.SelectedItems.Count > 0)
                        {
                            // Checked rows are found by their "selectd" flag in DataSource. Each
                            // one gets its own SaveFormulaPrice call, and its key is added to
                            // SelectList once.
                            for (int i = 0; i < this.Form.mainGrid.RecordCount; i++)
                            {
                                IHashObject rowData = (IHashObject)this.Form.mainGrid.DataSource[i];
                                if (!rowData.GetValue<bool>("selectd"))
                                    continue;
                                nUnit = rowData.GetValue<int>("nunit");
                                sPTypeID = rowData.GetValue<string>("ptypeid");
                                if (!SelectList.Contains(sPTypeID + "," + rowData.GetValue<string>("nunit")))
                                {
                                    SelectList.Add(sPTypeID + "," + rowData.GetValue<string>("nunit"));
                                }
                                // The price number sent is index + 1, so index 0 is saved as price
                                // 1.
                                this.Service.SaveFormulaPrice(sPTypeID, index + 1, nUnit, nPrice, nOperat, nValue);
                            }

                        }
                        else
                        {
                            // With no checked rows, only the current row is updated.
                            IHashObject rowData = (IHashObject)this.Form.mainGrid.DataSource[this.Form.mainGrid.SelectedRowIndex];
                            nUnit = rowData.GetValue<int>("nunit");
                            sPTypeID = rowData.GetValue<string>("ptypeid");
                            this.Service.SaveFormulaPrice(sPTypeID, index + 1,nUnit, nPrice, nOperat, nValue);
                        }

                    }


                    UpdataFormulaPrice(allSysVaule, fsModify, ++index);
                });
            }
            else
            {
                // Same saving as the confirmed branch, but without a prompt. This path also runs
                // when no formula exists, and then it sends the "0" values.
                int nUnit = 0;
                string sPTypeID = "";
                //选中行自动设置
                if (this.Form.mainGrid.SelectedItems.Count > 0)
                {
                    for (int i = 0; i < this.Form.mainGrid.RecordCount; i++)
                    {
                        IHashObject rowData = (IHashObject)this.Form.mainGrid.DataSource[i];
                        if (!rowData.GetValue<bool>("selectd"))
                            continue;
                        nUnit = rowData.GetValue<int>("nunit");
                        sPTypeID = rowData.GetValue<string>("ptypeid");
                        if (!SelectList.Contains(sPTypeID + "," + rowData.GetValue<string>("nunit")))
                        {
                            SelectList.Add(sPTypeID + "," + rowData.GetValue<string>("nunit"));
                        }
                        this.Service.SaveFormulaPrice(sPTypeID, index + 1, nUnit, nPrice, nOperat, nValue);
                    }

                }
                else
                {
                    IHashObject rowData = (IHashObject)this.Form.mainGrid.DataSource[this.Form.mainGrid.SelectedRowIndex];
                    nUnit = rowData.GetValue<int>("nunit");
                    sPTypeID = rowData.GetValue<string>("ptypeid");
                    this.Service.SaveFormulaPrice(sPTypeID, index + 1, nUnit, nPrice, nOperat, nValue);
                }

                UpdataFormulaPrice(allSysVaule, fsModify, ++index);
            }
        }
        /// <summary>
        /// 点击关闭
        /// </summary>
        internal void DoCloseClick(object sender, EventArgs e)
        {
            // Closes the page through the form's cancel path.
            this.Form.DoCancel();
        }


        #region 单据打印

        /// <summary>
        /// 网格选中列改变。
        /// </summary>
        internal void DoSelectedColChanged(object sender, ColumnChangeEventArgs e)
        {
        }
        /// <summary>
        /// 设置权限
        /// </summary>
        public void SetRight()
        {
            // The powerdetail page parameter decides which buttons show. A missing value is read
            // as an empty string.
            PowerDetailRelations powerDetail = new PowerDetailRelations();
            powerDetail = CommonFunc.GetDetailLimit(this.PageParams.GetValue<string>
                  ("powerdetail", ""));// 按钮权限
            // The print right also controls grid export and report distribution, so removing it
            // hides all three.
            bool printVisible = powerDetail.Detail[FuncDetailPowers.CanPrint];
            this.Form.btnPrint.IsVisible = printVisible;
            this.Form.mainGrid.AllowExport = printVisible;
            this.Form.mainGrid.AllowDistributingReport = printVisible;

            this.Form.btnImport.IsVisible = powerDetail.Detail[FuncDetailPowers.Import];
            this.Form.btnExport.IsVisible = powerDetail.Detail[FuncDetailPowers.Export];
        }
      

        /// <summary>
        /// 点击 常见问题链接
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this page.
            AppUtils.ExecHelp("系统初始化/存货售价设置", false);
        }

        /// <summary>
        /// 批量删除前事件
        /// </summary>
        internal void DoSelectDeleting(object sender, EventArgs e)
        {
            (e as CancelEventArgs).Cancel = true;
        }

        /// <summary>
        /// 打印之前
        /// </summary>
        /// <param name="e"></param>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The master data is loaded first. The detail loader then depends on which report
            // engine the sender uses, and the report runs after both are loaded.
            PrintCommon.LoadPrintMasterData(ref e);

            if (e.Sender.IsUsingCarpaReport)
            {
                PrintCommon.LoadCarpaPrintDetailData(ref e);
            }
            else
                PrintCommon.LoadOldPrintDetailData(ref e);

            e.DoReport();
            return;
        }

        /// <summary>
        /// 打印结束后
        /// </summary>
        /// <param name="e"></param>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        { }
        #endregion

        /// <summary>
        /// The "use" column is shown only when the grid has records.
        /// </summary>
        internal void OnConfigResetted(object sender, EventArgs e)
        {
            if (this.Form.mainGrid.FindColumn("use") != null)
                this.Form.mainGrid.FindColumn("use").IsVisible = this.Form.mainGrid.RecordCount > 0;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
           // Sets how the product column displays and which fields it disables. It then asks the
           // service for the price columns and keeps them in FPtypePrices.
           List<BaseSelectOption> selectOptions=this.PageParams.GetValue<List<BaseSelectOption>>("SelectOption");

           XWBaseInfoColumn ptypeColumn = this.Form.mainGrid.FindColumn("ptypeid") as XWBaseInfoColumn;
           ptypeColumn.DisplayFields = "pusercode,pfullname";
           ptypeColumn.DisableFields = "unit1,unit2,unit3,unitfz,unitrate,unitrate1,unitrate2,flpunitother,barcode";

           Service.GetPtypePriceColumn(columns =>
           {
               FPtypePrices = columns;
               // Each visible price column becomes a number column bound to its lower-cased
               // datafield, shown blank when the value is zero. Its caption is added to
               // defaultShowCaptions.
               DynamicColumn dynamicColumn = new DynamicColumn(this.Form.mainGrid, true);
               foreach (IHashObject column in columns)
               {
                   if (column.GetValue<bool>("visible"))
                   {
                       NumberColumn pColumn = dynamicColumn.AddNumberColumn("price4", column.GetValue<string>("showname"),column.GetValue<string>("datafield").ToLower(),100);
                       pColumn.DisplayEmptyForZero =true;
                       defaultShowCaptions.Add(column.GetValue<string>("showname"));
                   }
               }
           });
        }

        internal void DoDropDownChange(object sender, EventArgs e)
        {
            // Reloads with the same product filter for the newly chosen unit. No callback is
            // passed and all rows are deselected, so the earlier row and checked rows are not
            // restored.
            string selectValue = this.Form.dpFilter.Value.ToString();
            HashObject param = new HashObject();
            param.Add("BaseMode", "R");
            param.Add("ParTypeId", this.ptypeId);
            param.Add("nUnit", selectValue);
            this.Form.mainGrid.Pager.Refresh(param, null);
            this.Form.mainGrid.DeselectAll();
        }


  
        internal void DoFilterClick(object sender, EventArgs e)
        {
            // The filter form opens only when the grid pages its data.
            if (this.grid != null && this.grid.HasPager)
            {
                this.mGridOperation.ShowFilterForm(delegate(bool isFilter)
                {
                    
                }
                );
            }
        }

        /// <summary>
        /// Opens the locate form of the grid helper created in IniLocateAndFilter.
        /// </summary>
        internal void DoLocateClick(object sender, EventArgs e)
        {
            if (this.grid != null)
                this.mGridOperation.ShowLocateForm();
        }

        internal virtual void DoGridRefresh(object sender, EventArgs e)
        {
            // Refreshes the grid through the helper created in IniLocateAndFilter.
            this.mGridOperation.RefreshTargetGrid();
        }
         

        internal void DoImport(object sender, EventArgs e)
        {
            // Opens the import dialog. The rows it returns go to ImportData through OnReturn.
            WJSalePriceImportAction mImportAction = new WJSalePriceImportAction();
            mImportAction.Form.ShowModal();
            mImportAction.OnReturn += new WJSalePriceImportAction.ReturnEventHandler(ImportData);
        }

        private void ImportData(IHashObjectList ReturnList)
        {
            if (ReturnList == null)
                return;
             
            int allCount = ReturnList.Count;
            //给明细中添加数据服务

            this.Service.SaveImportSalePrice(PackageImportDataXml(ReturnList),
                result =>
                {
                    string message = string.Format("当前选择文件共有{0}条记录，当前成功导入{1}条记录。", 
                        allCount, result.GetValue<int>("@SuccessCount", 0));
                    MessageBox.Show(message);
                    this.ptypeId = "";
                    List<IHashObject> newPtypes = result.GetValue<object[]>("NewData").Cast<IHashObject>().ToList();
                    StringBuilder build = new StringBuilder();
                    build.Append("<Root>");
                    for (int i = 0; i < newPtypes.Count; i++)
                    {
                        build.Append("<Record ");
                        build.Append(ReplaceSpecialChar("PTypeId=\"{0}\"{1}", newPtypes[i].GetValue<string>("ptypeid", ""), " "));
                        build.Append("/> ");
                    }
                    build.Append("</Root>");
                    this.ptypeId = build.ToString();
                    QuryData();
                });
        }

        /// <summary>
        /// Builds one Record per non-null row. RowNo counts only written rows, so it stays
        /// consecutive when entries are skipped: rows 1, null, 3 give RowNo 1 and 2. Each price is
        /// written with six decimals, so 12.5 becomes "12.500000" and a missing price becomes
        /// "0.000000".
        /// </summary>
        private string PackageImportDataXml(IHashObjectList importList)
        {
            StringBuilder returnBuild = new StringBuilder();

            returnBuild.Append("<Root>");
            int i = 0;             
            foreach (HashObject hashObject in importList)
            {
                if (hashObject == null)
                    continue;

                returnBuild.Append("<Record ");
                returnBuild.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", ++i, " "));
                returnBuild.Append(ReplaceSpecialChar("PUserCode=\"{0}\"{1}", hashObject.GetValue<string>("pusercode"), " "));
                returnBuild.Append(ReplaceSpecialChar("PFullName=\"{0}\"{1}", hashObject.GetValue<string>("pfullname"), " "));
                returnBuild.Append(ReplaceSpecialChar("UnitName=\"{0}\"{1}", hashObject.GetValue<string>("unitname"), " "));
                returnBuild.Append(ReplaceSpecialChar("RetailPrice=\"{0}\"{1}", hashObject.GetValue<double>("retailprice",0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("MinSalePrice=\"{0}\"{1}", hashObject.GetValue<double>("minsaleprice", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice1=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice1", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice2=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice2", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice3=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice3", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice4=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice4", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice5=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice5", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice6=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice6", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice7=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice7", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice8=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice8", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice9=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice9", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice10=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice10", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice11=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice11", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice12=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice12", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice13=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice13", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice14=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice14", 0).ToString("F6"), " "));
                returnBuild.Append(ReplaceSpecialChar("TradePrice15=\"{0}\"{1}", hashObject.GetValue<double>("tradeprice15", 0).ToString("F6"), " "));
                returnBuild.Append("/>");
            }                        

            returnBuild.Append("</Root>");
            return returnBuild.ToString();
        }

        /// <summary>
        /// Escapes the value and then fills it in. For example, "A&amp;B" gives
        /// PTypeId="A&amp;amp;B". Double quotes in the value are escaped as well, so the
        /// attribute stays whole.
        /// </summary>
        private string ReplaceSpecialChar(string AText,object value, string spaceStr)
        {
            // & is replaced first so the entities added by later replacements are not escaped
            // again. For example "<" becomes "&lt;", not "&amp;lt;".
            string text = Convert.ToString(value);
            text = text.Replace("&", "&amp;");
            text = text.Replace("<", "&lt;");
            text = text.Replace("''", "&apos;");
            text = text.Replace("\"", "&quot;");
            // AText is a format string: {0} takes the escaped value and {1} takes spaceStr, which
            // puts a space between attributes.
            AText = string.Format(AText, text, spaceStr);
            return AText;
        }


        internal void DoExport(object sender, EventArgs e)
        {
            // The grid's saved data goes to the service, which returns a file location. After the
            // user closes the success message, the browser goes to the download page with that
            // location URL-encoded.
            this.Service.ShowWaiting(null, "正在导出存货售价设置...");
            this.Service.ExportPtypeSalePrice(this.Form.mainGrid.SaveData(), delegate(string result)
            {
                MessageBox.Show("模板生成成功，即将跳转到下载页面。", delegate()
                {
                    BrowserUtils.Navigate(string.Format("DownloadSerialNumber.gspx?url={0}", 
                        BrowserUtils.UrlEncode(result)));
                });
            });
            // This line runs right after the export request is started, not inside its callback.
            this.Service.EnableShowWaiting = false;
        }


        /// <summary>
        /// 如果选择的存货，是门店传下来的，则这些存货的【自动调价】【导入售价】【修改售价】不可用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            // These rules apply only when CompanyFlag is 2. Otherwise the buttons are left as they
            // are.
            if (GlobalStaticParams.CompanyFlag != 2)
            {
                return;
            }

            // All three buttons are enabled again first, so a row chosen earlier that disabled
            // them does not keep them disabled.
            this.Form.btnAuto.IsEnabled = true;
            this.Form.btnImport.IsEnabled = true;
            this.Form.btnModify.IsEnabled = true;

            IHashObject rData = grid.SelectedRowData;
            if (rData == null)
            {
                return;
            }

            string ptypeId = rData.GetValue<string>("ptypeid");
            if (ptypeId[0] == 'a')
            {
                this.Form.btnAuto.IsEnabled = false;
                this.Form.btnImport.IsEnabled = false;
                this.Form.btnModify.IsEnabled = false;
            }
        }

        /// <summary>
        /// 对于存货，它被选择后，“自动调价”“导入售价”“修改售价”是可用或不可用的。
        /// 目前这样判断：门店级与中心级的存货id是不同的，门店级的存货id以a字母开头。则以此判断其可用性。
        /// 这个代码会被反复执行，因此在输入框中输入条码时，也会触发它执行。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAfterDataBind(object sender, EventArgs e)
        {
            // With CompanyFlag 2, each row whose ptypeid starts with 'a' is disabled. The loop
            // returns at the first null row, so rows after it are not checked.
            if (GlobalStaticParams.CompanyFlag != 2)
            {
                return;
            }

            for (int rn=0; rn <= this.Form.mainGrid.RowCount - 1; rn++)
            {
                IHashObject row = this.Form.mainGrid.GetRowData(rn);
                if (row == null)
                {
                    return;
                }
                string ptypeId = row.GetValue<string>("ptypeid");
                if (ptypeId[0] == 'a')
                {
                    this.Form.mainGrid.SetRowEnabled(rn, false);
                }
            }
        } 
    }
}
