/*
 * Forwards registration data to the plug-in online registration service, sending the whole
 * IHashObject under the key data. One overload hands onSuccess to Invoke and returns nothing, and
 * the other returns Invoke's IHashObject result directly.
 */
namespace CommonServer.PlugIn.Proxy
{
	
	public class PlugInOnlineRegInfoServiceProxy : Carpa.Net.PageServiceProxy
	{
		
		public PlugInOnlineRegInfoServiceProxy():base("CommonServer/CommonServer.PlugIn.PlugInOnlineRegInfoService.ajax")
		{
		}
		public void SubmitRegister(Carpa.Collections.IHashObject data, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("SubmitRegister", new Carpa.Collections.HashObject(new string[] {
				"data"
			}, new object[] {
				data
			}), onSuccess);
		}
		public Carpa.Collections.IHashObject SubmitRegister(Carpa.Collections.IHashObject data)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("SubmitRegister", new Carpa.Collections.HashObject(new string[] {
				"data"
			}, new object[] {
				data
			}));
		}
	}
}
