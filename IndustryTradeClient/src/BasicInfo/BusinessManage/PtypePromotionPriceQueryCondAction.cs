/*
 * Sets up a query-condition page with four date editors, covering bill dates and valid dates. On
 * open, each editor gets a caller-supplied page parameter or falls back to the server context's
 * period start or end. On OK, the dates go back into the page parameters as yyyy-MM-dd strings.
 * DoGotFocus and DoLostFocus share EditedDateOldValue, so an editor left with unparseable text
 * reverts to the text it had on entry.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public class PtypePromotionPriceQueryCondAction : PageAction<PtypePromotionPriceQueryCondForm, PtypePromotionPriceQueryCondServiceProxy>
    {
        /// <summary>
        /// Holds the entering editor's text; one field serves every editor wired to these handlers.
        /// </summary>
        private string EditedDateOldValue = string.Empty;

        public PtypePromotionPriceQueryCondAction(PtypePromotionPriceQueryCondForm form)
            : base(form)
        {
        }

        public PtypePromotionPriceQueryCondAction()
        {
        }

        protected override PtypePromotionPriceQueryCondForm CreateForm()
        {
            return GamlReader.LoadForm<PtypePromotionPriceQueryCondForm>("BasicInfo/BusinessManage/PtypePromotionPriceQueryCond.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // A parameter passed by the caller wins; otherwise BeginDate/EndDate from the server
            // context apply.
            this.Form.billBeginDate.Value = this.PageParams.ContainsKey("BillBeginDate") ? this.PageParams["BillBeginDate"] : (object)this.ServerContext["BeginDate"];
            this.Form.billEndDate.Value = this.PageParams.ContainsKey("BillEndDate") ? this.PageParams["BillEndDate"] : (object)this.ServerContext["EndDate"];
            this.Form.validBeginDate.Value = this.PageParams.ContainsKey("ValidBeginDate") ? this.PageParams["ValidBeginDate"] : (object)this.ServerContext["BeginDate"];
            this.Form.validEndDate.Value = this.PageParams.ContainsKey("ValidEndDate") ? this.PageParams["ValidEndDate"] : (object)this.ServerContext["EndDate"];
        }

        internal void DoBtnOkClick(object sender, EventArgs e)
        {
            // Date.Value requires each editor to hold a date; values are written under the same
            // keys Initialize reads.
            this.PageParams["BillBeginDate"] = this.Form.billBeginDate.Date.Value.ToString("yyyy-MM-dd");
            this.PageParams["BillEndDate"] = this.Form.billEndDate.Date.Value.ToString("yyyy-MM-dd");
            this.PageParams["ValidBeginDate"] = this.Form.validBeginDate.Date.Value.ToString("yyyy-MM-dd");
            this.PageParams["ValidEndDate"] = this.Form.validEndDate.Date.Value.ToString("yyyy-MM-dd");
            this.Form.DoOk();
        }

        internal void DoLostFocus(object sender, EventArgs e)
        {
            DateTime tempDate;
            // Text such as "abc" fails TryParse and is replaced by the text saved on focus;
            // parseable text stays.
            if (!DateTime.TryParse((sender as DateEdit).Text, out tempDate))
                (sender as DateEdit).Value = EditedDateOldValue;
        }

        internal void DoGotFocus(object sender, EventArgs e)
        {
            // Must run before the matching lost-focus event so the restore uses this editor's own
            // prior text.
            EditedDateOldValue = (sender as DateEdit).Text;
        }
    }
}
