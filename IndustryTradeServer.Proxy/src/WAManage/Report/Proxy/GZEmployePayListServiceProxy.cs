/*
 * Client proxy for a payroll report service, derived from GatherReportParentServiceProxy. It reads
 * the current salary period, tests whether a given period is open, fetches grid data for a query,
 * reads named payroll settings and lists the salary items. Each method calls the inherited Invoke
 * with a remote method name and a HashObject of named arguments. Every call except GetGridData has
 * both a handler overload and a direct-return overload.
 */
using System.Collections;
using CommonServer.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.WAManage.Report.Proxy
{
	public class GZEmployePayListServiceProxy : GatherReportParentServiceProxy
	{
        public GZEmployePayListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZEmployePayListService.ajax")
		{
		}

        /// <summary>
        /// 获取当前工资计算期间
        /// </summary>
        /// <param name="onSuccess">处理方法</param>
        public void GetCWPeriod(WebServiceSucceedEventHandler<int> onSuccess)
		{
            // No arguments are needed, so an empty HashObject is sent. The period comes back as an
            // int.
            this.Invoke<int>("GetCWPeriod", new HashObject(), onSuccess, null);
		}
        public int GetCWPeriod()
        {
            return this.Invoke<int>("GetCWPeriod", new HashObject());
        }

        /// <summary>
        /// 获取指定的期间是否处于开放状态 0否 1是
        /// </summary>
        /// <param name="period">期间</param>
        /// <param name="onSuccess">处理方法</param>
        public void CheckOpenPeriod(int period, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The open state is returned as an int, so callers test the numeric flag rather than a
            // bool.
            this.Invoke<int>("CheckOpenPeriod", new HashObject(new string[] { "period" }, new object[] { period }), onSuccess, null);
        }
        public int CheckOpenPeriod(int period)
        {
            return this.Invoke<int>("CheckOpenPeriod", new HashObject(new string[] { "period" }, new object[] { period }));
        }

        /// <summary>
        /// 获取数据表
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // queryParams is nested whole under one key, and the grid comes back as an
            // IHashObject. This call has only a handler form.
            this.Invoke<IHashObject>("GetGridData", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
        }

        /// <summary>
        /// 获取工资系统参数
        /// </summary>
        /// <param name="name">参数名</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetSysValueCW(string name, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The setting is returned as a string whatever its logical type, so callers convert it
            // themselves.
            this.Invoke<string>("GetSysValueCW", new HashObject(new string[] { "name" }, new object[] { name }), onSuccess, null);
        }

        public string GetSysValueCW(string name)
        {
            return this.Invoke<string>("GetSysValueCW", new HashObject(new string[] { "name" }, new object[] { name }));
        }

        /// <summary>
        /// 获取工资项目
        /// </summary>
        /// <param name="onSuccess">处理方法</param>
        public void GetSalaryItemList(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Sends an empty HashObject and hands the item list to the handler as an untyped
            // IList.
            this.Invoke<IList>("GetSalaryItemList", new HashObject(), onSuccess, null);
        }

        public IList GetSalaryItemList()
        {
            return this.Invoke<IList>("GetSalaryItemList", new HashObject());
        }
	}
}
