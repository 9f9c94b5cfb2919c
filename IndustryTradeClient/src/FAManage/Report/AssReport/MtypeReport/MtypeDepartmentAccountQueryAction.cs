/*
 * Sets up the query-condition form for the project-department general ledger. Initialize sets the
 * module code and department basic type, then asks the service for accounts kept by both project
 * and department. It stores that list in listAccount and stops with the shown message when the
 * returned "returnValue" is -1. Base initialization runs only after these checks pass.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using System.Collections;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Report.AssReport.VendorReport;


namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 项目部门总账查询条件
    /// </summary>
    public class MtypeDepartmentAccountQueryAction : MtypeAccountQueryParentAction<MtypeDepartmentAccountQueryForm, MtypeDepartmentAccountQueryServiceProxy>
    {
        public override void Initialize()
        {
            ModuleName = "MD";
            MtypeMode = MtypeBaiscType.BasicDepartment;
            // The "MDA" and "00000" arguments are passed unchanged. The "dataTable" entry is cast
            // with as, so a missing or non-list entry leaves listAccount null.
            var result = Service.GetMtypeAssAtypeAccountData("MDA", "00000");
            listAccount = result["dataTable"] as IList;
            int returnvalue = result.GetValue<int>("returnValue");
            UIUtils.CheckError(returnvalue == -1, "没有同时核算项目和部门的科目，不能使用项目部门总账。");
            base.Initialize();
        }

        #region  Constructor

        public MtypeDepartmentAccountQueryAction(MtypeDepartmentAccountQueryForm form) : base(form) { }

        public MtypeDepartmentAccountQueryAction() { }

        #endregion

        #region CreateForm

        protected override MtypeDepartmentAccountQueryForm CreateForm()
        {
            // The form layout comes from this GAML path, which is resolved by GamlReader.
            return GamlReader.LoadForm<MtypeDepartmentAccountQueryForm>("FAManage/Report/AssReport/MtypeReport/MtypeDepartmentAccountQuery.gaml");
        }

        #endregion
    }
}
