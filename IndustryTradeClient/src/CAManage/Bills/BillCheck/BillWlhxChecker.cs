/*
 * Validates a write-off bill's detail rows after the base checks, adding each problem to the
 * shared error list instead of stopping at the first. Each row's usedtype picks its side. That
 * side's grid and field map supply the amount column caption used in messages. Rows are counted
 * per side in the same pass, and the cancel type then decides which counts must be nonzero. Rows
 * whose usedtype is neither 1 nor 2 are skipped and not counted.
 */
using System.Collections.Generic;

using System.Windows;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.CAManage.Bills.BillCheck
{
    /// <summary>
    /// Checks write-off bills: debit rows come from the main grid, credit rows from the other grid,
    /// and row counts depend on the cancel type.
    /// </summary>
    public class BillWlhxChecker : CommonClient.Bills.BillCheck.BillBaseChecker
    {
        XWGrid maingrid = new XWGrid();
        XWGrid othergrid = new XWGrid();

        BillWlhxForm form = new BillWlhxForm();
        public BillWlhxChecker(ClientCommonLibrary.Bills.Common.TBills ABills)
            : base(ABills)
        { 
            
        }

        /// <summary>
        /// Takes the grids from the form so that message captions match its visible columns; the
        /// other constructor keeps the field-initialized grids.
        /// </summary>
        public BillWlhxChecker(ClientCommonLibrary.Bills.Common.TBills ABills, BillWlhxForm form)
            : base(ABills)
        {
            this.form = form;
            maingrid = form.MainGrid;
            othergrid = form.OtherGrid;
        }

        protected override void CheckDetail()
        {
            //绑定科目名称校验
            base.CheckDetail();
            //借方行数
            int jFRows = 0;
            //贷方行数
            int dFRows = 0;
            // Placeholders only: each branch below reassigns both before use, so a row's caption
            // never comes from the previous row's side.
            XWGrid whichGrid=new XWGrid();
            Dictionary<Grasp.IndustryTrade.Controls.TBillColumnNumField, Grasp.IndustryTrade.Controls.BillColumn> whichField = new Dictionary<Grasp.IndustryTrade.Controls.TBillColumnNumField, Grasp.IndustryTrade.Controls.BillColumn>();
            //遍历数据校验
            foreach (ClientCommonLibrary.Bills.Common.BillDetail detail in FBillData.Details)
            {
                if (detail.usedtype == (int)Grasp.IndustryTrade.Controls.EDefaultUsedTypes.eduJF)  //借方为1
                {
                    jFRows += 1;
                    whichGrid = maingrid;
                    whichField = FBills.BillMainFields;
                    
                    //录入行校验
                    if (detail.total == 0)
                    {
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行【{1}】的{2}不能为0。", detail.rowNo, detail.afullname, whichGrid.FindColumn(whichField[Grasp.IndustryTrade.Controls.TBillColumnNumField.psys].szDataBaseName).Caption));
                    }
                    // Each row amount must lie between -100000000 and 100000000. The error message
                    // takes its caption from the grid that matches the row's side.
                    CheckMaxMinValue(detail.total, -100000000, 100000000, detail.rowNo, whichGrid.FindColumn(whichField[Grasp.IndustryTrade.Controls.TBillColumnNumField.psys].szDataBaseName).Caption);
                    
                }
                else if (detail.usedtype == (int)Grasp.IndustryTrade.Controls.EDefaultUsedTypes.eduDF)// 贷方为2
                {
                    // The credit count is only consulted when the cancel type is 3.
                    dFRows += 1;
                    whichGrid = othergrid;
                    whichField = FBills.BillOtherFields;
                    //录入行校验
                    if (detail.total == 0)
                    {
                        // Same message as on the debit side, but the caption is looked up in the
                        // other grid with the other field map, so the two sides may name the
                        // amount column differently.
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行【{1}】的{2}不能为0。", detail.rowNo, detail.afullname, whichGrid.FindColumn(whichField[Grasp.IndustryTrade.Controls.TBillColumnNumField.psys].szDataBaseName).Caption));
                    }
                    CheckMaxMinValue(detail.total, -100000000, 100000000, detail.rowNo, whichGrid.FindColumn(whichField[Grasp.IndustryTrade.Controls.TBillColumnNumField.psys].szDataBaseName).Caption);
                }
            }
            
            //行数校验
            if (FBillData.canceltype == (int)CommonClient.Bills.BillBase.TWlhxBillTypes.Wlhx_bothJFDW && (jFRows <= 0 || dFRows<=0))
            {
                // Cancel type 3 needs rows on both sides; for example, 2 debit rows and 0 credit
                // rows add this message once.
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            }
            else if (jFRows <= 0)
            {
                // Every other cancel type needs only debit rows: 0 debit and 3 credit rows fail,
                // while 1 debit and 0 credit rows pass. With type 3 and no debit rows, the first
                // branch has already reported, so the message is not added twice.
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            }
        }

    }

}

namespace Grasp.IndustryTrade.Controls
{
    /// <summary>
    /// 往来核销单明细行的借贷方向（BillDetail.usedtype）：借方为 1，贷方为 2（BillWlhxChecker）
    /// </summary>
    internal enum EDefaultUsedTypes
    {
        eduJF = 1,
        eduDF = 2
    }
}

namespace CommonClient.Bills
{
    internal static class BillBase
    {
        /// <summary>
        /// 往来核销单的核销类别（BillData.canceltype）：明细类别“00003”（客户与供应商两边都有明细）存为 3，
        /// 见 BillWlhxAction 保存时由 cbxDetailType 得 canceltype
        /// </summary>
        internal enum TWlhxBillTypes
        {
            Wlhx_bothJFDW = 3
        }
    }
}
