/*
 * Forwards the AddUserDefined and UpdateUserDefined operations to a remote page service at one
 * fixed ajax path, passing each caller's success handler along.
 */
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.BaseTypeInfo.Proxy
{
	public class UserDefinedSetEditServiceProxy : PageServiceProxy
	{
		public UserDefinedSetEditServiceProxy() : base("CommonServer/CommonServer.BaseTypeInfo.UserDefinedSetEditService.ajax"){}

		public void AddUserDefined(IHashObject param,WebServiceSucceedEventHandler onSuccess)
		{
            // The caller's object is nested under the single key "param" rather than sent as its
            // own fields.
            Invoke("AddUserDefined", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess);
		}

		public void UpdateUserDefined(IHashObject param, WebServiceSucceedEventHandler onSuccess)
		{
            Invoke("UpdateUserDefined", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess);
		}
	}
}
