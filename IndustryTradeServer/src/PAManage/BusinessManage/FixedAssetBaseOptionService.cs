/*
 * Serves the fixed-asset option lists and their deletion. GetSourceList picks a query by cMode:
 * categories, change methods (optionally filtered by guolv), usage states or asset names. It sets
 * a page title in Context as it does so. DeleteFixedAsset removes an item with P_GD_DelFixBasic.
 * For categories it first runs the before-plugins and afterwards the after-plugins, which are
 * listed in T_Inf_PlugIn_BaseInfoDelete, on the same DbHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;

namespace IndustryTradeServer.PAManage.BusinessManage {
	/// <summary>
	/// 固定资产选项公共类，包括固定资产类别选项
	/// </summary>
	public class FixedAssetBaseOptionService : FixedAssetBaseService {

		public override void Initialize() {
			base.Initialize();

			// queryParams comes from FixedAssetBaseService, and its cMode decides which list is
			// loaded.
			Context["SourceList"] = GetSourceList(queryParams);
		}

		[WebMethod()]
		public DataTable GetSourceList(IHashObject Params) {
			string cMode = Params.GetValue<string>("cMode");

			using (DbHelper db = AppUtils.CreateDBHelper()) {
				switch (cMode) {
					case "LB":
						// The same procedure serves the first three modes; only @szDbName ("C",
						// "A" or "U") differs.
						db.AddParameter("@szDbName", "C");
						Context["title"] = "固定资产类别";
						return db.ExecuteProcedure("P_XIWA_GetFixBasic");

					case "ZJFS":
						db.AddParameter("@szDbName", "A");
						Context["title"] = "固定资产增减方式";
						DataTable dzj = db.ExecuteProcedure("P_XIWA_GetFixBasic");
						// guolv "zj" keeps only rows with ntype 0 and "js" drops them. A missing
						// guolv keeps all rows.
						if ("zj".Equals(Params.GetValue<string>("guolv"))) {
							for (int i = 0; i < dzj.Rows.Count; i++) {
								if (!dzj.Rows[i]["ntype"].ToString().Equals("0")) {
									dzj.Rows.RemoveAt(i);
									// After RemoveAt the next row moves into index i, so i is
									// stepped back to check that row.
									i--;
								}
							}
						} else {
							if ("js".Equals(Params.GetValue<string>("guolv"))) {
								for (int i = 0; i < dzj.Rows.Count; i++) {
									if (dzj.Rows[i]["ntype"].ToString().Equals("0")) {
										dzj.Rows.RemoveAt(i);
										i--;
									}
								}
							}
						}
						return dzj;

					case "SYZK":
						db.AddParameter("@szDbName", "U");
						Context["title"] = "固定资产使用状况";
						return db.ExecuteProcedure("P_XIWA_GetFixBasic");

					case "ZCBH":
						// Lists undeleted assets with IsBaseInfo = 0, ordered by user code, with
						// Vchcode renamed to orderno.
						string fixSql = "Select [Vchcode] as orderno,[usercode],[fullname] From T_GD_FixDetail " +
							" where [Deleted]<>1 and IsBaseInfo = 0 Order By usercode";
						Context["title"] = "请选择固定资产名称";
						return db.ExecuteSQL(fixSql);
				}
			}

			// An unmatched cMode, including null, returns null.
			return null;
		}

		[WebMethod()]
		public void DeleteFixedAsset(string cMode, int Id) {
			using (DbHelper db = AppUtils.CreateDBHelper()) {
				IHashObject param;
				IList<string> plugIn_Before = new List<string>();
				IList<string> plugIn_After = new List<string>();
				int ex = 0;
				// Plugins are loaded only for "LB"; for any other mode both lists stay empty and
				// only the delete procedure runs.
				if (cMode == "LB") {
					string plugInSQL = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoDelete Where BaseInfo = 'FixType'";
					DataTable dt = db.ExecuteSQL(plugInSQL);
					for (int i = 0; i < dt.Rows.Count; i++) {
						if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
							plugIn_Before.Add(dt.Rows[i]["procname"].ToString());
						else
							plugIn_After.Add(dt.Rows[i]["procname"].ToString());
					}
				}

				foreach (string procName in plugIn_Before) {
					param = new HashObject();
					// Parameters are cleared before each plugin call so each one gets just
					// @TypeId, @OperatorId and @ErrMsg.
					db.Command.Parameters.Clear();
					db.AddParameter("@TypeId", Id);
					db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
					db.AddInputOutputParameter("@ErrMsg", "");
					ex = db.ExecuteOutputParameterProcedureAndReturnValue(procName, out param);
					// A negative plugin return aborts the delete with the plugin's @ErrMsg text.
					if (ex < 0) {
						throw new Exception(param.GetValue<string>("@ErrMsg", ""));
					}
				}

				db.AddParameter("@lorderno", Id);
				int result = db.ExecuteReturnValueProcedure("P_GD_DelFixBasic");
				// The codes -1, -10 and -30 each raise their own message.
				CommonFunc.CheckError(result == -1, "数据库删除失败。");
				CommonFunc.CheckError(result == -10, "固定资产已经使用此信息，不能被删除。");
				CommonFunc.CheckError(result == -30, "固定资产减少已经使用此信息，不能被删除。");

				// After-plugins run only when the result is 0 or more. Any other negative code
				// raises no error here and skips them.
				if (result >= 0) {
					// 后置插件
					foreach (string procName in plugIn_After) {
						db.Command.Parameters.Clear();
						db.AddParameter("@TypeId", Id);
						db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
						db.AddInputOutputParameter("@ErrMsg", "");
						IHashObject afterParam = new HashObject();
						ex = db.ExecuteOutputParameterProcedureAndReturnValue(procName, out afterParam);
						if (ex < 0) {
							throw new Exception(afterParam.GetValue<string>("@ErrMsg", ""));
						}
					}
				}
			}
		}
	}
}
