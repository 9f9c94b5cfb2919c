/*
 * Opens a browse-mode detail page for one kind of base data, but only after the server confirms
 * that the user may view that kind. ViewBaseInfo passes its work as a callback to
 * CheckBaseTypeViewRight. The check maps the type to a right number and a display name, asks the
 * service proxy through CheckLimit, and on denial shows a message before reporting false. On
 * success ViewBaseInfo picks the page action and mode letter for the type, fills the page
 * parameters, hooks the caller's close handler and runs the page modally. The one service proxy is
 * held in a private field and shared by every call.
 */
using System;
using Carpa.Net;
using CommonServer.BaseTypeInfo.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace CommonClient.BaseTypeInfo
{
    public class BaseIntf
    {
        /// <summary>
        /// 整合2007格式功能引用的各个资料模块的查看界面方式。

        /// </summary>
        /// <param name="baseType"></param>
        /// <param name="typeId"></param>
        /// <param name="PageIndex"></param>
        /// <param name="formClosed"></param>
        public void ViewBaseInfo(ClientCommonLibrary.Common.BasicType baseType, string typeId, int PageIndex = 0, EventHandler formClosed = null)
        {
            // The page is built only inside this callback, so nothing opens until the right check
            // reports back.
            this.CheckBaseTypeViewRight(baseType, (result) =>
                {
                    if (!result)
                    {
                        // On denial the caller's close handler is still raised, with a null sender
                        // and null arguments, so code waiting for the window to close can carry
                        // on.
                        if (formClosed != null)
                            formClosed(null, null);
                        return;
                    }
                    PageAction page = null; 
                    string baseMode = "";
                    // Only seven types have a page here. 策划_地区, 策划_type_X and 加工单位 can pass the
                    // right check, but they leave page null, so nothing opens and formClosed is
                    // not raised.
                    switch (baseType)
                    {
                        case ClientCommonLibrary.Common.BasicType.策划_BS:
                            page = new BtypeInfoAction();
                            baseMode = "BS";
                            break;
                        case ClientCommonLibrary.Common.BasicType.策划_BC:
                            page = new CtypeInfoAction();
                            baseMode = "BC";
                            break;
                        case ClientCommonLibrary.Common.BasicType.策划_P:
                            page = new PtypeInfoAction();
                            baseMode = "P";
                            break;
                        case ClientCommonLibrary.Common.BasicType.策划_K:
                            page = new KtypeInfoAction();
                            baseMode = "K";
                            break;
                        case ClientCommonLibrary.Common.BasicType.策划_E:
                            page = new EmployeeInfoAction();
                            baseMode = "E";
                            break;
                        case ClientCommonLibrary.Common.BasicType.策划_D:
                            page = new DtypeInfoAction();
                            baseMode = "D";
                            break;
                        case ClientCommonLibrary.Common.BasicType.策划_type_M:
                            page = new MtypeInfoAction();
                            baseMode = "M";
                            break;
                    }
                    if (page != null)
                    {
                        // The page action receives the record id, the mode letter chosen above,
                        // browse mode (浏览), the starting page index and isShowButton false, while
                        // baseData is left null.
                        page.PageParams["typeId"] = typeId;
                        page.PageParams["BaseMode"] = baseMode;
                        page.PageParams["cMode"] = (OperationMode)OperationMode.浏览;
                        page.PageParams["baseData"] = null;
                        page.PageParams["pageindex"] = PageIndex;
                        page.PageParams["isShowButton"] = false;
                        // Subscribing before ExecuteModal ensures the handler is in place when the
                        // modal form closes.
                        if (formClosed != null)
                            page.Form.Closed += formClosed;
                        page.ExecuteModal();
                    }
                }
                );
        }

        /// <summary>
        /// 检查是否有浏览基础资料的权限
        /// </summary>
        /// <param name="baseType">基础资料类型</param>
        /// <param name="onSuccess"></param>
        public void CheckBaseTypeViewRight(ClientCommonLibrary.Common.BasicType baseType, AfterMessageProcess onSuccess)
        {
            // A rightNum of 0 marks a type with no mapping. For such a type nothing is checked and
            // onSuccess is never called, so a caller such as ViewBaseInfo gets no answer.
            int rightNum = 0;
            string functionName = "";
            switch(baseType)
            {
                case ClientCommonLibrary.Common.BasicType.策划_BS:
                    rightNum = 1021;
                    functionName = "供应商";
                    break;
                case ClientCommonLibrary.Common.BasicType.策划_BC:
                    rightNum = 1020;
                    functionName = "客户";
                    break;
                case ClientCommonLibrary.Common.BasicType.策划_P:
                    rightNum = 1023;
                    functionName = "存货";
                    break;
                case ClientCommonLibrary.Common.BasicType.策划_K:
                    rightNum = 1022;
                    functionName = "仓库";
                    break;
                case ClientCommonLibrary.Common.BasicType.策划_E:
                    rightNum = 1018;
                    functionName = "职员";
                    break;
                case ClientCommonLibrary.Common.BasicType.策划_D:
                    rightNum = 1017;
                    functionName = "部门";
                    break;
                case ClientCommonLibrary.Common.BasicType.策划_地区:
                    rightNum = 1019;
                    functionName = "地区";
                    break;
                case ClientCommonLibrary.Common.BasicType.策划_type_M:
                    rightNum = 1030;
                    functionName = "项目";
                    break;
                case ClientCommonLibrary.Common.BasicType.策划_type_X:
                    rightNum = 1857;
                    functionName = "车间";
                    break;
                // 加工单位 reuses right 1021, the same number as 策划_BS (供应商), but keeps its own name
                // for the message.
                case ClientCommonLibrary.Common.BasicType.加工单位:
                    rightNum = 1021;
                    functionName = "加工单位";
                    break;
            }
            if (rightNum > 0)
            {
                // The server decides the right, and onSuccess(true) is called only when it reports
                // ok.
                Service.CheckLimit(rightNum, (ok) =>
                {
                    if (!ok)
                    {
                        // {0} appears twice, so for 策划_BC both places read 客户.
                        string msg = string.Format("你没有查看{0}基础资料的权限，不能打开{0}信息。", functionName);
                        // The false result is passed on only after the message box is dismissed.
                        MessageBox.Show(msg, () => { if (onSuccess != null) onSuccess(false); });
                        return;
                    }
                    else
                    {
                        if (onSuccess != null)
                            onSuccess(true);
                    }
                });
            }
        }

        /// <summary>
        /// 获取基础服务的代理
        /// </summary>
        private BaseIntfServiceProxy Service = new BaseIntfServiceProxy();
    }
}
