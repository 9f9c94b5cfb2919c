/*
 * Runs the warning setup page. A tree lists the warning types the user has rights to. Picking one
 * shows that type's panels, loads its saved settings and recipient list, and fills the list of
 * field tokens that can be put into the message text. Stock types 3 and 9 add editable grids of
 * lower and upper limits per product, and per warehouse and product for type 9. Selector
 * callbacks, focus-loss handlers and popup fill commands edit those rows and set the shared
 * bIsChange flag. Changing node or closing while that flag is set asks whether to save through
 * Save3 or Save9 first, and their callbacks reload the grid and clear the flag.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.WorkTable.BusinessManage.Proxy;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Carpa.Net;
using System.ComponentModel;
using System.Text;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Selector;
using CommonClient.Message;
using System.Windows.Controls;
using System.Linq;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    /// <summary>
    /// Page action bound to WarningAddForm and its service proxy. Most handlers branch on
    /// CurrentPageType and act on whichever limit grid the grid field points at.
    /// </summary>
    public class WarningAddAction : PageAction<WarningAddForm, WarningAddServiceProxy>
    {
        /// <summary>
        /// The limit grid currently being edited. InitControl sets it to grid3 for type 3 and to
        /// grid9 for type 9. Other types leave it as it was, so it is null until a stock type has
        /// been shown.
        /// </summary>
        private CMXWGrid grid;
        /// <summary>
        /// The tree node that was selected before the last change. OnSelectionChanged uses it to
        /// spot a reselect and to restore the selection when the user cancels or a save fails.
        /// </summary>
        private TreeNode OldSelectNode;
        /// <summary>
        /// Copy of the selected row taken in DoSelectorInit before an existing row is edited.
        /// AfterSelect writes it back when the new choice duplicates another row.
        /// </summary>
        private IHashObject oldRowData;
        /// <summary>
        /// Set by DoSelectorInit when the selector opens on an empty row. AfterSelect then deletes
        /// a duplicate row instead of restoring oldRowData.
        /// </summary>
        private bool isNewRow;

        /// <summary>
        /// Builds the type tree from the rights checks, picks the starting type, loads it, and sets
        /// up grid footers, export and popup menus.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            int firstType = PageParams.GetValue<int>("FirstType");
            List<IHashObject> warnTypeList = new List<IHashObject>();
            // One HashObject is reused for every type. Each Add stores a Clone, so every list
            // entry keeps its own title and data instead of all of them sharing the last values.
            HashObject hot = new HashObject();
            hot["title"] = "";
            hot["data"] = 0;
            //库存总仓报警3
            if (Service.CheckWarningTypeRights(2097, 64))
            {
                hot["title"] = "库存总仓报警";
                hot["data"] = 3;
                warnTypeList.Add(hot.Clone());
            }
            //库存分仓报警9
            if (Service.CheckWarningTypeRights(2097, 70))
            {
                hot["title"] = "库存分仓报警";
                hot["data"] = 9;
                warnTypeList.Add(hot.Clone());
            }
            //客户信用额度报警4
            if (Service.CheckWarningTypeRights(2097, 65))
            {
                hot["title"] = "客户信用额度报警";
                hot["data"] = 4;
                warnTypeList.Add(hot.Clone());
            }
            //采购订单交期预警1
            if (Service.CheckWarningTypeRights(2097, 62))
            {
                hot["title"] = "采购订单交期预警";
                hot["data"] = 1;
                warnTypeList.Add(hot.Clone());
            }
            //销售订单交期预警2
            if (Service.CheckWarningTypeRights(2097, 63))
            {
                hot["title"] = "销售订单交期预警";
                hot["data"] = 2;
                warnTypeList.Add(hot.Clone());
            }
            //应收账款到期预警5
            if (Service.CheckWarningTypeRights(2097, 66))
            {
                hot["title"] = "应收账款到期预警";
                hot["data"] = 5;
                warnTypeList.Add(hot.Clone());
            }
            //应付账款到期预警6
            if (Service.CheckWarningTypeRights(2097, 67))
            {
                hot["title"] = "应付账款到期预警";
                hot["data"] = 6;
                warnTypeList.Add(hot.Clone());
            }

            // The production task (7) and outsourcing (8) completion warnings are offered only
            // when CommonFunc.IsGM() is true, even if the user holds the rights.
            if (CommonFunc.IsGM())
            {
                //生产任务单完工预警7
                if (Service.CheckWarningTypeRights(2097, 68))
                {
                    hot["title"] = "生产任务单完工预警";
                    hot["data"] = 7;
                    warnTypeList.Add(hot.Clone());
                }
                //委外加工单完工预警8
                if (Service.CheckWarningTypeRights(2097, 69))
                {
                    hot["title"] = "委外加工单完工预警";
                    hot["data"] = 8;
                    warnTypeList.Add(hot.Clone());
                }
            }
            // 保质期预警10
            if (Service.CheckWarningTypeRights(2097, 72))
            {
                hot["title"] = "保质期预警";
                hot["data"] = 10;
                warnTypeList.Add(hot.Clone());
            }
            // Reports the no-rights message when no type passed its check. The else branch below
            // also sets firstType to 0 for that case, and every loader returns early on 0.
            Galbenia.Windows.Common.UIUtils.CheckError(warnTypeList.Count == 0, "你没有预警设置任何一个项目的权限。");
            Form.Tree.Focus();
            // Each permitted type becomes a child of the tree's first root node. The node keeps
            // the whole title/data HashObject so DoOnload can match nodes by number.
            for (int i = 0; i < warnTypeList.Count; i++)
            {
                TreeNode tn = new TreeNode();
                tn.Text = (warnTypeList[i] as HashObject).GetValue<string>("title");
                tn.Data = warnTypeList[i] as HashObject;
                Form.Tree.ChildNodes[0].ChildNodes.Add(tn);
            }
            // Falls back to the first permitted type when the requested FirstType is not allowed.
            // Example: FirstType 7 for a non-GM user with types 3 and 9 gives firstType 3.
            if (warnTypeList.Count > 0)
            {
                if (warnTypeList.Count(s => s.GetValue<int>("data") == firstType) == 0)
                    firstType = (warnTypeList[0] as HashObject).GetValue<int>("data");
            }
            else
                firstType = 0;
            // The order matters. InitControl sets grid, CurrentPageType is set after the data
            // request, and IniUserCodeList reads both, so it must run last. SelectionChanged
            // repeats the same sequence.
            InitControl(firstType);
            GetCurrentWarningData(firstType);
            this.CurrentPageType = firstType;
            ChoseFieldInit(firstType);
            IniUserCodeList();
            // Both stock grids share one pair of popup handlers. Loading adds the row and fill
            // items, and Loaded shows the fill items only for limit columns.
            Form.grid3.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoading);
            Form.grid3.PopopMenuLoaded += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoaded);
            Form.grid9.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoading);
            Form.grid9.PopopMenuLoaded += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoaded);

            bool ShowQtyFooter;
            // One server flag decides whether the warndown and warnup columns of both grids show a
            // sum footer.
            ShowQtyFooter = Service.IsShowQtyFooter();
            Form.grid3.FindColumn("warndown").SummaryKind = ShowQtyFooter ? ColumnSummaryKind.Sum : ColumnSummaryKind.None;
            Form.grid3.FindColumn("warnup").SummaryKind = ShowQtyFooter ? ColumnSummaryKind.Sum : ColumnSummaryKind.None;
            Form.grid9.FindColumn("warndown").SummaryKind = ShowQtyFooter ? ColumnSummaryKind.Sum : ColumnSummaryKind.None;
            Form.grid9.FindColumn("warnup").SummaryKind = ShowQtyFooter ? ColumnSummaryKind.Sum : ColumnSummaryKind.None;
            //统一库存总或分仓报警查大量不能导出问题修正
            Form.grid3.AllowExport = Convert.ToBoolean(ServerContext["DetailLimit"]);
            // Export on both stock grids follows the same DetailLimit value from ServerContext.
            Form.grid9.AllowExport = Convert.ToBoolean(ServerContext["DetailLimit"]);
        }

        /// <summary>
        /// Sends the rows of the given grid to the server as XML (see PackageData). The callback
        /// gets the rows back, each possibly carrying an errormsg.
        /// </summary>
        private void ImportSafeQty(CMXWGrid grid)
        {
            Service.ImportSafeQty(PackageData(grid),
                delegate(IList dataSource)
                {
                    MessageComm list = new MessageComm();
                    // Collects only the rows whose errormsg is not empty. All of them are shown in
                    // one warning, and the grid is then refreshed with the full returned list
                    // either way.
                    List<IHashObject> error = dataSource.Cast<IHashObject>().Where(s => !string.IsNullOrEmpty(s.GetValue<string>("errormsg"))).ToList();
                    foreach (IHashObject item in error)
                    {
                        list.AddMsg(item.GetValue<string>("errormsg"));
                    }
                    if (list.HasMsg())
                        list.ShowWarningMsg();
                    grid.Refresh(dataSource);
                    // Keeps one blank row after the returned data so the user can go on typing.
                    // The import counts as an unsaved change.
                    grid.DefaultRowCount = grid.DataSource.Count + 1;
                    bIsChange = true;

                });
        }

        /// <summary>
        /// Serializes the grid into a Root element with one Record per row that has a ptypeid. Null
        /// rows and rows without a product are skipped. Each attribute is built through
        /// CommonFunc.ReplaceSpecialChar with a format string and a trailing space.
        /// </summary>
        private string PackageData(CMXWGrid grid)
        {
            StringBuilder str = new StringBuilder();
            str.Append("<Root>");
            for (int index = 0; index < grid.RowCount; index++)
            {
                IHashObject rowData = grid.CMGetRowData(index);
                if (rowData == null)
                    continue;
                if (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    continue;
                double warnDown = rowData.GetValue<double>("warndown");
                double warnUp = rowData.GetValue<double>("warnup");
                // A zero upper limit is sent as 999999999, the same "no upper limit" value as
                // maxValue. Example: warndown 5, warnup 0 gives WarnDown="5" WarnUp="999999999".
                warnUp = warnUp == 0 ? 999999999 : warnUp;
                str.Append("<Record ");
                str.Append(CommonFunc.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", rowData.GetValue<string>("ptypeid"), " "));
                str.Append(CommonFunc.ReplaceSpecialChar("PFullName=\"{0}\"{1}", rowData.GetValue<string>("pfullname"), " "));
                str.Append(CommonFunc.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", rowData.GetValue<string>("ktypeid"), " "));
                str.Append(CommonFunc.ReplaceSpecialChar("WarnDown=\"{0}\"{1}", warnDown , " "));
                str.Append(CommonFunc.ReplaceSpecialChar("WarnUp=\"{0}\"{1}", warnUp , " "));
                // RowNo is 1-based, so the grid row at index 2 is sent as RowNo="3". The server
                // can tie each errormsg back to a visible row this way.
                str.Append(CommonFunc.ReplaceSpecialChar("RowNo=\"{0}\"{1}", (index + 1), " "));
                str.Append("/>");
            }
            str.Append("</Root>");
            return str.ToString();
        }

        /// <summary>
        /// Shows the panels for a warning type and, for stock types, points grid at the right grid
        /// and reloads it from the service. Type 0 does nothing.
        /// </summary>
        public void InitControl(int type)
        {
            if (type == 0)
                return;
            switch (type)
            {
                // Total-stock warning: only the grid3 panel shows, and the early-days controls are
                // hidden.
                case 3://库存总仓报警
                    grid = Form.grid3;
                    Form.type1.IsVisible = false;
                    Form.Earlydays.IsVisible = false;
                    Form.days.IsVisible = false;
                    Form.pal3.IsVisible = true;
                    Form.pal9.IsVisible = false;
                    Form.warnTab.IsVisible = true;
                    Form.grid3.Refresh(Service.GetDataSource3());
                    Form.grid3.DefaultRowCount = Form.grid3.DataSource.Count + 1;
                    break;
                // Per-warehouse stock warning: same as type 3 but with grid9 and its panel.
                case 9://库存分仓报警
                    grid = Form.grid9;
                    Form.type1.IsVisible = false;
                    Form.Earlydays.IsVisible = false;
                    Form.days.IsVisible = false;
                    Form.pal3.IsVisible = false;
                    Form.pal9.IsVisible = true;
                    Form.warnTab.IsVisible = true;
                    Form.grid9.Refresh(Service.GetDataSource9());
                    Form.grid9.DefaultRowCount = Form.grid9.DataSource.Count + 1;
                    break;
                // Credit limit: both grid panels, the early-days controls and warnTab are hidden.
                // grid is not reassigned here.
                case 4://客户信用额度报警
                    Form.type1.IsVisible = false;
                    Form.Earlydays.IsVisible = false;
                    Form.days.IsVisible = false;
                    Form.pal3.IsVisible = false;
                    Form.warnTab.IsVisible = false;
                    Form.pal9.IsVisible = false;
                    break;
                // Date-based types (1, 2, 5, 6, 7, 8, 10) show the type1, Earlydays and days
                // controls and hide both grids.
                default:
                    Form.type1.IsVisible = true;
                    Form.Earlydays.IsVisible = true;
                    Form.days.IsVisible = true;
                    Form.pal3.IsVisible = false;
                    Form.pal9.IsVisible = false;
                    Form.warnTab.IsVisible = true;
                    break;
            }
            // Runs for any type once grid has been set, including 4 and the date types, where it
            // still refers to the last stock grid shown. Example: 12 saved rows gives
            // DefaultRowCount 13, which keeps one blank row.
            if (grid != null)
            {
                grid.DefaultRowCount = grid.SaveData().Count + 1;
            }
        }

        /// <summary>
        /// Fills the ChoseField list with the field tokens the message text can use for this type.
        /// The strings are shown as they are and inserted as [name] by OnRowDoubleClick.
        /// </summary>
        public void ChoseFieldInit(int type)
        {
            if (type == 0) return;
            switch (type)
            {
                case 1:
                    {
                        string[] ChoseField1 = new string[] { "存货", "供应商", "采购订单号", "交货日期", "经办人", "联系人",
                                                            "电话", "地区","天数"};
                        ListBoxAddItem(ChoseField1);
                        break;
                    }
                case 2:
                    {
                        string[] ChoseField2 = new string[] { "存货", "客户", "销售订单号", "交货日期", "经办人", "联系人",
                                                            "电话", "地区","天数"};
                        ListBoxAddItem(ChoseField2);
                        break;
                    }
                case 3:
                    {
                        string[] ChoseField3 = new string[] { "存货", "存货属性", "提前天数", "默认供应商", "报警上限", "报警下限","现存量" };
                        // When CommonFunc.IsCMSQ() is true, the second and third entries are
                        // blanked instead of removed. ListBoxAddItem drops empty strings, so the
                        // list simply loses them.
                        if (CommonFunc.IsCMSQ())
                        {
                            ChoseField3[1] = "";
                            ChoseField3[2] = "";
                        }
                        ListBoxAddItem(ChoseField3);
                        break;
                    }
                case 4:
                    {
                        string[] ChoseField4 = new string[] { "客户", "信用额度", "应收账款余额", "联系人", "缺省职员", "缺省收款期限", "地区" };
                        ListBoxAddItem(ChoseField4);
                        break;
                    }
                case 5:
                    {
                        string[] ChoseField5 = new string[] { "结算单位", "单据号", "应收账款", "联系人","地区", "收款期限","天数" };
                        ListBoxAddItem(ChoseField5);
                        break;
                    }
                case 6:
                    {
                        string[] ChoseField6 = new string[] { "结算单位", "单据号", "应付账款", "联系人", "地区", "付款期限", "天数" };
                        ListBoxAddItem(ChoseField6);
                        break;
                    }
                case 7:
                    {
                        string[] ChoseField7 = new string[] { "车间", "生产任务单号", "存货", "数量", "完工数量","完工日期","源单据号","天数"};
                        ListBoxAddItem(ChoseField7);
                        break;
                    }
                case 8:
                    {
                        string[] ChoseField8 = new string[] { "加工单位", "委外加工单号", "存货", "完工日期", "联系人","天数" };
                        ListBoxAddItem(ChoseField8);
                        break;
                    }
                case 9:
                    {
                        string[] ChoseField9 = new string[] { "仓库", "存货", "默认供应商", "报警上限", "报警下限","现存量"};
                        ListBoxAddItem(ChoseField9);
                        break;
                    }
                case 10:
                    {
                        string[] ChoseField10 = new string[] { "仓库", "存货", "自定义项1", "自定义项2", "批号", "到期日期","数量" };
                        ListBoxAddItem(ChoseField10);
                        break;
                    }
            }
        }

        /// <summary>
        /// Wraps each string in a HashObject under "chosefield", skips empty strings, and rebinds
        /// ChoseField to the result.
        /// </summary>
        public void ListBoxAddItem(string[] data)
        {
            IList ds = new ArrayList();
            for (int i = 0; i < data.Length; i++)
            {
                HashObject hot = new HashObject();
                hot["chosefield"] = data[i];
                if (hot["chosefield"].ToString() != "")
                    ds.Add(hot);
            }
            Form.ChoseField.Refresh(ds);
        }

        /// <summary>
        /// Asks the service for the saved settings of the type. When the reply arrives, it binds
        /// the form's fields to BaseData and the recipient grid to EmployeeData. Type 0 does
        /// nothing.
        /// </summary>
        public void GetCurrentWarningData(int type)
        {
            if(type == 0)
                return;
            Service.GetCurrentWarningData(type,
                delegate(IHashObject result)
                {
                    Form.DataSource = result.GetValue<HashObject>("BaseData");
                    Form.User.DataSource = result.GetValue<IList>("EmployeeData");
                    Form.User.Refresh(Form.User.DataSource);
                });
        }

        /// <summary>
        /// Opens the operator selector in multi-select mode for enabled employees and appends each
        /// chosen one as an etypeid/efullname row.
        /// </summary>
        internal void EmployeeAdd(object sender, EventArgs e)
        {
            // This is the same list object as Form.User.DataSource, captured before the selector
            // opens. The Contains check below therefore also sees employees added earlier in the
            // same loop.
            var dataSource = Form.User.DataSource;
            List<BaseSelectOption> option = new List<BaseSelectOption>() { BaseSelectOption.M, BaseSelectOption.Enabled };
            SelectorIntf.SelectOPtype(null, option, (listInfo) =>
            {
                foreach (Employee info in listInfo)
                {
                    HashObject data = new HashObject();
                    data["etypeid"] = info.TypeId;
                    data["efullname"] = info.FullName;
                    //重复的人员不再添加
                    if (dataSource.Contains(data))
                        continue;
                    // The grid is refreshed once after all selected employees are handled, not
                    // once per row.
                    Form.User.DataSource.Add(data);
                }
                Form.User.Refresh(Form.User.DataSource);
            });
        }


        /// <summary>
        /// Empties the bound recipient list in place and redraws it. Nothing is saved until
        /// BtnSaveClick.
        /// </summary>
        internal void ClearAllEmployee(object sender, EventArgs e)
        {
            Form.User.DataSource.Clear();
            Form.User.Refresh(Form.User.DataSource);
        }

        /// <summary>
        /// Asks for confirmation, naming the employee, before removing the selected recipient row.
        /// With no selection it does nothing.
        /// </summary>
        internal void DeleteEmployee(object sender, EventArgs e)
        {
            if (Form.User.SelectedRowData == null) return;
            string efullname = Form.User.SelectedRowData.GetValue<string>("efullname");
            MessageBox.ConfirmOk("是否删除预警接收人员[" + efullname + "]？", delegate()
            {
                Form.User.DeleteSelectedRow();
            });
        }

        /// <summary>
        /// Replaces the recipient grid's contents with every employee returned by the service.
        /// </summary>
        internal void ChoseAllEmployee(object sender, EventArgs e)
        {
            Service.GetAllEmployee(delegate(IList result)
            {
                Form.User.Refresh(result);
            });
        }
        #region 选择预警类型
        /// <summary>
        /// Does the switch to the node now selected: records it, redraws the icons, clears the
        /// dirty flag, maps the node's title to a type number and reloads the page for it.
        /// </summary>
        void SelectionChanged()
        {
            // Stored before anything else so a later cancel or failed save can return the tree to
            // this node.
            OldSelectNode = Form.Tree.SelectedNode;
            RefTreeNodeIcon(Form.Tree.ChildNodes);
            // Cleared before the reload because the new type's grid starts with no edits.
            bIsChange = false;

            string text = Form.Tree.SelectedNode.Text;
            int CurrentPageType = 0;
            // The title must match the text Initialize gave the node exactly. The root node or any
            // other text gives 0, and the method stops after the icon refresh.
            switch (text)
            {
                case "采购订单交期预警":
                    CurrentPageType = 1;
                    break;
                case "销售订单交期预警":
                    CurrentPageType = 2;
                    break;
                case "库存总仓报警":
                    CurrentPageType = 3;
                    break;
                case "客户信用额度报警":
                    CurrentPageType = 4;
                    break;
                case "应收账款到期预警":
                    CurrentPageType = 5;
                    break;
                case "应付账款到期预警":
                    CurrentPageType = 6;
                    break;
                case "生产任务单完工预警":
                    CurrentPageType = 7;
                    break;
                case "委外加工单完工预警":
                    CurrentPageType = 8;
                    break;
                case "库存分仓报警":
                    CurrentPageType = 9;
                    break;
                case "保质期预警":
                    CurrentPageType = 10;
                    break;
                default:
                    CurrentPageType = 0;
                    break;
            }

            if (CurrentPageType == 0)
                return;
            // Same order as in Initialize. The local CurrentPageType hides the field until it is
            // copied into this.CurrentPageType, which IniUserCodeList then reads.
            InitControl(CurrentPageType);
            GetCurrentWarningData(CurrentPageType);
            this.CurrentPageType = CurrentPageType;
            ChoseFieldInit(CurrentPageType);
            IniUserCodeList();
        }
        #endregion
        /// <summary>
        /// Tree selection handler. With no pending edits it switches at once. Otherwise it asks
        /// Save / No / Cancel before leaving the current type.
        /// </summary>
        internal void OnSelectionChanged(object sender, EventArgs e)
        {
            if (bIsChange)
            {
                // Selecting the node that is already current does nothing and asks nothing.
                if (Form.Tree.SelectedNode == OldSelectNode)
                {
                    return;
                }
                else
                {
                    string msgAsk = "数据已经发生改变，是否存盘？按[取消]键将不做任何处理返回录入窗口。";
                    string[] strBtn = new string[] { "保存", "否", "取消" };
                    // isOk is the index of the button pressed: 0 is Save, 1 is No, and anything
                    // else is Cancel, which puts the old node back.
                    MessageBoxAskClosedHandler msgHandler = delegate(int isOk)
                    {
                        Form.Tree.Focus();
                        if (isOk == 0)//是
                        {
                            // Only the two stock grids have a save path here. The switch goes
                            // ahead only when the save callback reports true, and otherwise the
                            // previous node is selected again.
                            if (CurrentPageType == 3)
                            {
                                Save3(delegate(bool isSave)
                                {
                                    if (isSave)
                                        SelectionChanged();
                                    else
                                    {
                                        //恢复回原来的节点
                                        Form.Tree.SelectedNode = OldSelectNode;
                                        RefTreeNodeIcon(Form.Tree.ChildNodes);
                                    }
                                });
                            }
                            else if (CurrentPageType == 9)
                            {
                                Save9(delegate(bool isSave)
                                {
                                    if (isSave)
                                        SelectionChanged();
                                    else
                                    {
                                        //恢复回原来的节点
                                        Form.Tree.SelectedNode = OldSelectNode;
                                        RefTreeNodeIcon(Form.Tree.ChildNodes);
                                    }
                                });
                            }
                        }
                        else if (isOk == 1)//否
                            SelectionChanged();
                        else
                        {
                            //恢复回原来的节点
                            Form.Tree.SelectedNode = OldSelectNode;
                            RefTreeNodeIcon(Form.Tree.ChildNodes);
                        }
                    };
                    Galbenia.Windows.Common.MessageBox.Ask(msgAsk, strBtn, msgHandler);
                }
            }
            else
                SelectionChanged();
        }

        /// <summary>
        /// Opens the setup page for the current type as a modal dialog once the matching right
        /// check passes. Each of the three branches stands alone, and types other than 3, 4 and 9
        /// open nothing.
        /// </summary>
        internal void BtnSetWarnClick(object sender, EventArgs e)
        {
            if (CurrentPageType == 3)//库存总仓报警
            {
                Galbenia.Windows.Common.UIUtils.CheckError(!Service.CheckStockWarningRights(1638), "你没有库存总仓报警权限。");

                string powerdetial = Service.GetDetailLimitString(1638);
                // The Print flag from the detail-limit string of the same right is passed on as
                // IsPrint, so the opened report follows the user's print right.
                bool isPrintProxy = ClientCommonLibrary.Common.CommonFunc.GetDetailLimit(powerdetial).Detail[ FuncDetailPowers.Print];

                IHashObject pageParams = new HashObject();
                pageParams["IsPrint"] = isPrintProxy;

                Galbenia.Windows.Controls.PageManager.ShowModal("IndustryTrade/StockManage/Report/SetStocksWarn.gaml", pageParams);
            }
            if (CurrentPageType == 4)//客户信用额度报警
            {
                Galbenia.Windows.Common.UIUtils.CheckError(!Service.CheckStockWarningRights(1020), "你没有客户权限。");

                IHashObject pageParams = new HashObject();
                // For type 4 the customer list page is opened with customer settings in
                // pageParams.
                pageParams["powerdetail"] = Service.GetDetailLimitString(1020);
                pageParams["BaseMode"] = "C";
                pageParams["IsGroup"] = true;
                pageParams["ParTypeId"] = "00000";
                pageParams["BasicTable"] = "btype";
                pageParams["BasicName"] = "客户";

                Galbenia.Windows.Controls.PageManager.ShowModal("IndustryTrade/BasicInfo/Report/CtypeList.gaml", pageParams);
            }
            if (CurrentPageType == 9) //库存分仓报警
            {
                Galbenia.Windows.Common.UIUtils.CheckError(!Service.CheckStockWarningRights(2129), "你没有库存分仓报警权限。");
                string powerdetial = Service.GetDetailLimitString(2129);
                bool isPrintProxy = ClientCommonLibrary.Common.CommonFunc.GetDetailLimit(powerdetial).Detail[FuncDetailPowers.Print];

                IHashObject pageParams = new HashObject();
                pageParams["IsPrint"] = isPrintProxy;

                Galbenia.Windows.Controls.PageManager.ShowModal("IndustryTrade/StockManage/Report/SetPartStocksWarn.gaml", pageParams);
            }
        }

        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            // Insertion is refused once the text reaches 255 characters. The check is made before
            // the token is added.
            if (!(Form.Contents.Text.Length < 255)) return;
            int iSelectionStart = Form.Contents.SelectionStart;
            Form.Contents.IsTrimmingText = false;
            string contents = Form.Contents.Text;
            string content = "[" + Form.ChoseField.SelectedRowData.GetValue<string>("chosefield") + "]";
            // Splits the text at the caret and puts the token in between. Example: "Hello" with
            // the caret at 2 and field 存货 gives "He[存货]llo" with the caret at 6.
            Form.Contents.Text = contents.Substring(0, iSelectionStart) + content + contents.Substring(iSelectionStart, contents.Length - iSelectionStart);
            Form.Contents.SelectionStart = iSelectionStart + content.Length;
            Form.Contents.Focus();
        }

        /// <summary>
        /// Close button handler. With pending edits it asks Save / No / Cancel. Save closes only
        /// after Save3 or Save9 reports success, No closes without saving, and Cancel leaves the
        /// form open.
        /// </summary>
        internal void OnClose(object sender, EventArgs e)
        {
            if (bIsChange)
            {
                string msgAsk = "数据已经发生改变，是否存盘？按[取消]键将不做任何处理返回录入窗口。";
                string[] strBtn = new string[] { "保存", "否", "取消" };
                MessageBoxAskClosedHandler msgHandler = delegate(int isOk)
                {
                    if (isOk == 0)//是
                    {
                        // Only types 3 and 9 have a save path in this prompt, so for other types a
                        // Save answer closes nothing.
                        if (CurrentPageType == 3)
                        {
                            Save3(delegate(bool isSave)
                            {
                                if (isSave)
                                    Form.Close(true);
                            });
                        }
                        else if (CurrentPageType == 9)
                        {
                            Save9(delegate(bool isSave)
                            {
                                if (isSave)
                                    Form.Close(true);
                            });
                        }
                    }
                    else if (isOk == 1)//否
                        Form.Close(true);
                    else return;//取消
                };
                Galbenia.Windows.Common.MessageBox.Ask(msgAsk, strBtn, msgHandler);
            }
            else
                Form.Close(true);
        }

        /// <summary>
        /// After loading, selects the tree node whose type equals the FirstType page parameter and
        /// redraws the icons to highlight it.
        /// </summary>
        internal void DoOnload(object sender, EventArgs e)
        {
            for (int i = 0; i < Form.Tree.ChildNodes[0].ChildNodes.Count; i++)
            {
                TreeNode tn1 = Form.Tree.ChildNodes[0].ChildNodes[i];
                HashObject data = tn1.Data as HashObject;
                // This compares against the raw parameter, not the fallback chosen in Initialize.
                // When FirstType was not permitted, no node is selected here even though the first
                // permitted type was loaded.
                if (data.GetValue<int>("data") == PageParams.GetValue<int>("FirstType"))
                {
                    Form.Tree.SelectedNode = tn1;
                    RefTreeNodeIcon(Form.Tree.ChildNodes);
                }
            }
        }

        /// <summary>
        /// Opens the help topic for this page.
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("预警/预警信息板", false);
        }
        /// <summary>
        /// When a cell loses focus, clears half-filled product (and, for grid9, warehouse)
        /// references on the selected row so no row keeps a name without a code or the reverse.
        /// </summary>
        internal void LostFocus(object sender, EventArgs e)
        {
            IHashObject rowData = grid.SelectedRowData;
            if (rowData != null && rowData.Count != 0)
            {
                if (CurrentPageType == 3)
                {
                    // Rows loaded from saved data with a product that has no user code are kept.
                    // Their ptypeid is in noPUserCode, which IniUserCodeList builds, so a blank
                    // code alone does not mean the entry is incomplete.
                    if (string.IsNullOrEmpty(rowData.GetValue<string>("pusercode")) && !string.IsNullOrEmpty(rowData.GetValue<string>("pfullname")) && noPUserCode.Contains(rowData.GetValue<string>("ptypeid"))) { return; }                        
                    // Otherwise a missing name or code clears the product and both limits, and the
                    // grid is updated only in that case.
                    if (string.IsNullOrEmpty(rowData.GetValue<string>("pfullname")) || string.IsNullOrEmpty(rowData.GetValue<string>("pusercode")))
                    {
                        rowData["pfullname"] = "";
                        rowData["pusercode"] = "";
                        rowData["ptypeid"] = "";
                        rowData["warndown"] = 0;
                        rowData["warnup"] = 0;
                        grid.ModifyRowData(grid.SelectedRowIndex, rowData, true);
                    }
                }
                else if (CurrentPageType == 9)
                {
                    // Clears the product fields when the name or code is missing, unless this is
                    // the saved-without-code case from type 3 (blank code, name present, ptypeid
                    // in noPUserCode).
                    if ((string.IsNullOrEmpty(rowData.GetValue<string>("pfullname")) || string.IsNullOrEmpty(rowData.GetValue<string>("pusercode"))) && (!string.IsNullOrEmpty(rowData.GetValue<string>("pusercode")) || string.IsNullOrEmpty(rowData.GetValue<string>("pfullname")) || !noPUserCode.Contains(rowData.GetValue<string>("ptypeid"))))
                    {
                        rowData["pfullname"] = "";
                        rowData["pusercode"] = "";
                        rowData["ptypeid"] = "";
                    }
                    // The same rule applied to the warehouse fields, with noKUserCode as the
                    // exemption list.
                    if ((string.IsNullOrEmpty(rowData.GetValue<string>("kfullname")) || string.IsNullOrEmpty(rowData.GetValue<string>("kusercode"))) && (!string.IsNullOrEmpty(rowData.GetValue<string>("kusercode")) || string.IsNullOrEmpty(rowData.GetValue<string>("kfullname")) || !noKUserCode.Contains(rowData.GetValue<string>("ktypeid"))))
                    {
                        rowData["kfullname"] = "";
                        rowData["kusercode"] = "";
                        rowData["ktypeid"] = "";

                    }
                    // Limits are reset only when both product and warehouse are empty. A row with
                    // just one of them keeps its numbers.
                    if (string.IsNullOrEmpty(rowData.GetValue<string>("pfullname")) && string.IsNullOrEmpty(rowData.GetValue<string>("pusercode")) && string.IsNullOrEmpty(rowData.GetValue<string>("kfullname")) && string.IsNullOrEmpty(rowData.GetValue<string>("kusercode")))
                    {
                        rowData["warndown"] = 0;
                        rowData["warnup"] = 0;
                    }
                    grid.ModifyRowData(grid.SelectedRowIndex, rowData, true);
                }
            }
        }

        /// <summary>
        /// Focus-loss handler for grid3. After the normal check, an empty or missing selected row
        /// is replaced with a blank product row, so later reads of its fields find keys.
        /// </summary>
        internal void LostFocus1(object sender, EventArgs e)
        {
            LostFocus(sender, e);
            if (grid.SelectedRowData == null || grid.SelectedRowData.Count == 0)
            {
                IHashObject row = new HashObject();
                row["pfullname"] = "";
                row["pusercode"] = "";
                row["ptypeid"] = "";
                row["warndown"] = 0;
                row["warnup"] = 0;
                grid.ModifyRowData(grid.SelectedRowIndex, row, true);
            }
        }

        /// <summary>
        /// Focus-loss handler for grid9. It does the same as LostFocus1 but also writes blank
        /// warehouse fields.
        /// </summary>
        internal void LostFocus2(object sender, EventArgs e)
        {
            LostFocus(sender, e);
            //已经为空行的，不能再选择时保存（因为后面的操作没法进行可能会导头errormsg字段报错）
            if (grid.SelectedRowData == null || grid.SelectedRowData.Count == 0)
            {
                IHashObject row = new HashObject();
                row["pfullname"] = "";
                row["pusercode"] = "";
                row["ptypeid"] = "";
                row["kfullname"] = "";
                row["kusercode"] = "";
                row["ktypeid"] = "";
                row["warndown"] = 0;
                row["warnup"] = 0;
                grid.ModifyRowData(grid.SelectedRowIndex, row, true);
            }
        }

        /// <summary>
        /// Opens the product selector for the selected row and places the chosen products into the
        /// grid. Duplicates are skipped or rejected.
        /// </summary>
        private void PtypeSelect(SelectorEdit e, bool isFilter)
        {
            IHashObject currRow = grid.SelectedRowData;
            bool isModifyRow = false;
            string currPtypeid = "";
            List<BaseSelectOption> option = null;
            // A product-less row in grid3 counts as a new entry and allows multi-select (M) among
            // other options. Any grid9 row, or a grid3 row that already has a product, is treated
            // as a modification with a narrower option list.
            if ((currRow == null || string.IsNullOrEmpty(currRow.GetValue<string>("ptypeid"))) && grid != Form.grid9)
            {
               option = new List<BaseSelectOption> { BaseSelectOption.Wholesale, BaseSelectOption.Batch, BaseSelectOption.M, BaseSelectOption.Posted, BaseSelectOption.Barcode, BaseSelectOption.EAN };
            }
            else
            {
                isModifyRow = true;
                option = new List<BaseSelectOption> { BaseSelectOption.Posted, BaseSelectOption.Barcode, BaseSelectOption.EAN };
                if (currRow != null)
                {
                    currPtypeid = currRow.GetValue<string>("ptypeid");
                }

            }
            HashObject options = new HashObject();
            options["SelectOption"] = option;
            // A filter is passed only when called from Enter (isFilter) and the typed text differs
            // from the editor's value, that is, when the user typed something to search for.
            if (e.Value.ToString() != e.Text && isFilter)
            {
                options["filterStr"] = e.Text;
                options["isFilter"] = true;
                options["isEnter"] = true;
            }

            string currKtypeid = "";
            // For grid9 the warehouse of the selected row is remembered so the duplicate check
            // only compares rows in the same warehouse.
            if (CurrentPageType == 9)
                currKtypeid = grid.SelectedRowData == null ? "" : grid.SelectedRowData.GetValue<string>("ktypeid", "");
            SelectorIntf.SelectPtype(null, options,
                records =>
                {
                    IHashObject RecordHot = null;
                    if (CurrentPageType == 9)
                        RecordHot = grid.SelectedRowData == null ? null : grid.SelectedRowData.Clone();
                    int rowCount = -1;
                    for (int i = 0; i < records.Count; i++)
                    {
                        if (RecordHot == null || i > 0)
                        {
                            RecordHot = new HashObject();
                        }

                        Ptype item = (Ptype)(object)records[i];
                        RecordHot["ptypeid"] = item.TypeId;
                        RecordHot["pfullname"] = item.FullName;
                        RecordHot["pusercode"] = item.UserCode;

                        RecordHot["name"] = item.Name;
                        RecordHot["unit1"] = item.Unit;
                        RecordHot["unit2"] = item.Unit2;
                        RecordHot["unitrate1"] = ((decimal)item.UnitRate1).ToString();
                        RecordHot["standard"] = item.Standard;
                        RecordHot["type"] = item.Type;
                        RecordHot["area"] = item.Area;
                        RecordHot["barcode"] = item.Barcode;
                        RecordHot["bcustom1"] = item.ManageCustom1;
                        RecordHot["bcustom2"] = item.ManageCustom2;
                        RecordHot["bcustom3"] = item.ManageCustom3;
                        RecordHot["bcustom4"] = item.ManageCustom4;

                        // Custom field ids and names are copied only when the matching
                        // ManageCustom flag equals 1.
                        if (item.ManageCustom1 == 1)
                        {
                            RecordHot["ftypeid"] = item.ftypeid;
                            RecordHot["ct1fullname"] = item.CustomName1;
                        }
                        if (item.ManageCustom2 == 1)
                        {
                            RecordHot["stypeid"] = item.stypeid;
                            RecordHot["ct2fullname"] = item.CustomName2;
                        }
                        if (item.ManageCustom3 == 1)
                        {
                            RecordHot["c3typeid"] = item.c3typeid;
                            RecordHot["ct3fullname"] = item.CustomName3;
                        }
                        if (item.ManageCustom4 == 1)
                        {
                            RecordHot["c4typeid"] = item.c4typeid;
                            RecordHot["ct4fullname"] = item.CustomName4;
                        }
                        if (item.InputQty > 0)
                            RecordHot["qty"] = item.InputQty;
                        else
                            RecordHot["qty"] = 0;
                        bool isRepeat = false;
                        int index = -1;
                        bool b = true;
                        // Looks for another row with the same product, and meanwhile notes the
                        // first row with no product in index as a place to put extra records.
                        for (int rowindex = 0; rowindex < grid.RecordCount; rowindex++)
                        {
                            IHashObject row = grid.CMGetRowData(rowindex);
                            if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid", "")))
                                if (index < 0)
                                    index = rowindex;
                            // For type 9, b is true only for rows in the remembered warehouse, so
                            // the same product in another warehouse is not a duplicate. For type
                            // 3, b stays true.
                            if(CurrentPageType == 9)
                                b = row == null ? false : (row.GetValue<string>("ktypeid", "") == currKtypeid);
                            // When modifying, picking the row's own product again does not count
                            // as a duplicate.
                            if (row != null && item.TypeId == row.GetValue<string>("ptypeid", "") && (!isModifyRow || !(item.TypeId == currPtypeid)) && b)
                            {
                                // For grid9 a duplicate stops the whole callback after the
                                // message. Later records are not added, and the user-code lists
                                // and dirty flag are not updated.
                                if (CurrentPageType == 9)
                                {
                                    MessageBox.Show("用户已经对此存货设置了上下限。");
                                    return;
                                }
                                index = -1;
                                isRepeat = true;
                                break;
                            }
                        }
                        // rowCount counts the records placed so far. The first one replaces the
                        // selected row, later ones go to the first empty row found, or are
                        // appended when none was found. Example: picking A, B and C when B already
                        // exists puts A in the selected row, skips B and places C.
                        if (!isRepeat)
                        {
                            rowCount++;
                            if (rowCount == 0)
                                grid.ModifySelRowDataAndAppendRow(RecordHot);
                            else if (index == -1)
                                grid.AppendForceRowData(RecordHot);
                            else
                                grid.ModifyRowDataAndAppendRow(index, RecordHot);
                        }
                    }
                    // Rebuilt after the rows change, then focus moves to the lower-limit cell of
                    // the selected row.
                    IniUserCodeList();
                    grid.FocusSelectedRowColumn("warndown");
                    bIsChange = true;
                });
        }

        /// <summary>
        /// Emptying the product cell replaces the whole row with the grid's CreateRowData, so stale
        /// limits and warehouse data go with it.
        /// </summary>
        internal void DoPtypeChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
            {
                ((CMXWGrid)e.Column.OwningGrid).ModifyRowData(e.RowIndex, ((CMXWGrid)e.Column.OwningGrid).CreateRowData(), true);
            }
            bIsChange = true;
        }

        /// <summary>
        /// Enter on the product cell opens the selector with the typed text as a filter. It also
        /// keeps focus in place and cancels the editor's own Enter handling.
        /// </summary>
        internal void DoPtypeEnter(object sender, SelectorEnterPressEventArgs e)
        {
            e.FocusNext = false;
            PtypeSelect(e.Edit,true);
            e.Cancel = true;
        }

        internal void DoPtypeSelect(object sender, SelectorButtonClickEventArgs e)
        {
            PtypeSelect(e.Edit,false);
        }

        /// <summary>
        /// Rebuilds the exemption lists used by LostFocus: the ptypeid, and for grid9 the ktypeid,
        /// of every saved row whose user code is blank. For types other than 3 and 9 both lists
        /// stay empty.
        /// </summary>
        private void IniUserCodeList()
        {
            IHashObject hot = new HashObject();
            noPUserCode.Clear();
            noKUserCode.Clear();
            if (CurrentPageType == 3)
            {
                for (int i = 0; i < grid.SaveData().Count; i++)
                {
                    hot = grid.SaveData()[i] as IHashObject;
                    if (hot.GetValue<string>("pusercode", "") == "")
                        noPUserCode.Add(hot.GetValue<string>("ptypeid", ""));
                }
            }
            else if (CurrentPageType == 9)
            {
                for (int i = 0; i < grid.SaveData().Count; i++)
                {
                    hot = grid.SaveData()[i] as IHashObject;
                    if (hot.GetValue<string>("pusercode", "") == "")
                        noPUserCode.Add(hot.GetValue<string>("ptypeid", ""));
                    if(hot.GetValue<string>("kusercode", "") == "")
                        noKUserCode.Add(hot.GetValue<string>("ktypeid", ""));
                }
            }
        }

        internal void DoSelected(object sender, SelectorSelectedEventArgs e)
        {           
            AfterSelect(e);
        }

        /// <summary>
        /// After a selector choice, looks for rows that now repeat a key. It removes or reverts
        /// them, pads a blank row and warns once when exactly one repeat was found.
        /// </summary>
        internal void AfterSelect(SelectorSelectedEventArgs e)
        {
            bool isModifyRow = false;
            if(CurrentPageType == 3)
                isModifyRow = (GetContentRowCount(Form.grid3) - saveInfo.GetValue<int>("gridCount3")) > 1;
            IList ptypeidList = new ArrayList();
            IHashObject warnData = new HashObject();
            string str = "";
            int j = 0;
            // The key is ptypeid for type 3, btypeid for type 4, and "ktypeid+ptypeid" for type 9,
            // with the row index standing in for a blank part. Example: row 2 with warehouse K1
            // and no product gives "K1+2", so half-filled rows never collide.
            for (int i = 0; i < grid.SaveData().Count; i++)
            {
                warnData = grid.SaveData()[i] as IHashObject;
                if(CurrentPageType == 3)
                    str = warnData.GetValue<string>("ptypeid");
                else if(CurrentPageType == 4)
                    str = warnData.GetValue<string>("btypeid");
                else if(CurrentPageType == 9)
                    str = string.Format("{0}+{1}", warnData.GetValue<string>("ktypeid", "").Equals("") ? i.ToString() : warnData.GetValue<string>("ktypeid"), warnData.GetValue<string>("ptypeid", "").Equals("") ? i.ToString() : warnData.GetValue<string>("ptypeid"));
                // The first key and any empty key are stored without a check. An empty key can
                // never be reported as a repeat.
                if (ptypeidList.Count == 0 || string.IsNullOrEmpty(str))
                {
                    ptypeidList.Add(str);
                    continue;
                }
                else if (ptypeidList.Contains(str))
                {
                    // A repeat made from a new row is removed. When an existing row was being
                    // edited, the row is given back the values it had before the selector opened.
                    if (isNewRow)
                        grid.DeleteRow(i);                   
                    else
                    {
                        // When the key list already reaches the selected row, that row gets its
                        // old key back in the list and is restored in the grid. Otherwise row i is
                        // restored.
                        if (ptypeidList.Count > grid.SelectedRowIndex)
                        {
                            if (CurrentPageType == 3)
                                ptypeidList[grid.SelectedRowIndex] = oldRowData.GetValue<string>("ptypeid");
                            else if (CurrentPageType == 4)
                                ptypeidList[grid.SelectedRowIndex] = oldRowData.GetValue<string>("btypeid");
                            else if (CurrentPageType == 9)
                                ptypeidList[grid.SelectedRowIndex] = string.Format("{0}+{1}", (oldRowData.GetValue<string>("ktypeid", "").Equals("") ? i.ToString() : oldRowData.GetValue<string>("ktypeid")), (oldRowData.GetValue<string>("ptypeid", "").Equals("") ? i.ToString() : oldRowData.GetValue<string>("ptypeid")));
                            grid.ModifyRowData(grid.SelectedRowIndex, oldRowData, true);
                        }
                        else
                            grid.ModifyRowData(i, oldRowData, true);
                    }
                    // i is stepped back so the row now at this position is checked again, and j
                    // counts the repeats handled.
                    i--;
                    j++;
                }
                else
                {
                    ptypeidList.Add(str);
                }
            }
            //选框选择完成后用户通常会认为可以直接开始编辑，因此补上空行
            grid.DefaultRowCount = grid.SaveData().Count + 1;
            // When the padded count exceeds the grid's rows, a null row is appended. The selection
            // moves up one, which keeps it on the row the user was editing.
            if (grid.DefaultRowCount > grid.RowCount)
            {
                grid.AppendRowData(null);
                grid.SelectedRowIndex = grid.SelectedRowIndex - 1;
            }
            // The warning shows only when exactly one repeat was found. Credit-limit and
            // per-warehouse repeats always warn, stock repeats only when this was not a multi-row
            // add.
            if (j == 1 && CurrentPageType == 4)
                MessageBox.Show("用户已经对此客户设置了信用额度。");
            else if (j == 1 && CurrentPageType == 9)
                MessageBox.Show("用户已经对此存货设置了上下限。");
            if (!isModifyRow)
            {
                if (j == 1 && CurrentPageType == 3)
                    MessageBox.Show("用户已经对此存货设置了上下限。");
            }
            IniUserCodeList();
        }
        /// <summary>
        /// 检验新行的编辑
        /// </summary>
        internal void DoSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Counts are captured before the selector opens so AfterSelect can compare. Then this
            // decides whether the row is new or edited, which options the selector gets, and keeps
            // a copy of an edited row for undo.
            BeforeSelect();
            isNewRow = false;
            // A grid3 row counts as new when it is missing or has no ptypeid. The wider option
            // set, including multi-select (M), is allowed only then.
            if ((CurrentPageType == 3 && grid.SelectedRowData == null) ||
               (CurrentPageType == 3 && grid.SelectedRowData.GetValue<string>("ptypeid", "") == ""))
            {
                e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>
                    {BaseSelectOption.QtyManage, BaseSelectOption.EAN,
                    BaseSelectOption.M,BaseSelectOption.Wholesale,
                    BaseSelectOption.Batch};
                isNewRow = true;
            }
            else if ((CurrentPageType == 3 && grid.SelectedRowData != null) && grid.SelectedRowData.GetValue<string>("ptypeid", "") != "")
            {
                e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>
                    {BaseSelectOption.QtyManage, BaseSelectOption.EAN};
                // The copy of an existing row is what AfterSelect restores if the new choice
                // repeats another row.
                oldRowData = grid.SelectedRowData.Clone();
            }
            else if ((CurrentPageType == 9 && grid.SelectedRowData == null) || (CurrentPageType == 9 && grid.SelectedRowData.GetValue<string>("ptypeid","") == "" && grid.SelectedRowData.GetValue<string>("ktypeid", "") == ""))
            { 
                e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>
                    {BaseSelectOption.QtyManage, BaseSelectOption.EAN};
                isNewRow = true;
            }
            else if ((CurrentPageType == 9 && grid.SelectedRowData != null) && (grid.SelectedRowData.GetValue<string>("ptypeid", "") != "" || grid.SelectedRowData.GetValue<string>("ktypeid", "") != ""))
            {
                e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>
                    {BaseSelectOption.QtyManage, BaseSelectOption.EAN};
                oldRowData = grid.SelectedRowData.Clone();
            }
        }

        /// <summary>
        /// Stores the number of rows with a product in each stock grid in saveInfo under gridCount3
        /// and gridCount9.
        /// </summary>
        internal void BeforeSelect()
        {
            saveInfo["gridCount3"] = GetContentRowCount(Form.grid3);
            saveInfo["gridCount9"] = GetContentRowCount(Form.grid9);
        }

        internal void DoEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
        }

        /// <summary>
        /// Emptying a cell replaces the row with an empty HashObject. Unlike the K/P variants this
        /// does not mark the page as changed.
        /// </summary>
        internal void DoColumnChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            if (e.RowData != null)
            {
                IHashObject row = e.RowData as IHashObject;
                if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
                {
                    row = new HashObject();
                    //后期如需赋默认值则将上一句转换为相关的功能
                    ((CMXWGrid)e.Column.OwningGrid).ModifyRowData(e.RowIndex, row, true);
                }
            }
        }
        /// <summary>
        /// Toolbar save. Stock grids go through Save3 or Save9 with a callback that does nothing,
        /// credit limits through Save4, and every other type saves its early-days value.
        /// </summary>
        internal void OnSave(object sender, EventArgs e)
        {
            switch (CurrentPageType)
            {
                case 3:
                    Save3(delegate(bool isSave) { });
                    break;
                case 4:
                    Save4();
                    break;
                case 9:
                    Save9(delegate(bool isSave) { });
                    break;
                default:
                    SaveEarlyDays();
                    break;
            }
        }

        private void SaveEarlyDays()
        {
            // The callback shows the success message without checking ret.
            Service.SaveEarlyDays(Form.Earlydays.Value.ToString(), CurrentPageType, delegate(int ret)
            {
                MessageBox.Show("保存成功。");
            });
        }

        //保存客户信用额度
        private void Save4()
        {
            // Checks every saved row and sends all customer ids and credit limits in two parallel
            // lists. Any row message stops the save.
            CommonClient.Message.BillBatchMessageComm msg = new CommonClient.Message.BillBatchMessageComm();

            IHashObject rowData = new HashObject();
            IList<IHashObject> saveData = new List<IHashObject>();
            IList btypeidlist = new ArrayList();
            IList warnuplist = new ArrayList();

            for (int i = 0; i < grid.SaveData().Count; i++)
            {
                rowData = grid.SaveData()[i] as IHashObject;
                double arlimit = rowData.GetValue<double>("arlimit", 0);
                // A negative credit limit reports the row and skips its remaining checks. The row
                // numbers in messages are 1-based.
                if (arlimit < 0)
                {                   
                    msg.AddMsg(string.Format("第【{0}】行：信用额度不能为负数。", (i + 1)));
                    continue;
                }

                // A missing customer and a customer that fails CheckBtypeIsRight both add messages
                // but do not skip the row. Since any message stops the save, nothing partial is
                // sent.
                if (rowData.GetValue<string>("btypeid", "") == "")
                {
                    msg.AddMsg(string.Format("第【{0}】行：“客户” 不能为空，请重新选择。", (i + 1)));
                }
                if (!Service.CheckBtypeIsRight(rowData.GetValue<string>("btypeid")))
                {
                    msg.AddMsg(string.Format("第【{0}】行：该客户已经被分类或删除，请重新选客户。", (i + 1)));
                }

                btypeidlist.Add(rowData.GetValue<string>("btypeid"));
                warnuplist.Add(arlimit);
            }

            if (msg.HasMsg())
            {
                msg.ShowWarningMsg();
                return;
            }

            // Success is shown only when the service returns 0. This path leaves bIsChange
            // unchanged.
            Service.SaveBCtypeWarn(btypeidlist, warnuplist, delegate(int ret)
            {
                if (ret == 0)
                    MessageBox.Show("保存成功。");

            });
        }
        //保存库存分仓报警
        private void Save9(Action<bool> Saveed)
        {            
            // Without the right, reports the refusal and calls the callback with false, so a
            // pending node switch or close is called off.
            if (!Service.HasLimit(2129))
            {
                MessageBox.Show("你没有库存分仓报警的权限，不能保存。");
                if (Saveed != null)
                    Saveed(false);
                return;
            }
            CommonClient.Message.BillBatchMessageComm msg = new CommonClient.Message.BillBatchMessageComm();

            IHashObject rowData = new HashObject();
            IList<IHashObject> saveData = new List<IHashObject>();
            IList ptypeidlist = new ArrayList();
            IList ktypeidlist = new ArrayList();
            List<double> warnuplist = new List<double>();
            List<double> warndownlist = new List<double>();

            // Goes through every record, including blank rows. Blank rows are skipped, and each
            // other row gets exactly one message or is added to the four parallel lists at the
            // same index.
            for (int i = 0; i < grid.RecordCount; i++)
            {
                rowData = grid.CMGetRowData(i);
                if (rowData == null)
                    continue;
                // A zero upper limit means none and becomes maxValue before the checks. Example:
                // warndown 10, warnup 0 passes as 10 < 999999999, while warndown 10, warnup 5
                // fails.
                double warnup = rowData.GetValue<double>("warnup", 0);
                double warndown = rowData.GetValue<double>("warndown", 0);
                warnup = warnup == 0 ? maxValue : warnup;
                string ktypeid = rowData.GetValue<string>("ktypeid", "");
                string ptypeid = rowData.GetValue<string>("ptypeid", "");
                // A row with neither warehouse nor product is an unused line and is ignored.
                if(ktypeid.Equals("") && ptypeid.Equals(""))
                    continue;
                // Checks are tried in order (warehouse, product, limit range, then warehouse and
                // product validity on the server) and stop at the first failure, so a row never
                // gets two messages.
                if (ktypeid.Equals(""))
                {
                    msg.AddMsg(string.Format("第【{0}】行仓库不能为空，请重新选择。", (i + 1)));
                }
                else if (ptypeid.Equals(""))
                {
                    msg.AddMsg(string.Format("第【{0}】行存货不能为空，请重新选择。", (i + 1)));
                }
                else if (warnup <= warndown || warnup <= 0 || warndown < 0)
                {                    
                    msg.AddMsg(string.Format("第【{0}】行：报警上限必须大于报警下限，上限和下限都不能为负数。", (i + 1)));
                }
                else if (!Service.CheckKtypeIsRight(rowData.GetValue<string>("ktypeid")))
                {
                    msg.AddMsg(string.Format("第【{0}】行：该仓库已经被分类或删除，请重新选择仓库。", (i + 1)));
                }
                else if (!Service.CheckPtypeIsRight(rowData.GetValue<string>("ptypeid")))
                {
                    msg.AddMsg(string.Format("第【{0}】行：该存货已经被分类或删除，请重新选择存货。", (i + 1)));
                }
                else
                {
                    ptypeidlist.Add(rowData.GetValue<string>("ptypeid"));
                    ktypeidlist.Add(rowData.GetValue<string>("ktypeid"));
                    warnuplist.Add(warnup);
                    warndownlist.Add(warndown);
                }
            }

            // Any message shows all messages together and reports failure to the callback, and
            // nothing is sent.
            if (msg.HasMsg())
            {
                msg.ShowWarningMsg();
                if (Saveed != null)
                    Saveed(false);
                return;
            }
            // When any row has both limits unset (lower 0, upper maxValue), the user is asked once
            // before saving. The return stops the loop so the prompt shows only one time.
            for (int i = 0; i < ptypeidlist.Count; i++)
            {
                if ((warndownlist[i] == 0) && (warnuplist[i] == maxValue))
                {
                    string msgAsk = "有存货上下限均未设置，保存时不会保存未设置的数据，是否继续？";
                    string[] strBtn = new string[] { " 是 ", " 否 " };
                    MessageBoxAskClosedHandler msgHandler = delegate(int res)
                    {
                        if (res == 0)
                        {
                            // Confirming sends the same lists, unset rows included.
                            SaveThisWarn(Saveed, ptypeidlist, ktypeidlist, warnuplist, warndownlist);
                        }
                        else
                            Saveed(false);
                    };
                    Galbenia.Windows.Common.MessageBox.Ask(msgAsk, strBtn, msgHandler);
                    return;
                }
            }
            SaveThisWarn(Saveed, ptypeidlist, ktypeidlist, warnuplist, warndownlist);
        }
        /// <summary>
        /// Sends the per-warehouse limits. On ret 0, after the success message is closed, it
        /// reloads grid9, keeps one blank row, rebuilds the exemption lists, clears the dirty flag
        /// and reports true. The callback is called only on ret 0.
        /// </summary>
        private void SaveThisWarn(Action<bool> Saveed, IList ptypeidlist, IList ktypeidlist, List<double> warnuplist, List<double> warndownlist)
        {
            Service.SaveThisWarn(ptypeidlist, ktypeidlist, warnuplist, warndownlist,
                delegate(int ret)
                {
                    if (ret == 0)
                        Galbenia.Windows.Common.MessageBox.Show("保存成功。", delegate()
                        {
                            Form.grid9.Refresh(Service.GetDataSource9());
                            Form.grid9.DefaultRowCount = Form.grid9.DataSource.Count + 1;
                            IniUserCodeList();
                            bIsChange = false;
                            if (Saveed != null)
                                Saveed(true);
                        });
                });
        }

        //保存库存总仓报警
        private void Save3(Action<bool> Saveed)
        {
            // Same structure as Save9 but for grid3 with product-only rows.
            if (!Service.HasLimit(1638))
            {
                MessageBox.Show("你没有库存总仓报警的权限，不能保存。");
                if (Saveed != null)
                    Saveed(false);
                return;
            }
            CommonClient.Message.BillBatchMessageComm msg = new CommonClient.Message.BillBatchMessageComm();

            IHashObject rowData = new HashObject();
            IList<IHashObject> saveData = new List<IHashObject>();
            IList ptypeidlist = new ArrayList();
            List<double> warnuplist = new List<double>();
            List<double> warndownlist = new List<double>();
            
            // Rows without a product are skipped before any check, so blank lines never produce
            // messages.
            for (int i = 0; i < grid.RecordCount; i++)
            {
                rowData = grid.CMGetRowData(i);
                if (rowData == null)
                    continue;
                if (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    continue;
                // A zero upper limit becomes maxValue, so only the lower limit has to be given.
                // Negative lower limits and upper limits not above the lower one are reported.
                double warnup = rowData.GetValue<double>("warnup", 0);
                double warndown = rowData.GetValue<double>("warndown", 0);
                warnup = warnup == 0 ? maxValue : warnup;
                //预警上限必须设置，为空时设为maxValue，若不想设上限设置为maxValue即可
                if (warnup <= warndown || warndown < 0)
                {                    
                    msg.AddMsg(string.Format("第【{0}】行：报警上限必须大于报警下限，上限和下限都不能为负数。", (i + 1)));
                    continue;
                }
                if (rowData.GetValue<string>("ptypeid", "") == "")
                {
                    msg.AddMsg(string.Format("第【{0}】行：“存货” 不能为空，请重新选择。", (i + 1)));
                    continue;
                }
                if (!Service.CheckPtypeIsRight(rowData.GetValue<string>("ptypeid")))
                {
                    msg.AddMsg(string.Format("第【{0}】行：该存货已经被分类或删除，请重新选择存货。", (i + 1)));
                    continue;
                }

                ptypeidlist.Add(rowData.GetValue<string>("ptypeid"));
                warnuplist.Add(warnup);
                warndownlist.Add(warndown);
            }

            if (msg.HasMsg())
            {
                msg.ShowWarningMsg();
                if (Saveed != null)
                    Saveed(false);
                return;
            }
            // Same single prompt as Save9 for rows whose limits are both unset.
            for (int i = 0; i < ptypeidlist.Count; i++)
            {
                if ((warndownlist[i] == 0) && (warnuplist[i] == maxValue))
                {
                    string msgAsk = "有存货上下限均未设置，保存时不会保存未设置的数据，是否继续？";
                    string[] strBtn = new string[] { " 是 ", " 否 " };
                    MessageBoxAskClosedHandler msgHandler = delegate(int res)
                    {
                        if (res == 0)
                        {
                            SaveStocksWarn(Saveed, ptypeidlist, warnuplist, warndownlist);
                        }
                        else
                            Saveed(false);
                    };
                    Galbenia.Windows.Common.MessageBox.Ask(msgAsk, strBtn, msgHandler);
                    return;
                }
            }
            SaveStocksWarn(Saveed, ptypeidlist, warnuplist, warndownlist);
        }
        /// <summary>
        /// Sends the total-stock limits. On ret 0, after the message is closed, it reloads grid3,
        /// keeps a blank row, rebuilds the exemption lists, clears bIsChange and reports true to
        /// the caller.
        /// </summary>
        private void SaveStocksWarn(Action<bool> Saveed, IList ptypeidlist, List<double> warnuplist, List<double> warndownlist)
        {
            Service.SetStocksWarn(ptypeidlist, warnuplist, warndownlist,
                delegate(int ret)
                {
                    if (ret == 0)
                        MessageBox.Show("保存成功。", delegate()
                        {
                            Form.grid3.Refresh(Service.GetDataSource3());
                            Form.grid3.DefaultRowCount = Form.grid3.DataSource.Count + 1;
                            IniUserCodeList();
                            bIsChange = false;
                            if (Saveed != null)
                                Saveed(true);
                        });
                });
        }

        /// <summary>
        /// Adds insert above, insert below, delete row and import safety stock items, plus the fill
        /// and clear column items. Each grid action works on the grid that raised the menu.
        /// </summary>
        protected void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem mi;
            mi = new MenuItem();
            mi = new MenuItem();
            mi.Text = "前插一行";
            mi.Tag = TBillPopupItem.InsertUp;
            mi.BeginGroup = true;
            mi.Click += (s1, e1) =>
            {
                ((CMXWGrid)e.TargetGrid).CMAddOneRowUp();
            };
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "后插一行";
            mi.Tag = TBillPopupItem.InsertDown;
            mi.Click += (s1, e1) =>
            {
                ((CMXWGrid)e.TargetGrid).CMAddOneRowDown();
            };
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "删除一行";
            mi.Tag = TBillPopupItem.Delete;
            mi.Click += (s1, e1) =>
            {
                ((CMXWGrid)e.TargetGrid).CMDeleteSelectRow();
                // Of the row items, only deletion marks the page as changed.
                bIsChange = true;
            };
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "导入安全库存";
            mi.Tag =TBillPopupItem.ExportSafeQty;
            mi.Click += (s1, e1) =>
            {
                // The grid that opened the menu is the one serialized and refreshed by
                // ImportSafeQty.
                ImportSafeQty(e.TargetGrid as CMXWGrid);
            };
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.BeginGroup = true;
            mi.Text = "空白填充";
            mi.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "整列填充";
            mi.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "整列清空";
            mi.Click += new EventHandler(DoClearColumn);
            e.PopupMenu.Items.Add(mi);
        }

        /// <summary> 在单据模板操作的前台Grid生成时，从模版把右键菜单加载完成后的事件
        /// </summary>       
        protected void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // With no focused column the items are left as added. Otherwise the three fill/clear
            // items are shown and enabled only for warndown, warnup or arlimit and hidden for
            // every other column.
            if (grid.FocusedColumn == null)
                return;
            foreach (MenuItem mi in e.PopupMenu.Items)
            {
                if (mi.Text == "空白填充" || mi.Text == "整列清空" || mi.Text == "整列填充")
                {
                    if (grid.FocusedColumn != null && (grid.FocusedColumn.DataField == "warndown"
                        || grid.FocusedColumn.DataField == "warnup" || grid.FocusedColumn.DataField == "arlimit"))
                    {
                        mi.IsEnabled = true;
                        mi.IsVisible = true;
                    }
                    else
                    {
                        mi.IsEnabled = false;
                        mi.IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected row of the active grid and marks the page as changed.
        /// </summary>
        internal virtual void DoClearLine(object sender, EventArgs e)
        {
            grid.DeleteRow(grid.SelectedRowIndex);
            bIsChange = true;
        }
        /// <summary>
        /// Copies the focused column's value of the selected row into every row where that column
        /// is 0. For grid3 only rows with a product are filled, and for grid9 rows with a product
        /// or a warehouse.
        /// </summary>
        internal virtual void DoFillEmptyRow(object sender, EventArgs e)
        {
            string fieldName = grid.FocusedColumn.DataField;

            if (grid.SelectedRowData == null)//当前行无
                return;
            double SelectedData = grid.SelectedRowData.GetValue<double>(fieldName, 0);

            // A zero value in the selected row means there is nothing to copy. Example: a selected
            // warndown of 5 over rows holding 0, 3 and 0 turns the two zero rows into 5 and leaves
            // the 3.
            if (SelectedData == 0)//当前行为零则返回
                return;

            for (int i = 0; i <= grid.RowCount - 1; i++)
            {
                IHashObject rowData = grid.CMGetRowData(i);
                if (rowData == null)//行为null
                    continue;
                if (rowData.GetValue<double>(fieldName, 0) == 0)//零填充
                {
                    if (CurrentPageType == 3 && rowData.GetValue<string>("ptypeid", "") != "")//库存总仓只填充存货不为空的行
                    {
                        rowData[fieldName] = SelectedData;

                        grid.ModifyRowData(i, rowData, true);
                    }
                    if (CurrentPageType == 9 && (rowData.GetValue<string>("ptypeid", "") != "" || rowData.GetValue<string>("ktypeid", "") != ""))//库存分仓只填充仓库或存货不为空的行
                    {
                        rowData[fieldName] = SelectedData;

                        grid.ModifyRowData(i, rowData, true);
                    }

                }
            }
            bIsChange = true;
        }
        /// <summary>
        /// Like DoFillEmptyRow but overwrites every qualifying row, whatever value it held.
        /// </summary>
        internal virtual void DoFillAllRow(object sender, EventArgs e)
        {
            string fieldName = grid.FocusedColumn.DataField;

            if (grid.SelectedRowData == null)//当前行无
                return;
            double SelectedData = grid.SelectedRowData.GetValue<double>(fieldName, 0);

            if (SelectedData == 0)//当前行为零则返回
                return;

            for (int i = 0; i <= grid.RowCount - 1; i++)
            {
                IHashObject rowData = grid.CMGetRowData(i);
                if (rowData == null)//行为null
                    continue;
                if (CurrentPageType == 3 && rowData.GetValue<string>("ptypeid", "") != "")//库存总仓只填充存货不为空的行
                {
                    rowData[fieldName] = SelectedData;
                    grid.ModifyRowData(i, rowData, true);
                }
                if (CurrentPageType == 9 && (rowData.GetValue<string>("ptypeid", "") != "" || rowData.GetValue<string>("ktypeid", "") != ""))//库存分仓只填充仓库或存货不为空的行
                {
                    rowData[fieldName] = SelectedData;
                    grid.ModifyRowData(i, rowData, true);
                }

            }
            bIsChange = true;
        }
        /// <summary>
        /// Sets the focused column to 0 on every non-null row, blank rows included. For warnup, 0
        /// is later read as no upper limit (shown as +∞ and saved as maxValue).
        /// </summary>
        internal virtual void DoClearColumn(object sender, EventArgs e)
        {
            string fieldName = grid.FocusedColumn.DataField;
            for (int i = 0; i <= grid.RowCount - 1; i++)
            {
                IHashObject rowData = grid.CMGetRowData(i);
                if (rowData == null)//行为null
                    continue;
                rowData[fieldName] = 0;
                grid.ModifyRowData(i, rowData, true);
            }
            bIsChange = true;
        }

        //只统计非空行，即有存货的行数
        private int GetContentRowCount(CMXWGrid grid)
        {
            // Counts only rows with a ptypeid, so blank and warehouse-only rows do not count.
            // BeforeSelect and AfterSelect compare these counts.
            int i = 0;
            for (int index = 0; index < grid.RowCount; index++)
            {
                if (grid.CMGetRowData(index) == null)
                    continue;
                if(!string.IsNullOrEmpty(grid.CMGetRowData(index).GetValue<string>("ptypeid")))
                    i ++;
            }
            return i;
        }

        //预警设置中，保存预警信息
        internal void BtnSaveClick(object sender, EventArgs e)
        {
            // Gathers the alert settings from the form, checks message length and recipients, tags
            // the data with the type and its caption, and sends it with the recipient list as XML.
            IHashObject SaveData = new HashObject();
            SaveData = Form.SaveData();
            //检查发送内容长度
            Galbenia.Windows.Common.UIUtils.CheckError((SaveData.GetValue<string>("sendcontent").Length > 300), "发送内容过长。");
            // Starting an alert needs both recipients and message text. A failed check unticks
            // Isstart and returns without saving, while a disabled alert can be saved without
            // either.
            IList etypelist = Form.User.SaveData();
            if((etypelist == null) || etypelist.Count == 0)
            {
                if (SaveData.GetValue<bool>("isstart"))
                {
                    Galbenia.Windows.Common.MessageBox.Show("若启用了此项预警，则接收用户不能为空。");
                    Form.Isstart.IsChecked = false;
                    return;
                }
            }
            else 
            {
                if (SaveData.GetValue<bool>("isstart"))
                {
                    if (SaveData.GetValue<string>("sendcontent") == "")
                    {
                        Galbenia.Windows.Common.MessageBox.Show("若要启用此项预警，则发送内容不能为空。");
                        Form.Isstart.IsChecked = false;
                        return;
                    }
                }
            }
            ((IDictionary<string, object>)SaveData)["type"] = CurrentPageType;
            // The caption is the same title the tree shows for the type and is used in the result
            // messages.
            switch (CurrentPageType)
            {
                case 1:
                    ((IDictionary<string, object>)SaveData)["caption"] = "采购订单交期预警";
                    break;
                case 2:
                    ((IDictionary<string, object>)SaveData)["caption"] = "销售订单交期预警";
                    break;
                case 3:
                    ((IDictionary<string, object>)SaveData)["caption"] = "库存总仓报警";
                    break;
                case 4:
                    ((IDictionary<string, object>)SaveData)["caption"] = "客户信用额度报警";
                    break;
                case 5:
                    ((IDictionary<string, object>)SaveData)["caption"] = "应收账款到期预警";
                    break;
                case 6:
                    ((IDictionary<string, object>)SaveData)["caption"] = "应付账款到期预警";
                    break;
                case 7:
                    ((IDictionary<string, object>)SaveData)["caption"] = "生产任务单完工预警";
                    break;
                case 8:
                    ((IDictionary<string, object>)SaveData)["caption"] = "委外加工单完工预警";
                    break;
                case 9:
                    ((IDictionary<string, object>)SaveData)["caption"] = "库存分仓报警";
                    break;
                case 10:
                    ((IDictionary<string, object>)SaveData)["caption"] = "保质期预警";
                    break;
            }
                       
            // Builds a ROWDATA element with one ROW per recipient, with each recipient's efullname
            // in the EtypeId attribute.
            string Xml = "<ROWDATA>";
            foreach (HashObject etype in etypelist)
            {
                Xml = Xml + "<ROW EtypeId = '" + etype.GetValue<string>("efullname") + "'/>";
            }
            Xml = Xml + "</ROWDATA>";
            ((IDictionary<string, object>)SaveData)["etypeidxml"] = Xml;
            // The service returns -1 for a failed save and -2 when a chosen operator no longer
            // exists. Any other value counts as success.
            Service.Save(SaveData, delegate(int result)
            {
                if (result == -1)
                    Galbenia.Windows.Common.MessageBox.Show("[" + SaveData.GetValue<string>("caption") + "]保存失败。");
                else if (result == -2)
                    Galbenia.Windows.Common.MessageBox.Show("存在已被删除的操作员，请重新选择。");
                else
                    Galbenia.Windows.Common.MessageBox.Show("[" + SaveData.GetValue<string>("caption") + "]保存成功。");
            });
        }

        /// <summary>
        /// Emptying the warehouse cell resets the whole row only when the row has no product.
        /// Otherwise the product and limits stay. In either case the page is marked as changed.
        /// </summary>
        internal void DoKColumnChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            if (e.RowData != null)
            {
                IHashObject row = e.RowData as IHashObject;
                if ((e.Value == null || string.IsNullOrEmpty(e.Value.ToString())) && string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                {
                    row = new HashObject();

                    //后期如需赋默认值则将上一句转换为相关的功能
                    ((CMXWGrid)e.Column.OwningGrid).ModifyRowData(e.RowIndex, row, true);
                }
            }
            bIsChange = true;
        }

        /// <summary>
        /// Mirror of DoKColumnChange: emptying the product cell resets the row only when no
        /// warehouse is set.
        /// </summary>
        internal void DoPColumnChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            if (e.RowData != null)
            {
                IHashObject row = e.RowData as IHashObject;
                if ((e.Value == null || string.IsNullOrEmpty(e.Value.ToString())) && string.IsNullOrEmpty(row.GetValue<string>("ktypeid")))
                {
                    row = new HashObject();

                    //后期如需赋默认值则将上一句转换为相关的功能
                    ((CMXWGrid)e.Column.OwningGrid).ModifyRowData(e.RowIndex, row, true);
                }
            }
            bIsChange = true;
        }

        /// <summary>
        /// Window closing handler. With pending edits the close is cancelled and the same Save / No
        /// / Cancel prompt as OnClose runs, which closes again with Form.Close(true) when allowed.
        /// </summary>
        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (bIsChange)
            {
                e.Cancel = true;
                string msgAsk = "数据已经发生改变，是否存盘？按[取消]键将不做任何处理返回录入窗口。";
                string[] strBtn = new string[] { "保存", "否", "取消" };
                MessageBoxAskClosedHandler msgHandler = delegate(int isOk)
                {
                    if (isOk == 0)//是
                    {
                        if (CurrentPageType == 3)
                        {
                            Save3(delegate(bool isSave)
                            {
                                if (isSave)
                                    Form.Close(true);
                            });
                        }
                        else if (CurrentPageType == 9)
                        {
                            Save9(delegate(bool isSave)
                            {
                                if (isSave)
                                    Form.Close(true);
                            });
                        }
                    }
                    else if (isOk == 1)//否
                        Form.Close(true);
                    else return;//取消
                };
                Galbenia.Windows.Common.MessageBox.Ask(msgAsk, strBtn, msgHandler);
            }
            else
                Form.Close(true);
        }

        internal void DoNumberChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            bIsChange = true;
        }

        /// <summary>
        /// Shows "+∞" in the upper-limit cell for rows with a product when the text is blank, the
        /// value is 0, or it has reached 999999999. All three mean no upper limit.
        /// </summary>
        internal void GetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            if (e.RowData == null)
                return;
            IHashObject rowData = e.RowData as IHashObject;
            if (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;            
            if (e.Text == "" || rowData.GetValue<double>("warnup") == 0 || rowData.GetValue<double>("warnup") >= 999999999)
                e.Text = "+∞";
        }

        #region 将选中的treenode节点高亮显示
        /// <summary>
        /// Expands every node as it is drawn and sets its icon.
        /// </summary>
        internal void DoTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            e.Node.IsExpanded = true;
            RenderNode(e.Node);
        }

        /// <summary>
        /// The selected node gets the second icon and every other node the first. This icon swap is
        /// what highlights the selection.
        /// </summary>
        private void RenderNode(TreeNode tn)
        {
            if (tn == Form.Tree.SelectedNode)
                tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标2.jpg", true);
            else
                tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标1.jpg", true);
        }

        /// <summary>
        /// Walks the whole tree recursively so icons stay right after the selection changes in
        /// code.
        /// </summary>
        protected void RefTreeNodeIcon(Galbenia.Windows.Controls.TreeNodeCollection tns)
        {
            foreach (TreeNode tn in tns)
            {
                RenderNode(tn);
                if (tn.ChildNodes.Count > 0)
                    RefTreeNodeIcon(tn.ChildNodes);
            }
        }

        #endregion

        /// <summary>
        /// The warning type now shown, numbered as in Initialize. 0 means none.
        /// </summary>
        private int CurrentPageType = 0;
        /// <summary>
        /// Holds gridCount3 and gridCount9 from BeforeSelect for AfterSelect.
        /// </summary>
        private HashObject saveInfo = new HashObject();
        /// <summary>
        /// True once a limit grid has unsaved edits. It is cleared on node change and after a
        /// successful Save3 or Save9, and checked before switching or closing.
        /// </summary>
        private bool bIsChange = false;
        /// <summary>
        /// Value that stands for no upper limit. A zero warnup becomes this before saving, and
        /// GetDisplayText shows it as +∞.
        /// </summary>
        private int maxValue = 999999999; 
        /// <summary>
        /// ptypeids of saved rows with no product user code. LostFocus keeps such rows instead of
        /// clearing them.
        /// </summary>
        private List<string> noPUserCode = new List<string>();
        /// <summary>
        /// ktypeids of saved grid9 rows with no warehouse user code, used the same way as
        /// noPUserCode.
        /// </summary>
        private List<string> noKUserCode = new List<string>();

        public WarningAddAction(WarningAddForm form)
            : base(form)
        {
        }

        public WarningAddAction()
        {
        }

        /// <summary>
        /// The page layout comes from the WarningAdd.gaml form definition.
        /// </summary>
        protected override WarningAddForm CreateForm()
        {
            return GamlReader.LoadForm<WarningAddForm>("WorkTable/BusinessManage/WarningAdd.gaml");
        }
    }
}
