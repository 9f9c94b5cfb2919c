/*
 * Typed client proxy for one list service. The constructor fixes its .ajax path,
 * BaseListServiceProxy supplies the list behaviour, and DeleteBase adds a remote delete whose bool
 * result reaches only the success handler.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
    /// <summary>
    /// 类PositionListServiceProxy是供开发人员使用来定义自己的自动化类.开发人员
    /// 可以编辑这个类来可以定制他自己的自动化类
    /// </summary>
    public class PositionListServiceProxy : BaseListServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PositionListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.PositionListService.ajax") {
        }

        /// <summary>
        /// 删除表B中相应的数据
        /// </summary>
        /// <param name="baseType">基础档案表B的BaseType,如ACCT7、</param>
        /// <param name="typeId">要删除的TypeID</param>
        public void DeleteBase(string baseType, string typeId, WebServiceSucceedEventHandler<bool> onSuccess) {
            String methodName = "DeleteBase";
            // Names and values are kept at matching indexes in the two arrays, so adding a
            // parameter means extending both arrays at the same position.
            String[] parameterNames = new String[] { "baseType", "typeId"};
            Object[] arguments = new Object[] { baseType, typeId };
            this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }
    }
}
