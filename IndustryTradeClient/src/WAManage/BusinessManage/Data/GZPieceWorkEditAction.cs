/*
 * Edits one piece-work wage record: it adds a record when the PieceWorkId page parameter is not
 * positive and modifies the loaded record otherwise. Initialize reads the period and the
 * accounting-period bounds from page parameters. It then either loads the record into the form or
 * asks the service for a default production date through a callback. Choosing a process fills its
 * unit wage, and quantity or wage edits recompute the total through RefreshTotal. DoOkClick
 * recomputes, validates with CheckData and submits the record with the mode flag. On success it
 * either resets the form for another entry when OnUpdateListAfterAdd has a subscriber, or closes
 * through DoOk.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;

using ClientCommonLibrary.Common;
using IndustryTradeServer.WAManage.BusinessManage.Data.Proxy;

namespace IndustryTradeClient.WAManage.BusinessManage.Data
{
    /// <summary>
    /// 计件工资编辑Action
    /// </summary>
    public class GZPieceWorkEditAction : PageAction<GZPieceWorkEditForm, GZPieceWorkEditServiceProxy>
    {

        /// <summary>
        /// A positive value means an existing record is being modified; zero or less means adding.
        /// It is always the first element of the submitted array.
        /// </summary>
        private int    nPieceWorkId;

        private int nPeriod;    // 当前月份
        /// <summary>
        /// Set in Initialize to 'U' for modify or 'A' for add, and sent to the service with the
        /// record.
        /// </summary>
        private char   cMode;
        private DateTime beginDate; //会计周期开始日期
        private DateTime endDate;   //会计周期结束日期
        /// <summary>
        /// When subscribed, a successful save keeps the window open and clears it for the next
        /// entry instead of closing.
        /// </summary>
        public event UpdateListAfterModifyEventHandler OnUpdateListAfterAdd;
        /// <summary>
        /// Default production date received in add mode, restored into the date box after each
        /// repeated add.
        /// </summary>
        private string prodate;

        /// <summary>
        /// 初始化计件工资单编辑窗口
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.nPeriod    = this.PageParams.GetValue<int>("Period");

            this.beginDate = this.PageParams.GetValue<DateTime>("PeriodBeginDate");
            this.endDate = this.PageParams.GetValue<DateTime>("PeriodEndDate");

            this.nPieceWorkId = this.PageParams.GetValue<int>("PieceWorkId");
            if (nPieceWorkId > 0)
            { // 修改模式
                cMode = 'U';

                IHashObject mainData = this.Service. GetSalaryPieceByID(nPieceWorkId);

                // A null or empty result means the record no longer exists; CheckError receives
                // that condition and the message.
                UIUtils.CheckError(mainData == null || mainData.Count == 0, "不存在该计件工资或者已被删除。");

                this.Form.DataSource = mainData;
                this.Form.lbTitle.Text = this.Form.Title = "修改计件工资";

            }
            else
            { // 添加模式
                cMode = 'A';

                // The date arrives through a callback, so prodate stays unset until the service
                // answers.
                this.Service.GetNowDateTime(this.nPeriod, date =>
                {
                    this.Form.dtTime.DefaultValue = this.Form.dtTime.Text = date;
                    this.prodate = date;
                });
            }

            // Trims trailing zeros from the initial total, so for example "12.50" becomes "12.5".
            this.Form.txtTotal.Text = GetShortTotalStr(this.Form.txtTotal.Text);
        }

        /// <summary>
        /// 从选择的工序中读取相关数据
        /// </summary>
        void ReadCost()
        {
            string classCode = this.Form.seGX.Value.ToString();
            if (!string.IsNullOrEmpty(classCode))
            {
                IHashObject processData = this.Service.GetWorkProcessById(classCode);
                // Only a found process fills the unit wage and recomputes the total; otherwise the
                // previous wage stays.
                if (processData.Count > 0)
                {
                    this.Form.txtCost.Text = processData.GetValue<double>("unitsalary").ToString();
                    this.RefreshTotal();
                }
            }
        }

        /// <summary>
        /// 检查数据是否正常录入
        /// </summary>
        /// <returns></returns>
        bool CheckData()
        {
            // Checks run in this order and stop at the first failure, usually focusing the
            // offending control and returning false.
            if (this.Form.txtEType.Text == "")
            {
                MessageBox.Show("请选择员工姓名。");
                this.Form.txtEType.Focus();
                return false;
            }

            if (!this.Service.CheckEmployee(this.Form.txtEType.Value.ToString()))
            {
                MessageBox.Show("当前所选职员已经被删除或分类。");
                this.Form.txtEType.Focus();
                return false;
            }


            if (this.Form.dtTime.Date == null)
            {
                MessageBox.Show(string.Format("生产日期不能为空。"));
                this.Form.dtTime.Focus();
                return false;
            }

            DateTime selectDate = (DateTime)this.Form.dtTime.Date;

            // The production date must fall within beginDate..endDate inclusive; a date on either
            // bound passes.
            if (this.beginDate.CompareTo(selectDate) > 0 || this.endDate.CompareTo(selectDate) < 0)
            {
                MessageBox.Show(string.Format("生产日期应该在本会计周期内,时间为从【{0}】到【{1}】。", this.beginDate.ToShortDateString(), this.endDate.ToShortDateString()));
                this.Form.dtTime.Focus();
                return false;
            }

            if (this.Form.seGX.Text == "")
            {
                MessageBox.Show("工序不能为空。");
                this.Form.seGX.Focus();
                return false;
            }

            if (!this.Service.CheckWorkProcess(this.Form.seGX.Value.ToString()))
            {
                MessageBox.Show("当前所选工序已经被删除或分类。");
                this.Form.seGX.Focus();
                return false;
            }

            if (Func.StringToDouble(this.Form.txtCost.Text, 6) <= 0)
            {
                MessageBox.Show("单位工资不能小于等于零。");
                return false;
            }

            // Only the literal "0" is caught here; "0.0" passes, but its product of 0 is rejected
            // by the non-positive check below.
            if (this.Form.txtQty.Text.Trim() == "0")
            {
                MessageBox.Show("计件数量不能为零。");
                this.Form.txtQty.Focus();
                return false;
            }

            if (this.Form.txtTotal.Text.Trim() == "0")
            {
                MessageBox.Show("合计金额不能为零。");
                return false;
            }

            // Caps the amount: quantity 20000 at unit wage 6000 gives 120000000 and is refused.
            if (AppUtils.ToDouble(this.Form.txtQty.Text) * AppUtils.ToDouble(this.Form.txtCost.Text) > 100000000)
            {
                MessageBox.Show("合计金额大于100000000，请重新录入。");
                this.Form.txtQty.Focus();
                return false;
            }

            if (AppUtils.ToDouble(this.Form.txtQty.Text) * AppUtils.ToDouble(this.Form.txtCost.Text) <= 0)
            {
                MessageBox.Show("合计金额不能小于0，请重新录入。");
                this.Form.txtQty.Focus();
                return false;
            }

            int currPeriod = this.PageParams.GetValue<int>("Period");// 界面选取的期间

            // Periods earlier than the service's finance period are closed, so no changes are
            // allowed there.
            if (currPeriod < this.Service.GetCWPeriod())
            {
                MessageBox.Show("当前期间财务已结账，不允许变动计件工资。");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 点击确定按钮
        /// </summary>
        internal void DoOkClick(object sender, EventArgs e)
        {

            // Recomputing first makes txtTotal match the current quantity and wage before it is
            // validated and submitted.
            this.RefreshTotal();
            if (this.CheckData()) //检查数据是否有误
            { // 提交计件单

                string wprocessid = this.Form.seGX.Value.ToString();
                string employeeid = this.Form.txtEType.Value.ToString();
                string productiondate = this.Form.dtTime.Text;
                double qty = Convert.ToDouble(this.Form.txtQty.Text);
                double totalamount = Convert.ToDouble(this.Form.txtTotal.Text);
                double cost = Convert.ToDouble(this.Form.txtCost.Text);

                string comment = this.Form.txtComment.Text.Trim();

                // The array is positional: id, employee, production date, process, quantity,
                // total, mode and unit wage, then fixed values and the comment. The period is
                // passed separately.
                int chg = this.Service.AddSalaryPiece(new object[]{
                    this.nPieceWorkId                   ,
                    employeeid                          ,
                    productiondate                      ,
                    wprocessid                          ,
                    qty                                 ,
                    totalamount                         ,
                    this.cMode                          ,
                    cost                                ,
                    'Y'                                 ,
                    0                                   ,
                    0                                   ,
                    0                                   ,
                    comment
                }, this.nPeriod);

                // The service returns -2 for a duplicate, meaning the same employee, time and
                // process.
                if (chg == -2)
                {
                    MessageBox.Show("存在重复记录，同一职员不能在同一时间操作同一工序。");
                }
                else if (this.OnUpdateListAfterAdd != null)
                {
                    // Clearing the data and restoring the default date readies the form for
                    // another entry. nPieceWorkId and cMode stay as they were.
                    this.Form.DataSource = null; //清空数据
                    this.Form.dtTime.Text = this.prodate;
                    OnUpdateListAfterAdd();
                }
                else
                {
                    this.Form.DoOk();
                }
            }
        }
        
        /// <summary>
        /// 刷新总金额
        /// </summary>
        private void RefreshTotal()
        {
            double dQty = AppUtils.ToDoubleDefault(this.Form.txtQty.Text, 0);
            double dCost = AppUtils.ToDoubleDefault(this.Form.txtCost.Text, 0);

            // The product is formatted with "f" (two decimals) and then trimmed. For example,
            // quantity 3 at wage 2.5 gives "7.50" if ToTotal returns 7.5, and this is shown as
            // "7.5".
            this.Form.txtTotal.Text = this.GetShortTotalStr(Func.ToTotal(dCost * dQty).ToString("f"));
           
        }

        private string GetShortTotalStr(string totalStr)
        {
            string tmpStr = totalStr;
            // Walks back from the end to the last dot, dropping '0' and '.' characters and
            // stopping at the first other character. "10.00" becomes "10" and "1.05" stays
            // unchanged; the loop never passes the dot, so text without a dot is returned as is.
            int idot = totalStr.LastIndexOf(".");
            int inum = totalStr.Length;
            if (idot >= 0)
            {
                for (int i = inum - 1; i >= idot; i--)
                {
                    if (tmpStr[i] == '0' || tmpStr[i] == '.')
                    {
                        tmpStr = tmpStr.Substring(0, i);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return tmpStr;
        }

        internal void DoQtyChange(object sender, EventArgs e)
        {
            // Every quantity edit recomputes the total immediately.
            this.RefreshTotal();
        }

        private bool UpdateTotal()
        {
            double qty = AppUtils.ToDoubleDefault(this.Form.txtQty.Text, 0);
            this.Form.txtQty.Text = qty.ToString();

            double price = AppUtils.ToDoubleDefault(this.Form.txtCost.Text, 0);
            double totalAmount = price * qty;
            try
            {
                this.Form.txtTotal.Text = Func.ToTotal(totalAmount).ToString();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 选择工序后读取该工序的单位工资
        /// </summary>
        internal void DoSelectSelected(object sender, SelectorSelectedEventArgs e)
        {
            this.ReadCost();
        }



        internal void DoCostChange(object sender, EventArgs e)
        {
            // Every unit wage edit recomputes the total, just as quantity edits do.
            this.RefreshTotal();
        }

        #region 构建函数
        public GZPieceWorkEditAction(GZPieceWorkEditForm form)
            :base(form)
        { 
        
        }
        public GZPieceWorkEditAction()
        { 
        }
        #endregion

        #region 获取窗体对象
        protected override GZPieceWorkEditForm CreateForm()
        {
            // The form layout is loaded from this GAML path relative to the client's resources.
            return GamlReader.LoadForm<GZPieceWorkEditForm>(@"WAManage/BusinessManage/Data/GZPieceWorkEdit.gaml");
        }
        #endregion
    }
}
