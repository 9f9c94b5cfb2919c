//----------------------------------------------------------------------------------
// 生成类 CommonServer.BaseTypeInfo.Proxy.AtypeInfoServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-16 15:39:50.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------

using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.BaseTypeInfo.Proxy
{
	/// <summary>
	/// 资产类型。
	/// </summary>
	public class AtypeInfoServiceProxy : PageServiceProxy  // AtypeInfoServicePath
	{
		/// <summary>
		/// 实例化 AtypeInfoServiceProxy。
		/// </summary>
		public AtypeInfoServiceProxy()
			: base( "CommonServer/CommonServer.BaseTypeInfo.AtypeInfoService.ajax" )
		{
		
		}


		#region GetParentDirector
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetParentDirector"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="parid"></param>
		public void GetParentDirector( string parid, WebServiceSucceedEventHandler<string> onSuccess )
		{
			// The key array and the value list are paired by position, so "parid" names the first
			// value; renaming a key here must match the server method's parameter name or the
			// argument will not bind.
			Invoke<string>( "GetParentDirector", new HashObject( new string[] { "parid" }, parid ), onSuccess, null );
		}

		#endregion
		#region GetTradeAtype
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetTradeAtype"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
		public void GetTradeAtype( WebServiceSucceedEventHandler<string> onSuccess )
		{
			// An empty HashObject still has to be sent, because the server method takes no
			// parameters and the call is matched by name alone.
			Invoke<string>( "GetTradeAtype", new HashObject(), onSuccess, null );
		}

		#endregion
		#region CheckBeforeAU
		/// <summary>
		/// 使用指定参数 方法异步调用 "CheckBeforeAU"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="id"></param>
        /// <param name="mtypeid"></param>
		public void CheckBeforeAU( int id , string  mtypeid , WebServiceSucceedEventHandler<IHashObject> onSuccess )
		{
			// Keys and values are paired in order: "id" takes id and "mtypeid" takes mtypeid.
			// Swapping either array alone would send each value under the other name.
			Invoke<IHashObject>( "CheckBeforeAU", new HashObject( new string[] { "id", "mtypeid" }, id , mtypeid ), onSuccess, null );
		}

		#endregion
		#region CheckWbDeleted
		/// <summary>
		/// 使用指定参数 方法异步调用 "CheckWbDeleted"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="id"></param>
		public void CheckWbDeleted( int id , WebServiceSucceedEventHandler<bool> onSuccess )
		{
			Invoke<bool>( "CheckWbDeleted", new HashObject( new string[] { "id" }, id ), onSuccess, null );
		}

		#endregion
		#region CheckMTypeDeleted
		/// <summary>
		/// 使用指定参数 方法异步调用 "CheckMTypeDeleted"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="mtypeid"></param>
		public void CheckMTypeDeleted( string  mtypeid , WebServiceSucceedEventHandler<bool> onSuccess )
		{
			Invoke<bool>( "CheckMTypeDeleted", new HashObject( new string[] { "mtypeid" }, mtypeid ), onSuccess, null );
		}

		#endregion
		#region CheckBeforeInsert
		/// <summary>
		/// 使用指定参数 方法异步调用 "CheckBeforeInsert"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="param"></param>
		public void CheckBeforeInsert( IList  param , WebServiceSucceedEventHandler<IHashObject> onSuccess )
		{
			// The whole list travels as one value under the key "param", not spread into separate
			// keys, so the server receives a single list argument.
			Invoke<IHashObject>( "CheckBeforeInsert", new HashObject( new string[] { "param" }, param ), onSuccess, null );
		}

		#endregion
		#region InsertAtype
		/// <summary>
		/// 使用指定参数 方法异步调用 "InsertAtype"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="param"></param>
		public void InsertAtype( IList  param , WebServiceSucceedEventHandler<IHashObject> onSuccess )
		{
			// The result is typed as IHashObject; the server's return must deserialize to that
			// shape or the success callback will not receive it.
			Invoke<IHashObject>( "InsertAtype", new HashObject( new string[] { "param" }, param ), onSuccess, null );
		}

		#endregion
		#region UpdateAtype
		/// <summary>
		/// 使用指定参数 方法异步调用 "UpdateAtype"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="param"></param>
		public void UpdateAtype( IList  param , WebServiceSucceedEventHandler<bool> onSuccess )
		{
			// Unlike InsertAtype and CheckBeforeUpdate, this call expects a bool result, so
			// onSuccess gets only success or failure and no detail object.
			Invoke<bool>( "UpdateAtype", new HashObject( new string[] { "param" }, param ), onSuccess, null );
		}

		#endregion
		#region CheckBeforeUpdate
		/// <summary>
		/// 使用指定参数 方法异步调用 "CheckBeforeUpdate"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="param"></param>
		public void CheckBeforeUpdate( IList  param , WebServiceSucceedEventHandler<IHashObject> onSuccess )
		{
			Invoke<IHashObject>( "CheckBeforeUpdate", new HashObject( new string[] { "param" }, param ), onSuccess, null );
		}

		#endregion
		#region GetNextUserCode
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetNextUserCode"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="cmode"></param>
        /// <param name="userCode"></param>
        /// <param name="leveal"></param>
        /// <param name="sonnum"></param>
		public void GetNextUserCode( string  cmode , string  userCode , int  leveal , int  sonnum , WebServiceSucceedEventHandler<string> onSuccess )
		{
			// Four keys pair with four values in this exact order; for example cmode, userCode,
			// leveal = 2, sonnum = 3 are sent as four named arguments. The key "leveal" is spelled
			// as the server parameter expects.
			Invoke<string>( "GetNextUserCode", new HashObject( new string[] { "cmode", "userCode", "leveal", "sonnum" }, cmode , userCode , leveal , sonnum ), onSuccess, null );
		}

		#endregion
		#region GetAtypeInfo
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetAtypeInfo"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="typeid"></param>
		public void GetAtypeInfo( string  typeid , WebServiceSucceedEventHandler<IHashObject> onSuccess )
		{
			Invoke<IHashObject>( "GetAtypeInfo", new HashObject( new string[] { "typeid" }, typeid ), onSuccess, null );
		}

		#endregion
		#region GetData
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetData"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="parId"></param>
		public void GetData( string  parId , WebServiceSucceedEventHandler<IList> onSuccess )
		{
			Invoke<IList>( "GetData", new HashObject( new string[] { "parId" }, parId ), onSuccess, null );
		}

		#endregion
		#region GetLimit
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetLimit"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="functionNo"></param>
		public void GetLimit( int functionNo , WebServiceSucceedEventHandler<bool> onSuccess )
		{
			// The last argument passed as null means no failure handler is given here; only the
			// success callback is wired.
			Invoke<bool>( "GetLimit", new HashObject( new string[] { "functionNo" }, functionNo ), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "GetLimit"
        /// </summary>
        public bool GetLimit(int functionNo)
        {
            // This overload blocks until the server answers and returns the bool directly, unlike
            // the callback form above.
            return Invoke<bool>("GetLimit", new HashObject(new string[] { "functionNo" }, functionNo));
        }

		#endregion
	}
}
