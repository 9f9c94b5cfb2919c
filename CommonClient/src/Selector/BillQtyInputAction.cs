/*
 * Lets the user split a base-unit quantity across a product's units and returns the recombined
 * base quantity. After the grid binds, DoAfterDataBind reads PageParams["qty"] and the product's
 * two unit rates, splits the amount with ComputeFz2, and writes each part into the row whose
 * unittype matches. On the select button, GetQty sums each row's qty times unitrate back into
 * PageParams["qty"] and the form closes with OK, after which ResultParent exposes that total.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;

namespace CommonClient.Selector
{
    public class BillQtyInputAction : PageAction<BillQtyInputForm, CommonServer.Selector.Proxy.BillQtyInputServiceProxy>
    {
        public BillQtyInputAction(BillQtyInputForm form)
            : base(form)
        {}
        public BillQtyInputAction()
            : base()
        { }
        protected override BillQtyInputForm CreateForm()
        {
            return GamlReader.LoadForm<BillQtyInputForm>("Selector/BillQtyInput.gaml");
        }
        public override void Initialize()
        {
            Form.Title = "数量录入";
            Form.lbTitle.Text = Form.Title;
            Form.grid.AllowExport = false;
            Form.grid.AllowSort = false;
            base.Initialize();
        }
        /// <summary>
        /// Recombines the grid into base units, e.g. rows (qty 0, rate 1), (qty 2, rate 2), (qty 2,
        /// rate 10) give 0 + 4 + 20 = 24.
        /// </summary>
        private double GetQty()
        {
            double retQty = 0;
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                Carpa.Collections.IHashObject hash = Form.grid.GetRowData(i);
                retQty += Func.ToQty(hash.GetValue<double>("qty") * hash.GetValue<double>("unitrate"));
            }
            return retQty;
        }
        /// <summary>
        /// 确认的数量（基本单位），即确认后的 PageParams["qty"]
        /// </summary>
        public double ResultParent
        {
            get { return this.PageParams.GetValue<double>("qty"); }
        }
        /// <summary>
        /// The total must be stored before DoOk, because ResultParent reads it from PageParams once
        /// the form has closed.
        /// </summary>
        internal void OnSelectedClick(object sender, EventArgs e)
        {
            this.PageParams["qty"] = GetQty();
            this.Form.DoOk();
        }
        /// <summary>
        /// Splits a quantity between the base unit (qty1) and one other unit (qty2), working on the
        /// absolute value and restoring the sign at the end.
        /// </summary>
        private void ComputeFz2(double qty, double unitrate, out double qty1, out double qty2)
        {
            int tempQty = 0;
            double tempQty2 = 0;

            bool itemSign = (qty < 0);
            qty1 = 0;
            qty2 = 0;

            double qtyTemp = Math.Abs(qty);
            // For a rate above 1, whole large units go to qty2 and the rest stays in base units,
            // e.g. 25 at rate 12: 25/12 ≈ 2.08, (int) keeps 2, remainder 25 - 24 = 1, so qty2 = 2
            // and qty1 = 1.
            if (unitrate > 1)
            {
                tempQty2 = qtyTemp / unitrate;
                tempQty = (int)Func.ToQty(tempQty2);
                tempQty2 = Func.Round(qtyTemp - tempQty * unitrate, 4);

                if (tempQty > 0) qty2 = tempQty;
                if (tempQty2 > 0) qty1 = tempQty2;
            }
            else
            {
                // For a rate of 1 or less, the whole part stays in base units and the fraction is
                // expressed in the other unit, e.g. 3.25 at rate 0.5 gives qty1 = 3 and qty2 =
                // 0.25/0.5 = 0.5.
                tempQty = (int)Func.ToQty(qtyTemp);

                tempQty2 = Func.Round((qtyTemp - tempQty) / unitrate, 4);

                if (tempQty > 0) qty1 = tempQty;
                if (tempQty2 > 0) qty2 = tempQty2;
            }

            if (itemSign)
            {
                qty1 = -qty1;
                qty2 = -qty2;
            }
        }
        /// <summary>
        /// qty1 receives base units, qty2 units of unitrate1 and qty3 units of unitrate2; when one
        /// rate is 1 the two-unit overload fills the other pair.
        /// </summary>
        public void ComputeFz2(double qty, double unitrate1, double unitrate2, out double qty1, out double qty2, out double qty3)
        {
            int tempQty;
            double tempQty2;

            qty1 = 0;
            qty2 = 0;
            qty3 = 0;

            if (qty == 0) return;
            // A zero rate is treated as 1, so it is never used as a divisor.
            if (unitrate1 == 0) unitrate1 = 1;
            if (unitrate2 == 0) unitrate2 = 1;

            if (unitrate1 == 1 && unitrate2 == 1)
                qty1 = qty;
            else if (unitrate1 == 1 && unitrate2 != 1)
                ComputeFz2(qty, unitrate2, out qty1, out qty3);
            else if (unitrate1 != 1 && unitrate2 == 1)
                ComputeFz2(qty, unitrate1, out qty1, out qty2);
            else
            {
                //大小顺序排序
                double[] unitrates = new double[3] { 1, unitrate1, unitrate2 };
                int[] unittypes = new int[3] { 1, 2, 3 };

                double unitTemp;
                int typeTemp;

                // Sorts the rates ascending and moves each unit type with its rate, e.g. rates {1,
                // 12, 6} become {1, 6, 12} with types {1, 3, 2}.
                for (int i = 0; i <= 2; i++)
                {
                    for (int j = 0; j <= 2; j++)
                    {
                        if (unitrates[i] < unitrates[j])
                        {
                            unitTemp = unitrates[i];
                            typeTemp = unittypes[i];

                            unitrates[i] = unitrates[j];
                            unittypes[i] = unittypes[j];

                            unitrates[j] = unitTemp;
                            unittypes[j] = typeTemp;
                        }
                    }
                }

                bool itemSign = (qty < 0);
                qty = Math.Abs(qty);

                // Whole units of the largest rate are taken first, then of the middle rate, e.g.
                // 24 with rates 2 and 10: qty3 = 2 leaves 4, then qty2 = 2 leaves 0, so qty1 stays
                // 0.
                tempQty2 = qty / unitrates[2];
                tempQty = (int)Func.ToQty(tempQty2);
                if (tempQty > 0)
                {
                    if (unittypes[2] == 1) qty1 = tempQty;
                    else if (unittypes[2] == 2) qty2 = tempQty;
                    else qty3 = tempQty;
                    qty = Func.ToQty(qty - tempQty * unitrates[2]);
                }

                tempQty2 = qty / unitrates[1];
                tempQty = (int)Func.ToQty(tempQty2);
                if (tempQty > 0)
                {
                    if (unittypes[1] == 1) qty1 = tempQty;
                    else if (unittypes[1] == 2) qty2 = tempQty;
                    else qty3 = tempQty;
                    qty = Func.ToQty(qty - tempQty * unitrates[1]);
                }

                // Any remainder goes into the smallest rate's unit, which may be fractional.
                if (qty > 0)
                {
                    if (unittypes[0] == 1) qty1 = Func.ToQty(qty / unitrates[0]);
                    else if (unittypes[0] == 2) qty2 = Func.ToQty(qty / unitrates[0]);
                    else qty3 = Func.ToQty(qty / unitrates[0]);
                }

                if (itemSign)
                {
                    qty1 = -qty1;
                    qty2 = -qty2;
                    qty3 = -qty3;
                }
            }
        }
         // 绑定完成
        internal void DoAfterDataBind(object sender, EventArgs e)
        {
            double qty1, qty2, qty3;
            string typeid = this.PageParams.GetValue<string>("ptypeid");
            // Both rates come from the locally cached ptype data for the product in
            // PageParams["ptypeid"].
            ComputeFz2(this.PageParams.GetValue<double>("qty")
                            , LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate1", typeid)
                            , LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate2", typeid)
                            , out qty1, out qty2, out qty3); 
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                Carpa.Collections.IHashObject row = Form.grid.GetRowData(i);
                int unittype = row.GetValue<int>("unittype");
                // unittype 1 takes the base part, 2 the unitrate1 part, and any other value the
                // unitrate2 part.
                switch (unittype)
                {
                    case 1: row["qty"] = qty1; break;
                    case 2: row["qty"] = qty2; break;
                    default: row["qty"] = qty3; break;
                }
                Form.grid.ModifyRowData(i, row, true);
            }
            // Sets the grid's row limit to the rows just filled.
            Form.grid.MaxRowCount = Form.grid.RecordCount;
        }
    }
}
