/*
 * Opens the project-employee general ledger query window. Before base initialization, Initialize
 * sets the module name and employee mode and downloads the accounts the ledger needs. It flags an
 * error when the service reports that no account carries both the project and the employee
 * dimensions.
 */
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using Proxy = IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using System.Collections.Generic;
using System.Collections;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeEmployeeAccountQueryAction : MtypeAccountQueryParentAction<MtypeEmployeeAccountQueryForm, Proxy.MtypeEmployeeAccountQueryServiceProxy>
    {

        /// <summary>
        /// 设置动作的初始值以及构造相关服务。
        /// </summary>
        public override void Initialize()
        {
            // ModuleName and MtypeMode are set before base.Initialize, so they are in place when
            // it runs.
            ModuleName = "ME";
            MtypeMode = MtypeBaiscType.BasicEmployee;

            #region 下载明细账所需科目
            //下载表格所需科目数据
            var dictDataAtypeAccounts = this.Service.GetMtypeAssAtypeAccountData("MEA", "00000");
            // The "dataTable" entry becomes listAccount; the as-cast leaves it null if that entry
            // is not an IList.
            listAccount = dictDataAtypeAccounts["dataTable"] as IList;

            int atype10000 = dictDataAtypeAccounts.GetValue<int>("returnValue");
            // Only a returnValue of -1 triggers this error; any other value lets initialization
            // continue to the base class.
            UIUtils.CheckError(atype10000 == -1, "没有同时核算项目和职员的科目，不能使用项目职员总账。");
            #endregion

            base.Initialize();
        }

        public MtypeEmployeeAccountQueryAction(MtypeEmployeeAccountQueryForm form)
            : base(form)
        {
        }

        public MtypeEmployeeAccountQueryAction()
        {
        }
        protected override MtypeEmployeeAccountQueryForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeEmployeeAccountQueryForm>(@"FAManage/Report/AssReport/MtypeReport/MtypeEmployeeAccountQuery.gaml");
        }

    }
}
