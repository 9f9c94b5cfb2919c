//----------------------------------------------------------------------------------
// 生成类 CommonServer.Selector.Proxy.GoodsInfoServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-13 19:00:22.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------


using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Selector.Proxy
{
	/// <summary>
	/// 零售弹出选货。
	/// </summary>
	public abstract class GoodsInfoServiceProxy : PageServiceProxy  // GoodsInfoServicePath
	{
		/// <summary>
		/// 使用继承服务页面的服务路径实例化 GoodsInfoServiceProxy。
		/// </summary>
		protected GoodsInfoServiceProxy( string servicePath ) : base( servicePath )
		{
		
		}


		#region IsShowQtyFooter
		/// <summary>
		/// 使用指定参数 方法异步调用 "IsShowQtyFooter"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
		public void IsShowQtyFooter( WebServiceSucceedEventHandler<bool> onSuccess )
		{
			// Asynchronous form: the result arrives later through onSuccess, so the caller must
			// not rely on it right after this returns.
			Invoke<bool>( "IsShowQtyFooter", new HashObject(), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "IsShowQtyFooter"
        /// </summary>
        public bool IsShowQtyFooter()
        {
            // Synchronous form of the same server method; both overloads must keep the same method
            // name string to reach one endpoint.
            return Invoke<bool>("IsShowQtyFooter", new HashObject());
        }

		#endregion
		#region GetPtypeInfo
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetPtypeInfo"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="ptypeid"></param>
		public void GetPtypeInfo( string  ptypeid , WebServiceSucceedEventHandler<IHashObject> onSuccess )
		{
			Invoke<IHashObject>( "GetPtypeInfo", new HashObject( new string[] { "ptypeid" }, ptypeid ), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "GetPtypeInfo"
        /// </summary>
        public IHashObject GetPtypeInfo(string ptypeid)
        {
            return Invoke<IHashObject>("GetPtypeInfo", new HashObject(new string[] { "ptypeid" }, ptypeid));
        }

		#endregion
		#region SaveInputQtySysCon
		/// <summary>
		/// 使用指定参数 方法异步调用 "SaveInputQtySysCon"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="stats"></param>
		public void SaveInputQtySysCon( int stats , WebServiceSucceedEventHandler onSuccess )
		{
			// Uses the untyped Invoke, so no result value is read; onSuccess only signals
			// completion.
			Invoke( "SaveInputQtySysCon", new HashObject( new string[] { "stats" }, stats ), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "SaveInputQtySysCon"
        /// </summary>
        public void SaveInputQtySysCon(int stats)
        {
            // Blocking call with no return value; it returns once the server call completes.
            Invoke("SaveInputQtySysCon", new HashObject(new string[] { "stats" }, stats));
        }

		#endregion
		#region GetInputQtySysCon
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetInputQtySysCon"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
		public void GetInputQtySysCon( WebServiceSucceedEventHandler<bool> onSuccess )
		{
			Invoke<bool>( "GetInputQtySysCon", new HashObject(), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "GetInputQtySysCon"
        /// </summary>
        public bool GetInputQtySysCon()
        {
            // Same server method as the callback overload above, returning the bool to the caller
            // directly.
            return Invoke<bool>("GetInputQtySysCon", new HashObject());
        }

		#endregion
	}
}
