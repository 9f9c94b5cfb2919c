/*
 * Four selector proxies, each passing its own .ajax path to a base constructor, which is
 * GoodsInfoServiceProxy, PageServiceProxy or BaseSelectorServiceProxy. Only BSelectorServiceProxy
 * declares calls. They go through the inherited Invoke, with arguments packed into a HashObject of
 * matching name and value arrays. Where a pair exists, one overload passes onSuccess and returns
 * nothing, and the other returns the result.
 */
namespace CommonServer.Selector.Proxy
{
	
	/// <summary>
	/// Adds nothing beyond its base except the path it passes up.
	/// </summary>
	public class WeiWaiGoodsInfoServiceProxy : CommonServer.Selector.Proxy.GoodsInfoServiceProxy
	{
		
		public WeiWaiGoodsInfoServiceProxy():base("CommonServer/CommonServer.Selector.WeiWaiGoodsInfoService.ajax")
		{
		}
	}
	
	public class SelectUnitServiceProxy : Carpa.Net.PageServiceProxy
	{
		
		public SelectUnitServiceProxy():base("CommonServer/CommonServer.Selector.SelectUnitService.ajax")
		{
		}
	}
	
	public class BSelectorServiceProxy : CommonServer.Selector.Proxy.BaseSelectorServiceProxy
	{
		
		public BSelectorServiceProxy():base("CommonServer/CommonServer.Selector.BSelectorService.ajax")
		{
		}
		/// <summary>
		/// GetLimits and GetDetailLimit both send the same functionno key and return bool, and only
		/// the call name differs.
		/// </summary>
		public void GetLimits(int functionno, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("GetLimits", new Carpa.Collections.HashObject(new string[] {
				"functionno"
			}, new object[] {
				functionno
			}), onSuccess);
		}
		public bool GetLimits(int functionno)
		{
			return this.Invoke<bool>("GetLimits", new Carpa.Collections.HashObject(new string[] {
				"functionno"
			}, new object[] {
				functionno
			}));
		}
		public void GetDetailLimit(int functionno, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("GetDetailLimit", new Carpa.Collections.HashObject(new string[] {
				"functionno"
			}, new object[] {
				functionno
			}), onSuccess);
		}
		public bool GetDetailLimit(int functionno)
		{
			return this.Invoke<bool>("GetDetailLimit", new Carpa.Collections.HashObject(new string[] {
				"functionno"
			}, new object[] {
				functionno
			}));
		}
		/// <summary>
		/// This call has only a callback form, so the IList result cannot be returned directly
		/// here.
		/// </summary>
		public void GetSonData(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("GetSonData", new Carpa.Collections.HashObject(new string[] {
				"param"
			}, new object[] {
				param
			}), onSuccess);
		}
		/// <summary>
		/// Sends an empty hash, and the result is typed int.
		/// </summary>
		public void HasWBType(Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("HasWBType", new Carpa.Collections.HashObject(new string[] {
			}, new object[] {
			}), onSuccess);
		}
		public int HasWBType()
		{
			return this.Invoke<int>("HasWBType", new Carpa.Collections.HashObject(new string[] {
			}, new object[] {
			}));
		}
	}
	
	public class Custom4SelectorServiceProxy : CommonServer.Selector.Proxy.BaseSelectorServiceProxy
	{
		
		public Custom4SelectorServiceProxy():base("CommonServer/CommonServer.Selector.Custom4SelectorService.ajax")
		{
		}
	}
}
