/*
 * Lets the user pick a voucher for a subject. The period drop-down starts on the period passed in
 * through PageParams, and changing the period or the "show selected only" box stores the new
 * filter in PageParams and refreshes the grid pager. Selecting a row, by button or double-click,
 * clones the row and adds the subject, period and totals. It then fetches the other account id and
 * returns the record through retRecords before closing with OK. A separate button opens the
 * selected voucher after a rights check.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.GeneralManage.Report.Proxy;

namespace IndustryTradeClient.GeneralManage.Report
{
    /// <summary>
    /// 凭证选择
    /// </summary>
    public class VchCodeSelectAction : PageAction<VchCodeSelectForm, VchCodeSelectServiceProxy>
    {
        #region 初始化

        public override void Initialize()
        {
            base.Initialize();
            // The drop-down must be positioned after base initialization, once the form's items
            // exist.
            IniPeriodIndex();
        }

        /// <summary>
        /// 按传入的期间定位期间下拉框
        /// </summary>
        private void IniPeriodIndex()
        {
            int period = PageParams.GetValue<int>("Period");
            // The first item is the fallback when no item matches the passed period.
            Form.period.SelectedIndex = 0;
            for (int i = 0; i < Form.period.ItemCount; i++)
            {
                // Items are compared as integers. For example, with Period 3 and item values 1 to
                // 12, index 2 is selected and the loop stops.
                if (AppUtils.ToInt32(Form.period.Items[i].Value) == period)
                {
                    Form.period.SelectedIndex = i;
                    return;
                }
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 期间改变
        /// </summary>
        internal void OnPeriodChange(object sender, EventArgs e)
        {
            // The period is stored as a string, and the pager reloads with the updated parameters.
            PageParams["Period"] = Form.period.Value.ToString();
            Form.grid.Pager.Refresh(PageParams);
        }

        /// <summary>
        /// 取消
        /// </summary>
        internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 选择
        /// </summary>
        internal void BtnSelectClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null)
                return;
            // A clone is used so the extra keys added below do not change the grid's own row data.
            IHashObject selectVch = Form.grid.SelectedRowData.Clone();
            selectVch["SubjectID"] = PageParams.GetValue<string>("SubjectID");
            selectVch["Period"] = Form.period.Value.ToString();
            // The totals are copied from the lowercase grid fields into the capitalized keys, read
            // as doubles.
            selectVch["DebitTotal"] = selectVch.GetValue<double>("debittotal");
            selectVch["LendTotal"] = selectVch.GetValue<double>("lendtotal");
            // The result is only set after the other account id comes back. Form.DoOk runs inside
            // the callback, so the form closes with the complete record.
            Service.GetOtherATypeID(selectVch, delegate(string result)
            {
                selectVch["otherATypeId"] = result;
                Form.retRecords.Value = selectVch;
                Form.DoOk();
            });
        }

        /// <summary>
        /// 只显示已选择
        /// </summary>
        internal void CBKChange(object sender, EventArgs e)
        {
            if (Form.cbkListSelected.IsChecked)
            {
                // The flag is 1 when checked and 0 when unchecked, and both branches refresh the
                // pager with it.
                PageParams["HaveSelected"] = 1;
                Form.grid.Pager.Refresh(PageParams);
            }
            else
            {
                PageParams["HaveSelected"] = 0;
                Form.grid.Pager.Refresh(PageParams);
            }
        }

        /// <summary>
        /// 双击选择
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            // A double-click behaves exactly like the select button.
            BtnSelectClick(sender, e);
        }

        /// <summary>
        /// 查看凭证
        /// </summary>
        internal virtual void DobtnViewVoucherClick(object sender, EventArgs e)
        {
            if (Form.grid.RecordCount == 0)
                return;
            if (Form.grid.SelectedRowData == null)
                return;
            int vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode", 0);
            // A vchcode that is missing or 0 is treated as no voucher, and nothing opens.
            if (vchcode == 0)
                return;
            // The voucher is loaded inside the callback of the voucher-rights check.
            Service.CheckVoucherRight(() =>
            {
                CommonFunc.LoadVoucher(vchcode, false, false, true, null);
            });
        }

        #endregion

        #region 构造函数

        public VchCodeSelectAction(VchCodeSelectForm form)
            : base(form)
        {
        }
        public VchCodeSelectAction()
        {
        }

        /// <summary>
        /// 创建窗体
        /// </summary>
        protected override VchCodeSelectForm CreateForm()
        {
            return GamlReader.LoadForm<VchCodeSelectForm>("GeneralManage/Report/VchCodeSelect.gaml");
        }

        #endregion
    }
}
