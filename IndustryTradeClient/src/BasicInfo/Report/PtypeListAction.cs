/*
 * Drives the product list screen. It loads the form layout and shows or hides toolbar buttons from
 * the user's detail permissions and server flags. It opens modal PtypeInfoAction pages for add,
 * copy, view and modify, and refreshes the grid through callbacks when those pages report changes.
 * Barcode print setup and barcode printing share three parallel lists, which each path clears and
 * refills from a freshly fetched product record before handing them to the form's barcode printer.
 * Filtering switches between a grouped tile view and a flat grid view by writing queryParams and
 * calling RefreshListUI, and deletion reloads the current page and reselects a neighbouring row.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.BaseTypeInfo;
using CommonClient.BillAttach;
using CommonClient.CommonBox;
using CommonClient.Report;
using CommonServer.Report.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BasicInfo.BusinessManage;
using IndustryTradeServer.BasicInfo.Report.Proxy;
using CommonClient.Common;
using ClientCommonLibrary;

#endregion

namespace IndustryTradeClient.BasicInfo.Report
{
    public class PtypeListAction : BaseListAction<PtypeListForm, PtypeListServiceProxy>, IPrintSetReportName
    {
        /// <summary>
        /// Read from ServerContext in Initialize, together with isGM6680.
        /// </summary>
        private bool isGM;

        private bool isGM6680;

        //是否显示其他单位
        private bool isVisibleUnitOther;

        public PtypeListAction(PtypeListForm form) : base(form)
        {
        }

        public PtypeListAction()
        {
        }

        /// <summary>
        /// The form's named controls (grid, buttons, barCodePrint, edtFilter) come from this GAML
        /// layout and are used throughout the class.
        /// </summary>
        protected override PtypeListForm CreateForm()
        {
            return GamlReader.LoadForm<PtypeListForm>("BasicInfo/Report/PtypeList.gaml");
        }

        //权限管理特殊处理
        public override void Initialize()
        {
            // The button visibility below reads powerDetail, which this class never assigns
            // itself, so the base initialization runs first.
            base.Initialize();

            isGM = AppUtils.ToBoolean(ServerContext["IsGM"]);
            isGM6680 = AppUtils.ToBoolean(ServerContext["IsGM6680"]);
            // isVisibleUnitOther must be set before the column loop below, because
            // IniPTypeBaseColumn reads it to build the field list.
            isVisibleUnitOther = AppUtils.ToBoolean(ServerContext["IsVisibleUnitOther"]);

			// The classify and sub-class buttons share one permission. btnModify's visibility
			// later also decides whether the detail page opens in Modify or View mode.
			Form.btnClassed.IsVisible = powerDetail.Detail[FuncDetailPowers.Classified];
            Form.btnModify.IsVisible = powerDetail.Detail[FuncDetailPowers.Modify];
            Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.Delete];
			Form.btnSubClass.IsVisible = powerDetail.Detail[FuncDetailPowers.Classified];
            Form.btnAttach.IsVisible = powerDetail.Detail[FuncDetailPowers.Attach];

            // The button is shown only when VersionSystem.PubVersion2 equals 880.
            this.Form.btnSetCostMode.IsVisible = VersionSystem.PubVersion2 == 880;

            // Only XWBaseInfoColumn columns get the display field list; other columns are left as
            // the layout defines them.
            foreach (Column column in Form.grid.Columns)
            {
                if (column is XWBaseInfoColumn)
                    IniPTypeBaseColumn(column as XWBaseInfoColumn);
                
            }
        }

        //初始化PtypeBase列
        private void IniPTypeBaseColumn(XWBaseInfoColumn column)
        {
            // With isVisibleUnitOther false, the list holds these ten fields followed by
            // safedaycount, barcode, pbrfullname and pcostmodename. With it true, flpunitother is
            // inserted right after unitrate2.
            string columnStr = "pusercode,pfullname,standard,type,area,unit1,unit2,unit3,unitrate1,unitrate2";
            if (isVisibleUnitOther)
                columnStr += ",flpunitother";
            columnStr += ",safedaycount,barcode,pbrfullname,pcostmodename";
            column.DisplayFields = columnStr;
        }

        //删除商品档案信息
        internal void DoDelete(object sender, EventArgs e)
        {
            //删除指定类型的档案
            this.Delete(Form.grid.Name, "P");
        }


        //行双击（查看）
        internal void OnRowDblClick(object sender, EventArgs e)
        {
            // This is null when the double-click lands on an empty area. Rows that
            // CheckDataIsCategory accepts open the category editor; all other rows open the
            // product editor.
            IHashObject selectRow = this.Form.grid.SelectedRowData;
            //空白行不做任何处理
            if (selectRow == null) return;
            //分类记录调用分类
            if (CheckDataIsCategory(selectRow))
                this.Category(Form.grid.Name);
            else
                this.Modify(Form.grid.Name);
        }

        //弹出新增/复制
        protected override void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            // Adding a child goes through CheckOtherCode first, which may ask the user to confirm
            // clearing the parent's multi-code data before AddPtypeInfo runs. A plain add or copy
            // opens the page straight away.
            if (isAddChild)
                this.CheckOtherCode(typeId, true, () => AddPtypeInfo(dataRow, typeId, parId, copyId, isAddChild, isCopy));
            else
                AddPtypeInfo(dataRow, typeId, parId, copyId, isAddChild, isCopy);

        }

        private void AddPtypeInfo(IHashObject dataRow, string typeId, string parId, string copyId, bool isAddChild, bool isCopy)
        {
            var page = new PtypeInfoAction();
            page.PageParams["typeId"] = typeId;
            page.PageParams["parId"] = parId;
            page.PageParams["copyId"] = copyId;
            page.PageParams["IsCopy"] = isCopy;
            page.PageParams["cMode"] = OperationMode.Add;
            page.PageParams["baseData"] = dataRow;
            page.PageParams["isAddChild"] = isAddChild;
            page.PageParams["hasPrint"] = powerDetail.Detail[FuncDetailPowers.Print];
            page.PageParams["isShowButton"] = true;
            // When the page reports a new record added as a child, the captured parId is replaced
            // by typeId. RefreshListAfterAdd then treats the row it was added under as the parent.
            page.OnUpdateListAfterAdd += (addChild, newTypeID) =>
            {
                if (addChild) parId = typeId;
                RefreshListAfterAdd(this.Form.grid, typeId, parId, addChild, newTypeID);
            };
            page.ExecuteModal();
        }


        //修改记录
        protected override void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow == null)
                return;
            // An empty typeid becomes "00000" before the page opens. dataRow["typeid"] must not be
            // null here, since ToString is called on it.
            string typeid = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString();
            var page = new PtypeInfoAction();
            page.PageParams["typeId"] = typeid;
			// Users without modify permission get the same page in View mode, with its buttons
			// hidden.
			page.PageParams["cMode"] = (Form.btnModify.IsVisible) ? OperationMode.Modify : OperationMode.View;
            page.PageParams["baseData"] = dataRow;
            page.PageParams["hasPrint"] = powerDetail.Detail[FuncDetailPowers.Print];
			page.PageParams["isShowButton"] = Form.btnModify.IsVisible;

            page.OnUpdateListAfterModify += () =>
            {
                RefreshListAfterModify(this.Form.grid);
            };
            page.ExecuteModal();
        }

        /// <summary>
        /// Removes every comma, so "A,B,C" becomes "ABC". Null or empty input gives an empty
        /// string. The comment fields below instead swap commas for full-width ones.
        /// </summary>
        private string FormatStr(string str)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;

            return str.Replace(",", "");
        }


        //商品条码打印
        //内容由系统选项设置
        internal void DoPrintSet(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null)
                return;
            var typeid = Form.grid.SelectedRowData.GetValue<string>("typeid", "");

            //商品
            Service.CheckBarcodePrintSet(typeid, () =>
            {
                // Runs only after CheckBarcodePrintSet calls back. The product is re-read from the
                // service, but the brand is still taken from the selected grid row.
                Service.GetPtype(typeid, (result) =>
                {
                    if (result.Count > 0)
                    {
                        var record = (IHashObject)result[0];
                        // The three lists are fields shared with DoBarPrintClick, so without
                        // clearing them here, entries from an earlier run would be appended.
                        ClearBarCodeConfig();
                        AddBarCodeConfig("存货编号", "50", FormatStr(record.GetValue<string>("usercode")));
                        AddBarCodeConfig("存货全名", "66", FormatStr(record.GetValue<string>("fullname")));
                        AddBarCodeConfig("存货简名", "66", FormatStr(record.GetValue<string>("name")));
                        AddBarCodeConfig("规格", "120", FormatStr(record.GetValue<string>("standard")));
                        AddBarCodeConfig("型号", "20", FormatStr(record.GetValue<string>("type")));
                        AddBarCodeConfig("品牌", "66", FormatStr(Form.grid.SelectedRowData.GetValue<string>("brfullname")));
                        AddBarCodeConfig("条码", "50", FormatStr(record.GetValue<string>("barcode")));
                        AddBarCodeConfig("零售价", "20", record.GetValue<double>("preprice4").ToString());

                        // Each price column adds one entry titled by its showname. Its value is
                        // read from the price record by the lower-cased datafield and defaults to
                        // 0.
                        var ls1 = Service.GetPtypePriceColumn();
                        var price = Service.GetPtypePrice(typeid, 1);
                        foreach (IHashObject hs in ls1)
                        {
                            AddBarCodeConfig(hs.GetValue<string>("showname", ""), "20", price.GetValue<double>(hs.GetValue<string>("datafield", "").ToLower(), 0).ToString());
                        }

                        // i runs from 1 to 8, adding comment1 through comment8. Any ASCII comma in
                        // them becomes a full-width comma.
                        for (int i = 1; i < 9; i++)
                        {
                            AddBarCodeConfig("存货备用" + i.ToString(), "255", record.GetValue<string>("comment" + i.ToString(), "").Replace(",", "，"));
                        }
                        // The count written here is always 1; actual printing passes its copy
                        // count to Print(num) in DoBarPrintClick.
                        AddBarCodeConfig("nPrintBarCount", "32", "1");
                        // The lists are index-aligned: entry k of each describes the same field,
                        // so entries must only ever be added through AddBarCodeConfig.
                        Form.barCodePrint.WriteData(ColTitles.ToArray(), ColWidths.ToArray(), ColVaules.ToArray());
                        try
                        {
                            Form.barCodePrint.Config();
                        } catch { }
                    }
                });
            });
        }

        /// <summary>
        /// Parallel lists for titles, widths and values, filled by AddBarCodeConfig and emptied by
        /// ClearBarCodeConfig.
        /// </summary>
        private List<string> ColTitles = new List<string>();
        private List<string> ColWidths = new List<string>();
        private List<string> ColVaules = new List<string>();

        private void AddBarCodeConfig(string colTitle, string colWidth, string colVaule)
        {
                ColTitles.Add(colTitle);
                ColWidths.Add(colWidth);
                ColVaules.Add(colVaule);
        }
        private void ClearBarCodeConfig()
        {
            ColTitles.Clear();
            ColWidths.Clear();
            ColVaules.Clear();
            
           
        }

        //检查当前设置的存货或物料是否有多编码设置，用于存货、物料档案等使用
        public override void CheckOtherCode(string typeid, bool isAdd, Action runOver)
        {
            // The add message contains the {0} placeholder twice, and string.Format fills both
            // with the same full name.
            var msg = "存货【{0}】已经设置多编码数据，是否继续？";
            if (isAdd)
                msg = "存货【{0}】已经设置多编码数据，当前操作将清空存货【{0}】多编码数据，是否继续？";
            // A null or empty name means no multi-code data exists, so the base check decides.
            // Otherwise runOver runs only if the user confirms and after DeletePtypeOtherCode
            // completes; declining ends the action.
            var fullname = Service.GetPtypeOtherCodeFullName(typeid);
            if (string.IsNullOrEmpty(fullname)) {
                base.CheckOtherCode(typeid, isAdd, runOver);
            }
            else {
                msg = string.Format(msg, fullname);
                MessageCommonBox.ConfirmYesNo(msg, isOk => 
                { 
                    if (isOk) {
                        Service.DeletePtypeOtherCode(typeid, () => { runOver(); });
                    }    
                    });
            }
        }



        //商品条码打印
        //内容由系统选项设置
        internal void DoBarcodePrint(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null)
                return;
            var dataRow = Form.grid.SelectedRowData;
            var typeid = dataRow.GetValue<string>("typeid", "");

            // CheckBarcodePrint gates the whole flow. Inside it, an empty barcode on the grid row
            // stops with an error before the count dialog opens.
            Service.CheckBarcodePrint(typeid, () =>
           {
               UIUtils.CheckError(dataRow.GetValue<string>("barcode", "") == "",
                 "存货条码为空，不能进行打印。");

               var num = 0;
               var page = new BarcodeAskAction();
               page.Form.ShowModal();
               page.Form.Ok += (sender1, e1) =>
               {
                   // The copy count typed in the dialog is converted with AppUtils.ToInt32 and
                   // passed on to DoBarPrintClick.
                   num = AppUtils.ToInt32(page.Form.num.Text);
                   DoBarPrintClick(num);
               };
           });
        }

        private void DoBarPrintClick(int num)
        {
            // These two values are set inside the service callback and read after the print
            // attempt to choose which message to show.
            bool isError = false;
            string eMessage = "";

            var hs = Form.grid.SelectedRowData;

            Service.GetPtype(hs.GetValue<string>("typeid"), (result) =>
            {
                // An empty result raises the error through UIUtils.CheckError before result[0] is
                // read, which covers a product deleted since the list was loaded.
                UIUtils.CheckError(result.Count == 0,
                    "存货已被删除，不能进行打印。");

                var record = (IHashObject)result[0];
                // Builds the same fields in the same order as DoPrintSet, so the data matches the
                // layout configured there.
                ClearBarCodeConfig();
                AddBarCodeConfig("存货编号", "50", FormatStr(record.GetValue<string>("usercode")));
                AddBarCodeConfig("存货全名", "66", FormatStr(record.GetValue<string>("fullname")));
                AddBarCodeConfig("存货简名", "66", FormatStr(record.GetValue<string>("name")));
                AddBarCodeConfig("规格", "120", FormatStr(record.GetValue<string>("standard")));
                AddBarCodeConfig("型号", "20", FormatStr(record.GetValue<string>("type")));
                AddBarCodeConfig("品牌", "66", FormatStr(Form.grid.SelectedRowData.GetValue<string>("brfullname")));
                AddBarCodeConfig("条码", "50", FormatStr(record.GetValue<string>("barcode")));
                AddBarCodeConfig("零售价", "20", record.GetValue<double>("preprice4").ToString());

                var ls1 = Service.GetPtypePriceColumn();
                var price = Service.GetPtypePrice(hs.GetValue<string>("typeid"), 1);
                foreach (IHashObject hs1 in ls1)
                {
                    AddBarCodeConfig(hs1.GetValue<string>("showname", ""), "20", price.GetValue<double>(hs1.GetValue<string>("datafield", "").ToLower(), 0).ToString());
                }

                for (int i = 1; i < 9; i++)
                {
                    AddBarCodeConfig("存货备用" + i.ToString(), "255", record.GetValue<string>("comment" + i.ToString(), "").Replace(",", "，"));
                }
                AddBarCodeConfig("nPrintBarCount", "32", "1");
                Form.barCodePrint.WriteData(ColTitles.ToArray(), ColWidths.ToArray(), ColVaules.ToArray());
                try
                {
                    // Prints num copies. An exception carrying a message is shown as that message,
                    // followed by the failure notice.
                    Form.barCodePrint.Print(num);
                }
                catch (Exception ex)
                {
                    if (ex.Message != null)
                    {
                        eMessage = ex.Message;
                        isError = true;
                    }
                }

                if (isError)
                {
                    // The failure notice appears only after the first message box is closed,
                    // through its callback.
                    MessageBox.Show(eMessage, () =>
                    {
                        MessageBox.Show("存货条码打印失败。");
                    });
                }
                else
                {
                    MessageBox.Show("存货条码打印完成。");
                }
            });
        }

        /// <summary>
        /// Returns true only if every character is one of the ASCII digits 0 to 9. An empty string
        /// gives true because the loop never runs.
        /// </summary>
        private bool JudgeInt(string p)
        {
            var str = "0123456789";
            for (var i = 0; i < p.Length; i++)
            {
                if (str.IndexOf(p.Substring(i, 1)) < 0)
                    return false;
            }
            return true;
        }

        public void SetReportName(CMReportAction action)
        {
            // The report title depends on whether the Carpa report engine is in use.
            if (action.IsUsingCarpaReport) action.CMReportName = "存货档案";
            else
                action.CMReportName = "存  货";
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("系统初始化/商品", false);
        }

        // 设置库存扣减方式
        internal void DoSetCostMode(object sender, EventArgs e)
        {
            // Needs at least one record and a selected row. The row's current costmode, defaulting
            // to 0, preselects the option in the dialog.
            if (this.Form.grid.RecordCount == 0) return;
            IHashObject rowValue = Form.grid.SelectedRowData;
            if (rowValue == null) return;

            var costmode = rowValue.GetValue<int>("costmode", 0);

            var parameter = new TBasicParams();
            parameter.SelectIndex = costmode;
            var rqc = new ReportQueryCondition(parameter);
            var queryform = new BaseQueryFormAction(rqc.CostmodeSet());
            queryform.Form.ShowModal();
            queryform.Form.Ok += (sen, ee) =>
            {
                var param = queryform.Form.PageParams;
                int select = param.GetValue<int>("SelectIndex", 0);
                // Choosing the same index as before does nothing. Otherwise the list refreshes
                // only when SetCostMode returns zero or more.
                if (select == costmode) return;
                Service.SetCostMode(select, result =>
                    {
                        if (result >= 0)
                            this.RefreshListAfterModify(this.Form.grid);
                    });
            };
        }

        protected override void ShowGroup()
        {
            // When edtFilter exists, its text is cleared first, so the next line sets isGroup to
            // true and the refresh sends an empty filter.
            if (this.edtFilter != null)
                this.edtFilter.Text = "";
            isGroup = string.IsNullOrEmpty(edtFilter.Text) ? true : false;
            queryParams["IsGroup"] = isGroup;
            queryParams["filter"] = this.edtFilter == null ? string.Empty : this.edtFilter.Text.Trim();
            this.RefreshListUI(queryParams);
        }

        protected override bool ShowList(Galbenia.Windows.Controls.DataGrid grid, int select)
        {
            // With select 1, the list drills into the selected row, using its typeid as the
            // parent. Any other select value resets the parent to "00000".
            if (select == 1)
            {
                IHashObject rowvalue = grid.SelectedRowData;
                if (rowvalue != null)
                {
                    // sonnum must parse as an int. A value of zero or less means the row has no
                    // children, so nothing reloads and false is returned.
                    if (!(int.Parse(rowvalue["sonnum"].ToString()) > 0))
                        return false;
                    queryParams["ParTypeId"] = rowvalue.GetValue<string>("typeid");
                }
                else
                    return false;
            }
            else
            {
                queryParams["ParTypeId"] = "00000";
            }
            // With an empty filter, isGroup flips on each call; for example, true becomes false.
            // Any filter text forces a flat list.
            isGroup = string.IsNullOrEmpty(edtFilter.Text) ? !isGroup : false;
            queryParams["IsGroup"] = isGroup;
            queryParams["filter"] = this.edtFilter == null ? string.Empty : this.edtFilter.Text.Trim();
            this.RefreshListUI(queryParams);
            return true;
        }

        internal void btnSearch_Click(object sender, EventArgs e)
        {
            // Empty or whitespace-only text returns to the grouped tile view. Any other text lists
            // matches in grid view, searching from the top-level parent.
            if (string.IsNullOrEmpty(Form.edtFilter.Text.Trim()))
            {
                ShowGroup();
                ListViewLostChange(ViewMode.Tile);
            }
            else
            {
                ShowList(Form.grid, 0);
                ListViewLostChange(ViewMode.Grid);
            }
        }

        internal void edtFilter_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only the Enter key triggers this, and it then runs the same logic as
            // btnSearch_Click.
            if (e.Key != System.Windows.Input.Key.Enter)
                return;
            if (string.IsNullOrEmpty(Form.edtFilter.Text.Trim()))
            {
                ShowGroup();
                ListViewLostChange(ViewMode.Tile);
            }
            else
            {
                ShowList(Form.grid, 0);
                ListViewLostChange(ViewMode.Grid);
            }
        }

        internal void DoAttachClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null)
                return;

            var dataRow = Form.grid.SelectedRowData;
            var typeId = dataRow.GetValue<string>("typeid", "");

            // Opens the attachment page for the selected product, passing its typeid and fullname.
            // Nothing happens without a selection.
            var page = new BasicTypeAttachAction();
            page.PageParams["TypeId"] = typeId;
            page.PageParams["TypeName"] = "存货";
            page.PageParams["fullname"] = dataRow.GetValue<string>("fullname");
            page.PageParams["BasicType"] = "ptype";
            page.PageParams["PtypeMode"] = "A";
            page.ExecuteModal();
        }


        #region Delete

        //删除基础资料时，根据查询下级的循环处理（用于商品、物料）
        protected override void DeleteBase(string baseType, string typeId, XWGrid grid, int index)
        {
            // The callback stops when the service reports failure or no grid was passed in.
            Service.DeleteBase(baseType, typeId, result =>
            {
                if (!result)
                    return;
                if (grid == null) return;

                //判断当前是否还有数据，当前页没有数据则返回上一页
                if (grid.RecordCount == 1 && grid.Pager.PageIndex == 0 && !queryParams.GetValue<string>("ParTypeId", "00000").Equals("00000"))
                    this.GetParentIDNew(); //返回查询上一层               

                // Custom field visibility is reloaded from the service before the page refresh.
                RefreshAllCustomVisible();
                // Reloads the same page index with the current queryParams. The callback then
                // enables btnPrior only in grouped mode below a parent. For example, deleting row
                // 4 of 5 leaves 4 records; since 4 is not below 4, row 3, the last one, is
                // selected.
                grid.Pager.RefreshPage(queryParams, grid.Pager.PageIndex,
                    () =>
                    {
                        this.btnPrior.IsEnabled = this.isGroup && queryParams.GetValue<string>("ParTypeId", "") != "00000";
                        this.RefreshTreeView(false);

                        //删除业务单据操作后要求逻辑选中紧邻的行（备注：当前行序号和记录数相等，则定位在最后一行，当前行序号超过记录数，按照初始化的方式选中）
                        if (index < grid.RecordCount) grid.SelectedRowIndex = index;
                        else if (grid.RecordCount > 0) grid.SelectedRowIndex = grid.RecordCount - 1;
                    });
            });
        }

        private void RefreshAllCustomVisible()
        {
            // Expects at least four boolean values, in order, for custom fields 1 to 4; indexing a
            // shorter list throws.
            var list = Service.GetCustomVisible().Cast<bool>().ToList();
            Galbenia.Windows.Common.ClientSettings.Custom1Visible = list[0];
            Galbenia.Windows.Common.ClientSettings.Custom2Visible = list[1];
            Galbenia.Windows.Common.ClientSettings.Custom3Visible = list[2];
            Galbenia.Windows.Common.ClientSettings.Custom4Visible = list[3];
        }
        #endregion Delete
    }
}
