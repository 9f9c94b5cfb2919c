/*
 * Backs the early-warning setup page. Initialize loads a detail permission flag and three lists
 * into the page context: stock warnings from OperationReportProc, leaf clients with their credit
 * period, and a second stock warning list. The save methods write stock warning limits to Ptype or
 * GoodsWar, client credit periods to btype, and the warning header and receivers through
 * P_XIWA_SaveWarning. The Check*IsRight methods validate codes typed by the user, and the
 * remaining web methods wrap permission checks from CommonFunc. The parallel lists passed to the
 * save methods are read by the index of the first list.
 */
#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
#endregion

namespace IndustryTradeServer.WorkTable.BusinessManage {
    public class WarningAddService : PageService {

        public override void Initialize()
        {
            base.Initialize();

            // All page data is built here. GetDataSource4 is not a web method, so the client list
            // is refreshed only by reloading the page.
            this.Context["DetailLimit"] = CommonFunc.GetDetailLimit(2097, 2);
            this.Context["dataSource3"] = this.GetDataSource3();
            this.Context["dataSource4"] = this.GetDataSource4();
            this.Context["dataSource9"] = this.GetDataSource9();
        }
        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetDataSource3()
        {
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                DataTable dataSet = OperationReportProc.P_Xiwa_PkuCunWarn(myHelper);
                return dataSet;
            }
        }

        public DataTable GetDataSource4()
        {
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                // Lists only client records (isclient = 1) with no children (sonnum = 0), with
                // their columns renamed to b-prefixed names.
                string sql = "select typeid as btypeid,fullname as bfullname,usercode as busercode,arlimit from btype where isclient = 1 and sonnum = 0 ";
                return myHelper.ExecuteSQL(sql);
            }
        }
        
        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetDataSource9()
        {
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                DataTable dataSet = OperationReportProc.P_XIWA_KPKuCunWarn(myHelper);
                return dataSet;
            }
        }

        public DataTable GetEmployee()
        {
            // Returns the receivers of every warning type, whereas GetCurrentWarningData filters
            // them by type.
            string sql = "Select etypeid as efullname from EarlyWarningReceiver";
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
                return myHelper.ExecuteSQL(sql);
        }

		/// <summary>
		/// 只把提前时间更新到数据库
		/// </summary>
		/// <param name="earlyDays">提前时间</param>
		[WebMethod]
        public int SaveEarlyDays(string earlyDays, int type)
        {
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                // Changes only earlydays for every EarlyWarning row of the given type; the other
                // warning settings stay as they are.
                string sql = "update EarlyWarning set earlydays = @EarlyDays where type = @Type";
                myHelper.AddParameter("@EarlyDays", earlyDays);
                myHelper.AddParameter("@Type", type);

                return myHelper.ExecuteNonQuerySQL(sql);
            }

        }

        [NeedSyncProxy]
        [WebMethod]
        public int SetStocksWarn(IList ptypeidlist, List<double> warnuplist, List<double> warndownlist)
        {
            object[] paras = new object[4];
            int result = 0; //表示成功

            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                try
                {
                    myHelper.BeginTransaction();
                    // All stock limits are cleared first, inside the transaction, so any item left
                    // out of the lists ends with both limits at 0.
                    string sqlall = string.Format("UPDATE Ptype SET warnup   = 0, warndown = 0  ");
                    myHelper.ExecuteNonQuerySQL(sqlall);
                    for (int i = 0; i < ptypeidlist.Count; i++)
                    {
                        paras[0] = ptypeidlist[i];
                        paras[1] = "00000";
                        // A lower limit of 0 paired with an upper limit of 999999999 is skipped,
                        // which leaves that item at the cleared values.
                        if (warndownlist[i] == 0 && warnuplist[i] == 999999999)
                        {
                            continue;
                        }
                        else
                        {
                            paras[2] = warnuplist[i];
                            paras[3] = warndownlist[i];
                            // The same paras array is reused for every item; only positions 0, 2
                            // and 3 change.
                            result = myHelper.ExecuteReturnValueProcedure("P_Jxc_InsertWarn", paras);
                            // These checks stop the loop with an error. The error reaches the
                            // catch below, which rolls back the whole batch, including the
                            // clearing update, and rethrows.
                            CommonFunc.CheckError(result == -2106, "保存失败。");
                            CommonFunc.CheckError(result == -100, "该存货已经被分类或删除，请重新选择存货。");
                        }
                    }
                }
                catch
                {
                    myHelper.RollbackTransaction();
                    throw;
                }
                finally
                {
                    // Commits only while a transaction is still open.
                    if (myHelper.HasBegunTransaction) myHelper.CommitTransaction();
                }
            }
            // Returns the last procedure result, or 0 when the lists were empty or every item was
            // skipped.
            return result;
        }

        
        /// <summary>
        /// 把库存预警存到数据库
        /// </summary>
        /// <param name="ptypeidlist">存货内部代码列表</param>
        /// <param name="ktypeidlist">仓库代码列表</param>
        /// <param name="warnuplist">上限列表</param>
        /// <param name="warndownlist">下限列表</param>
        /// <returns>0：表示成功 -1：表示失败</returns>
        [NeedSyncProxy]
        [WebMethod]
        public int SaveThisWarn(IList ptypeidlist, IList ktypeidlist, List<double> warnuplist, List<double> warndownlist)
        {
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                try
                {
                    myHelper.BeginTransaction();

                    // GoodsWar is emptied first, so after a successful save it holds exactly the
                    // submitted pairs that were not skipped.
                    myHelper.ExecuteNonQuerySQL("truncate table GoodsWar");

                    string sqlConnect = "INSERT INTO dbo.GoodsWar (PtypeId, KtypeId, warnup, warndown) VALUES (@ptype, @ktype, @warnup, @warndown)";
                    for (int i = 0; i < ptypeidlist.Count; i++)
                    {
                        // Uses the same skip rule as SetStocksWarn: a lower limit of 0 with an
                        // upper limit of 999999999 writes no row.
                        if (warndownlist[i] == 0 && warnuplist[i] == 999999999)
                        {
                            continue;
                        }
                        else
                        {

                            // ktypeidlist, warnuplist and warndownlist are read at index i, so
                            // each must be at least as long as ptypeidlist. A shorter list raises
                            // an error and the method returns -1.
                            myHelper.AddParameter("@ktype", ktypeidlist[i]);
                            myHelper.AddParameter("@ptype", ptypeidlist[i]);
                            myHelper.AddParameter("@warnup", warnuplist[i]);
                            myHelper.AddParameter("@warndown", warndownlist[i]);
                            myHelper.ExecuteNonQuerySQL(sqlConnect);
                        }
                    }
                }
                catch
                {
                    myHelper.RollbackTransaction();
                    // Errors are not rethrown here; after the rollback they are reported only as
                    // -1.
                    return -1;
                }
                finally
                {
                    myHelper.CommitTransaction();
                }
            }

            return 0;
        }


        /// <summary>
        /// 把账龄预警存到数据库
        /// </summary>
        /// <param name="btypeidlist">客户代码列表</param>
        /// <param name="arlimitlist">账期列表</param>
        /// <returns>0：表示成功</returns>
        [WebMethod]
        [NeedSyncProxy]
        public int SaveBCtypeWarn(IList btypeidlist, IList arlimitlist)
        {
            object[] paras = new object[4];
            int result = 0; //表示成功
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                try
                {
                    myHelper.BeginTransaction();

                    string sqlConnect = "update btype set  arlimit = @arlimit where typeid = @btypeid";
                    // Each client's arlimit is set from the item at the same index of arlimitlist.
                    for (int i = 0; i < btypeidlist.Count; i++)
                    {
                        myHelper.AddParameter("@arlimit", arlimitlist[i]);
                        myHelper.AddParameter("@btypeid", btypeidlist[i]);
                        myHelper.ExecuteNonQuerySQL(sqlConnect);
                    }
                }
                catch
                {
                    myHelper.RollbackTransaction();
                    throw;
                }
                finally
                {
                    if (myHelper.HasBegunTransaction) myHelper.CommitTransaction();
                }
            }
            // Runs after the using block, so the cached client data is dropped only when the save
            // did not throw.
            XWProfileCache.Current.ClearBaseInfoCache("bctype");
            // Always 0 when reached, because failures surface as exceptions.
            return result;
        }

				/// <summary>
				/// 检测仓库代码是否不存在于stock表或者存在但有下级
				/// </summary>
				[NeedSyncProxy]
				[WebMethod]
		    public bool CheckKtypeIsRight(string ktypeid)
			  {
				   // The query returns 1 when the code is missing from Stock or has children
				   // (sonnum not 0), and 0 otherwise. The method maps 0 to true, so true means an
				   // existing leaf warehouse. Example: a code with two sub-warehouses gives 1, and
				   // the method returns false.
				   string sql = 	@"IF NOT EXISTS(SELECT 1 FROM dbo.Stock WHERE typeId = @ktype) OR 
                           EXISTS(SELECT 1 FROM dbo.Stock WHERE typeId = @ktype AND (sonnum <> 0 )) SELECT 1 ELSE SELECT 0";
					 using(DbHelper myHelper = AppUtils.CreateDBHelper())
					 {
						 myHelper.AddParameter("@ktype",ktypeid);
						 return myHelper.ExecuteIntSQL(sql) == 0;
					 }
			  }


        /// <summary>
        /// 检测库存代码是否不存在于ptype表或者存在但有下级
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckPtypeIsRight(string ptypeid)
        {
            // Same rule for ptype: true only for an existing item code with no children.
            string sql = @"IF NOT EXISTS(SELECT 1 FROM dbo.ptype WHERE typeId = @ptype) OR 
                           EXISTS(SELECT 1 FROM dbo.ptype WHERE typeId = @ptype AND (sonnum <> 0 )) SELECT 1 ELSE SELECT 0";
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                myHelper.AddParameter("@ptype", ptypeid);
                return myHelper.ExecuteIntSQL(sql) == 0;
            }
        }


        /// <summary>
        /// 检测客户代码是否不存在于btype表或者存在但有下级
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckBtypeIsRight(string btypeid)
        {
            // Same rule for btype: true only for an existing client code with no children.
            string sql = @"IF NOT EXISTS(SELECT 1 FROM dbo.btype WHERE typeId = @btype) OR 
                           EXISTS(SELECT 1 FROM dbo.btype WHERE typeId = @btype AND (sonnum <> 0 )) SELECT 1 ELSE SELECT 0";
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                myHelper.AddParameter("@btype", btypeid);
                return myHelper.ExecuteIntSQL(sql) == 0;
            }
        }

        /// <summary>
        /// 获取所有经办人
        /// </summary>
        [WebMethod]
        public DataTable GetAllEmployee()
        {
            string sql = "Select etypeid, fullname as efullname from T_GBL_LoginUser";
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
                return myHelper.ExecuteSQL(sql);
        }

        [WebMethod]
        public int Save(IHashObject Data)
        {
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                // Each field is read from Data by key, and the receivers go to the procedure as
                // the XML string under etypeidxml. The procedure's return value is returned as is.
                myHelper.AddParameter("@Type", Data.GetValue<int>("type"));
                myHelper.AddParameter("@Caption", Data.GetValue<string>("caption"));
                myHelper.AddParameter("@IsStart", Data.GetValue<int>("isstart"));
                myHelper.AddParameter("@SendContent", Data.GetValue<string>("sendcontent"));
                myHelper.AddParameter("@Employee", Data.GetValue<string>("etypeidxml"));
                return myHelper.ExecuteReturnValueProcedure("P_XIWA_SaveWarning");
            }
        }

        [WebMethod]
        public HashObject GetCurrentWarningData(int type)
        {
            string sqlBaseData = "Select * from EarlyWarning where type = @Type";
            string sqlEmployeeData = @"Select etypeid as efullname 
                            From EarlyWarningReceiver 
                            Where type = @Type";

            HashObject data = new HashObject();
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                myHelper.AddParameter("@Type", type);
                // BaseData holds the single EarlyWarning row for the type, and EmployeeData holds
                // that type's receivers.
                data["BaseData"] = myHelper.ExecuteSingleRowSQL(sqlBaseData);
                myHelper.AddParameter("@Type", type);
                data["EmployeeData"] = myHelper.ExecuteSQL(sqlEmployeeData);
            }
            return data;
        }


        /// <summary>
        /// 检查库存档案是否有权限更新库存预警值
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckStockWarningRights(int FuncNo)
        {
            return CommonFunc.GetLimit(FuncNo);
        }

        [NeedSyncProxy]
        [WebMethod]
        public string GetDetailLimitString(int FuncNo)
        {
            return CommonFunc.GetDetailLimitString(FuncNo);
        }
        /// <summary>
        /// 检查客户信用预警是否有权限更新客户账期预警值（账龄预警中用到）
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckWarningTypeRights(int FuncNo, int DeNo)
        {
            // Checks a detail right (DeNo) under a function number; this is the same kind of check
            // Initialize uses for DetailLimit.
            return CommonFunc.GetDetailLimit(FuncNo, DeNo);
        }

        /// <summary>
        /// 确定金额字段是否显示统计行
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool IsShowQtyFooter()
        {
            return CommonFunc.IsShowQtyFooter();
        }

        /// <summary>
        /// 根据功能号检查权限的数据库封装
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool HasLimit(int functionNo)
        {
            // Gives the same result as CheckStockWarningRights for the same number, since both
            // call CommonFunc.GetLimit.
            return CommonFunc.GetLimit(functionNo);
        }
        
        
        [WebMethod]        
        public DataTable ImportSafeQty(string xml)
        {
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                // The whole XML document goes to P_JXC_ImportPtypeSaleQty as one parameter, and
                // the procedure's result table is returned to the page.
                myHelper.AddParameter("@PTypeXML", xml);
                return myHelper.ExecuteProcedure("P_JXC_ImportPtypeSaleQty");
            }
        }

    }
}
