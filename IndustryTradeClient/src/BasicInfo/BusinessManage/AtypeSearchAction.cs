/*
 * Backs the accounting-subject search dialog loaded from AtypeSearch.gaml. CreateForm supplies the
 * form when the parameterless constructor is used. DoConfirm is the confirm handler: it refuses an
 * empty name and otherwise finishes the dialog through DoOk.
 */
using System;
using IndustryTradeClient.BasicInfo.BusinessManage;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// 会计科目 页面行为。
    /// </summary>
    public class AtypeSearchAction : PageAction<AtypeSearchForm, AtypeSearchServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoConfirm(object sender, EventArgs e)
        {
            //科目名称都要求必填
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.lblName.Text), "您要查找的会计科目名称不能为空。");

            this.Form.DoOk();
        }

        public AtypeSearchAction(AtypeSearchForm form) : base(form) { }

        public AtypeSearchAction() { }

        protected override AtypeSearchForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeSearchForm>("BasicInfo/BusinessManage/AtypeSearch.gaml");
        }
    }
}
