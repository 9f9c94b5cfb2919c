using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.PAManage.BusinessManage.Proxy
{
    /// <summary>
    /// [生成]固定资产基类服务
    /// </summary>
    public abstract class FixedAssetBaseServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedAssetBaseServiceProxy"/> class. 
        /// </summary>
        protected FixedAssetBaseServiceProxy(string servicePath)
            : base(servicePath)
        {
        }

        /// <summary>
        /// 检查固定资产信息是否存在
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="onSuccess"></param>
		public void CheckGDExist(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
			// Each check below comes as a pair, a callback form and a blocking form; both send
			// identical method names and keys, so change them together.
			base.Invoke<bool>("CheckGDExist", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}

        /// <summary>
        /// 检查固定资产信息是否存在
        /// </summary>
        /// <param name="vchcode"></param>
		public bool CheckGDExist(int vchcode)
        {
			// This call blocks the caller until the server replies.
			return base.Invoke<bool>("CheckGDExist", new HashObject(new string[] { "vchcode" }, new object[] { vchcode })); 
		}

        /// <summary>
        /// 检查资产是否已修改
        /// </summary>
        /// <param name="i"></param>
        /// <param name="onSuccess"></param>
		public void CheckGDChange(int i, WebServiceSucceedEventHandler<bool> onSuccess)
        {
			// The key "i" is the server's parameter name as it stands; only its value comes from
			// the caller.
			base.Invoke<bool>("CheckGDChange", new HashObject(new string[] { "i" }, new object[] { i }), onSuccess, null);
		}

        /// <summary>
        /// 检查资产是否已修改
        /// </summary>
        /// <param name="i"></param>
		public bool CheckGDChange(int i)
        {
			return base.Invoke<bool>("CheckGDChange", new HashObject(new string[] { "i" }, new object[] { i })); 
		}

        /// <summary>
        /// 删除固定资产
        /// </summary>
        /// <param name="Mode"></param>
        /// <param name="code"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="onSuccess"></param>
		public void DeleteGD(string Mode, int code, string ErrorMessage, WebServiceSucceedEventHandler<int> onSuccess)
        {
			// ErrorMessage is sent to the server as an input value; no message is read back from
			// it here. Only the int result reaches onSuccess.
			base.Invoke<int>("DeleteGD", new HashObject(new string[] { "Mode", "code", "ErrorMessage" }, new object[] { Mode, code, ErrorMessage }), onSuccess, null);
		}

        /// <summary>
        /// 得到会计系统的当前期间
        /// </summary>
        /// <param name="onSuccess"></param>
		public void GetCurrentPeriod(WebServiceSucceedEventHandler<int> onSuccess)
        {
			// The period is returned as a plain int; PeriodToBeginAndEndDate accepts the same kind
			// of number.
			base.Invoke<int>("GetCurrentPeriod", new HashObject(), onSuccess, null);
		}

        /// <summary>
        /// 得到会计系统的当前期间
        /// </summary>
		public int GetCurrentPeriod()
        {
			return base.Invoke<int>("GetCurrentPeriod", new HashObject()); 
		}

        /// <summary>
        /// 得到会计系统的当前年度
        /// </summary>
        /// <param name="onSuccess"></param>
		public void GetCurrentYear(WebServiceSucceedEventHandler<int> onSuccess)
        {
			base.Invoke<int>("GetCurrentYear", new HashObject(), onSuccess, null);
		}

        /// <summary>
        /// 得到会计系统的当前年度
        /// </summary>
		public int GetCurrentYear()
        {
			return base.Invoke<int>("GetCurrentYear", new HashObject()); 
		}

        /// <summary>
        /// 根据期间查询起始日期和终止日期
        /// </summary>
        /// <param name="period"></param>
        /// <param name="onSuccess"></param>
		public void PeriodToBeginAndEndDate(int period, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
			// The begin and end dates come back inside an IHashObject; the keys inside it are
			// fixed by the server.
			base.Invoke<IHashObject>("PeriodToBeginAndEndDate", new HashObject(new string[] { "period" }, new object[] { period }), onSuccess, null);
		}

        /// <summary>
        /// 根据期间查询起始日期和终止日期
        /// </summary>
        /// <param name="period"></param>
		public IHashObject PeriodToBeginAndEndDate(int period)
        {
			return base.Invoke<IHashObject>("PeriodToBeginAndEndDate", new HashObject(new string[] { "period" }, new object[] { period })); 
		}

        /// <summary>
        /// 根据名实查询系统参数名的值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="onSuccess"></param>
		public void GetSysValue(string name, WebServiceSucceedEventHandler<string> onSuccess)
        {
			// Each system parameter is looked up by name on every call, with nothing cached on the
			// client, so repeated calls go to the server each time.
			base.Invoke<string>("GetSysValue", new HashObject(new string[] { "name" }, new object[] { name }), onSuccess, null);
		}

        /// <summary>
        /// 根据名实查询系统参数名的值
        /// </summary>
        /// <param name="name"></param>
		public string GetSysValue(string name)
        {
			return base.Invoke<string>("GetSysValue", new HashObject(new string[] { "name" }, new object[] { name })); 
		}

        /// <summary>
        /// 得到业务系统的启用日期
        /// </summary>
        /// <param name="onSuccess"></param>
		public void GetloginDate(WebServiceSucceedEventHandler<string> onSuccess)
        {
			// The date is returned as a string, not a DateTime; callers parse it themselves.
			base.Invoke<string>("GetloginDate", new HashObject(), onSuccess, null);
		}

        /// <summary>
        /// 得到业务系统的启用日期
        /// </summary>
		public string GetloginDate()
        {
			return base.Invoke<string>("GetloginDate", new HashObject()); 
		}

        /// <summary>
        /// 得到部门名称
        /// </summary>
        /// <param name="i"></param>
        /// <param name="name"></param>
        /// <param name="onSuccess"></param>
		public void GetDtypeName(int i, string name, WebServiceSucceedEventHandler<string> onSuccess)
        {
			// The first argument is sent under the key "i"; the same "i" and "name" pair is used
			// for GetEtypeID.
			base.Invoke<string>("GetDtypeName", new HashObject(new string[] { "i", "name" }, new object[] { i, name }), onSuccess, null);
		}

        /// <summary>
        /// 得到部门名称
        /// </summary>
        /// <param name="i"></param>
        /// <param name="name"></param>
		public string GetDtypeName(int i, string name)
        {
			return base.Invoke<string>("GetDtypeName", new HashObject(new string[] { "i", "name" }, new object[] { i, name })); 
		}

        /// <summary>
        /// 得到职员ID
        /// </summary>
        /// <param name="i"></param>
        /// <param name="name"></param>
        /// <param name="onSuccess"></param>
		public void GetEtypeID(int i, string name, WebServiceSucceedEventHandler<string> onSuccess)
        {
			// The ID comes back as a string even though other identifiers in this class are ints.
			base.Invoke<string>("GetEtypeID", new HashObject(new string[] { "i", "name" }, new object[] { i, name }), onSuccess, null);
		}

        /// <summary>
        /// 得到职员ID
        /// </summary>
        /// <param name="i"></param>
        /// <param name="name"></param>
		public string GetEtypeID(int i, string name)
        {
			return base.Invoke<string>("GetEtypeID", new HashObject(new string[] { "i", "name" }, new object[] { i, name })); 
		}

        /// <summary>
        /// 检查单据张数
        /// </summary>
        /// <param name="onSuccess"></param>
		public void CheckVouLimit(WebServiceSucceedEventHandler<bool> onSuccess)
        {
			base.Invoke<bool>("CheckVouLimit", new HashObject(), onSuccess, null);
		}

        /// <summary>
        /// 检查单据张数
        /// </summary>
		public bool CheckVouLimit()
        {
			return base.Invoke<bool>("CheckVouLimit", new HashObject()); 
		}

        /// <summary>
        /// 检查固定资产单据内码的期间是否已经开启
        /// </summary>
        /// <param name="id"></param>
        /// <param name="onSuccess"></param>
		public void ChecklvoucherID(int id, WebServiceSucceedEventHandler<int> onSuccess)
        {
			// The result is an int code rather than a bool, so callers must compare it against the
			// values the server returns.
			base.Invoke<int>("ChecklvoucherID", new HashObject(new string[] { "id" }, new object[] { id }), onSuccess, null);
		}

        /// <summary>
        /// 检查固定资产单据内码的期间是否已经开启
        /// </summary>
        /// <param name="id"></param>
		public int ChecklvoucherID(int id)
        {
			return base.Invoke<int>("ChecklvoucherID", new HashObject(new string[] { "id" }, new object[] { id })); 
		}

        /// <summary>
        /// 检查是否期初未试算平衡
        /// </summary>
        /// <param name="onSuccess"></param>
		public void CheckIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
        {
			// The result depends only on server state, since no parameters are sent.
			base.Invoke<bool>("CheckIniOver", new HashObject(), onSuccess, null);
		}

        /// <summary>
        /// 检查是否期初未试算平衡
        /// </summary>
		public bool CheckIniOver()
        {
			return base.Invoke<bool>("CheckIniOver", new HashObject()); 
		}
    }

    /// <summary>
    /// [生成]补录工时服务
    /// </summary>
    public class WorkTimeInputServiceProxy : FixedAssetBaseServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkTimeInputServiceProxy"/> class. 
        /// </summary>
        public WorkTimeInputServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.WorkTimeInputService.ajax")
        {
        }

        /// <summary>
        /// 检查本部门是否有补录工时权限
        /// </summary>
        /// <param name="code"></param>
        /// <param name="onSuccess"></param>
		public void CheckDep(int code, WebServiceSucceedEventHandler<bool> onSuccess)
        {
			// The permission check happens on the server for the given department code; the client
			// only forwards the result.
			base.Invoke<bool>("CheckDep", new HashObject(new string[] { "code" }, new object[] { code }), onSuccess, null);
		}

        /// <summary>
        /// 检查本部门是否有补录工时权限
        /// </summary>
        /// <param name="code"></param>
		public bool CheckDep(int code)
        {
			return base.Invoke<bool>("CheckDep", new HashObject(new string[] { "code" }, new object[] { code })); 
		}

        /// <summary>
        /// 补录工时 
        /// </summary>
        /// <param name="code"></param>
        /// <param name="qty"></param>
        /// <param name="i"></param>
        /// <param name="onSuccess"></param>
		public void SaveRowData(int code, int qty, int i, WebServiceSucceedEventHandler onSuccess)
        {
			// This call returns no value, so onSuccess only signals that the server has finished;
			// the non-generic handler matches that.
			base.Invoke("SaveRowData", new HashObject(new string[] { "code", "qty", "i" }, new object[] { code, qty, i }), onSuccess, null);
		}

        /// <summary>
        /// 补录工时 
        /// </summary>
        /// <param name="code"></param>
        /// <param name="qty"></param>
        /// <param name="i"></param>
		public void SaveRowData(int code, int qty, int i)
        {
			// This blocking overload returns nothing, so a failure can only surface as an
			// exception from Invoke.
			base.Invoke("SaveRowData", new HashObject(new string[] { "code", "qty", "i" }, new object[] { code, qty, i })); 
		}
    }
}
