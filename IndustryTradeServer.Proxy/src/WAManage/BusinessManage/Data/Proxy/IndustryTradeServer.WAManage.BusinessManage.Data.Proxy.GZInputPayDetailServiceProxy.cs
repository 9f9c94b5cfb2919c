/*
 * Client-side proxy for the payroll data entry service. Each server call is offered twice: a
 * callback overload that passes null as the final Invoke argument, and a blocking overload that
 * returns Invoke's result. Period numbers move between the calls as ints, so a caller can get a
 * period from GetMaxPeriod, GetCWPeriod or GetPrePeriod and pass it to CheckInherit, CheckAllot,
 * GetGZData, GetPaySalaryItem or SaveData. Employee-level lookups take either an id string or an
 * int record number, depending on the method. The proxy holds no state of its own, so the order of
 * calls is set by the page that uses it, not by this class.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WAManage.BusinessManage.Data.Proxy
{
    /// <summary>
    /// 工资数据明细状态类
    /// </summary>
    public class GZInputPayDetailServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 工资数据明细状态类
        /// </summary>
        public GZInputPayDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Data.GZInputPayDetailService.ajax")
        { }

        /// <summary>
        /// No arguments are sent. The server's int period is handed to onSuccess.
        /// </summary>
        public void GetMaxPeriod(WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("GetMaxPeriod", new HashObject(),
                onSuccess,
                null);
        }
        public int GetMaxPeriod()
        {
            return this.Invoke<int>("GetMaxPeriod", new HashObject());
        }

        /// <summary>
        /// Same shape as GetMaxPeriod: an empty HashObject goes out and an int comes back through
        /// the callback.
        /// </summary>
        public void GetCWPeriod(WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("GetCWPeriod", new HashObject(),
                onSuccess,
                null);
        }
        public int GetCWPeriod()
        {
            return this.Invoke<int>("GetCWPeriod", new HashObject());
        }
        /// <summary>
        /// Sends one period and receives another int. For example, passing a value returned by
        /// GetMaxPeriod gives the server's answer for that period, with no computation done on this
        /// side.
        /// </summary>
        public void GetPrePeriod(int period, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // This local holds the server method name, so the string must match the name the
            // service exposes.
            string svcMetnod = "GetPrePeriod";
            string[] paramNames = { "period" };
            object[] paramValues = { period};

            this.Invoke<int>(svcMetnod, new HashObject(paramNames, paramValues),
                onSuccess,
                null);
        }
        /// <summary>
        /// Blocking form of GetPrePeriod. It returns the int from Invoke directly.
        /// </summary>
        public int GetPrePeriod(int period)
        {
            string svcMetnod = "GetPrePeriod";
            string[] paramNames = { "period" };
            object[] paramValues = { period};

            return this.Invoke<int>(svcMetnod, new HashObject(paramNames, paramValues));
        }

        /// <summary>
        /// 获取工资扣薪类型。
        /// </summary>
        /// <param name="onSuccess"></param>
        public void GetDetainType(WebServiceSucceedEventHandler<int> onSuccess)
        {
            // No parameters are sent. The int result is delivered to the callback.
            this.Invoke<int>("GetDetainType", new HashObject(),
                onSuccess,
                null);
        }

        /// <summary>
        /// Blocking form of GetDetainType. It returns the int straight from Invoke.
        /// </summary>
        public int GetDetainType()
        {
            return this.Invoke<int>("GetDetainType", new HashObject());
        }

        /// <summary>
        /// 检查是否能继续生成传入期间的工资数据（上月转入）。
        /// </summary>
        /// <param name="nPeriod"></param>
        /// <param name="onSuccess"></param>
        public void CheckInherit(int nPeriod, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // nPeriod is the only named parameter. The bool answer reaches onSuccess, and the
            // caller decides from it whether to go on.
            string svcMethod = "CheckInherit";
            string[] paramNames = { "nPeriod" };
            object[] paramValues = { nPeriod };
            this.Invoke<bool>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        /// <summary>
        /// Blocking form of CheckInherit. It returns the bool the server sends.
        /// </summary>
        public bool CheckInherit(int nPeriod)
        {
            string svcMethod = "CheckInherit";
            string[] paramNames = { "nPeriod" };
            object[] paramValues = { nPeriod };
            return this.Invoke<bool>(svcMethod, new HashObject(paramNames, paramValues));
        }

        /// <summary>
        /// 检查是否能继续生成传入期间的工资数据（包含计件数据）。
        /// </summary>
        /// <param name="period"></param>
        /// <param name="onSuccess"></param>
        public void CheckAllot(int period, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string svcMethod = "CheckAllot";
            string[] paramNames = { "period" };
            object[] paramValues = { period };
            this.Invoke<bool>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        public bool CheckAllot(int period)
        {
            string svcMethod = "CheckAllot";
            string[] paramNames = { "period" };
            object[] paramValues = { period };
            return this.Invoke<bool>(svcMethod, new HashObject(paramNames, paramValues));
        }

        /// <summary>
        /// 查询生成的工资数据。
        /// </summary>
        /// <param name="nPeriodTemp"></param>
        /// <param name="nPeriod"></param>
        /// <param name="onSuccess"></param>
        public void GetGZData(int nPeriodTemp, int nPeriod, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Two periods are sent under separate names and paired by index. For example, (5, 6)
            // becomes nPeriodTemp→5 and nPeriod→6, so swapping the arguments swaps their meaning
            // on the server.
            string svcMethod = "GetGZData";
            string[] paramNames = { "nPeriodTemp", "nPeriod" };
            object[] paramValues = { nPeriodTemp, nPeriod };
            this.Invoke<IList>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        /// <summary>
        /// Blocking form of GetGZData. It returns the IList of rows directly from Invoke.
        /// </summary>
        public IList GetGZData(int nPeriodTemp, int nPeriod)
        {
            string svcMethod = "GetGZData";
            string[] paramNames = { "nPeriodTemp", "nPeriod" };
            object[] paramValues = { nPeriodTemp, nPeriod };
            return this.Invoke<IList>(svcMethod, new HashObject(paramNames, paramValues));
        }

        /// <summary>
        /// 查询工资项目（计件一个用到的）。
        /// </summary>
        /// <param name="nPeriod"></param>
        /// <param name="onSuccess"></param>
        public void GetPaySalaryItem(int nPeriod, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Takes a period and returns an IList through the callback. It uses the parameter name
            // "nPeriod", the same as CheckInherit and GetGZData.
            string svcMethod = "GetPaySalaryItem";
            string[] paramNames = { "nPeriod" };
            object[] paramValues = { nPeriod };
            this.Invoke<IList>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        public IList GetPaySalaryItem(int nPeriod)
        {
            string svcMethod = "GetPaySalaryItem";
            string[] paramNames = { "nPeriod" };
            object[] paramValues = { nPeriod };
            return this.Invoke<IList>(svcMethod, new HashObject(paramNames, paramValues));
        }

        /// <summary>
        /// 查询工资项目（缺勤三个用到的）。
        /// </summary>
        /// <param name="onSuccess"></param>
        public void GetItemsPubufts(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Unlike GetPaySalaryItem, no period is sent: an empty HashObject goes out and an
            // IList comes back.
            this.Invoke<IList>("GetItemsPubufts", new HashObject(),
                onSuccess,
                null);
        }

        public IList GetItemsPubufts()
        {
            return this.Invoke<IList>("GetItemsPubufts", new HashObject());
        }
        /// <summary>
        /// 根据员工税后工资计算其应纳个税
        /// </summary>
        /// <param name="money"></param>
        /// <param name="period"></param>
        /// <param name="onSuccess"></param>
        public void GetGZPersonTax(double money, int period, WebServiceSucceedEventHandler<double> onSuccess)
        {
            // The amount is sent as a double together with the period. The tax figure returned is
            // also a double, and the calculation itself happens on the server.
            string svcMethod = "GetGZPersonTax";
            string[] paramNames = { "money", "period" };
            object[] paramValues = { money, period };
            this.Invoke<double>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        /// <summary>
        /// Blocking form of GetGZPersonTax. It returns the double from Invoke.
        /// </summary>
        public double GetGZPersonTax(double money, int period)
        {
            string svcMethod = "GetGZPersonTax";
            string[] paramNames = { "money", "period" };
            object[] paramValues = { money, period };
            return this.Invoke<double>(svcMethod, new HashObject(paramNames, paramValues));
        }

        /// <summary>
        /// 根据员工编码查询其部门。
        /// </summary>
        /// <param name="etypeid"></param>
        /// <param name="onSuccess"></param>
        public void GetDepartmentByEmployee(string etypeid, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The employee is identified by an id string under the name "etypeid", and the
            // department is returned as a string.
            string svcMethod = "GetDepartmentByEmployee";
            string[] paramNames = { "etypeid" };
            object[] paramValues = { etypeid };
            this.Invoke<string>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        public string GetDepartmentByEmployee(string etypeid)
        {
            string svcMethod = "GetDepartmentByEmployee";
            string[] paramNames = { "etypeid" };
            object[] paramValues = { etypeid };
            return this.Invoke<string>(svcMethod, new HashObject(paramNames, paramValues));
        }

        /// <summary>
        /// 根据员工编码查询上月扣款合计。
        /// </summary>
        /// <param name="nPeriod"></param>
        /// <param name="eRec"></param>
        /// <param name="onSuccess"></param>
        public void GetLastDetainTotalByEmployee(int nPeriod, int eRec, WebServiceSucceedEventHandler<double> onSuccess)
        {
            // This lookup identifies the employee by an int record number (eRec), not by the id
            // string used in GetDepartmentByEmployee. The callers must pass the matching kind of
            // key.
            string svcMethod = "GetLastDetainTotalByEmployee";
            string[] paramNames = { "nPeriod", "eRec" };
            object[] paramValues = { nPeriod, eRec };
            this.Invoke<double>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        public double GetLastDetainTotalByEmployee(int nPeriod, int eRec)
        {
            string svcMethod = "GetLastDetainTotalByEmployee";
            string[] paramNames = { "nPeriod", "eRec" };
            object[] paramValues = { nPeriod, eRec };
            return this.Invoke<double>(svcMethod, new HashObject(paramNames, paramValues));
        }

        /// <summary>
        /// 查询员工当期计件工资。
        /// </summary>
        /// <param name="eTypeid"></param>
        /// <param name="nPeriod"></param>
        /// <param name="onSuccess"></param>
        public void GetPieceWorkTotalByEmployee(string eTypeid, int nPeriod, WebServiceSucceedEventHandler<double> onSuccess)
        {
            // Here the employee id is sent under "eTypeid", with a capital T, and the parameter
            // names are case-sensitive strings passed to the server, so this spelling must stay as
            // it is. The double result goes to onSuccess.
            string svcMethod = "GetPieceWorkTotalByEmployee";
            string[] paramNames = { "eTypeid", "nPeriod" };
            object[] paramValues = { eTypeid, nPeriod };
            this.Invoke<double>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        public double GetPieceWorkTotalByEmployee(string eTypeid, int nPeriod)
        {
            string svcMethod = "GetPieceWorkTotalByEmployee";
            string[] paramNames = { "eTypeid", "nPeriod" };
            object[] paramValues = { eTypeid, nPeriod };
            return this.Invoke<double>(svcMethod, new HashObject(paramNames, paramValues));
        }

        /// <summary>
        /// 检查该员工是否有工资数据。
        /// </summary>
        /// <param name="eTypeid"></param>
        /// <param name="onSuccess"></param>
        public void CheckEmployee(string eTypeid, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Returns an int rather than a bool, so the caller reads the server's number to decide
            // whether the employee has payroll data.
            string svcMethod = "CheckEmployee";
            string[] paramNames = { "eTypeid" };
            object[] paramValues = { eTypeid };
            this.Invoke<int>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        /// <summary>
        /// Blocking form of CheckEmployee. It returns the int from Invoke.
        /// </summary>
        public int CheckEmployee(string eTypeid)
        {
            string svcMethod = "CheckEmployee";
            string[] paramNames = { "eTypeid" };
            object[] paramValues = { eTypeid };
            return this.Invoke<int>(svcMethod, new HashObject(paramNames, paramValues));
        }

        /// <summary>
        /// 保存工资数据到数据库。
        /// </summary>
        /// <param name="nPeriod"></param>
        /// <param name="gridData"></param>
        /// <param name="onSuccess"></param>
        public void SaveData(int nPeriod, IList gridData, WebServiceSucceedEventHandler onSuccess)
        {
            // Sends the whole grid as one IList under "gridData" together with the period. The
            // success handler is untyped, so no result is returned.
            string svcMethod = "SaveData";
            string[] paramNames = { "nPeriod", "gridData" };
            object[] paramValues = { nPeriod, gridData };
            this.Invoke(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        /// <summary>
        /// Blocking form of SaveData. It returns void once Invoke completes.
        /// </summary>
        public void SaveData(int nPeriod, IList gridData)
        {
            string svcMethod = "SaveData";
            string[] paramNames = { "nPeriod", "gridData" };
            object[] paramValues = { nPeriod, gridData };
            this.Invoke(svcMethod, new HashObject(paramNames, paramValues));
        }

    }
}
