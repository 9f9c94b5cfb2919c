//----------------------------------------------------------------------------------
// 生成类 CommonServer.CostInput.Proxy.CostInputServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-16 09:33:56.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------


using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.CostInput.Proxy
{
	/// <summary>
	/// 钢筋计算的参数设置。
	/// </summary>
	public class CostInputServiceProxy : PageServiceProxy  // CostInputServicePath
	{
		/// <summary>
		/// 实例化 CostInputServiceProxy。
		/// </summary>
		public CostInputServiceProxy()
			: base( "CommonServer/CommonServer.CostInput.CostInputService.ajax" )
		{
		
		}


		#region GetSysValue
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetSysValue"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="Name"></param>
		public void GetSysValue( string  Name , WebServiceSucceedEventHandler<string> onSuccess )
		{
			// The key "Name" starts with a capital letter to match the server parameter name;
			// changing its case could stop the argument from binding.
			Invoke<string>( "GetSysValue", new HashObject( new string[] { "Name" }, Name ), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "GetSysValue"
        /// </summary>
        public string GetSysValue(string Name)
        {
            return Invoke<string>("GetSysValue", new HashObject(new string[] { "Name" }, Name));
        }

		#endregion
		#region SetSysValue
		/// <summary>
		/// 使用指定参数 方法异步调用 "SetSysValue"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="Value"></param>
		public void SetSysValue( string  Value , WebServiceSucceedEventHandler onSuccess )
		{
			// Only the value is sent under the key "Value"; the result is ignored and onSuccess
			// just signals completion.
			Invoke( "SetSysValue", new HashObject( new string[] { "Value" }, Value ), onSuccess, null );
		}

		#endregion
		#region GetJxcPeriod
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetJxcPeriod"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
		public void GetJxcPeriod( WebServiceSucceedEventHandler<int> onSuccess )
		{
			// The result is typed int, so the server reply must convert to an int for onSuccess to
			// receive it.
			Invoke<int>( "GetJxcPeriod", new HashObject(), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "GetJxcPeriod"
        /// </summary>
        public int GetJxcPeriod()
        {
            return Invoke<int>("GetJxcPeriod", new HashObject());
        }

		#endregion
		#region CheckIniOver
		/// <summary>
		/// 使用指定参数 方法异步调用 "CheckIniOver"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
		public void CheckIniOver( WebServiceSucceedEventHandler<bool> onSuccess )
		{
			Invoke<bool>( "CheckIniOver", new HashObject(), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "CheckIniOver"
        /// </summary>
        public bool CheckIniOver()
        {
            // Blocking form; it returns the server's bool to the caller directly.
            return Invoke<bool>("CheckIniOver", new HashObject());
        }

		#endregion
	}
}
