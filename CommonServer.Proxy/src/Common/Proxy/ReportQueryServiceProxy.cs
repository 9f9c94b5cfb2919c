/*
 * Gives client code typed calls to a report query service on the server, with eighteen operations,
 * each offered as a pair of overloads. One overload returns the value that Invoke produces for the
 * given result type. The other hands Invoke an onSuccess handler typed to the same result and
 * returns nothing. Arguments are packed into a HashObject whose keys repeat the parameter names,
 * and the operation is named by a literal string, so renaming a C# method alone leaves the call
 * unchanged. No fields are kept, so the operations need no particular call order.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Common.Proxy
{
    /// <summary>
    /// The service path given to the base constructor is the only setup this class supplies. Each
    /// method below only builds an argument set and calls Invoke.
    /// </summary>
    public class ReportQueryServiceProxy : PageServiceProxy
    {
       /// <summary>
       /// 创建一个本类的对象
       /// </summary>
        public ReportQueryServiceProxy()
            : base("CommonServer/CommonServer.Common.ReportQueryService.ajax")
        {}


        /// <summary>
        /// nFunction is boxed as an int under the key "nFunction". Because the result type is bool,
        /// the returning overload yields true or false and cannot hand back null.
        /// </summary>
        public void GetLimit(int nFunction, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("GetLimit",new HashObject(new string[]{"nFunction" },new object[]{nFunction} ),onSuccess);
        }

        public bool GetLimit(int nFunction)
        {
            return this.Invoke<bool>("GetLimit",new HashObject(new string[]{"nFunction" },new object[]{nFunction} ));
        }

        /// <summary>
        /// The caller's hs is sent whole as one nested value under the key "hs". The reply is an
        /// untyped IList, so callers must cast its elements themselves.
        /// </summary>
        public void GetExigenceType(IHashObject hs, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetExigenceType",new HashObject(new string[]{"hs" },new object[]{hs} ),onSuccess);
        }

        public IList GetExigenceType(IHashObject hs)
        {
            return this.Invoke<IList>("GetExigenceType",new HashObject(new string[]{"hs" },new object[]{hs} ));
        }

        /// <summary>
        /// This and every other parameterless operation still build a HashObject from two empty
        /// arrays, so Invoke receives an empty argument set rather than null.
        /// </summary>
        public void GetInventoryAccounting(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("GetInventoryAccounting",new HashObject(new string[]{},new object[]{} ),onSuccess);
        }

        public bool GetInventoryAccounting()
        {
            return this.Invoke<bool>("GetInventoryAccounting",new HashObject(new string[]{},new object[]{} ));
        }

        /// <summary>
        /// sysName is not checked here. A null value is placed in the argument set as it is, and
        /// the reply is typed as a string.
        /// </summary>
        public void GetSysValue(string sysName, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetSysValue",new HashObject(new string[]{"sysName" },new object[]{sysName} ),onSuccess);
        }

        public string GetSysValue(string sysName)
        {
            return this.Invoke<string>("GetSysValue",new HashObject(new string[]{"sysName" },new object[]{sysName} ));
        }

        /// <summary>
        /// The key "IsShowKl" keeps the parameter's capitalised spelling, unlike the camel-case
        /// keys elsewhere. It must stay exactly as written because that string, not the C# name, is
        /// what Invoke receives.
        /// </summary>
        public void GetSalaryItemList(bool IsShowKl, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetSalaryItemList",new HashObject(new string[]{"IsShowKl" },new object[]{IsShowKl} ),onSuccess);
        }

        public IHashObject GetSalaryItemList(bool IsShowKl)
        {
            return this.Invoke<IHashObject>("GetSalaryItemList",new HashObject(new string[]{"IsShowKl" },new object[]{IsShowKl} ));
        }

        public void GetFixType(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetFixType",new HashObject(new string[]{},new object[]{} ),onSuccess);
        }

        public IList GetFixType()
        {
            return this.Invoke<IList>("GetFixType",new HashObject(new string[]{},new object[]{} ));
        }

        /// <summary>
        /// int results, here and in GetCurrentYear and DateToPeriod, are value types, so the
        /// returning overload always gives a number and never null.
        /// </summary>
        public void GetCurrentPeriod(WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("GetCurrentPeriod",new HashObject(new string[]{},new object[]{} ),onSuccess);
        }

        public int GetCurrentPeriod()
        {
            return this.Invoke<int>("GetCurrentPeriod",new HashObject(new string[]{},new object[]{} ));
        }

        public void SimpleConsignVchTypeIsEnabled(int vchtype, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("SimpleConsignVchTypeIsEnabled",new HashObject(new string[]{"vchtype" },new object[]{vchtype} ),onSuccess);
        }

        public bool SimpleConsignVchTypeIsEnabled(int vchtype)
        {
            return this.Invoke<bool>("SimpleConsignVchTypeIsEnabled",new HashObject(new string[]{"vchtype" },new object[]{vchtype} ));
        }

        public void GetAccountYears(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetAccountYears",new HashObject(new string[]{},new object[]{} ),onSuccess);
        }

        public IList GetAccountYears()
        {
            return this.Invoke<IList>("GetAccountYears",new HashObject(new string[]{},new object[]{} ));
        }

        public void GetCurrentYear(WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("GetCurrentYear",new HashObject(new string[]{},new object[]{} ),onSuccess);
        }

        public int GetCurrentYear()
        {
            return this.Invoke<int>("GetCurrentYear",new HashObject(new string[]{},new object[]{} ));
        }

        /// <summary>
        /// The single bool goes as a boxed value under the key "startFromOpenPeriod". The list
        /// comes back as an untyped IList whose element type is not fixed here.
        /// </summary>
        public void GetPeriodList(bool startFromOpenPeriod, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetPeriodList",new HashObject(new string[]{"startFromOpenPeriod" },new object[]{startFromOpenPeriod} ),onSuccess);
        }

        public IList GetPeriodList(bool startFromOpenPeriod)
        {
            return this.Invoke<IList>("GetPeriodList",new HashObject(new string[]{"startFromOpenPeriod" },new object[]{startFromOpenPeriod} ));
        }

        public void GetYearListFromOpenYear(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetYearListFromOpenYear",new HashObject(new string[]{},new object[]{} ),onSuccess);
        }

        public IList GetYearListFromOpenYear()
        {
            return this.Invoke<IList>("GetYearListFromOpenYear",new HashObject(new string[]{},new object[]{} ));
        }

        /// <summary>
        /// The date is passed as a string, not a DateTime, so its text format is whatever the
        /// caller builds. Nothing here parses or validates it before sending.
        /// </summary>
        public void CheckDateInDisCheckOutPeriod(string logonDate, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckDateInDisCheckOutPeriod",new HashObject(new string[]{"logonDate" },new object[]{logonDate} ),onSuccess);
        }

        public bool CheckDateInDisCheckOutPeriod(string logonDate)
        {
            return this.Invoke<bool>("CheckDateInDisCheckOutPeriod",new HashObject(new string[]{"logonDate" },new object[]{logonDate} ));
        }

        /// <summary>
        /// GetPeriodToStartDate and DateToPeriod run in opposite directions by type: one sends an
        /// int and gets a string back, the other sends a string and gets an int. Each sends its
        /// single value under its own key, "nPeriod" or "nDate", and "nDate" holds a string.
        /// </summary>
        public void GetPeriodToStartDate(int nPeriod, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetPeriodToStartDate",new HashObject(new string[]{"nPeriod" },new object[]{nPeriod} ),onSuccess);
        }

        public string GetPeriodToStartDate(int nPeriod)
        {
            return this.Invoke<string>("GetPeriodToStartDate",new HashObject(new string[]{"nPeriod" },new object[]{nPeriod} ));
        }

        public void DateToPeriod(string nDate, WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("DateToPeriod",new HashObject(new string[]{"nDate" },new object[]{nDate} ),onSuccess);
        }

        public int DateToPeriod(string nDate)
        {
            return this.Invoke<int>("DateToPeriod",new HashObject(new string[]{"nDate" },new object[]{nDate} ));
        }

        /// <summary>
        /// Another parameterless bool query: an empty argument set goes out and the returning
        /// overload yields true or false.
        /// </summary>
        public void SysUseCustom3or4(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("SysUseCustom3or4",new HashObject(new string[]{},new object[]{} ),onSuccess);
        }

        public bool SysUseCustom3or4()
        {
            return this.Invoke<bool>("SysUseCustom3or4",new HashObject(new string[]{},new object[]{} ));
        }

        public void GetInitDate(WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetInitDate",new HashObject(new string[]{},new object[]{} ),onSuccess);
        }

        public string GetInitDate()
        {
            return this.Invoke<string>("GetInitDate",new HashObject(new string[]{},new object[]{} ));
        }

        public void HasInvoiceOpenAcoountPlugin(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("HasInvoiceOpenAcoountPlugin",new HashObject(new string[]{},new object[]{} ),onSuccess);
        }

        public bool HasInvoiceOpenAcoountPlugin()
        {
            return this.Invoke<bool>("HasInvoiceOpenAcoountPlugin",new HashObject(new string[]{},new object[]{} ));
        }


    }
    
}
