/*
 * Edit dialog for one line of a piece-work template: an employee, a work process, a quantity and a
 * unit wage, whose product is shown as the total. The constructor takes the template id, detail id
 * and mode. Initialize checks that the template exists, shows its name and, in mode 'M', loads the
 * existing detail into the form. Picking a work process fills in its unit wage, and changes to
 * quantity refresh the total. OK revalidates, then sends all values to ManageTemplateDetail, whose
 * -1 result means a duplicate.
 */
namespace IndustryTradeClient.WAManage.BusinessManage.Setting {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Carpa;
    using Carpa.Collections;
    using Carpa.Net;
    using Galbenia.Windows;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary;
    using ClientCommonLibrary.Common;
    using IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy;
    using CommonClient.Selector;
    using MessageBox = Galbenia.Windows.Common.MessageBox;
    public class GZPieceWorkTemplateDetailEditAction : PageAction<GZPieceWorkTemplateDetailEditForm, GZPieceWorkTemplateDetailEditServiceProxy> {
        #region 私有成员
        /// <summary>
        /// 'M' loads an existing detail in Initialize. Whatever the mode, it is also sent to the
        /// server as the last value in ManageTemplateDetail's array.
        /// </summary>
        private char cMode;
        private int nTemplateId;
        private int nDetailId;
        #endregion
        #region 公共函数
        public override void Initialize() {
            base.Initialize ();
            IHashObject ho = this.Service.GetTemplateById(nTemplateId);
            UIUtils.CheckError(ho == null || ho.Count == 0, "不存在该模板类型或者已被删除。");
            Form.txtMBname.Text = ho["name"].ToString();
            Form.txtMBname.IsVisible = true;
            if (cMode == 'M') {
                IHashObject oDetail = this.Service.GetTemplateDetailById(nDetailId);
                UIUtils.CheckError(oDetail == null || oDetail.Count == 0, "不存在该模板明细或者已被删除。");
                Form.DataSource = oDetail;
                Form.lbTitle.Text = "修改模板明细";
            }
            // Trims the total loaded from the detail to the same short form that RefreshTotal
            // produces.
            Form.txtTotal.Text = GetShortTotalStr(Form.txtTotal.Text);            
        }
        #endregion
        #region 构造函数和工厂方法
        public GZPieceWorkTemplateDetailEditAction(int ATemplateID, int ADetailID, char AMode) {
            nTemplateId = ATemplateID;
            nDetailId = ADetailID;
            cMode = AMode;
        }
        #endregion
        #region 私有函数
        private void ReadCost() {
            string sWorkStep = Form.seGX.Value.ToString();
            // seGX holds the work-process id. Nothing changes when it is empty or when the service
            // returns no record.
            if (!string.IsNullOrEmpty(sWorkStep)) {
                IHashObject ho = this.Service.GetWorkProcessById(sWorkStep);
                if (ho.Count > 0) {
                    Form.txtCost.Text = ho.GetValue<double>("unitsalary").ToString();
                    RefreshTotal();
                }
            }
        }
        #endregion
        #region 事件函数
        internal void DoOkClick(object sender, EventArgs e) {
            // The total is recomputed first so the value checked in CheckData matches the current
            // quantity and wage.
            RefreshTotal();
            if (CheckData()) {
                string sWorkStep = Form.seGX.Value.ToString();
                double nQty =  Convert.ToDouble(Form.txtQty.Text);
                double nCost = Convert.ToDouble(Form.txtCost.Text); 
                // Order of the array: detail id, template id, employee value, work-process id,
                // quantity, the constant 1, unit wage, mode.
                int b = this.Service.ManageTemplateDetail(new object[] { nDetailId, nTemplateId, Form.txtEname.Value,
                    sWorkStep, nQty, 1, nCost, cMode });
                if (b == -1) {
                    MessageBox.Show("您录入了重复的数据，请重新录入。");
                }
                else {
                    Form.DoOk();
                }
            }
        }
        /// <summary>
        /// Checks run in order and stop at the first failure, which shows a message, focuses the
        /// field concerned and returns false. The order is: employee chosen and still valid on the
        /// server, work process entered and still valid, wage above zero, quantity above zero,
        /// total non-zero, then quantity times wage between zero and 100000000.
        /// </summary>
        private bool CheckData() {
            if (Form.txtEname.Text == "") {
                MessageBox.Show("请选择员工姓名。");
                Form.txtEname.Focus();
                return false;
            }
            else if(!this.Service.CheckEmployee(Form.txtEname.Value.ToString()))  {
                MessageBox.Show("当前所选职员已经被删除或分类，请重新操作。");
                Form.txtEname.Focus();
                return false;
            }
            else if (string.IsNullOrEmpty(Form.seGX.Text)) {
                MessageBox.Show("工序不能为空，请重新录入。");
                Form.seGX.Focus();
                return false;
            }
            else if (!this.Service.CheckWorkProcess(Form.seGX.Value.ToString())) {
                MessageBox.Show("当前所选工序已经被删除或分类，请重新操作。");
                Form.seGX.Focus();
                return false;
            }
            else if(Func.StringToDouble(Form.txtCost.Text, 6) <= 0) {
                MessageBox.Show("单位工资不能小于等于零，请重新录入。");
                Form.txtCost.Focus();
                return false;
            }
            else if (Func.ToTotal(Form.txtQty.Value) <= 0) {
                MessageBox.Show("计件数量不能小于等于零，请重新录入。");
                Form.txtQty.Focus();
                return false;
            }
            else if (Func.ToTotal(Form.txtTotal.Value) == 0) {
                MessageBox.Show("合计金额不能为零，请重新录入。");
                Form.txtQty.Focus();
                return false;
            }
            else if (AppUtils.ToDouble(Form.txtQty.Text) * AppUtils.ToDouble(Form.txtCost.Text) > 100000000) {
                MessageBox.Show("合计金额大于100000000，请重新录入。");
                Form.txtQty.Focus();
                return false;
            }
            else if (AppUtils.ToDouble(Form.txtQty.Text) * AppUtils.ToDouble(Form.txtCost.Text) <= 0) {
                MessageBox.Show("合计金额不能小于0，请重新录入。");
                Form.txtQty.Focus();
                return false;
            }
            else 
                return true;
        }
        private void RefreshTotal() {            
            // Text that cannot be parsed counts as 0, so the total becomes 0 instead of raising an
            // error.
            double dQty = AppUtils.ToDoubleDefault(Form.txtQty.Text, 0.0);
            double dCost = AppUtils.ToDoubleDefault(Form.txtCost.Text, 0.0); 
            // Example: quantity 3 and wage 2.5 give 7.5. If Func.ToTotal leaves that as 7.5,
            // formatting with "f" gives two decimals, 7.50, which is shortened to 7.5.
            Form.txtTotal.Text = GetShortTotalStr(Func.ToTotal(dCost * dQty).ToString("f"));
        }
        /// <summary>
        /// Walks back from the end of the string to the last dot, dropping trailing zeros and then
        /// the dot itself, and stops at the first other character. So 12.00 becomes 12, 12.50
        /// becomes 12.5, 12.05 is unchanged, and 1200 has no dot so its zeros stay.
        /// </summary>
        private string GetShortTotalStr(string totalStr) {
            String sTotalNow = totalStr;
            Int32 iIndex = totalStr.LastIndexOf(".");
            Int32 iLength = totalStr.Length;
            if (iIndex >= 0)
            {
                for(Int32 i = iLength - 1; i >= iIndex; i--) {
                    if (sTotalNow[i] == '0' || sTotalNow[i] == '.') {
                        sTotalNow = sTotalNow.Substring(0, i);
                    }
                    else {
                        break;
                    }
                }
            }
            return sTotalNow;
        }
        internal void DoQtyChange(object sender, EventArgs e) { 
            RefreshTotal();
        }
        internal void DoSelectSelected(object sender, EventArgs e) {
            // A new work-process choice pulls its unit wage and refreshes the total through
            // ReadCost.
            ReadCost();
        }
        #endregion
        #region 构造函数 
        public GZPieceWorkTemplateDetailEditAction(GZPieceWorkTemplateDetailEditForm form): base(form) { 
        }
        #endregion
        #region 工厂方法
        public GZPieceWorkTemplateDetailEditAction(): base() {}
        protected override GZPieceWorkTemplateDetailEditForm CreateForm() {
            return GamlReader.LoadForm<GZPieceWorkTemplateDetailEditForm>("WAManage/BusinessManage/Setting/GZPieceWorkTemplateDetailEdit.gaml");
        }
        #endregion
    }
}
