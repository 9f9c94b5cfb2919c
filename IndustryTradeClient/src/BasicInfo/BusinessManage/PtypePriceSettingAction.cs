/*
 * Lets the user rename price field captions and switch their visibility in a grid where almost
 * nothing is editable. A rename opens a query form with the current name. When its Ok fires,
 * ModifyClickOk runs two checks in turn: the local text rules, then a server count of duplicates.
 * If both pass, it updates the row and the server. If either fails, it shows the message and
 * reopens the form with the rejected text, so the user can retry until the checks pass or they
 * cancel. A visibility change is saved only for rows whose canset flag is 1.
 */
using System.Windows;
using Carpa.Net;
using System;
using Carpa.Collections;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using Galbenia.Windows;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using MessageBox = Galbenia.Windows.Common.MessageBox;
namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// 价格字段显示名称及可见性设置
    /// </summary>
    public class PtypePriceSettingAction : PageAction<PtypePriceSettingForm, PtypePriceSettingServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Every cell edit is cancelled by default, so the grid is read-only except for the
            // visible column on rows whose canset value is 1.
            e.Cancel = true;
            IHashObject rowData = e.RowData as IHashObject;
            if (e.Column.DataField == "visible")
            {
                e.Cancel = !(rowData.GetValue<int>("canset", 0) == 1);
            }
        }

        internal void DoModifyShowClick(object sender, EventArgs e)
        {
            HashObject param = Form.MainGrid.SelectedRowData as HashObject;
            if (param == null) return;
            // The Ok handler is attached to the form that ShowModifyForm returns, so the rename is
            // applied only when the user confirms.
            var query = ShowModifyForm("修改显示名称", "显示名称修改为：", param.GetValue<string>("showname"));
            query.Form.Ok += ModifyClickOk;
        }

        private void ModifyClickOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            BaseQueryFormForm queryForm = (BaseQueryFormForm)sender;
            HashObject param = queryForm.PageParams as HashObject;
            // The checks run in order and stop at the first message. The server duplicate count is
            // only asked for once the text rules pass.
            string vResult = CheckFildSettings(param.GetValue<string>("Comment", "").Trim());
            if (vResult == string.Empty)
                vResult = CheckShowNameExist(param.GetValue<string>("Comment", "").Trim(), this.Form.MainGrid.SelectedRowData.GetValue<string>("datafield"));

            if (vResult == string.Empty)
            {
                IHashObject selectObject = this.Form.MainGrid.SelectedRowData;
                // The row's showname is changed locally before the server call. The grid row is
                // refreshed from it only in the update callback.
                selectObject["showname"] = param.GetValue<string>("Comment", "").Trim();
                Service.UpdateShowName(param.GetValue<string>("Comment", "").Trim(), selectObject.GetValue<string>("datafield"), () =>
                {
                    this.Form.MainGrid.ModifySelectedRowData(selectObject);
                });
                // Flags the page as changed as soon as the update is sent, without waiting for the
                // callback.
                this.PageParams["modified"] = true;
            }
            else
            {
                MessageBox.Show(vResult, () =>
                {
                    // Reopens the form with the rejected text and the same handler, which keeps
                    // the retry loop going.
                    var tmp = ShowModifyForm("修改显示名称", "显示名称修改为：", param.GetValue<string>("Comment", ""));
                    tmp.Form.Ok += ModifyClickOk;
                });
            }
        }

        private string CheckFildSettings(string pVaule)
        {
            string InvalidStr = "',~,`,!,@,#,$,%,^,&,*,(,)";
            // Blank text is checked first, then the listed special characters, then the length.
            // For example, a 21-character name is rejected and a 20-character name passes.
            if (string.Empty == pVaule.Trim())
            {
                return "显示名称不能为空。";
            }
            else if (CommonFunc.CheckSpecialChar(InvalidStr, pVaule))
                return string.Format("显示名称不能包含以下特殊字符：\r\n {0}", InvalidStr);
            else
                return (pVaule.Length > 20 ? "显示名称不能超过20个字符，请重新输入。" : string.Empty);
        }

        private string CheckShowNameExist(string pValue, string datatfield)
        {
            // Any count above zero for this name and datafield is treated as a duplicate.
            if (Service.GetShowNameCount(pValue, datatfield) > 0)
                return "显示名称重复，请重新输入。";
            else
                return string.Empty;
        }

        private BaseQueryFormAction ShowModifyForm(string titlecaption, string caption, string vaule)
        {
            TBasicParams qParams = new TBasicParams();
            HashObject subHash = new HashObject();
            subHash["comment"] = vaule;
            qParams.SetDetailData(subHash);//商品名称
            ReportQueryCondition qUtil = new ReportQueryCondition(qParams);
            // The title and caption are set on the query condition, and the form is shown modally
            // before being returned to the caller.
            BaseQueryFormAction queryForm = new BaseQueryFormAction(qUtil.SetVchConfigTitle(titlecaption, caption));
            queryForm.Form.ShowModal();
            return queryForm;
        }

        internal void DoFieldIsVisibleChange(object sender, ColumnChangeEventArgs e)
        {
            HashObject rowdata = e.RowData as HashObject;
            // Only rows with canset "1" are sent to the server. On other rows the column change is
            // cancelled, so the checkbox reverts.
            if (rowdata["canset"].ToString() == "1")
            {
                Service.SetVisible(rowdata, () =>
                {

                });
            }
            else e.Cancel = true;
        }

        #region 构造函数

        public PtypePriceSettingAction(PtypePriceSettingForm form)
            : base(form)
        {
        }

        public PtypePriceSettingAction()
        {
        }

        protected override PtypePriceSettingForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<PtypePriceSettingForm>("BasicInfo/BusinessManage/PtypePriceSetting.gaml");
        }

        #endregion
    }
}
