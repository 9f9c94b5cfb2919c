/*
 * Fixed asset list report page. Initialize relabels the atypeid base-info column, the query
 * condition comes from FixedAssetBill, and SetQueryLabel writes the active conditions into the
 * "lbl" label. Card opens the asset form in mode "V" and Copy opens it in mode "C" after account,
 * right and period checks; both refresh the pager on OK or Cancel and reselect the row that was
 * selected before. The search button and Enter in the filter box both save the trimmed filter in
 * queryParams and refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using IndustryTradeClient.PAManage.BusinessManage;
using IndustryTradeServer.PAManage.Report.Proxy;

namespace IndustryTradeClient.PAManage.Report
{
    public class FixedAssetBillAction : FixedAssetBase<FixedAssetBillForm, FixedAssetBillServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Clearing after base.Initialize drops any replacements set there, leaving the atypeid
            // one as the only one.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("atypeid", "科目", "折旧科目");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.FixedAssetBill();
        }

        protected override void SetQueryLabel()
        {
            // Each matching field adds "label:text" plus four spaces to a four-space prefix, so
            // label "部门" with text "财务部" gives "    部门:财务部    ". Spaces are removed from labels
            // before they are compared.
            string str = "    ";
            List <QueryFields> queryFields = queryParams.GetValue<List<QueryFields>>("queryFields");
            for (int i = 0; i < queryFields.Count; i++)
            {
                // The department is shown only when DTypeId is neither "00000" nor empty.
                if (queryFields[i].label.Replace(" ", "") == "部门" && queryParams.GetValue<string>("DTypeId") != "00000" && queryParams.GetValue<string>("DTypeId") != "")
                {
                    str += queryFields[i].label + ":" + queryFields[i].text + "    ";
                }
                else if (queryFields[i].label.Replace(" ", "") == "入账期间" && queryParams.GetValue<int>("SelectIndex") != 0)
                {
                    // The period is shown only when SelectIndex is nonzero, using the simple
                    // caption built from the field's value instead of its text.
                    str += queryFields[i].label + ":" + CommonFunc.GetSimplePeriodCaption(queryFields[i].value.ToString()) + "    ";
                }
                else if (queryFields[i].label.Replace(" ", "") == "资产类别" && queryParams.GetValue<int>("SelectIndex1") != -1)
                {
                    // The asset category is shown only when SelectIndex1 is not -1.
                    str += queryFields[i].label + ":" + queryFields[i].text + "    ";
                }
            }
            (Form.FindControl<Label>("lbl")).Text = str;//条件
        }

        internal void Card(object sender, EventArgs e)
        {
            // The index is saved before the modal form opens so that the same row can be selected
            // again after the pager reloads.
            if (Form.grid.SelectedRowData == null) return;
            int selectedRowIndex = Form.grid.SelectedRowIndex;
            IHashObject pageParam = new HashObject();
            int billCode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            // The service checks whether the asset for this vchcode was deleted, and CheckError
            // reports the message if so.
            UIUtils.CheckError(Service.CheckIsdel(billCode), "该固定资产已经被删除。");
            pageParam["ReadOnly"] = false;//是否只读
            pageParam["IpubCode"] = billCode;//定资产代号
            pageParam["ib_Initial"] = false;//期初
            pageParam["is_Mode"] = "V";//编辑模式
            pageParam["title"] = "固定资产卡片";
            // Both the Ok and Cancel handlers refresh with the current queryParams, so an active
            // filter still applies, and then restore the saved index.
            Form fm = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixAssetAdd.gaml", AppName.IndustryTrade), pageParam);
            fm.Ok += new EventHandler<CancelEventArgs>((sd, ed) =>
            {
                Form.grid.Pager.Refresh(queryParams, () => { Form.grid.SelectedRowIndex = selectedRowIndex; });
            });

            fm.Cancel += new EventHandler<CancelEventArgs>((sd, ed) =>
            {
               Form.grid.Pager.Refresh(queryParams, () => { Form.grid.SelectedRowIndex = selectedRowIndex; });
            });
        }

        internal void Copy(object sender, EventArgs e)
        {
            // These checks run in order: the account must be a formal one, then the add right is
            // checked, and both happen before the selection is checked. Initial-period closing is
            // verified only once a row is selected.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            Service.CheckFixAddRight();
            if (Form.grid.SelectedRowData == null) return;
            UIUtils.CheckError(!Service.CheckIniOver(), "期初结账后才能使用此功能。");
            int selectedRowIndex = Form.grid.SelectedRowIndex;
            IHashObject pageParam = new HashObject();
            int billCode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            UIUtils.CheckError(Service.CheckIsdel(billCode), "该固定资产已经被删除。");
            pageParam["ReadOnly"] = false;//是否只读
            pageParam["IpubCode"] = billCode;//定资产代号
            pageParam["ib_Initial"] = false;//期初
            pageParam["is_Mode"] = "C";//复制模式
            pageParam["title"] = "固定资产详细资料";
            Form fm = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixAssetAdd.gaml", AppName.IndustryTrade), pageParam);
            // Only OK shows the success message, and it does so after the refresh completes.
            fm.Ok += new EventHandler<CancelEventArgs>((sd, ed) =>
            {
                Form.grid.Pager.Refresh(queryParams, () =>
                {
                    MessageBox.Show("已经成功复制。"); Form.grid.SetSelectedRowIndex(selectedRowIndex, false);
                });
            });

            fm.Cancel += new EventHandler<CancelEventArgs>((sd, ed) =>
            {
                Form.grid.Pager.Refresh(queryParams, () => { Form.grid.SetSelectedRowIndex(selectedRowIndex, false); });
            });

        }

        internal void btnSearch_Click(object sender, EventArgs e)
        {
            // Storing the filter in queryParams keeps it for later refreshes from Card and Copy.
            queryParams["Filter"] = Form.edtFilter.Text.Trim();
            Form.grid.Pager.Refresh(queryParams);
        }

        internal void edtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter triggers the search; other keys are ignored.
            if (e.Key != Key.Enter) return;
            queryParams["Filter"] = Form.edtFilter.Text.Trim();
            Form.grid.Pager.Refresh(queryParams);
        }

        public FixedAssetBillAction(FixedAssetBillForm form) : base(form)
        {
        }

        public FixedAssetBillAction()
        {
        }

        protected override FixedAssetBillForm CreateForm()
        {
            return GamlReader.LoadForm<FixedAssetBillForm>("PAManage/Report/FixedAssetBill.gaml");
        }
    }
}
