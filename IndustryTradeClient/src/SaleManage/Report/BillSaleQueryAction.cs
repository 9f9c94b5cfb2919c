/*
 * Drives a bill query report grid for one bill type, held in vchType: it sets captions and toolbar
 * visibility from the user's detail powers, opens the selected bill or a new one through
 * BillInterFace, and runs deletions and stop or resume requests on the chosen rows. Query
 * conditions are edited on a clone of queryParams and copied back only when the condition box
 * settles. Deletion works through the selection one bill at a time, each step started from the
 * previous bill's completion callback, while stop and resume send every chosen row in one XML
 * request. Both paths collect messages in a MessageComm and refresh the pager after the summary
 * settles, and only if something changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CommonClient.Bills;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Message;
using CommonClient.Report;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient;
using Carpa.Net;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using CommonClient.Bills.BillsManage;
using IndustryTradeServer.SaleManage.Report.Proxy;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.SaleManage.Report
{
	/// <summary>
	/// Form, Service, queryParams, powerDetail and the grid pager come from the base report action;
	/// this class adds the handlers for one bill type.
	/// </summary>
	public class BillSaleQueryAction : BaseReportAction < BillSaleQueryForm, BillSaleQueryServiceProxy > 
    {
        #region 接口方法

        public override void Initialize()
        {
            base.Initialize();
            // Earlier replacements are cleared first, then the generic 单位 and 职员 captions of the
            // btypeid and etypeid base-info columns are shown as 客户 and 经办人.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "客户");
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");

            // Each toolbar button is visible only when its matching detail power is granted; the
            // delete and pause handlers still run their own checks when clicked.
            Form.btnAdd.IsVisible = powerDetail.Detail[FuncDetailPowers.Add];
            Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.Dele];
            Form.btnPauseDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.Pause];
            Form.btnBackDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.Back];
        }

        protected override void InitDefaultShowCaptions()
        {
            // These captions, plus the btypeid base-info field, make up the columns shown by
            // default.
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("折前金额");
            defaultShowCaptions.Add("折后金额");
            defaultShowCaptions.Add("价税合计");
            defaultShowCaptions.Add("是否完成");
            defaultShowCaptions.Add("中止执行");
            defaultShowBaseInfoFields.Add("btypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BillSaleOfferQuery();
        }




        internal override void BtnQueryConditonClick(System.Object sender, System.EventArgs e)
        {
           
            // The box edits a clone, so queryParams is unchanged until the box settles, and
            // FirstQuery is set to false in that copy only.
            var queryForm = new QueryConditionBoxAction();
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();
            // On settle, BeforeQueryFormOk runs first, then each key of the edited copy overwrites
            // queryParams while keys the box did not return keep their old values, and only then
            // do SetBasicParams and AfterQueryConditonClick see the merged conditions.
            queryForm.OnSettled += () =>
            {
                BeforeQueryFormOk();
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                AfterQueryConditonClick();
            };
          
        }

        #endregion

        #region 事件处理

        internal void BtnViewBillClick(System.Object sender, System.EventArgs e)
        {
            // Nothing happens without a current row; otherwise that row's bill is loaded by its
            // vchcode with this report's bill type, exactly as DoRowDoubleClick does.
            if (Form.grid.SelectedRowData == null)
            {
                return;
            }
            FunParams funparams = new FunParams();
            funparams.vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            funparams.vchtype = vchType;

            BillInterFace billMgr = new BillInterFace();
            billMgr.AllLoadBill(funparams);
        }

        internal void BtnDoAdd(System.Object sender, System.EventArgs e)
        {
            // Both conditions go to UIUtils.CheckError with their messages before
            // CheckBillDetailLimit, which receives the button text and the callback that opens a
            // new bill of this type.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(!Service.DetailFunction((int)FuncDetailPowers.Add), "你没有这个功能的,不能新增。");
            Service.CheckBillDetailLimit(vchType, 0, (sender as CMToolButton).Text, delegate
            {
                BillInterFace billMgr = new BillInterFace();
                billMgr.AllNewBill(vchType);
            });
        }

        internal void DoRowDoubleClick(System.Object sender, System.EventArgs e)
        {
            if (Form.grid.SelectedRowData == null)
            {
                return;
            }
            FunParams funparams = new FunParams();
            funparams.vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            funparams.vchtype = vchType;

            BillInterFace billMgr = new BillInterFace();
            billMgr.AllLoadBill(funparams);
        }

        internal void HClick(System.Object sender, System.EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/销售报价单查询", false);
        }

        internal void OnFormLoaded(System.Object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Both columns are cast with as and used directly, so each must exist in the grid layout
        /// as an XWBaseInfoColumn.
        /// </summary>
        internal void DoLoading(System.Object sender, System.EventArgs e)
        {
            (Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
            (Form.grid.FindColumn("btypeid") as XWBaseInfoColumn).AllowExpand = true;


        }

        #endregion

        #region 删除
        /// <summary>
        /// Read from Service.GetLimit(2226) each time a delete is confirmed; when false, bills
        /// whose inputno differs from the current operator are skipped with a message instead of
        /// deleted.
        /// </summary>
        bool deleteLimit = true;
        /// <summary>
        /// Bill type passed to loading, creating, deleting and the limit and permission checks in
        /// this class.
        /// </summary>
        int vchType = 143;
        /// <summary>
        /// Works from the last item of the list, removing each before recursing until the list is
        /// empty; nSelect keeps the starting count and nDelete grows only when BillManage reports
        /// retCode &gt;= 0. Because the next step starts inside the Process callback, bills are
        /// deleted strictly one after another. The list is changed in place and may be the grid's
        /// own SelectedItems.
        /// </summary>
        private void DeleteBill(System.Collections.IList list, int nSelect, int nDelete,MessageComm FMessageComm)
        {
            if (list.Count <= 0)
            {
                // Example: 3 selected, one skipped as another operator's, one failing and one
                // deleted gives 本次共选择【3】条单据，成功删除【1】条单据, and the pager reloads with queryParams
                // once the message settles.
                var msg = string.Format("本次共选择【{0}】条单据，成功删除【{1}】条单据。", nSelect, nDelete);
                FMessageComm.AddMsg(msg);
                FMessageComm.ShowMsg();
                if (nDelete > 0)
                {
                    FMessageComm.OnSettled += (TMessageResult InfoResult) => Form.grid.Pager.Refresh(queryParams);
                }
            }
            else
            {
                var billData = list[list.Count - 1] as HashObject;
                var iVchCode = billData.GetValue<int>("vchcode", 0);
                // Other operators' bills are blocked only when deleteLimit is false; the skip
                // message is queued and the walk continues without a server call.
                if (billData.GetValue<string>("inputno", "") != GlobalStaticParams.CurrOperatorName && !deleteLimit)
                {
                    FMessageComm.AddMsg(string.Format("单据【{0}】是{1}保存的，你没有删除其他操作员录入的单据的权限。",
                        billData.GetValue<string>("number", ""), billData.GetValue<string>("inputno", "")));

                    list.RemoveAt(list.Count - 1);
                    this.DeleteBill(list, nSelect, nDelete,FMessageComm);

                }
                else
                {
                    BillManage mgr = new BillManage(vchType, iVchCode, TBillProcessType.Delete);
                    mgr.Process(delegate(TBillProcessRet result)
                    {
                        list.RemoveAt(list.Count - 1);

                        if (result.retCode >= 0)
                            nDelete += 1;

                        this.DeleteBill(list, nSelect, nDelete,FMessageComm);
                    });
                }
            }
        }
        internal void btnDeleteClick(object sender, EventArgs e)
        {
           
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.RecordCount == 0)
                return;

            // Delete permission for this bill type is checked before any row is gathered or
            // confirmed.
            if (!Service.CheckVchtypeCanDelete(vchType))
            {
                MessageBox.Show(string.Format("您没有删除销售报价单的权限。", new object[0]));
                return;
            }
            IList list = new ArrayList();
            // With no multi-selection, the current row becomes a one-item list. Nothing happens if
            // no row is current.
            if (Form.grid.SelectedItems.Count == 0 && Form.grid.SelectedRowData == null)
                return;
            if (Form.grid.SelectedItems.Count == 0)
                list.Add(Form.grid.SelectedRowData);
            else
                list = Form.grid.SelectedItems; 
            MessageBox.ConfirmOk("请确认是否删除选中的单据，删除后不能恢复，是否继续？", () =>
            {
                // The limit is read only after confirmation, and DeleteBill starts with the full
                // count as nSelect and zero deleted.
                deleteLimit = this.Service.GetLimit(2226); //存储删除单据限制
                MessageComm FMessageComm = new MessageComm();
                DeleteBill(list, list.Count, 0,FMessageComm);
            });
        }
        #endregion

        #region 中止执行
        internal void btnPauseClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.RecordCount == 0)
                return;
            if (Form.grid.SelectedItems.Count == 0 && Form.grid.SelectedRowData == null)
                return;
            // 072 is a decimal literal in C#, equal to 72. The list is built inside the callback
            // given to CheckBillDetailLimit; aMode true asks for stop here, while btnResumeClick
            // passes false to ask for restore.
            Service.CheckBillDetailLimit(vchType, 072, (sender as CMToolButton).Text, delegate
            {
                // Without a multi-selection, a new HashObjectList holding only the current row is
                // sent.
                IList list = Form.grid.SelectedItems.Count == 0 ? new HashObjectList() : Form.grid.SelectedItems;
                if (list.Count <= 0)
                {
                    list.Add(Form.grid.SelectedRowData);
                }
                bool aMode = true;
                this.StopOrRestoreOrderBefore(list, aMode);
            });
        }
        internal void btnResumeClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.RecordCount == 0)
                return;
            if (Form.grid.SelectedItems.Count == 0 && Form.grid.SelectedRowData == null)
                return;
            Service.CheckBillDetailLimit(vchType, 072, (sender as CMToolButton).Text, delegate
            {
                IList list = Form.grid.SelectedItems.Count == 0 ? new HashObjectList() : Form.grid.SelectedItems;
                if (list.Count <= 0)
                {
                    list.Add(Form.grid.SelectedRowData);
                }
                bool aMode = false;
                this.StopOrRestoreOrderBefore(list, aMode);
            });
        }
        private void StopOrRestoreOrderBefore(IList list, bool aMode)
        {
            string xml;
            int nPause = 0;
            string msg;
            string diffStr = null;
            var FMessageComm = new MessageComm();
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("<Root>");
                for (int i = 0; i < list.Count; i++)
                {
                    this.LoadXmlByRowIndex(i, ref builder, list);
                }
                builder.Append("</Root>");
                xml = builder.ToString();
            }

            this.Service.StopOrRestoreOrder(xml, aMode, delegate(IHashObject result)
            {
                foreach (IHashObject item in result.GetValue<IList>("DataTable"))
                {
                    FMessageComm.AddMsg(item.GetValue<string>("errmsg"));
                }
                nPause = result.GetValue<int>("@count");
                diffStr = aMode ? "中止" : "恢复";

                msg = string.Format("本次共选择【{0}】条单据，成功{1}【{2}】条单据。", list.Count, diffStr, nPause);
                FMessageComm.AddMsg(msg);
                FMessageComm.ShowMsg();
                if (nPause > 0)
                    FMessageComm.OnSettled += (TMessageResult errorResult) => Form.grid.Pager.Refresh(queryParams);

            });
        }
        /// <summary>
        /// Appends one self-closing Record element for row i with a 1-based RowNo; for example i =
        /// 1, vchcode 501 and number BJ-2 give &lt;Record RowNo="2" Vchcode="501" Number="BJ-2"
        /// /&gt; .
        /// </summary>
        private void LoadXmlByRowIndex(int i, ref StringBuilder xml, IList list)
        {
            HashObject data = list[i] as HashObject;

            xml.Append("<Record ");

            xml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", (i + 1), " "));
            xml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", data.GetValue<int>("vchcode", 0), " "));
            xml.Append(this.ReplaceSpecialChar("Number=\"{0}\"{1}", data.GetValue<string>("number"), " "));

            xml.Append("/> ");
        }
        /// <summary>
        /// Formats first, then escapes the whole text; &amp; is replaced before &lt; so the
        /// ampersand inside &amp;lt; is not escaped again, and a number A&amp;B becomes
        /// Number="A&amp;amp;B". Only a doubled apostrophe becomes &amp;apos;.
        /// </summary>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }
        #endregion




        #region 构造函数

        public BillSaleQueryAction(BillSaleQueryForm form)
            : base(form)
        {
        }

        public BillSaleQueryAction()
            : base()
        {
        }

        protected override BillSaleQueryForm CreateForm()
        {
            // The form layout is read from the BillSaleQuery.gaml resource.
            return GamlReader.LoadForm<BillSaleQueryForm>("SaleManage/Report/BillSaleQuery.gaml");
        }

        #endregion
    }
}
