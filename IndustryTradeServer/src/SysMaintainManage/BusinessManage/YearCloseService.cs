/*
 * Drives the year-end close of the current account: page methods check readiness, back up the
 * database, run the close and can create a new account from a backup. DoFileBackup and CreatZtName
 * build file paths from the current account's backup folder, and they accept a file name only
 * after IsInBackUpPath confirms it stays under that folder. DoYearClose runs, in one transaction,
 * the plug-in procedures marked as before, the core P_GBL_Yearclose procedure, and the plug-ins
 * marked as after. At the first failure it rolls back and returns errCode -1 with a message. The
 * remaining methods return periods, years and names for the page.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.IO;


namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class YearCloseService : PageService
    {
        /// <summary>
        /// Handed to the page context as queryParams by Initialize.
        /// </summary>
        private IHashObject queryParams = new HashObject();
        public override void Initialize()
        {
            base.Initialize();
            Context["queryParams"] = queryParams;
            // Default backup file name offered by the page: the current account's database name
            // followed by the year-close backup suffix.
            Context["fileName"] = string.Format("{0}年结存备份", CurrentUser.GetCurrentPubDBName());
        }

        /// <summary>
        /// 年结存前的检查
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int DoCheck()
        {
            using (DbHelper db = AppUtils.CreateDBHelper()) 
            {
                //P_GBL_YearCloseCheck
                return db.ExecuteReturnValueProcedure("P_GBL_YearCloseCheck");
            }
        }

        /// <summary>
        /// 获取年度：查看当前会计期间下年度是不是本会计年度的最后一个
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetPreYear()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                int nCurrentPeriod = CommonFunc.GetJxcPeriod(db);
                int nPeriod = CommonFunc.GetPeriod(db);
                // The later of the inventory period and the accounting period is used.
                if (nCurrentPeriod > nPeriod)
                {
                    nPeriod = nCurrentPeriod;
                }
                // Returns December of the year before, e.g. 202403 gives (2024 - 1) * 100 + 12 =
                // 202312. The period needs at least four digits for Substring to succeed.
                return ((int.Parse(nPeriod.ToString().Substring(0, 4)) - 1) * 100 + 12).ToString();
            }
        }

        /// <summary>
        /// 删除已结存的结存前单据和凭证
        /// </summary>
        [WebMethod]
        public void DeleteBill()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The procedure's return value is not examined here.
                db.ExecuteReturnValueProcedure("P_JXC_YearCloseClearVoucher");
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool UseFZCloud()
        {
            // The option comes from the client logon configuration and counts as on only when the
            // value equals "T" exactly.
            return ConfigCommon.GetLogOnConfig("UseFZCloud", "", "CLIENT", "ClientConfig").Equals("T");
        }

        [WebMethod, NeedSyncProxy]
        public int DoFileBackup(string filename)
        {
            string account = CurrentUser.GetCurrentPubDBName();
            // With the cloud option, the backup goes through the DataBaseHelper cloud backup call
            // and the file name is not used; the result is 0 on success and -1 on failure.
            if (UseFZCloud())
            {
                DataBaseHelper datetool = new DataBaseHelper(AppUtils.ConnectionString);
                string error = "";
                if (datetool.CalmebexCloudBackUpDataBase(account, ref error))
                {
                    if (string.IsNullOrEmpty(error))
                        error = "年结存前备份数据成功。";
                    return 0;
                }
                else
                {
                    if (string.IsNullOrEmpty(error))
                        error = "年结存前备份数据失败，请联系行业云进行处理。";
                    return -1;
                }
            }
            else
            {
                string backUpPath = CommonFunc.GetBackUpPath(account);
                // Rejects names that would leave the backup folder, such as "..\x.bak", before the
                // file path is built.
                if (!IsInBackUpPath(backUpPath, filename))
                {
                    throw new ArgumentException("备份文件名无效。");
                }
                string FilePath = string.Format("{0}{1}", backUpPath, filename);
                // An existing file of the same name is not overwritten; -1 tells the page the name
                // is taken.
                if (File.Exists(string.Format("{0}{1}", backUpPath, filename)))
                {
                    return -1;
                }

                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    // The current NetAccountFormally value is kept so it can be written back after
                    // BackupDataBase returns; it is set to "0" for the duration of the backup.
                    int nNetAccountFormally = AppUtils.ToInt32(CommonFunc.GetSysValue(db, "NetAccountFormally"));
                    CommonFunc.SetSysValue(db, "NetAccountFormally", "0");
                    //去服务器上备份数据库
                    DataBaseHelper datetool = new DataBaseHelper(AppUtils.ConnectionString);
                    datetool.BackupDataBase(account, filename);
                    CommonFunc.SetSysValue(db, "NetAccountFormally", nNetAccountFormally.ToString());
                    return 0;
                }
            }
        }

        [NeedSyncProxy, WebMethod]
        public string GetCurrentUserName()
        {
            // Returns the same account database name used for the default backup file name and for
            // the backup folder.
            return CurrentUser.GetCurrentPubDBName();
        }

        private static bool IsInBackUpPath(string backUpPath, string fileName)
        {
            // A null or empty name is never accepted.
            if (string.IsNullOrEmpty(fileName))
                return false;
            string prefix = backUpPath ?? "";
            // Appending "_" and taking the directory name gives the folder that prefix + fileName
            // really lands in, with or without a trailing separator: "D:\Bak\" gives "D:\Bak",
            // while "D:\Bak" gives "D:\".
            string basePath = Path.GetDirectoryName(Path.GetFullPath(prefix + "_"));
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(prefix + fileName);
            // The full path must start with the base folder plus separator and be longer than it,
            // ignoring case. Under "D:\Bak\", "a.bak" passes, while "..\a.bak" resolves to
            // "D:\a.bak" and fails.
            return fullPath.Length > basePath.Length && fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }


        [NeedSyncProxy, WebMethod]
        public string GetCurrentDirectory()
        {
            // This is the folder that DoFileBackup and CreatZtName check file names against.
            return CommonFunc.GetBackUpPath(CurrentUser.GetCurrentPubDBName());
        }



        [NeedSyncProxy, WebMethod]
        public IHashObject DoYearClose()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                //根据定制接口P_BilYearclose执行相关存储过程
                IHashObject instance = new HashObject();
                instance["errCode"] = 1;
                instance["errMsg"] = "";
                int nRetResult = 0;
                IHashObject outparams;
                IList<string> plgPrcoBefore = new List<string>();//年结存前的存储过程
                IList<string> plgPrcoAfter = new List<string>();//年结存后的存储过程
                // Plug-in names are read before the transaction starts. Rows with IsBefore 1 run
                // before the core close and all others run after it, each list in the order the
                // rows were returned.
                string strsql = "Select ProcName, IsBefore From T_Inf_PlugIn_YearCloseProc";
                DataTable dx = db.ExecuteSQL(strsql);
                for (int i = 0; i < dx.Rows.Count;i++ )
                {
                    if (AppUtils.ToInt32(dx.Rows[i]["isbefore"]) == 1)
                        plgPrcoBefore.Add(dx.Rows[i]["procname"].ToString());
                    else
                        plgPrcoAfter.Add(dx.Rows[i]["procname"].ToString());
                }
                db.BeginTransaction();
                //年结存前的插件
                foreach (string procname in plgPrcoBefore)
                {
                    outparams = new HashObject();//进销存必须统一个事务，故这个不能放置到外部代码块
                    // Drops the previous call's parameters so each plug-in gets only
                    // @nAppointYearClose = 0 and the @ErrMsg output.
                    db.Command.Parameters.Clear();
                    db.AddParameter("@nAppointYearClose", 0);
                    db.AddInputOutputParameter("@ErrMsg", "");
                    nRetResult = db.ExecuteOutputParameterProcedureAndReturnValue(procname, out outparams);
                    // A negative return undoes everything done in this transaction so far and
                    // reports the plug-in's own @ErrMsg, or an empty message if it set none.
                    if (nRetResult < 0)
                    {
                        instance["errCode"] = -1;
                        instance["errMsg"] = outparams.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(db);
                        return instance;
                    }
                }

                //核心年结存
                object[] paras = new object[2];
                // The core procedure receives 0 and the current user id as positional values.
                paras[0] = 0;
                paras[1] = CurrentUser.GetCurrentUserId();
                int nRet = db.ExecuteReturnValueProcedure("P_GBL_Yearclose", paras);
                // A negative result, or any of the codes checked below, rolls back and returns -1
                // with a fixed message. Any other result, such as 0, lets the close go on to the
                // after plug-ins.
                if (nRet < 0)
                {
                    instance["errCode"] = -1;
                    instance["errMsg"] = "数据库操作失败，或查询不到相应的数据。";
                    CommonFunc.RollbackTransaction(db);
                    return instance;
                }
                if (nRet == 101)
                {
                    instance["errCode"] = -1;
                    instance["errMsg"] = "数据库操作失败，或查询不到相应的数据。";
                    CommonFunc.RollbackTransaction(db);
                    return instance;
                }
                if (nRet == 11)
                {
                    instance["errCode"] = -1;
                    instance["errMsg"] = "本期还没有期初结账。";
                    CommonFunc.RollbackTransaction(db);
                    return instance;
                }
                if (nRet == 162)
                {
                    instance["errCode"] = -1;
                    instance["errMsg"] = "年结存时有未记账凭证。";
                    CommonFunc.RollbackTransaction(db);
                    return instance;
                }
                if (nRet == 163)
                {
                    instance["errCode"] = -1;
                    instance["errMsg"] = "年结存时有损益类科目本币（外币或数量）余额不为零。";
                    CommonFunc.RollbackTransaction(db);
                    return instance;
                }
                if (nRet == 164)
                {
                    instance["errCode"] = -1;
                    instance["errMsg"] = "存在未审核单据，不能年结存。请在单据审核中心处理。";
                    CommonFunc.RollbackTransaction(db);
                    return instance;
                }
                if (nRet == 165)
                {
                    instance["errCode"] = -1;
                    instance["errMsg"] = "未到会计年末，无法进行结存。";
                    CommonFunc.RollbackTransaction(db);
                    return instance;
                }
                if (nRet == 175)
                {
                    instance["errCode"] = -1;
                    instance["errMsg"] = "年结存时出纳结存失败。";
                    CommonFunc.RollbackTransaction(db);
                    return instance;
                }
                if (nRet == 176)
                {
                    instance["errCode"] = -1;
                    instance["errMsg"] = "年结存时固定资产结存失败。";
                    CommonFunc.RollbackTransaction(db);
                    return instance;
                }
                if (nRet == 12)
                {
                    instance["errCode"] = -1;
                    instance["errMsg"] = "系统有估价入库单没有冲回转采购，请先处理这些单据，再进行年结存。";
                    CommonFunc.RollbackTransaction(db);
                    return instance;
                }

                //年结存后的插件
                foreach (string procname in plgPrcoAfter)
                {
                    outparams = new HashObject();//进销存必须统一个事务，故这个不能放置到外部代码块
                    db.Command.Parameters.Clear();
                    db.AddParameter("@nAppointYearClose", 0);
                    db.AddInputOutputParameter("@ErrMsg", "");
                    nRetResult = db.ExecuteOutputParameterProcedureAndReturnValue(procname, out outparams);
                    if (nRetResult < 0)
                    {
                        instance["errCode"] = -1;
                        instance["errMsg"] = outparams.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(db);
                        return instance;
                    }
                }
                // Reached only after the core close and every after plug-in have succeeded;
                // errCode stays 1 on success.
                CommonFunc.CommitTransaction(db);
                return instance;
            } 
        }

        [WebMethod, NeedSyncProxy]
        public bool CreatZtName(string backFileName, string newZtName)
        {
            try 
            {
                DataBaseHelper datetool = new DataBaseHelper(AppUtils.ConnectionString);
                string backUpPath = CommonFunc.GetBackUpPath(CurrentUser.GetCurrentPubDBName());
                // The backup file must lie under the current account's backup folder.
                if (!IsInBackUpPath(backUpPath, backFileName))
                {
                    throw new ArgumentException("备份文件名无效。");
                }
                string FilePath = backUpPath + backFileName;
                //创建账套信息
                datetool.CreateZT(newZtName, false, FilePath);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message.
                throw new Exception(ex.Message);
            }
            //建立账套后：OFFINE（恢复后的账套离线）状态，需设置为ONLINE(恢复后的账套可登录使用)
            ServerCommonLibrary.Proc.SystemInfoProc.OnlineZTConfig(newZtName, CurrentUser.GetCurrentPubDBName());
 
            // True is returned only when creating the account and switching it online have both
            // run without throwing.
            return true;
        }

        /// <summary>
        /// 清除附件和更新组织架构。
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public void P_OA_SystemReBuild(int app, int tast, int info, int calendar)
        {
            // Attachments are deleted for app and tast first; then all four values go to
            // P_OA_SystemReBuild in this order.
            ServerCommonLibrary.Proc.OASystemProc.DelSQAffix(app);

            ServerCommonLibrary.Proc.OASystemProc.DelRWAffix(tast);

            ServerCommonLibrary.Proc.SystemInfoProc.P_OA_SystemReBuild(new object[] { app, tast, info, calendar });
        }

        /// <summary>
        /// 获取年结存备份的年度
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetYearCloseBackUpYear()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Reads Period, OpenPeriod and CurrentYear. When the current period is a January
                // outside the opening year, the year just closed is returned instead, e.g. Period
                // 202401 with OpenPeriod 202301 gives 2023. A missing CurrentYear gives 0.
                string strSql = @"Declare @CurrPeriod Int
                                 Declare @OpenPeriod Int
                                 Declare @CurrentYear Int
                                 Select @CurrPeriod = Cast(SubValue as Int) From T_Gbl_SysDataCw Where SubName = 'Period'
                                 Select @OpenPeriod = Cast(SubValue as Int) From T_Gbl_SysDataCw Where SubName = 'OpenPeriod'
                                 Select @CurrentYear = Cast(SubValue as Int) From T_Gbl_SysDataCw Where SubName = 'CurrentYear'
                                 if @CurrPeriod % 100 = 1 and @CurrPeriod / 100 <> @OpenPeriod / 100
                                   Set @CurrentYear = @CurrPeriod / 100 - 1

                                 Select IsNull(@CurrentYear, 0)";
                return db.ExecuteIntSQL(strSql).ToString();
            }
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetPeriodHash()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                // Both periods come back as six-digit values converted to integers, e.g. 202403,
                // under the keys JxcPeriod and Period.
                int jxcPeriod = AppUtils.ToInt32(MonthCommon.GetCurrentJxcPeriodSix(db));
                int Period = AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix(db));
                result["JxcPeriod"] = jxcPeriod;
                result["Period"] = Period;
                return result;
            }
        }
    }
}
