/*
 * Proxy for piece-work wage detail data. It lists records for a date range and employee, reads the
 * current period as an int, deletes a record by id and runs CheckLogOnDate for a period number.
 * Every call passes its arguments as named entries in a HashObject.
 */
using System;
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WAManage.BusinessManage.Data.Proxy
{
	/// <summary>
	/// 计件工资明细表 的摘要说明
	/// </summary>
	public class GZPieceWorkDetailServiceProxy : PageServiceProxy
	{
		public GZPieceWorkDetailServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Data.GZPieceWorkDetailService.ajax")
		{ }
		#region GetList
		/// <summary>
		/// The dates travel as strings, so their format must be one the remote GetList accepts.
		/// Only this handler form exists.
		/// </summary>
		public void GetList(
			string startdatetemp, string enddatetemp, string szETypeId,
			WebServiceSucceedEventHandler<IList> onSuccess
			)
		{
			Invoke<IList>("GetList",
				new HashObject
				(
					new String[] { "startdatetemp", "enddatetemp", "szETypeId" },
					new Object[] { startdatetemp, enddatetemp, szETypeId }
				),
				onSuccess);
		}
		#endregion
		#region GetPeriod
		public void GetPeriod(
			WebServiceSucceedEventHandler<int> onSuccess)
			
		{
			// The empty HashObject sends no arguments, and the period comes back as an int.
			Invoke<int>("GetPeriod",
				new HashObject
				(
					
				),
				onSuccess);
		}

		public int GetPeriod()
		{
			return Invoke<int>("GetPeriod",
				new HashObject());
		}

		#endregion
		#region DelSalaryPiece
		public void DelSalaryPiece(int id,
			WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("DelSalaryPiece",
				new HashObject(new String[] { "id" }, new Object[] { id }),
				onSuccess
				
				);

		}

		public void DelSalaryPiece(int id)
		{
			Invoke("DelSalaryPiece",
				new HashObject(new String[] { "id" }, new Object[] { id }));
		}
		#endregion
		#region CheckLogOnDate
		public void CheckLogOnDate(
			int nPeriod,
			WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Invoke is called without a type argument here, so its result type is taken from the
			// bool handler.
			Invoke("CheckLogOnDate",
				new HashObject(new String[] { "nPeriod" }, new Object[] { nPeriod }),
				onSuccess

				);

		}

		public bool CheckLogOnDate(int nPeriod)
		{
			return Invoke<bool>("CheckLogOnDate",
				new HashObject(new String[] { "nPeriod" }, new Object[] { nPeriod }));
		}
		#endregion
	}
}
