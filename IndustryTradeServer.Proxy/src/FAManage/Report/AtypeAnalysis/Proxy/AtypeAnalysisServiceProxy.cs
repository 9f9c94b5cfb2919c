/*
 * Declares an abstract base that holds the SqlOpen, SqlExec and P_CW_XAtypeFXParted calls, plus
 * two concrete classes whose only code is a constructor naming a different service path. Because
 * the operations live in the base, the same call reaches whichever service the subclass was built
 * for. Each operation comes in two forms: one hands the reply to a callback, and the other returns
 * it.
 */
using System;
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy {

    public abstract class AtypeAnalysisParentServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy {

        /// <summary>
        /// Protected, so only subclasses choose the path, and the path given here decides which
        /// service every inherited call reaches.
        /// </summary>
        protected AtypeAnalysisParentServiceProxy(string servicePath)
            : base(servicePath) { }

        /// <summary>
        /// SqlOpen sends the sql text under the key "sql" and yields an IList. SqlExec sends the
        /// same key and yields no value, so pick between them by whether a result set is wanted.
        /// </summary>
        public void SqlOpen(string sql, WebServiceSucceedEventHandler<IList> onSuccess) {
            Invoke<IList>("SqlOpen", new HashObject(Carpa.Common.StringUtils.Split("sql"), sql), onSuccess);
        }

        public IList SqlOpen(string sql) {
            return Invoke<IList>("SqlOpen", new HashObject(Carpa.Common.StringUtils.Split("sql"), sql));
        }

        /// <summary>
        /// Takes the non-generic handler, so onSuccess receives no typed result.
        /// </summary>
        public void SqlExec(string sql, WebServiceSucceedEventHandler onSuccess) {
            Invoke("SqlExec", new HashObject(Carpa.Common.StringUtils.Split("sql"), sql), onSuccess);
        }

        public void SqlExec(string sql) {
            Invoke("SqlExec", new HashObject(Carpa.Common.StringUtils.Split("sql"), sql));
        }

        /// <summary>
        /// param travels nested under the key "param", and the reply is an IHashObject in both
        /// overloads.
        /// </summary>
        public void P_CW_XAtypeFXParted(IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            Invoke<IHashObject>("P_CW_XAtypeFXParted", new HashObject(Carpa.Common.StringUtils.Split("param"), param), onSuccess);
        }

        public IHashObject P_CW_XAtypeFXParted(IHashObject param) {
            return Invoke<IHashObject>("P_CW_XAtypeFXParted", new HashObject(Carpa.Common.StringUtils.Split("param"), param));
        }
    }

    /// <summary>
    /// Has no members of its own; only the service path differs from
    /// AtypeDepartmentAnalysisServiceProxy.
    /// </summary>
    public class AtypeEmployeeAnalysisServiceProxy : AtypeAnalysisParentServiceProxy {

        public AtypeEmployeeAnalysisServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeEmployeeAnalysisService.ajax") { }

    }

    public class AtypeDepartmentAnalysisServiceProxy : AtypeAnalysisParentServiceProxy {

        public AtypeDepartmentAnalysisServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeDepartmentAnalysisService.ajax") { }

    }
}
