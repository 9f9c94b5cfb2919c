/*
 * Forwards calls to three remote services, each addressed by the .ajax path its constructor passes
 * to the PageServiceProxy base. Every call method builds a HashObject from a name array and a
 * value array listed in the same order. It then passes that HashObject to the inherited Invoke
 * with a string that repeats the method's own name. Overloads taking onSuccess hand it to Invoke
 * and return nothing, while the one overload without it returns Invoke's typed result.
 */
namespace CommonServer.BaseTypeInfo.Proxy
{
	
	/// <summary>
	/// Declares no calls, so only the base class members apply to the StockInfoService path.
	/// </summary>
	public class StockInfoServiceProxy : Carpa.Net.PageServiceProxy
	{
		
		public StockInfoServiceProxy():base("CommonServer/CommonServer.BaseTypeInfo.StockInfoService.ajax")
		{
		}
	}
	
	public class MtypeInfoServiceProxy : Carpa.Net.PageServiceProxy
	{
		
		public MtypeInfoServiceProxy():base("CommonServer/CommonServer.BaseTypeInfo.MtypeInfoService.ajax")
		{
		}
		/// <summary>
		/// Only a callback form exists, so the IHashObject result reaches the caller through
		/// onSuccess alone.
		/// </summary>
		public void GetMtypeList(string mtypeid, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("GetMtypeList", new Carpa.Collections.HashObject(new string[] {
				"mtypeid"
			}, new object[] {
				mtypeid
			}), onSuccess);
		}
		public void UpdateMtypeInfo(Carpa.Collections.IHashObject hashObject, string parid, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("UpdateMtypeInfo", new Carpa.Collections.HashObject(new string[] {
				"hashObject",
				"parid"
			}, new object[] {
				hashObject,
				parid
			}), onSuccess);
		}
		public void InsertMtypeInfo(Carpa.Collections.IHashObject hashObject, string parid, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("InsertMtypeInfo", new Carpa.Collections.HashObject(new string[] {
				"hashObject",
				"parid"
			}, new object[] {
				hashObject,
				parid
			}), onSuccess);
		}
		public void GetNextUserCode(string parTypeId, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetNextUserCode", new Carpa.Collections.HashObject(new string[] {
				"parTypeId"
			}, new object[] {
				parTypeId
			}), onSuccess);
		}
		public void GetMtypeInfo(string mtypeid, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("GetMtypeInfo", new Carpa.Collections.HashObject(new string[] {
				"mtypeid"
			}, new object[] {
				mtypeid
			}), onSuccess);
		}
		/// <summary>
		/// Makes the same request as the overload above, but with no handler, so Invoke's
		/// IHashObject result is returned directly.
		/// </summary>
		public Carpa.Collections.IHashObject GetMtypeInfo(string mtypeid)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("GetMtypeInfo", new Carpa.Collections.HashObject(new string[] {
				"mtypeid"
			}, new object[] {
				mtypeid
			}));
		}
	}
	
	public class BaseIntfServiceProxy : Carpa.Net.PageServiceProxy
	{
		
		public BaseIntfServiceProxy():base("CommonServer/CommonServer.BaseTypeInfo.BaseIntfService.ajax")
		{
		}
		public void CheckLimit(int functionNo, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckLimit", new Carpa.Collections.HashObject(new string[] {
				"functionNo"
			}, new object[] {
				functionNo
			}), onSuccess);
		}
		/// <summary>
		/// Both arrays are empty because the call takes no arguments, and the handler is the
		/// non-generic kind, matching the untyped Invoke.
		/// </summary>
		public void RefreshBasinfo(Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("RefreshBasinfo", new Carpa.Collections.HashObject(new string[] {
			}, new object[] {
			}), onSuccess);
		}
	}
}
