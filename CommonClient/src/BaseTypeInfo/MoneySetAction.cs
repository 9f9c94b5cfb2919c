/*
 * Drives the money setup form. Initialize reads the "IsAdd" page parameter into the static mode,
 * "I" when adding and "U" otherwise, and sets the tolerance box to 0.01 for a new entry. The save
 * handler checks the name, symbol and tolerance, then sends the form data to the service tagged
 * with mode.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.BaseTypeInfo;
using CommonServer.BaseTypeInfo.Proxy;
namespace CommonClient.BaseTypeInfo {
    public class MoneySetAction : PageAction<MoneySetForm, MoneySetServiceProxy> {
        /// <summary>
        /// Static, so it is shared by every instance; the last Initialize to run sets it for all of
        /// them.
        /// </summary>
        public static string mode;
        public override void Initialize() {
            base.Initialize();
            mode = base.PageParams.Clone().GetValue<Boolean>("IsAdd") ? "I" : "U";
            if (PageParams.Clone().GetValue<bool>("IsAdd")) Form.txtWucha.Text = "0.01";
        }


        internal void DoSaveClick(object sender, EventArgs e) {
            // An empty tolerance becomes "0", which then fails the 0.00001 minimum below.
            Form.txtWucha.Text = (Form.txtWucha.Text == "") ? "0" : Form.txtWucha.Text;
            UIUtils.CheckError(string.IsNullOrEmpty(Form.txtMoneyName.Text.Trim()), "外币名称不能为空。");
            UIUtils.CheckError(Form.txtMoneyName.Text.Trim().IndexOf("'") >= 0, "外币名称不能包含'。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.txtSymbol.Text.Trim()), "外币符号不能为空。");
            UIUtils.CheckError(AppUtils.ToDouble(Form.txtWucha.Text) < 0.00001, "误差不能小于0.00001。");
            IHashObject ma = Form.SaveData();
            ma["cmode"] = mode;
            // The form closes with OK only when the service returns true; on false it stays open.
            Service.DoMoneyOperator(ma, new WebServiceSucceedEventHandler<bool>(result => {
                if (result) Form.DoOk();
            }));
        }

        internal void DoCloseClick(object sender, EventArgs e) {
            Form.DoCancel();
        }

        public MoneySetAction(MoneySetForm form)
            : base(form) {

        }

        public MoneySetAction() {

        }

        protected override MoneySetForm CreateForm() {
            return GamlReader.LoadForm<MoneySetForm>("BaseTypeInfo/MoneySet.gaml");
        }
        
    }
}
