/*
 * Drives an opening-bills query report: it fills a voucher-type drop-down from the service, keeps
 * that drop-down and the VchType query parameter in step, and reloads the grid when either side
 * changes. The first drop-down entry, value "0", stands for all bills, and the grid footer is
 * hidden while it is selected. Deletion works through the selected rows one bill at a time,
 * starting from the last. Each step removes the handled row from a cloned list and calls itself
 * again, until the empty list produces a summary message and, if any bill was deleted, a pager
 * refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;
using CommonClient.Message;
using CommonClient.CommonBox;
using CommonClient.Bills.BillsManage;
using CommonClient.Report;

using IndustryTradeServer.ReportManage.Report.Proxy;
using CommonServer.Report.Proxy;

namespace IndustryTradeClient.ReportManage.Report
{
    public class IniBillsSerachAction : DetailReportParentAction<IniBillsSerachForm, IniBillsSerachServiceProxy>, NeedRefreshDataForm
    {
        /// <summary>
        /// Value of the all-bills entry; SynType also writes it back into queryParams and
        /// basicParams when the requested type is empty or rejected.
        /// </summary>
        public const string DefaultTypeValue = "0";

        public IniBillsSerachAction(IniBillsSerachForm form)
            : base(form)
        {
        }

        public IniBillsSerachAction()
        {
        }

        protected override IniBillsSerachForm CreateForm()
        {
            // The form is built from this GAML layout rather than in code.
            return GamlReader.LoadForm<IniBillsSerachForm>("ReportManage/Report/IniBillsSerach.gaml");
        }

        #region 初始化
        public override void Initialize()
        {
            // Base setup runs first; the type list must then be filled before the loop below can
            // match VchType against its items.
            base.Initialize();
            // 初始化类型
            InitTypesList();

            // 默认查询条件
            this.needRedCol.Clear();// 红字显示列
            // Values in the total column are shown in red.
            this.needRedCol.Add("total");// 总额为红色

            // 初始化默认单据类型
            for (var i = 0; i < this.Form.ddlVchTypes.Items.Count; i++)
            {
                // This check does not depend on i, so it is decided on the first pass: when
                // CheckSpecialChar rejects VchType against "201,202,203,204", the all-bills entry
                // is selected and the loop ends at once.
                if (!CommonFunc.CheckSpecialChar("201,202,203,204", this.queryParams.GetValue<string>("VchType")))
                {
                    // 用户输入了不存在的单据类型时显示全部单据
                    this.Form.ddlVchTypes.SelectedIndex = 0;
                    break;
                }

                // Otherwise the loop stops at the first item whose value equals VchType; if none
                // matches, index 0 set by InitTypesList stays selected.
                if (queryParams["VchType"].ToString() == this.Form.ddlVchTypes.Items[i].Value.ToString())
                {
                    this.Form.ddlVchTypes.SelectedIndex = i;
                    break;
                }
            }

            this.AfterRefreshGridData();
            var funNo = this.queryParams.GetValue<int>("FunNo");
            // 权限
            var colLimit = new DynamicColumn((XWGrid)this.Form.grid, false);
            // Without the view-amount power, DynamicColumn places the total field under a limit on
            // the grid.
            if (!this.powerDetail.Detail[FuncDetailPowers.查看金额表格])
            {
                colLimit.AddFieldLimit("total");
            }

            // 合计行全部单据时不显示
            this.Form.grid.ShowFooter = !(this.Form.ddlVchTypes.SelectedIndex == 0);

            this.Form.grid.CMAllowMerge = true;
            //删除单据
            this.Form.btnDelete.IsVisible = this.powerDetail.Detail[FuncDetailPowers.删除单据];
        }

        /// <summary>
        /// 初始化默认列标题
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // Eleven captions make up the default visible column set.
            this.defaultShowCaptions.Add("日期");
            this.defaultShowCaptions.Add("单据编号");
            this.defaultShowCaptions.Add("单据类型");
            this.defaultShowCaptions.Add("金额");
            this.defaultShowCaptions.Add("摘要");
            this.defaultShowCaptions.Add("经办人");
            this.defaultShowCaptions.Add("制单人");
            this.defaultShowCaptions.Add("往来单位");
            this.defaultShowCaptions.Add("部门");
            this.defaultShowCaptions.Add("修改人");
            this.defaultShowCaptions.Add("修改时间");
        }

        /// <summary>
        /// 初始化类型
        /// </summary>
        private void InitTypesList()
        {
            // Each row from GetVchTypes is read as a HashObject for its name (shown text) and
            // vchtype (item value).
            var infoDict = this.Service.GetVchTypes();

            // The all-bills entry is added before the service rows, so it always sits at index 0,
            // which the footer rule and the reset paths depend on.
            var allItem = new ListItem();
            allItem.Text = "全部单据";
            allItem.Value = DefaultTypeValue;
            this.Form.ddlVchTypes.Items.Add(allItem);

            for (int i = 0; i < infoDict.Count; i++)
            {
                var item = infoDict[i] as HashObject;
                var newItem = new ListItem();
                newItem.Text = item["name"].ToString();
                newItem.Value = item["vchtype"].ToString();

                this.Form.ddlVchTypes.Items.Add(newItem);
            }

            this.Form.ddlVchTypes.SelectedIndex = 0;
        }
        #endregion

        #region 查询条件,参数、报表加载及光标处理

        /// <summary>
        /// 取得当前报表项目对应的查询参数
        /// </summary>
        /// <param name="queryCondition">默认查询条件</param>
        /// <returns>查询参数</returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.IniBillCondition();
        }

        /// <summary>
        /// 按钮 选条件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // The dialog works on a clone of queryParams with FirstQuery set to false, so the
            // report's own parameters change only through the settle handler below.
            var queryForm = new QueryConditionBoxAction();

            queryForm.Form.PageParams = this.queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;

            queryForm.Form.ShowModal();
            // 绑定查询框确定事件
            queryForm.OnSettled += delegate()
            {
                // 确定后清空SumGrid数据
                this.BeforeQueryFormOk();

                // Every key from the dialog overwrites the report's value; keys not present in the
                // dialog's parameters keep their old values.
                foreach (var key in queryForm.Form.PageParams.Keys)
                {
                    this.queryParams[key] = queryForm.Form.PageParams[key];
                }

                // 用于符合窗口上状态的变化
                this.SetBasicParams();
                // This moves the new VchType into the drop-down, updates the footer and reloads
                // the grid.
                this.AfterQueryConditonClick();
            };
        }

        protected override void ShowQueryParamStr(string queryParamStr)
        {
            // The passed string is ignored; the label shows only BeginDate and EndDate joined by
            // two dashes.
            lblCondition.Text = string.Format("{0}--{1}", queryParams.GetValue<string>("BeginDate"), queryParams.GetValue<string>("EndDate"));
        }

        internal void SynType(string TurnType)
        {
            // DropListToCondition copies the drop-down value into both queryParams and
            // basicParams; any other TurnType runs the reverse direction.
            if (TurnType == IniBillsSerachAction.DropListToCondition)
            {
                this.queryParams["VchType"] = this.Form.ddlVchTypes.Value;
                basicParams.VchType = this.Form.ddlVchTypes.Value.ToString();
            }
            else
            {
                for (var i = 0; i < this.Form.ddlVchTypes.Items.Count; i++)
                {
                    // An empty or rejected VchType resets the drop-down and both parameter sets to
                    // "0" and returns; the check is independent of i, so it fires on the first
                    // pass.
                    if (this.queryParams["VchType"].ToString() == "" || !CommonFunc.CheckSpecialChar("201,202,203,204", this.queryParams.GetValue<string>("VchType")))
                    {
                        // 用户输入了不存在的单据类型时显示全部单据
                        this.Form.ddlVchTypes.SelectedIndex = 0;
                        queryParams["VchType"] = DefaultTypeValue;
                        basicParams.VchType = DefaultTypeValue;
                        return;
                    }

                    // A matching item is selected; with no match the current selection is left as
                    // is and VchType keeps its value.
                    if (queryParams["VchType"].ToString() == this.Form.ddlVchTypes.Items[i].Value.ToString())
                    {
                        this.Form.ddlVchTypes.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        internal void ddlVchTypesOnChange(object sender, EventArgs e)
        {
            // 合计行全部单据时不显示
            this.Form.grid.ShowFooter = !(this.Form.ddlVchTypes.SelectedIndex == 0);

            // The footer follows the new index first, then the parameters are synced and the grid
            // reloaded.
            SynType(DropListToCondition);
            this.RefreshGridData();
        }

        protected override void AfterQueryConditonClick()
        {
            // The footer rule is applied after SynType because SynType may move the selection, for
            // example back to index 0 when VchType was empty.
            SynType(ConditionToDropList);
            //合计行全部单据时不显示
            this.Form.grid.ShowFooter = !(this.Form.ddlVchTypes.SelectedIndex == 0);

            this.RefreshGridData();
        }

        //condition change to ddl
        public const string ConditionToDropList = "ToDll";
        //ddl change to condition
        public const string DropListToCondition = "ToCon";


        #endregion

        ///<summary>
        ///指示选中的单据是否可以删除
        ///</summary>
        private bool deleteLimit = true;

        /// <summary>
        /// 删除选中行的单据
        /// </summary>
        /// <param name="list"></param>
        private void DeleteBill(IList list, int nSelect, int nDelete, bool bIsIniOver, MessageComm FMessageComm)
        {
            // Works from the tail of list: each branch reports or deletes the last bill, removes
            // it and recurses, carrying the success count forward in nDelete; the list is
            // consumed, which is why btnDeleClick passes cloned rows.
            if (list.Count > 0)
            {
                //读取list中的最后一行
                var HashObj = list[list.Count - 1] as HashObject;
                int vchcode = HashObj.GetValue<int>("vchcode", 0);
                int vchtype = HashObj.GetValue<int>("vchtype", 0);

                // A non-empty result from CheckVchtypeCanDelete is the refusal message; the bill
                // is skipped without a delete call.
                string checkInputname = this.Service.CheckVchtypeCanDelete(vchtype, HashObj.GetValue<string>("number", ""));
                if (!string.IsNullOrEmpty(checkInputname))
                {
                    FMessageComm.AddMsg(checkInputname);

                    list.RemoveAt(list.Count - 1);

                    DeleteBill(list, nSelect, nDelete, bIsIniOver, FMessageComm);
                }
                else
                {
                    // Bills saved by another operator are skipped only when deleteLimit, read just
                    // before the batch starts, is false.
                    if ((HashObj.GetValue<string>("inputname", "") != GlobalStaticParams.CurrOperatorName) && (!deleteLimit))
                    {
                        FMessageComm.AddMsg(string.Format("单据【{0}】是{1}保存的，你没有删除其他操作员录入的单据的权限。",
                            HashObj.GetValue<string>("number", ""), HashObj.GetValue<string>("inputname", "")));

                        //读取list中的后一行
                        list.RemoveAt(list.Count - 1);

                        DeleteBill(list, nSelect, nDelete, bIsIniOver, FMessageComm);
                    }
                    else
                    {
                        //通过启用期值判断应收、应付、股权转让、其它是否可以删除
                        if (!ExtendFuc.In(vchtype, 171, 181) && bIsIniOver)
                        {
                            // Reached when ExtendFuc.In(vchtype, 171, 181) is false and bIsIniOver
                            // is true; the message names the bill type through
                            // GlobalStaticParams.GetBillName.
                            FMessageComm.AddMsg(string.Format("系统已进行期初结账，不能删除【{0}】。",
                                GlobalStaticParams.GetBillName(vchtype)));
                            //读取list中的后一行
                            list.RemoveAt(list.Count - 1);

                            DeleteBill(list, nSelect, nDelete, bIsIniOver, FMessageComm);
                        }
                        else
                        {
                            //删除最后一行
                            var myBill = new BillManage(vchtype, vchcode, TBillProcessType.del);
                            // Process reports through a callback, so the next recursion step
                            // starts inside it; the row is removed whatever the outcome, and only
                            // a retCode of zero or more counts as deleted.
                            myBill.Process(
                                delegate(TBillProcessRet result)
                                {
                                    //移出最后一行
                                    list.RemoveAt(list.Count - 1);
                                    //当直接删除成功或者关联删除时,成功返回,可执行循环删除操作
                                    if (result.retCode >= 0)
                                    {
                                        nDelete++;
                                    }

                                    DeleteBill(list, nSelect, nDelete, bIsIniOver, FMessageComm);
                                });
                        }

                    }
                }
            }
            else
            {
                // The empty list ends the run; for example, 3 selected and 2 deleted gives a count
                // line ending with the refresh notice, while 0 deleted leaves that notice out.
                var auditFlag = nDelete == 0 ? "" : "，关闭将刷新";
                var msg = string.Format("本次共选择【{0}】条单据，成功删除【{1}】条单据{2}。", nSelect, nDelete, auditFlag);

                FMessageComm.AddMsg(msg);

                // Full success uses ShowMsg and refreshes the pager with queryParams once the
                // message is settled; otherwise ShowErrorMsg is used and the refresh happens only
                // if at least one bill was deleted.
                if (nSelect == nDelete)
                {
                    FMessageComm.ShowMsg();
                    FMessageComm.OnSettled += delegate(ClientCommonLibrary.Common.TMessageResult InfoResult)
                    {
                        this.Form.grid.Pager.Refresh(queryParams);
                    };
                }
                else
                {
                    FMessageComm.ShowErrorMsg();
                    if (nDelete != 0)
                    {
                        FMessageComm.OnSettled += delegate(ClientCommonLibrary.Common.TMessageResult InfoResult)
                        {
                            this.Form.grid.Pager.Refresh(queryParams);
                        };
                    }
                }
            }
        }

        internal void btnDeleClick(object sender, EventArgs e)
        {
            
            // The check receives true, and so fires with this message, when
            // VersionSystem.AccountFormally is false.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            if (this.Form.grid.RecordCount == 0) return;
            var nSelect = this.Form.grid.SelectedItems.Count;
            var list = new Carpa.Collections.ArrayList();
            for (var i = 0; i < this.Form.grid.SelectedItems.Count; i++)
            {
                // Rows are cloned so DeleteBill can remove items from its own list without
                // touching the grid's selection.
                list.Add((this.Form.grid.SelectedItems[i] as HashObject).Clone());
            }

            var strMsg = string.Format("请确认是否删除所选中的【{0}】条单据，删除后不能恢复，是否继续？", nSelect);

            // With no selected items, the current row (SelectedRowData) becomes the single bill
            // and nSelect is forced to 1.
            if (nSelect <= 0)
            {
                nSelect = 1;
                list.Add(this.Form.grid.SelectedRowData.Clone());
                strMsg = "请确认是否删除选中的单据，删除后不能恢复，是否继续？";
            }

            MessageBox.ConfirmOk(strMsg, delegate()
            {
                // Permission to delete other operators' bills and the opening-period closed flag
                // are read only after confirmation, once per batch, and every step of DeleteBill
                // shares them.
                this.deleteLimit = this.Service.GetLimit((Int32)FuncDetailPowers.删除他人单据);

                var FMessageComm = new MessageComm();
                // list.Count equals nSelect at this point and is passed as the selected total; the
                // delete count starts at 0.
                DeleteBill(list, list.Count, 0, this.Service.CheckIniOver(), FMessageComm);
            });
        }

        /// <summary>
        /// 点击了《帮助》按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void HOnClick(object sender, EventArgs e)
        {
            // Opens the help topic for the opening-bills query page.
            AppUtils.ExecHelp("期初/期初单据查询", false);
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData(BillMode billMode)
        {
            // billMode is not used; any refresh request reloads the grid with the current query
            // parameters.
            this.RefreshGridData();
        }

        internal void BtnRefreshData(object sender, EventArgs e)
        {
            this.RefreshGridData();
        }
    }
}
