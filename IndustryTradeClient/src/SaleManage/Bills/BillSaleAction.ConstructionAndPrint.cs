/*
 * Extends the sale bill action with form loading, extra print fields and two edit hooks. Before
 * printing it refreshes the settlement unit's current receivable label, then adds a "prior
 * receivable" field plus one account and amount pair per settled record. That prior figure depends
 * on the old totals and old settlement unit kept in fields, and on the bill state. Changing the
 * bill date recomputes the gathering date, and entering modify mode reloads settled data.
 */
using CommonClient.Bills;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using System.Collections;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// 销售业务页面的行为脚本
    /// </summary>
    public partial class BillSaleAction : BillParentAction<BillSaleForm, BillSaleServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// 用户单位
        /// </summary>
        private string oldBTypeId = "";
        private string oldSettleBtypeId = "";
        /// <summary>
        /// 算利润是否需要
        /// </summary>
        private bool vchOtherUsed = false;
        private string arlimitCheckBId = "";

        /// <summary>
        /// 多账户
        /// </summary>
        private IList FMulSettledData = new Carpa.Collections.ArrayList();

        private IList FOldMulSettledData = new Carpa.Collections.ArrayList();

        /// <summary>
        /// Together with oldRealTotal and oldSettleBtypeId2, it is read when printing an audited
        /// bill to rebuild the receivable as it stood before this bill.
        /// </summary>
        private double oldAccountTotal = 0;
        private double oldRealTotal = 0;
        private string oldSettleBtypeId2 = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form"></param>
        public BillSaleAction(BillSaleForm form)
            : base(form)
        {

        }

        public BillSaleAction() : base()
		{
		
		}

        #region 加载窗体
        /// <summary>
        /// 加载窗体
        /// </summary>
        /// <returns></returns>
        protected override BillSaleForm CreateForm()
        {
            // The form layout comes from the GAML resource at this relative path.
            return GamlReader.LoadForm<BillSaleForm>("SaleManage/Bills/BillSale.gaml");
        }
        #endregion

        protected override void InitPrintMasterData(MasterFieldDataCollection masterFields, IHashObject masterData, Form form, bool isUsingCarpaReport)
        {
            // The label is refreshed before the base call so that the prior-receivable value read
            // below uses the settlement unit's current balance.
            if (Service.GetLimit(1948))
            {
                Form.lbArAp.Text = GetBtypeCurrentARAP(Form.edtSettleBType.Value.ToString()).ToString();
            }

            base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);

            MasterFieldData principal;
            // The extra print fields are added only when the cost-name detail power and limit 1948
            // both hold.
            if (PowerDetail.Detail[FuncDetailPowers.费用名称]
                && Service.GetLimit(1948))
            {
                principal = new MasterFieldData();
                principal.name = "此前应收款";
                principal.dataField = principal.name;

                if (this.BillState != TBillState.HaveSaveAndAudit)
                {
                    principal.value = Form.lbArAp.Text;
                }
                else
                {
                    // For an audited bill whose settlement unit is unchanged and non-empty, this
                    // bill's effect is added back. Example: label 1000, oldAccountTotal 300,
                    // oldRealTotal 100 gives 1200.
                    if (oldSettleBtypeId2 == Form.edtSettleBType.Value.ToString() && oldSettleBtypeId2 != "")
                    {
                        principal.value = (Func.ToTotal(Func.ToTotal(Form.lbArAp.Text) + oldAccountTotal - oldRealTotal)).ToString();
                    }
                    else
                    {
                        principal.value = Form.lbArAp.Text;
                    }
                }

                masterFields.Add(principal);

                masterData.Add(principal.name, principal.value);

                // Each settled record adds a pair of fields numbered from 1. Two records yield
                // 收付款账户1, 收付款金额1, 收付款账户2 and 收付款金额2, and each value is also stored in masterData
                // under its field name.
                for (int i = 0; i < FMulSettledData.Count; i++)
                {
                    principal = new MasterFieldData();
                    principal.name = "收付款账户" + (i + 1).ToString();
                    principal.dataField = principal.name;
                    principal.value = (FMulSettledData[i] as TSettledRecord).AFullName;

                    masterFields.Add(principal);

                    masterData.Add(principal.name, principal.value);

                    principal = new MasterFieldData();
                    principal.name = "收付款金额" + (i + 1).ToString();
                    principal.dataField = principal.name;
                    principal.value = Func.ToTotal((FMulSettledData[i] as TSettledRecord).Total).ToString();

                    masterFields.Add(principal);

                    masterData.Add(principal.name, principal.value);
                }

            }
            
        }

        protected override void AfterBillDateChange()
        {
            base.AfterBillDateChange();

            // The gathering date is recomputed from the billing unit and the new bill date after
            // the base handling has run.
            Form.dtpGatheringDate.Text = Service.GetBtypeRpDate(Form.edtBType.Value.ToString(), billDateEdit.Text);
        }
        protected override void ModifyClickAfter()
        {
            base.ModifyClickAfter();

            // Settled data is reloaded after the base modify handling, with true passed.
            LoadFirstSettledData(true);
        }

        /// <summary>
        /// The explicit interface member forwards to the class's own GetBills.
        /// </summary>
        ClientCommonLibrary.Bills.Common.TBills BillFillFuncs.GetBills()
        {
            return GetBills();
        }
    }
}
