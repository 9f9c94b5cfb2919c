/*
 * Client-side wrapper that forwards menu, permission, period and initialization checks to a
 * MenuCheckServiceProxy and opens menu functions once those checks pass. Most instance methods
 * return the proxy's result directly, while InsertEventLog and SetCurrentFunc pass an empty
 * callback, so nothing waits on their outcome. The two static openers build their own proxy, test
 * the function number, and load the module through MenuFunc either at once or inside a server
 * callback, so loading can happen after they return. GetDalteLinAutoLogonConfig copies server
 * settings into a caller-owned record, or opens the settings page when the server returns none.
 */
using Grasp.IndustryTrade.Controls;
using CommonServer.Common.Proxy;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using CommonClient;
using Galbenia.Windows.Gaml;

namespace CommonClient.Common
{
    /// <summary>
    /// 主菜单调用的检查部分
    /// </summary>
    public class MenuCheckAction
    {
        /// <summary>
        /// Used by every instance method; the static openers do not use it and create their own
        /// proxy instead.
        /// </summary>
        MenuCheckServiceProxy Service = new MenuCheckServiceProxy();

        #region 系统登录后检查初始化工作		
        /// <summary>
        ///检查是否报表初始化完毕
        /// </summary>
        /// <returns></returns>
        public bool CheckRPIniOver()
        {
            return Service.CheckRPIniOver();
        }
        /// <summary>
        ///检查是否初始化完毕
        /// </summary>
        /// <returns></returns>
        public bool CheckIniOver()
        {
            return Service.CheckIniOver();
        }
        /// <summary>
        ///得到当前年度
        /// </summary>
        /// <returns></returns>
        public int GetPeriod()
        {
            return Service.GetPeriod();
        }
        /// <summary>
        /// 检查功能是否存在
        /// </summary>
        /// <param name="funName">菜单名称</param>
        /// <returns></returns>
        public bool CheckFunction(string funName)
        {
            return Service.CheckFunction(funName);
        }
        ///<summary>
        ///检查功能号对应的权限是否存在
        /// </summary>
        /// <param name="funcNo">菜单编号</param>
        /// <returns></returns>
        public bool CheckFunctionNo(int funcNo)
        {
            return Service.CheckFunctionNo(funcNo);
        }
        ///<summary>
        ///检查细分权限并返回其授权值
        /// </summary>
        /// <param name="functionNo">功能号</param>
        /// <param name="detailNo">细分权限号</param>
        /// <returns></returns>
        public bool CheckDetail(int functionNo, int detailNo)
        {
            return Service.CheckDetail(functionNo, detailNo);
        }
        public void InsertEventLog(string model)
        {
            // The empty callback means the call is sent without the caller waiting for or seeing
            // its result.
            Service.InsertEventLog(model, () => { });
        }
        #endregion

          ///<summary>
        ///得到在职人员应用类型
        ///</summary>
        public System.Collections.IList GetWorkShopApplictionType()
        {
          return   Service.GetWorkShopApplictionType();
        }
        ///<summary>
        ///在职人员
        ///</summary>
        ///<param name="cmode">业务关键字</param>
        /// <param name="lmode">子模块关键字</param>
        /// <param name="fullname">姓名</param>
        /// <param name="typeid">类型id</param>
        /// <param name="groupid">模块组标志</param>
        public System.Collections.IList GetDistributingGroups(string cmode, string lmode,string fullname,string typeid,int groupid)
        {
          return Service.GetDistributingGroups(cmode, lmode, fullname, typeid, groupid);
        }
        ///<summary>
        ///发布服务有效性判定
        ///</summary>
        public bool BaseIsExists()
        {
            return Service.BaseIsExists();
        }
        public void SetCurrentFunc(int functionno, string menuName)
        {
            // Menus named in this fixed list, and function number zero, are never reported to the
            // server as the current function.
            if (AppUtils.CheckExists(menuName, "更换账套,更换操作员,修改密码,会计期间,启用账套"))
                return;
            if (functionno == 0)
                return;
            Service.SetCurrentFunc(functionno, () => { });
        }
        /// <summary>
        /// 报表的配置获取
        /// </summary>
        /// <returns></returns>
        public bool GetDalteLinAutoLogonConfig(ref TAutoLogonRecord FAutoLogonRecord)
        {
            // A null result means no stored settings, and the else branch then opens the settings
            // page instead of filling the record.
            IHashObject LHashObject = Service.GetDalteLinAutoLogonConfig();
            if (LHashObject != null)
            {
                // FilePath is reset to empty rather than left holding a previous value.
                FAutoLogonRecord.FilePath = "";
                FAutoLogonRecord.ServerName = LHashObject.GetValue<string>("servername");
                FAutoLogonRecord.RemoteHost = LHashObject.GetValue<string>("remotehost");
                FAutoLogonRecord.RemotePass = LHashObject.GetValue<string>("remotepass");
                // The boolean bremote is stored as the text flag "1" or "0", so true becomes "1".
                FAutoLogonRecord.RemoteSign = LHashObject.GetValue<bool>("bremote") ? "1" : "0";
                FAutoLogonRecord.TradePath = LHashObject.GetValue<string>("TradeAtype");
                return true;
            }
            else
            {
                // The settings page path is built under the IndustryTrade folder; returning false
                // tells the caller the record was left unfilled.
                PageManager.ShowModal(string.Format("{0}/SystemInfo/DalteLinAutoLogonConfig.gaml", "IndustryTrade"));
                return false;
            }
        }

        public static void OpenFunctionFrom(int functionNo)
        {
            MenuCheckServiceProxy service = new MenuCheckServiceProxy();
            FunParams loadparam = new FunParams();
            loadparam.functionNo = functionNo;
            // For these listed function numbers the permission check is skipped, and the module
            // text is fetched from the server with GetMenuOnClick.
            if (AppUtils.CheckExists(functionNo.ToString(), "1322,1456,1457,1617"))
            {
                // Loading runs in the callback, so the module may open after this method has
                // already returned.
                service.GetMenuOnClick(functionNo, (string result) =>
                {
                    MenuFunc func = new MenuFunc();
                    func.LoadModule(FunType.Dynamic, loadparam, result);
                });
                return;
            }
            // For all other numbers the permission check runs first; CheckError gets the negated
            // result, so the message applies when the function number is not granted.
            UIUtils.CheckError(!service.CheckFunctionNo(functionNo), "你没有这个功能的权限,不能打开。");
            // The module opens only when the reply's hasLimit is true; detailLimit defaults to
            // empty and becomes powerDetailStr, and onClick names the module to load.
            service.HasLimit(functionNo, (IHashObject result) =>
            {
                if (result.GetValue<bool>("hasLimit"))
                {
                    MenuFunc func = new MenuFunc();
                    loadparam.powerDetailStr = result.GetValue<string>("detailLimit", "");
                    func.LoadModule(FunType.Dynamic, loadparam, result.GetValue<string>("onClick"));
                }
            });
        }

        public static void OpenMenu(int AFunctionNo, string AMenuName)
        {
            MenuCheckServiceProxy service = new MenuCheckServiceProxy();
            FunParams loadparam = new FunParams();
            loadparam.functionNo = AFunctionNo;
            // Unlike OpenFunctionFrom, listed numbers load straight away with AMenuName as the
            // module text, with no server call.
            if (AppUtils.CheckExists(AFunctionNo.ToString(), "1322,1456,1457,1617"))
            {
                MenuFunc func = new MenuFunc();
                func.LoadModule(FunType.Dynamic, loadparam, AMenuName);
                return;
            }
            UIUtils.CheckError(!service.CheckFunctionNo(AFunctionNo), "你没有这个功能的权限,不能打开。");
            // Same flow as OpenFunctionFrom from here on, but the reply comes from HasMenuLimit.
            service.HasMenuLimit(AFunctionNo, (IHashObject result) =>
            {
                if (result.GetValue<bool>("hasLimit"))
                {
                    MenuFunc func = new MenuFunc();
                    loadparam.powerDetailStr = result.GetValue<string>("detailLimit", "");
                    func.LoadModule(FunType.Dynamic, loadparam, result.GetValue<string>("onClick"));
                }
            });
        }

        ///<summary>
        ///检查有无固定资产录入考核工时的权限
        /// </summary>
        /// <returns></returns>
        public bool HaveFixedAssetInputWorkTime()
        {
            return Service.HaveFixedAssetInputWorkTime();
        }
    }
}
