/*
 * Forwards calls to two remote services through the inherited Invoke. Each call is named with a
 * string equal to the method name, and its arguments are packed into a HashObject whose name and
 * value arrays run in the same order. WorkPlanInfoServiceProxy mostly pairs a callback overload,
 * which passes onSuccess and returns nothing, with one that returns Invoke's result.
 * SummaryTypeInfoServiceProxy sends its path to BaseSimpleTypeInfoServiceProxy instead of
 * PageServiceProxy.
 */
namespace CommonServer.BaseTypeInfo.Proxy
{
	
	public class WorkPlanInfoServiceProxy : Carpa.Net.PageServiceProxy
	{
		
		public WorkPlanInfoServiceProxy():base("CommonServer/CommonServer.BaseTypeInfo.WorkPlanInfoService.ajax")
		{
		}
		/// <summary>
		/// Sends four values, with list passed as a single entry rather than spread out, and the
		/// int result goes only to onSuccess because no returning overload exists.
		/// </summary>
		public void AddWorkPlan(Carpa.Collections.IHashObject hash, System.Collections.IList list, string cMode, string lMode, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("AddWorkPlan", new Carpa.Collections.HashObject(new string[] {
				"hash",
				"list",
				"cMode",
				"lMode"
			}, new object[] {
				hash,
				list,
				cMode,
				lMode
			}), onSuccess);
		}
		/// <summary>
		/// dtime is placed in the hash as a DateTime, and nothing here formats it as text.
		/// </summary>
		public void GetFirstTaskNo(System.DateTime dtime, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetFirstTaskNo", new Carpa.Collections.HashObject(new string[] {
				"dtime"
			}, new object[] {
				dtime
			}), onSuccess);
		}
		public string GetFirstTaskNo(System.DateTime dtime)
		{
			return this.Invoke<string>("GetFirstTaskNo", new Carpa.Collections.HashObject(new string[] {
				"dtime"
			}, new object[] {
				dtime
			}));
		}
		public void GetUpload(string filename, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetUpload", new Carpa.Collections.HashObject(new string[] {
				"filename"
			}, new object[] {
				filename
			}), onSuccess);
		}
		public string GetUpload(string filename)
		{
			return this.Invoke<string>("GetUpload", new Carpa.Collections.HashObject(new string[] {
				"filename"
			}, new object[] {
				filename
			}));
		}
		public void IsUsedInBills(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("IsUsedInBills", new Carpa.Collections.HashObject(new string[] {
				"vchcode"
			}, new object[] {
				vchcode
			}), onSuccess);
		}
		public bool IsUsedInBills(int vchcode)
		{
			return this.Invoke<bool>("IsUsedInBills", new Carpa.Collections.HashObject(new string[] {
				"vchcode"
			}, new object[] {
				vchcode
			}));
		}
	}
	
	public class SummaryTypeInfoServiceProxy : BaseSimpleTypeInfoServiceProxy
	{
		
		public SummaryTypeInfoServiceProxy():base("CommonServer/CommonServer.BaseTypeInfo.SummaryTypeInfoService.ajax")
		{
		}
		/// <summary>
		/// All six arguments travel under keys equal to their parameter names, so adding or
		/// removing one means changing both arrays at the same position.
		/// </summary>
		public void STType(string typeid, string parid, string szAbstract, string namepy, string usercode, string cMode, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("STType", new Carpa.Collections.HashObject(new string[] {
				"typeid",
				"parid",
				"szAbstract",
				"namepy",
				"usercode",
				"cMode"
			}, new object[] {
				typeid,
				parid,
				szAbstract,
				namepy,
				usercode,
				cMode
			}), onSuccess);
		}
	}
}
