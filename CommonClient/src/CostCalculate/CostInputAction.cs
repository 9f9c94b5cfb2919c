/*
 * Shows the rows passed in as ptypelist in a grid whose rows can be modified but not added to, so
 * unit costs can be entered. The recalculate button checks every row's price. When all rows pass,
 * it puts the grid's rows in ReturnData for the caller; otherwise it shows the collected messages
 * and leaves ReturnData unchanged.
 */
using System;
using System.Collections;
using Carpa.Collections;
using CommonClient.Common;
using CommonClient.Message;
using CommonServer.CostInput.Proxy;
using Galbenia.Windows.Controls;

namespace CommonClient.CostCalculate
{
    public class CostInputAction : PageAction<CostInputForm, CostInputServiceProxy>
    {
        /// <summary>
        /// Upper bound for a unit cost: 100000000 itself passes, while 100000000.5 fails.
        /// </summary>
        private const int MAXPRICE = 100000000;

        public override void Initialize()
        {
            IList ptypeSource = this.PageParams.GetValue<IList>("ptypelist");
            this.Form.MainGrid.DataSource = ptypeSource;
            this.Form.MainGrid.IsModifyOnly = true;
        }

        internal void DobtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void DobtnReCalcClick(object sender, EventArgs e)
        {
            MessageComm msg = new MessageComm();

            // Every row is checked before anything is shown, so the messages for all rows appear
            // together; a row priced at -5 adds only the below-zero message.
            foreach (HashObject row in this.Form.MainGrid.DataSource)
            {
                if (string.IsNullOrEmpty(row.GetValue<string>("price")))
                {
                    msg.AddMsg(row.GetValue<string>("fullname") + "的单位成本不能为空。");
                }
                if(row.GetValue<double>("price") > MAXPRICE)
                {
                    msg.AddMsg(row.GetValue<string>("fullname") + "的单位成本超成本最大值。");
                }
                if (row.GetValue<double>("price") < 0)
                {
                    msg.AddMsg(row.GetValue<string>("fullname") + "的单位成本不能小于0。");
                }
            }
            if (msg.HasMsg())
            {
                msg.ShowMsg();
            }
            else
                this.Form.ReturnData.Value = this.Form.MainGrid.DataSource;
        }

        public CostInputAction(CostInputForm form)
            : base(form)
        {
        }

        public CostInputAction()
        {
        }

        protected override CostInputForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<CostInputForm>("CostCalculate/CostInput.gaml");
        }
    }
}
