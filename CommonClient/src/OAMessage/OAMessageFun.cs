/*
 * Routes a message's fields to the screen they refer to; a null message does nothing. A message
 * with both a positive bill type and a positive bill code opens that bill through BillInterFace,
 * and OA forms, online payment and shipment types, and a listed set of types are each handled
 * separately. Failing that, type 3 opens the warning board after a permission check, and a
 * positive function number opens that menu entry with pagename.
 */
using System.Windows.Browser;

using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Common;
using Galbenia.Windows.Common;
using CommonServer.OAMessage.Proxy;

namespace CommonClient.OAMessage
{
    public class OAMessageFun
    {
        /// <summary>
        /// 打开通知通告模块 通过类型跳转到模块
        /// </summary>
        public static void OpenMessageModule(IHashObject message)
        {
            if (message == null) return;
            int[] NoSelectVchtype = new int[] { 117, 127, 170, 171, 172, 173, 174, 175, 176, 177, 178, 180, 181, 182, 183, 184, 185, 186, 187, 190, 191, 192, 211, 212, 213, 214 };
            int vchcode = message.GetValue<int>("vchcode");
            int vchtype = message.GetValue<int>("vchtype");
            int Functionno = message.GetValue<int>("functionno");
            int type = message.GetValue<int>("type");
            string pagename = message.GetValue<string>("pagename");

            //指定单据，则钻取到单据
            if (vchtype > 0 && vchcode > 0)
            {
                FunParams param = new FunParams();
                param.vchcode = vchcode;
                param.vchtype = vchtype;
                BillInterFace billInface = new BillInterFace();
                // Types 501 to 503 inclusive are OA forms and are checked before the excluded
                // list.
                if (vchtype >= 501 && vchtype <= 503)
                { 
                    //OA表表单
                    billInface.LoadOABill(param);
                }
                else if (vchtype.In(NoSelectVchtype))
                { 
                    //排除nosql
                }
                else if (vchtype == 901 || vchtype == 903)
                {
                    //网上付款与发货
                    billInface.LoadOnlineVchType(param);
                }
                else billInface.AllLoadBill(param);
            }
            else if (type == 3)
            {
                //预警
                MenuCheckAction menuChkAction = new MenuCheckAction();
                // The permission check runs before any page parameters are built or a page is
                // shown.
                UIUtils.CheckError(!menuChkAction.CheckFunction("预警信息板"), "你没有【预警信息板】的权限,不能打开。");
                IHashObject pageParams = new HashObject();
                // The warning page receives the message's vchtype under the key FristType.
                pageParams["FristType"] = message.GetValue<int>("vchtype");
                PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/WarningInfo.gaml", "IndustryTrade"), pageParams);
            }
            else if(Functionno>0)
            {   
                //指定编号，钻取到功能弹出菜单。
                MenuCheckAction.OpenMenu(Functionno, pagename);
            }
        }
    }
}
