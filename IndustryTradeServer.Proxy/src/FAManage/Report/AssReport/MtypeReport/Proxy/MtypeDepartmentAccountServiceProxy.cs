/*
 * Binds MtypeAccountParentServiceProxy to the department account service path; every operation it
 * offers comes from that base class.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy {
    public class MtypeDepartmentAccountServiceProxy : MtypeAccountParentServiceProxy {

        public MtypeDepartmentAccountServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeDepartmentAccountService.ajax") { }

    }
}
