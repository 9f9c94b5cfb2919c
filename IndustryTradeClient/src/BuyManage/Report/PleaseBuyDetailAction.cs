/*
 * Drives the purchase-request detail report screen: it sets up the grid captions and toolbar
 * buttons, reruns the query from a dialog, and adds, deletes, stops or restores the selected
 * bills. `queryParams` is the shared state here: the query dialog merges its results into it, and
 * every successful change reloads the grid pager with it. Deletion runs bill by bill through
 * `BillManage`, chaining each delete from the previous one's callback. Stop and restore send a
 * single XML batch to the service. Each action checks the account mode and a permission before
 * touching any bill.
 */
using System;
using System.Collections.Generic;
using CommonClient.Report;
using Galbenia.Windows.Gaml;
using System.Collections;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsManage;
using System.Windows.Controls;
using System.Text;
using Galbenia.Windows.Common;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Carpa.Net;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.CommonBox;
using System.Windows;
using CommonClient.Bills;
using CommonClient.Message;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 请购单详细报表业务逻辑处理
    /// </summary>
    public class PleaseBuyDetailAction : DetailReportParentAction<PleaseBuyDetailForm, PleaseBuyDetailServiceProxy>
    {
        /// <summary>
        /// 删除限制
        /// </summary>
        private bool deleteLimit = true;
        //单据类型
        private int vchType =  142;
        #region 初始化
        /// <summary>
        /// 初始化界面元素列表
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The replacement list is cleared and rebuilt so that `etypeid` and `etypeid2`, which
            // share the base caption 职员, show as 请购人 and 经办人.
            grid.ClearReplaceBaseInfoCaption();
            grid.AddReplaceBaseInfoCaption("etypeid",
                                                   "职员",
                                                   "请购人");
            grid.AddReplaceBaseInfoCaption("etypeid2",
                                                   "职员",
                                                   "经办人");

            // Each toolbar button is shown only when the user holds the matching detail power; the
            // click handlers still run their own checks.
            Form.btnAdd.IsVisible = powerDetail.Detail[FuncDetailPowers.FuncDetailAdd];
            Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.FuncDetailDelete];
            Form.btnPause.IsVisible = powerDetail.Detail[FuncDetailPowers.FuncDetailStop];
            Form.btnResume.IsVisible = powerDetail.Detail[FuncDetailPowers.FuncDetailRestore];
            needStartCol = new List<string> { "total" };
        }

        /// <summary>
        /// 初始化默认显示列
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // Report columns are listed here by caption, while the employee column goes into the
            // separate base-info field list by its field name.
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
	                defaultShowCaptions.Add("是否完成");
        defaultShowCaptions.Add("中止执行");
            defaultShowCaptions.Add("单据摘要");
            defaultShowBaseInfoFields.Add("etypeid");
        }

        public PleaseBuyDetailAction(PleaseBuyDetailForm form)
            : base(form)
        {
           
        }
        public PleaseBuyDetailAction()
        {
            
        }
        #endregion
        /// <summary>
        /// 查询
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
                // The dialog edits a clone of `queryParams`, so the current query changes only
                // when the dialog settles.
                CommonClient.CommonBox.QueryConditionBoxAction queryForm = new CommonClient.CommonBox.QueryConditionBoxAction();
                queryForm.Form.PageParams = this.queryParams.Clone();
                queryForm.Form.PageParams["FirstQuery"] = false;
                queryForm.Form.ShowModal();
                queryForm.OnSettled += delegate
                {
                    this.BeforeQueryFormOk();
                    // Values are merged key by key, so any key the dialog does not return keeps
                    // its previous value in `queryParams`.
                    foreach (string key in queryForm.Form.PageParams.Keys)
                    {
                        queryParams[key] = queryForm.Form.PageParams[key];
                    }
                    // The merged parameters are applied first, and only then does the post-query
                    // step run.
                    SetBasicParams();
                    AfterQueryConditonClick();
                };
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(
            CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // The report filter is the purchase-request-specific form of the general report
            // condition.
            return queryCondition.PleaseBuyCondition();
        }
        #region 新增  删除 中止 恢复 刷新
        internal void BillAdd(object sender, EventArgs e)
        {
            // Stops the action with this message when the current account is a query-only account.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // The new-bill window is opened only from the callback, so it appears only when the
            // limit check invokes it.
            Service.CheckBillDetailLimit(142,
                0,
                (sender as CMToolButton).Text,
                delegate
                {
                    CommonClient.Bills.BillInterFace billInterFace = new CommonClient.Bills.BillInterFace();
                    billInterFace.AllNewBill(142);//新增请购单
                });
        }

        /// <summary>
        /// Deletes the bills in `list` one at a time, starting from the end. Each step removes the
        /// last item, and the next call starts from the callback of the previous delete, so the
        /// deletes never overlap. The list is used up as it goes; `nSelect` keeps the original
        /// count, while `nDelete` counts successes. For example, with 3 selected and 2 deleted, the
        /// final message reads 本次共选择【3】条单据，成功删除【2】条单据。
        /// </summary>
        void DeleteBill(IList list,int nSelect,int nDelete,MessageComm FMessageComm)
        {
            string diffStr = null;
            // Once the list is empty, the summary is shown once.
            if(list.Count <= 0)
            {
                diffStr = string.Format("本次共选择【{0}】条单据，成功删除【{1}】条单据。",
                                        nSelect,
                                        nDelete);//批量删除结果  
                FMessageComm.AddMsg(diffStr);
                FMessageComm.ShowMsg();
                // The grid reloads only if at least one bill was deleted.
                if (nDelete > 0)//删除成功
                    FMessageComm.OnSettled += delegate(TMessageResult InfoResult)
                    {
                        Form.grid.Pager.Refresh(queryParams);
                    };
                return;
            }

            // Working from the last item means `RemoveAt(list.Count - 1)` leaves the indices of
            // the remaining items unchanged.
            HashObject quoteInfo = list[list.Count - 1] as HashObject;
            int billVchCode = quoteInfo.GetValue<int>("vchcode", 0);
            // A bill saved by another operator is skipped when the batch-delete permission is
            // missing; it adds a message but is not counted.
            if (quoteInfo.GetValue<string>("inputname", "") != GlobalStaticParams.CurrOperatorName 
                && !this.deleteLimit)
            {
                FMessageComm.AddMsg(string.Format("单据【{0}】是{1}保存的，你没有删除其他操作员录入的单据的权限。",
                                                  quoteInfo.GetValue<string>("number", ""),
                                                  quoteInfo.GetValue<string>("inputname", "")
                               ));

                list.RemoveAt(list.Count - 1);
                DeleteBill(list, nSelect, nDelete, FMessageComm);
                return;
            }

            CommonClient.Bills.BillsManage.BillManage billManage =
                new CommonClient.Bills.BillsManage.BillManage(this.vchType, billVchCode, TBillProcessType.DeleteBill);
            // A `retCode` of zero or more counts as a success. A failed row is still removed, so
            // the recursion always moves towards the empty base case.
            billManage.Process((result) =>
            {
                list.RemoveAt(list.Count - 1);
                if (result.retCode >= 0)
                    nDelete++;
                DeleteBill(list, nSelect, nDelete, FMessageComm);
            });
        }

        /// <summary>
        /// 删除请购单
        /// </summary>
        internal void btnDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            // An empty grid or a grid with no selection gives nothing to delete.
            if (Form.grid.RecordCount == 0) return;
            if (!Service.CheckVchtypeCanDelete(this.vchType))
            {
                Galbenia.Windows.Common.MessageBox.Show("您没有删除请购单的权限。");
                return;
            }

            // When no rows are multi-selected, the focused row is used. Otherwise the grid's own
            // `SelectedItems` collection is passed on, and `DeleteBill` empties it.
            IList list = new ArrayList();
            if (Form.grid.SelectedItems.Count == 0 && Form.grid.SelectedRowData == null) return;
            if (Form.grid.SelectedItems.Count == 0)
                list.Add(Form.grid.SelectedRowData);
            else
                list = Form.grid.SelectedItems;

            Galbenia.Windows.Common.MessageBox.ConfirmOk("请确认是否删除选中的单据，删除后不能恢复，是否继续？", delegate
            {
                // The permission is read only after the user confirms, so `DeleteBill` sees the
                // value as it stands at that moment.
                this.deleteLimit = Service.GetLimit(2226);//批量删除非本人保存的单据权限
                MessageComm FMessageComm = new MessageComm();
                DeleteBill(list, list.Count, 0, FMessageComm);
            });
        }

        /// <summary>
        /// 中止请购单
        /// </summary>
        internal void btnPauseClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.RecordCount == 0) return;
            if ((Form.grid.SelectedItems.Count == 0 && Form.grid.SelectedRowData == null)) return;

            // The selection is read inside the callback, so only a passed limit check leads to the
            // stop request.
            Service.CheckBillDetailLimit(this.vchType,
                                         72,
                                        (sender as CMToolButton).Text,
                                         delegate()
            {
                // The same selection rule as delete applies: with no multi-selection, a new list
                // holds just the focused row.
                IList list = Form.grid.SelectedItems.Count == 0 ?
                            new HashObjectList() : Form.grid.SelectedItems;
                if (list.Count <= 0)
                {
                    list.Add(Form.grid.SelectedRowData);
                }
                // `true` means stop (中止) and `false` means restore (恢复), as the summary text below
                // shows.
                bool aMode = true;
                StopOrRestoreOrderBefore(list, aMode);
            });
            
        }


        /// <summary>
        /// 恢复订单操作
        /// </summary>
        internal void btnResumeClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.RecordCount == 0) return;
            if ((Form.grid.SelectedItems.Count == 0 && Form.grid.SelectedRowData == null)) return;

            Service.CheckBillDetailLimit(this.vchType,
                                         72,
                                        (sender as CMToolButton).Text,
                                        delegate()
            {
                // This builds the list the same way as pause; only `aMode` differs.
                IList list = Form.grid.SelectedItems.Count == 0 ?
                            new HashObjectList() : Form.grid.SelectedItems;
                if (list.Count <= 0)
                {
                    list.Add(Form.grid.SelectedRowData);
                }
                bool aMode = false;
                StopOrRestoreOrderBefore(list, aMode);
            });     
        }

        void StopOrRestoreOrderBefore(IList list,bool aMode)
        { 
            int nPause = 0;
            string msg = null;
            string diffStr = null;
            MessageComm FMessageComm = new MessageComm();

            // The resulting shape is `<Root><Record RowNo="1" Vchcode="…" Number="…" /> …</Root>`,
            // with one `Record` per row.
            StringBuilder xml = new StringBuilder();
            xml.Append("<Root>");
            for (int i = 0;i < list.Count;i++ )
            {
                LoadXmlByRowIndex(i, ref xml,list);
            }
            xml.Append("</Root>");

            string ls_xml = xml.ToString();

             Service.StopOrRestoreOrder(ls_xml, aMode,delegate(IHashObject result)
                {
                    foreach (HashObject f in result.GetValue<IList>("DataTable"))
                    {
                        FMessageComm.AddMsg(f.GetValue<string>("errmsg"));
                    }
                    nPause = result.GetValue<int>("@count");
                    diffStr = aMode ? "中止" : "恢复";

                    msg = string.Format("本次共选择【{0}】条单据，成功{1}【{2}】条单据。", list.Count,
                                                         diffStr,
                                                         nPause);//成功订单数                    
                    FMessageComm.AddMsg(msg);
                    FMessageComm.ShowMsg();
                    // The grid reloads only if the service reports at least one bill changed.
                    if (nPause > 0)
                        FMessageComm.OnSettled += delegate(TMessageResult errorResult)
                        {
                            Form.grid.Pager.Refresh(queryParams); //重新刷新数据
                        };
                });
        }
        internal void btnRefresh(object sender, EventArgs e)
        {
            // Reloads the grid with the current query parameters, unchanged.
            Form.grid.Pager.Refresh(queryParams);
        }
        #endregion
        /// <summary>
        /// 表格加载事件
        /// </summary>
        internal void OnLoading(object sender, EventArgs e)
        {
            (Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
            (Form.grid.FindColumn("etypeid2") as XWBaseInfoColumn).AllowExpand = true;
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for the purchase-request query page.
            AppUtils.ExecHelp("业务查询/请购单查询", false);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
           
        }

        //拼接订单中止参数字符串
        void  LoadXmlByRowIndex(int i, ref StringBuilder xml,IList list)
        {
            // Every list item is read as a `HashObject`. `RowNo` is one-based, and `Vchcode`
            // defaults to 0 when it is missing.
            HashObject row = list[i] as HashObject;
            xml.Append("<Record ");
            // Each attribute is formatted with a trailing space, so the attributes stay separated
            // inside the element.
            xml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", i + 1, " "));
            xml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", row.GetValue<int>("vchcode", 0), " "));
            xml.Append(ReplaceSpecialChar("Number=\"{0}\"{1}", row.GetValue<string>("number"), " "));
            xml.Append("/> ");
        }

        /// <summary>
        /// Fills the pattern with `value` and `spaceStr`, then escapes the whole fragment. The
        /// `&amp;` replacement runs first so that the `&amp;lt;` it adds afterwards is not escaped
        /// again. For example, a number `A&amp;B&lt;1` becomes `Number="A&amp;amp;B&amp;lt;1" `.
        /// </summary>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {

            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        #region 重写Form生成
        /// <summary>
        /// 重写form生成
        /// </summary>
        /// <returns></returns>
        protected override PleaseBuyDetailForm CreateForm()
        {
            return GamlReader.LoadForm<PleaseBuyDetailForm>("BuyManage/Report/PleaseBuyDetail.gaml");//不能用this.GetType().Name,否则为ActionForm
        }
        #endregion
    }
}
