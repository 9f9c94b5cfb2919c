/*
 * Manages plug-in registration in the database under version "BS". It lists registered plug-ins
 * with their expiry, removes a registration, and installs one from its file, and it also offers
 * thin web-method wrappers over registration, key, trial and prompt helpers. Each web method opens
 * its own DbHelper. Delete and register run their statements in one transaction, and the
 * PlugInRegisterClass hooks run before the commit, so a non-empty error string from them rolls
 * everything back. Registration checks the file name, caption and developer before the transaction
 * begins. It then writes menus, group powers, detail-power relations and the RegDll row, recounts
 * child menus and runs an optional SQL script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Collections;
using System.Text.RegularExpressions;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Carpa;
using Galbenia.Web;

using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.PlugIn;
using ServerCommonLibrary.Des;
using ServerCommonLibrary.Dog;
using ServerCommonLibrary.OnlineVerify;

namespace IndustryTradeServer.PlugIn
{
    /// <summary>
    /// 应用文件服务
    /// </summary>
    public class PlugInRegisterService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>应用文件列表</summary>
        /// <returns>下载文件列表</returns>
        [WebMethod]
        public DataTable GetGridData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only rows of version "BS" are listed, in Id order. The added expiredate column
                // is filled per row from the registration manager, using that row's ManageName.
                string SQL = "SELECT Id, Version, ManageCaption, ManageName, FileVersion, FileMD5, OrderNo FROM T_PlugIn_RegDll Where Version = @Version ORDER BY Id";
                dbHelper.AddParameter("@Version", "BS");
                DataTable dt = dbHelper.ExecuteSQL(SQL);

                //增加应用试用/有效期列
                dt.Columns.Add("expiredate", typeof(string));

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string date = PlugInOnlineRegManage.GetPlugInExpiredDate(dt.Rows[i]["managename"].ToString());

                    // The value "9999-12-31" is shown as the registered label instead of a date;
                    // any other value is passed through unchanged.
                    if (date.Equals("9999-12-31"))
                        date = "已注册";

                    dt.Rows[i]["expiredate"] = date;
                }

                return dt;
            }
        }

        /// <summary>删除已注册的应用</summary>
        /// <param name="PlugFileName">应用文件</param>
        [WebMethod]
        public void DeleteRegisteredPlugIn(string PlugFileName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                try
                {
                    dbHelper.BeginTransaction();

                    // The four DELETE statements run as one batch sharing @Version and
                    // @ManageName. They remove menus, user powers and power relations, and finally
                    // the RegDll row for this plug-in.
                    string SQL = @"DELETE FROM T_PlugIn_Menu WHERE Version = @Version and ManageName = @ManageName
                                DELETE FROM T_PlugIn_UserPower WHERE Version = @Version and ManageName = @ManageName
                                DELETE FROM T_PlugIn_PowerRelation WHERE Version = @Version and ManageName = @ManageName
                                DELETE FROM T_PlugIn_RegDll WHERE Version = @Version and ManageName = @ManageName";
                    dbHelper.AddParameter("@Version", "BS");
                    dbHelper.AddParameter("@ManageName", PlugFileName);
                    dbHelper.ExecuteNonQuerySQL(SQL);

                    // The post-delete hook receives the same dbHelper, so its work runs inside the
                    // open transaction. A non-empty return string is treated as an error message.
                    PlugInRegisterClass plugObj = new PlugInRegisterClass(PlugFileName, false);
                    string hasError = plugObj.AfterDelPlugIn(dbHelper);

                    if (!string.IsNullOrEmpty(hasError))
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(hasError);
                    }

                    dbHelper.CommitTransaction();
                }
                catch
                {
                    // Every exception in the try ends here with a rollback and the generic failure
                    // message, including the one thrown above with the hook's text. Callers
                    // therefore see only the generic text.
                    CommonFunc.RollbackTransaction(dbHelper);
                    throw new Exception("操作失败。");
                }
            }
        }

        /// <summary>注册应用</summary>
        /// <param name="PlugFileName">应用文件</param>
        [WebMethod]
        public IHashObject RegisterPlugIn(string PlugFileName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IList<string> errMsg = new List<string>();
                IHashObject result = new HashObject();
                result["Success"] = true;
                result["PlugInCaption"] = string.Empty;
                result["errMsg"] = errMsg;

                string setXmlFile = "";
                string PlugInCaption = "";
                string Developer = "";

                // The name must be non-empty, free of characters invalid in file names and without
                // a directory part, and must not be "." or "..". Otherwise the method returns
                // Success false before any database work.
                if (!IsPlainFileName(PlugFileName))
                {
                    errMsg.Add(string.Format("应用文件【{0}】名称无效，请检查。", PlugFileName));
                    result["Success"] = false;
                    result["errMsg"] = errMsg;
                    return result;
                }

                // LoadAllRegMenu fills the caption, developer and script file name through ref
                // parameters. A missing caption or developer ends the call with an error before
                // the transaction starts.
                PlugInRegisterClass plugObj = new PlugInRegisterClass(PlugFileName, true);
                IList<TMenuRegType> registerData = plugObj.LoadAllRegMenu(ref PlugInCaption, ref Developer, ref setXmlFile);

                if (string.IsNullOrEmpty(PlugInCaption))
                {
                    errMsg.Add(string.Format("应用文件【{0}】无应用名称，请检查。", PlugFileName));
                    result["Success"] = false;
                    result["errMsg"] = errMsg;
                    return result;
                }

                if (string.IsNullOrEmpty(Developer))
                {
                    errMsg.Add(string.Format("应用文件【{0}】无应用开发者，请检查。", PlugFileName));
                    result["Success"] = false;
                    result["errMsg"] = errMsg;
                    return result;
                }


                result["PlugInCaption"] = PlugInCaption;


                // From here on, every failure path rolls back before returning, either explicitly
                // or through the catch block below.
                dbHelper.BeginTransaction();

                try
                {
                    string SQL;

                    //判断权限编号是否重复
                    SQL = "if exists(Select 1 from T_PlugIn_Menu Where Version = @Version and  FunctionNo = @FunctionNo)\r\n" +
                                    "Select 1\r\n" +
                                "Else\r\n" +
                                    "Select 0 ";
                    // Each menu's FunctionNo is checked against rows already stored for version
                    // "BS". All clashes are collected before failing, so two clashing menus give
                    // two messages in one response.
                    foreach (TMenuRegType menuData in registerData)
                    {
                        TMenuRegType tmpObj = menuData;

                        dbHelper.AddParameter("@Version", "BS");
                        dbHelper.AddParameter("@FunctionNo", tmpObj.FunctionNo);
                        if (dbHelper.ExecuteIntSQL(SQL) == 1)
                            errMsg.Add(string.Format("应用【{0}】中菜单【{1}】的权限编号重复，请检查。", tmpObj.DllName, tmpObj.Caption));
                    }
                    if (errMsg.Count > 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        result["Success"] = false;
                        result["errMsg"] = errMsg;
                        return result;
                    }


                    //获取系统管理员的组Id
                    SQL = @"SELECT id FROM dbo.[Group] WHERE SysId = 1";
                    // The id of the group with SysId 1 is read once and reused for the power row
                    // inserted for each menu.
                    int groupId = dbHelper.ExecuteIntSQL(SQL);


                    StringBuilder strb = new StringBuilder();
                    // The power string is 200 '1' characters long, and one string is shared by
                    // every menu's power row.
                    for (int j = 0; j < 200; j++)
                    {
                        strb.Append("1");
                    }
                    string tmpPower = strb.ToString();


                    SQL = @"Insert Into T_PlugIn_Menu(Version, FunctionNo, ParentNo, OrderNo, SonNum, Caption, OnClick, Visible, ManageName)
                                     Values (@Version, @FunctionNo, @ParentNo, @OrderNo, @SonNum, @Caption, @OnClick, @Visible, @ManageName)";

                    string sqlGroupPower = @"Insert Into T_PlugIn_UserPower(Version, GroupId, ManageName, LimitNo, LimitPower)
                                    Values(@Version, @GroupId, @ManageName, @LimitNo, @LimitPower)";


                    string sqlDetailPower = @"Insert Into T_PlugIn_PowerRelation(Version, ManageName, LimitNo, DetailNo, OrderNo)
                                    Values(@Version, @ManageName, @LimitNo, @DetailNo, @OrderNo)";

                    // Parameters are supplied again before each statement in the loop. Each menu
                    // yields one T_PlugIn_Menu row and one T_PlugIn_UserPower row, both keyed by
                    // the plug-in file name.
                    for (int i = 0; i < registerData.Count; i++)
                    {
                        TMenuRegType tmpObj = registerData[i];
                        dbHelper.AddParameter("@Version", "BS");
                        dbHelper.AddParameter("@FunctionNo", tmpObj.FunctionNo);
                        dbHelper.AddParameter("@ParentNo", tmpObj.ParentNo);
                        // OrderNo is the menu's position in the loaded list, so the first menu
                        // gets 0; its detail-power rows reuse the same value.
                        dbHelper.AddParameter("@OrderNo", i);
                        dbHelper.AddParameter("@SonNum", tmpObj.SonNum);
                        dbHelper.AddParameter("@Caption", tmpObj.Caption);
                        dbHelper.AddParameter("@OnClick", tmpObj.OnClick);
                        dbHelper.AddParameter("@Visible", 1);
                        dbHelper.AddParameter("@ManageName", PlugFileName);
                        dbHelper.ExecuteNonQuerySQL(SQL);


                        dbHelper.AddParameter("@Version", "BS");
                        dbHelper.AddParameter("@GroupId", groupId);
                        dbHelper.AddParameter("@ManageName", PlugFileName);
                        dbHelper.AddParameter("@LimitNo", tmpObj.FunctionNo);
                        dbHelper.AddParameter("@LimitPower", tmpPower);
                        dbHelper.ExecuteNonQuerySQL(sqlGroupPower);


                        // DetailNos is a comma-separated list, so "3,7" yields two relation rows
                        // with DetailNo 3 and 7 under this menu's FunctionNo. A null or empty list
                        // adds none.
                        if (!string.IsNullOrEmpty(tmpObj.DetailNos))
                        {
                            foreach (string detailNoData in tmpObj.DetailNos.Split(","[0]))
                            {
                                dbHelper.AddParameter("@Version", "BS");
                                dbHelper.AddParameter("@ManageName", PlugFileName);
                                dbHelper.AddParameter("@LimitNo", tmpObj.FunctionNo);
                                dbHelper.AddParameter("@DetailNo", AppUtils.ToInt32(detailNoData));
                                dbHelper.AddParameter("@OrderNo", i);
                                dbHelper.ExecuteNonQuerySQL(sqlDetailPower);
                            }
                        }

                    }


                    // 更新存在下级菜单的存在数量
                    SQL = @"UPDATE m1 SET SonNum = (SELECT COUNT(*) FROM T_PlugIn_Menu m2 
                            WHERE m2.ParentNo = m1.FunctionNo and m1.ManageName = m2.ManageName and m1.Version = m2.Version) 
                        FROM T_PlugIn_Menu m1";
                    // The UPDATE recomputes SonNum for every menu row in the table, not just this
                    // plug-in's rows. It counts rows whose ParentNo equals the row's FunctionNo
                    // within the same ManageName and Version, so a menu with two children ends
                    // with SonNum 2 whatever value was inserted above.
                    dbHelper.ExecuteNonQuerySQL(SQL);


                    // The RegDll row is written only after all menus and powers. It takes the file
                    // version and MD5 from the plug-in object, with OrderNo fixed at 0.
                    SQL = @"Insert Into T_PlugIn_RegDll (Version, ManageCaption, ManageName, FileVersion, FileMD5, OrderNo)
                            Values(@Version, @ManageCaption, @ManageName, @FileVersion, @FileMD5, @OrderNo)";

                    dbHelper.AddParameter("@Version", "BS");
                    dbHelper.AddParameter("@ManageCaption", PlugInCaption);
                    dbHelper.AddParameter("@ManageName", PlugFileName);
                    dbHelper.AddParameter("@FileVersion", plugObj.GetFileVersion());
                    dbHelper.AddParameter("@FileMD5", plugObj.FileMD5);
                    dbHelper.AddParameter("@OrderNo", 0);
                    dbHelper.ExecuteNonQuerySQL(SQL);


                    //更新菜单xml文件
                    if (!string.IsNullOrEmpty(setXmlFile))
                    {
                        string binDir = CommonFunc.GetSystemDirectory() + @"bin\";
                        string fullBinDir = System.IO.Path.GetFullPath(binDir);
                        // The script name is resolved relative to the bin directory and must still
                        // lie under it after resolution. A name such as "..\x.sql" resolves
                        // outside it and causes a rollback with an invalid-path message.
                        setXmlFile = System.IO.Path.GetFullPath(binDir + setXmlFile);

                        if (!setXmlFile.StartsWith(fullBinDir, StringComparison.OrdinalIgnoreCase))
                        {
                            CommonFunc.RollbackTransaction(dbHelper);

                            errMsg.Add(string.Format("应用文件【{0}】的脚本文件路径无效，请检查。", PlugFileName));
                            result["Success"] = false;
                            result["errMsg"] = errMsg;
                            return result;
                        }

                        // LoadSqlScript runs on the same dbHelper, so the script's effects belong
                        // to this transaction. A non-empty return string is treated as its error
                        // message.
                        string tmpResult = DataBaseHelper.LoadSqlScript(setXmlFile, dbHelper);

                        if (!string.IsNullOrEmpty(tmpResult))
                        {
                            CommonFunc.RollbackTransaction(dbHelper);

                            errMsg.Add(tmpResult);
                            result["Success"] = false;
                            result["errMsg"] = errMsg;
                            return result;
                        }
                    }


                    // AfterRegPlugIn gets no helper and runs only after every database step has
                    // succeeded. A non-empty result still rolls the whole registration back.
                    string hasError = plugObj.AfterRegPlugIn();

                    if (!string.IsNullOrEmpty(hasError))
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        errMsg.Add(hasError);
                        result["Success"] = false;
                        result["errMsg"] = errMsg;
                        return result;
                    }



                    dbHelper.CommitTransaction();

                    return result;
                }
                catch
                {
                    // The transaction is rolled back only if it is still open. The exception
                    // becomes a Success false result naming the plug-in caption instead of being
                    // rethrown.
                    if (dbHelper.HasBegunTransaction)
                        dbHelper.RollbackTransaction();

                    errMsg.Add(string.Format("应用【{0}】安装失败。", PlugInCaption));
                    result["Success"] = false;
                    result["errMsg"] = errMsg;
                    return result;
                }
            }
        }

        /// <summary>
        /// Accepts only a bare file name: GetFileName must return the input unchanged, which
        /// rejects anything with a directory separator.
        /// </summary>
        private static bool IsPlainFileName(string fileName)
        {
            return !string.IsNullOrEmpty(fileName)
                && fileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0
                && System.IO.Path.GetFileName(fileName) == fileName
                && fileName != "." && fileName != "..";
        }

        /// <summary>是否需要检查</summary>
        /// <param name="AFileName"></param>
        /// <returns>是否允许</returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetPlugInInfo(string AFileName)
        {
            IHashObject result = new HashObject();
            PlugInPubRegInfoCom PlugPubReg = new PlugInPubRegInfoCom();
            PlugInRegisterClass plugObj = new PlugInRegisterClass(AFileName, false);

            // 在线确认时，需要使用来自服务器的狗号
            string tmpDogNo = VersionSystem.OnlineVerify ? OnlineVerifier.DogNo : DogInfo.DogNo;

            string APubDllFileKey = "";
            // These are the values reported if PlugInNeedCheckKeyNo leaves its ref arguments
            // untouched; the trial bill count starts at 1000.
            int TrailBillCount = 1000;
            string PlugInCaption = string.Empty;
            string PlugInDeveloper = string.Empty;
            bool PlugInOnlineReg = false;
            bool PlugInCheckTrialEnded = false;

            result["DogNo"] = tmpDogNo;
            result["Mobile"] = PlugPubReg.GetMobile(tmpDogNo, AFileName);
            result["NeedCheckKeyNo"] = plugObj.PlugInNeedCheckKeyNo(ref PlugInCaption, ref PlugInDeveloper, ref APubDllFileKey, ref TrailBillCount, ref PlugInCheckTrialEnded, ref PlugInOnlineReg);
            // A negative trial bill count is replaced by 1000, so -1 becomes 1000, while zero and
            // positive values are kept.
            if (TrailBillCount < 0)
                TrailBillCount = 1000;
            result["PubKeyNo"] = APubDllFileKey;
            result["TrailBillCount"] = TrailBillCount;
            result["PlugInCheckTrialEnded"] = PlugInCheckTrialEnded;
            result["PlugInCaption"] = PlugInCaption;
            result["PlugInDeveloper"] = PlugInDeveloper;
            result["PlugInOnlineReg"] = PlugInOnlineReg;

            return result;
        }


        /// <summary>是否注册应用-公用</summary>
        /// <param name="ADogNo">本机的加密锁编号</param>
        /// <param name="AMobile">本机的手机号码</param> 
        /// <param name="AFileName"></param>
        /// <param name="APubDllFileKey">公共应用文件的注册码</param>
        /// <returns>是否注册</returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckHasReg(string ADogNo, string AMobile, string AFileName, string APubDllFileKey)
        {
            var cc = new PlugInPubRegInfoCom();
            return cc.CheckPlugInHasReg(ADogNo, AMobile, AFileName, APubDllFileKey);
        }


        /// <summary>保存注册-公用</summary>
        /// <param name="ADogNo">本机的加密锁编号</param> 
        /// <param name="AMobile">本机的手机号码</param> 
        /// <param name="AFileName"></param>


        [WebMethod, NeedSyncProxy]
        public void SaveReg(int AGeneral, string ADogNo, string AMobile, string AFileName, string AKeyNo)
        {
            var cc = new PlugInPubRegInfoCom();
            cc.AddRegInfo(AGeneral, ADogNo, AMobile, AFileName, AKeyNo);
        }


        /// <summary>加密方式获得注册码</summary>
        [WebMethod, NeedSyncProxy]
        public string GetKeyNo(string ADogNo, string AMobile, string AFileName)
        {
            // Returns the key that PlugInEncrypt derives from dog number, mobile and file name,
            // without reading or writing any stored registration here.
            return PlugInEncrypt.Encrypt(ADogNo, AMobile, AFileName);
        }


        /// <summary>检查应用票据是否到期</summary>
        /// <returns>是否允许</returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckPlugInHasOverDue(int ABillCount)
        {
            // Counts rows across the DlyBuy, DlySale, DlyOther and DlyIni union and, separately,
            // the rows of t_cw_dly. The result is true when either count is strictly greater than
            // ABillCount, so with 1000 allowed, 1000 rows is not overdue and 1001 is.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //正式的票据
                string SQL = @"Select Count(*) as Cunt From 
                                (Select VchType, VchCode, DlyOrder From DlyBuy
                                    Union All
                                    Select VchType, VchCode, DlyOrder From DlySale
                                    Union All
                                    Select VchType, VchCode, DlyOrder From DlyOther
                                    Union All
                                    Select VchType, VchCode, DlyOrder From DlyIni) as aaa";

                //期初结存
                string SQL2 = "select Count(*) from t_cw_dly";
 
                //票据超过最大允许数量
                return dbHelper.ExecuteIntSQL(SQL) > ABillCount || dbHelper.ExecuteIntSQL(SQL2) > ABillCount;
            }
        }


        /// <summary>判断应用是否已经注册（============公用）</summary>
        [WebMethod, NeedSyncProxy]
        public int CheckPlugInHasRegOnLine(string AFileName)
        {
            return PlugInOnlineRegManage.PlugInHasReg(AFileName);
        }


        [WebMethod]
        public void AddPlugInInfo(string AFileName, string APlugInCaption, string ADeveloperName)
        {
            PlugInOnlineRegManage.AddPlugInInfomation(AFileName, APlugInCaption, ADeveloperName);
        }




        /// <summary>获取应用安装的提示（包括检查）</summary>
        /// <param name="fileName">应用文件名</param>
        /// <returns>提示</returns>
        [WebMethod]
        public IHashObject GetInstallPromptString(string fileName)
        {
            IHashObject result = new HashObject();

            PlugInRegisterClass plugObj = new PlugInRegisterClass(fileName, false);
            bool canInstall = true;

            // canInstall starts true and is passed by reference, so it stays true unless
            // GetInstallPromptString changes it.
            result["msg"] = plugObj.GetInstallPromptString(ref canInstall);
            result["canInstall"] = canInstall;

            return result;
        }

        /// <summary>获取应用卸载的提示（包括检查）</summary>
        /// <param name="fileName">应用文件名</param>
        /// <returns>提示</returns>
        [WebMethod]
        public string GetUninstallPromptString(string fileName)
        {
            PlugInRegisterClass plugObj = new PlugInRegisterClass(fileName, false);
            return plugObj.GetUninstallPromptString();
        }

        /// <summary>获取应用安装或卸载后是否需要刷新页面</summary>
        /// <param name="fileName">应用文件名</param>
        /// <returns>是否刷新</returns>
        [WebMethod]
        public bool GetNeedRefreshPage(string fileName)
        {
            PlugInRegisterClass plugObj = new PlugInRegisterClass(fileName, false);
            return plugObj.GetNeedRefreshPage();
        }

    }
}
