/*
 * Builds a small dialog that asks for a voucher type and a voucher number and passes both back
 * through PageParams. Initialize fills the type drop-down from the service and sets the number
 * range. On OK the chosen values are stored under "AccountType" and "VoucherNo" before the form
 * closes with DoOk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;

using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;


namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 功能:调用凭证
    /// </summary>
    public class GetVoucherAction : FAManageAction<GetVoucherForm, GetVoucherServiceProxy>
    {
        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            LoadVoucherType(this.Form.edtVoucherType);
            InitialVoucherNo(this.Form.edtVoucherNo);
        }

        #endregion

        #region 逻辑函数

        /// <summary>
        /// 凭证类型
        /// </summary>
        private void LoadVoucherType(DropDownEdit accountType)
        {
            // Clearing first means a repeated load replaces the list instead of appending. Each
            // service record becomes one item, with "vtname" as text (empty when missing) and
            // "vtid" as value (0 when missing).
            accountType.Items.Clear();
            IList voucherTypes = this.Service.LoadVoucherType();
            foreach (IHashObject voucherType in voucherTypes)
            {
                ListItem typeItem = new ListItem()
                {
                    Text = voucherType.GetValue<string>("vtname", string.Empty),
                    Value = voucherType.GetValue<int>("vtid", 0)
                };
                accountType.Items.Add(typeItem);
            }

            // The first type is selected only when at least one was loaded; an empty list leaves
            // the selection untouched.
            if (accountType.ItemCount > 0) accountType.SelectedIndex = 0;
        }

        /// <summary>
        /// 初始化凭证号码
        /// </summary>
        private void InitialVoucherNo(SpinEdit voucherNo)
        {
            // The spin edit takes values from 1 to 99999999 and starts at 1, which already lies
            // inside that range.
            voucherNo.Value = 1;
            voucherNo.MinValue = 1;
            voucherNo.MaxValue = 99999999;
        }

        #endregion

        #region 窗体默认事件

        /// <summary>
        /// 确认
        /// </summary>
        internal void btnOk_Click(object sender, EventArgs e)
        {
            // Reads the item at the current selection and stops with a prompt when there is none.
            // The type value (the "vtid") and the spin value are written into PageParams before
            // DoOk, so they are already set when the dialog closes.
            ListItem item = this.Form.edtVoucherType.Items[this.Form.edtVoucherType.SelectedIndex];
            UIUtils.CheckError(item == null, "请选择凭证类型。");
            this.PageParams["AccountType"] = item.Value;
            this.PageParams["VoucherNo"] = this.Form.edtVoucherNo.Value;
            this.Form.DoOk();

        }
        internal void btnCancel_Click(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public GetVoucherAction(GetVoucherForm form)
            : base(form)
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public GetVoucherAction()
        {
        }

        #endregion

        #region 重载
        /// <summary>
        /// 创建窗体
        /// </summary>
        /// <returns></returns>
        protected override GetVoucherForm CreateForm()
        {
            return GamlReader.LoadForm<GetVoucherForm>("FAManage/BusinessManage/GetVoucher.gaml");
        }
        #endregion
    }
}
