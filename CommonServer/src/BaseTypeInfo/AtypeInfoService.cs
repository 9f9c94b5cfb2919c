/*
 * Serves the account-category edit page. Initialize reads the page parameters into the instance
 * fields and fills Context with the edit state, the loaded record, the TradeAtype setting and the
 * parent's direction. The web methods look up records, run insert and update checks and writes
 * through BaseInfoProc, and suggest the next user code. GetNextUserCode works out the code width
 * from the ATypeIDLength1..n system values, asks AtypeCW for the largest existing code under the
 * given prefix, and hands that code to GetNextUsercode and FormatTemp to step its last segment.
 * GetData numbers the listed rows through SetIdInTable before returning them.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;


namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 账户类别 服务类
    /// </summary>
    public class AtypeInfoService : PageService
    {
        private string typeId;
        /// <summary>
        /// These fields belong to this service instance and are set by each Initialize.
        /// </summary>
        private bool isAdd;
        private string usercode;
        private int leveal;

        public override void Initialize()
        {
            base.Initialize();
            // A missing isAdd key means add mode; only an explicit false opens an existing record.
            isAdd = PageParams.ContainsKey("isAdd") ? PageParams.GetValue<bool>("isAdd") : true;
            typeId = PageParams.GetValue<string>("typeId");
            // CheckAtypeDelete is true when no row is found for typeId, so the condition given to
            // CheckError is "record missing while editing"; in add mode it is false whatever
            // typeId holds.
            CommonFunc.CheckError(CheckAtypeDelete(typeId) && !isAdd, "没有您要查找的数据。");
            string opMode = PageParams.GetValue<string>("opMode");
            usercode = PageParams.GetValue<string>("userCode");
            leveal = PageParams.GetValue<int>("leveal");

            // Fields are editable when adding or when opMode is Update; View and other modes keep
            // the add flag, which is false when editing.
            Context["IsEnabled"] = isAdd;
            if (opMode == "Update") Context["IsEnabled"] = true;
            // View mode gets caption 修改 with tag 1; every other mode gets 确定 with tag 0.
            Context["ConfirmCaption"] = opMode == "View" ? "修改" : "确定";
            Context["ConfirmTag"] = opMode == "View" ? 1 : 0;
            // The record is loaded only when editing; add mode puts null here.
            Context["atypeInfo"] = isAdd ? null : GetAtypeInfo(typeId);
            Context["TypeIdList"] = PageParams.GetValue<object[]>("TypeIdList");

            Context["id"] = PageParams.GetValue<string>("id");
            Context["GetTradeAtype"] = GetTradeAtype();//账户是否允许被参与往来核算。
            // Without a parid parameter the direction of category 00000 is read.
            Context["GetParentDirector"] = GetParentDirector(PageParams.GetValue<string>("parid","00000"));
        }

        private int GetSubProperty(string atypeid)
        {
            return BaseInfoProc.P_Cw_GetAtypeProperty(atypeid);
        }

        private bool CheckAtypeDelete(string typeid) //查看账户类别是否存在
        {
            // True when the procedure returns no row for typeid.
            return BaseInfoProc.P_Bas_GetAtypeOneInfo(new object[] { typeid }) == null;
        }

        /// <summary>
        /// 上级账户类别方向
        /// </summary>
        /// <param name="parid"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetParentDirector(string parid)
        {
            string strSql = "Select direction From AtypeCW Where TypeID = @TypeID";
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@TypeID", parid);
                // The scalar is converted to text directly, giving the parent's direction column
                // as a string.
                return db.ExecuteScalerSQL(strSql).ToString();
            }
        }

        /// <summary>
        /// 获取参数:账户是否允许被参与往来核算
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetTradeAtype()
        {
            return CommonFunc.GetSysValue("TradeAtype");
        }

        [WebMethod]
        public IHashObject CheckBeforeAU(int id, string mtypeid)
        {
            // Returns a one-key hash whose Wb entry holds the CheckWbDeleted result for id.
            return new HashObject { { "Wb", CheckWbDeleted(id) } };
        }

        [WebMethod]
        public bool CheckWbDeleted(int id)
        {
            // An id of zero or less gives true without a query; otherwise the result is true only
            // when an undeleted T_CW_waibi row has ForeignId equal to id.
            if (id > 0)
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string strSQL = @"if exists(Select 1 From T_CW_waibi Where Deleted <> '1' and ForeignId = @ForeignId)
                                    Select 1
                                Else
                                    Select 0";
                    db.AddParameter("@ForeignId", id);
                    return db.ExecuteIntSQL(strSQL) == 1;
                }
            }
            else
                return true;
        }

        [WebMethod]
        public bool CheckMTypeDeleted(string mtypeid)
        {
            string sql = "SELECT * FROM  mtype where deleted <> '1' and  typeid=@TypeID";
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@TypeID", mtypeid);
                DataTable dt = db.ExecuteSQL(sql);
                // True when at least one mtype row with this TypeID is not marked deleted.
                return dt.Rows.Count > 0;
            }
        }

        [WebMethod]
        public IHashObject CheckBeforeInsert(object[] param)
        {
            // Picks elements 0, 1, 2, 5, 23 and 24 of the page's array, so param needs at least 25
            // entries; InsertAtype and UpdateAtype pass the whole array.
            return BaseInfoProc.P_Bas_InsertCheck(param[0], param[1], param[2], param[5], param[23], param[24]);
        }

        [WebMethod]
        public IHashObject InsertAtype(object[] param)
        {
            return BaseInfoProc.P_Bas_InsertA(param);
        }

        [WebMethod]
        public bool UpdateAtype(object[] param)
        {
            return BaseInfoProc.P_Bas_UpdateA(param);
        }

        [WebMethod]
        public IHashObject CheckBeforeUpdate(object[] param)
        {
            return BaseInfoProc.P_Bas_UpdateCheck(param);
        }

        //获取同级账户类别代码
        [WebMethod]
        public string GetNextUserCode(string cmode, string userCode, int leveal, int sonnum)
        {
            // revelLevel is the level whose width is summed up to: leveal - 1 for mode S and
            // leveal + 1 for any other mode.
            int revelLevel;
            int blankCodeLength = 0;
            //表示子节点要求位数
            if (cmode == "S")
                revelLevel = leveal - 1;
            else
                revelLevel = leveal + 1;//非子类
            string nextusercode = "";
            string codePrefix = "";
            string strcmd = "";
            int codeLength = 0;
            int i;
            //全部代码长度
            for (i = 1; i <= revelLevel; i++)
            {
                // codeLength sums ATypeIDLength1 through ATypeIDLength{revelLevel}; widths 3 and 2
                // with revelLevel 2 give 5.
                codeLength = codeLength + AppUtils.ToInt32(CommonFunc.GetSysValue("ATypeIDLength" + i));
            }
            // With revelLevel 0 in mode S the sum is 0, so a width of one character is used
            // instead.
            if (codeLength == 0 && cmode == "S")
                codeLength = 1;

            if (cmode == "N")//同级
            {
                // blankCodeLength is the width of all higher levels, where the last segment
                // starts; widths 3 and 2 give 5 - 2 = 3.
                int iThisLevelCodeLength = AppUtils.ToInt32(CommonFunc.GetSysValue("ATypeIDLength" + revelLevel));
                blankCodeLength = codeLength - iThisLevelCodeLength;
                // Finds the largest undeleted code of exactly codeLength characters that begins
                // with userCode.
                strcmd = string.Format(
                    "Select Max(UserCode) As UserCode From AtypeCW Where Len(UserCode) = {0} And Left(UserCode, len(@UserCode)) Like @UserCode And Deleted = 0",
                    codeLength);
            }
            else
            {
                // A userCode longer than codeLength is cut to its first codeLength characters as
                // the prefix; a shorter one leaves the prefix empty.
                if (userCode.Length > codeLength)
                    codePrefix = userCode.Substring(0, codeLength);
                // Finds the largest undeleted code as long as userCode whose first codeLength
                // characters match the prefix.
                strcmd = string.Format(
                    "Select Max(UserCode) As UserCode From AtypeCW Where Len(UserCode) = Len(@UserCode) And Left(UserCode, '{0}') Like @CodePrefix And Deleted = 0",
                    codeLength);
            }
            string jurisdiction;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@UserCode", userCode);
                // Only the non-N query uses @CodePrefix.
                if (cmode != "N")
                    db.AddParameter("@CodePrefix", codePrefix);
                jurisdiction = db.ExecuteScalerSQL(strcmd).ToString();
            }
            string tempUsercode = "";
            // An empty result leaves nextusercode empty in mode S, while mode N falls through to
            // the padding below.
            if (!string.IsNullOrEmpty(jurisdiction))
            {
                if (cmode == "S")
                {
                    int lenth = codeLength;
                    // In mode S the last segment starts at codeLength; codeLength 3 and largest
                    // code 10107 give 10108.
                    GetNextUsercode(ref nextusercode, codeLength, jurisdiction, ref tempUsercode, lenth);

                }
                else
                {
                    int lenth = blankCodeLength;
                    // The N query only returns codes of codeLength characters, so this path steps
                    // the largest sibling: userCode 101 with widths 3 and 2 and largest 10105
                    // gives 10106, and 10109 gives 10110 through the carry in GetNextUsercode.
                    if (jurisdiction.Length == codeLength)
                    {
                        if (jurisdiction.Length == codeLength)
                        {
                            GetNextUsercode(ref nextusercode, codeLength, jurisdiction, ref tempUsercode, lenth);
                            return nextusercode;
                        }
                    }
                    else
                    {
                        string algoAtype = userCode;
                        for (i = 1; i <= codeLength - userCode.Length - 1; i++)
                        {
                            algoAtype = algoAtype + "0";
                        }
                        userCode = algoAtype;
                        nextusercode = userCode + "1";
                    }
                }
            }

            // Mode N reaches this when no full-length sibling came back: userCode 101 with
            // codeLength 5 is padded to 1010 and becomes 10101.
            if (cmode == "N")
            {
                string usertpee = userCode;
                for (i = 1; i <= codeLength - userCode.Length - 1; i++)
                {
                    usertpee = usertpee + "0";
                }
                userCode = usertpee;
                nextusercode = userCode + "1";
            }
            return nextusercode;
        }

        /// <summary>
        /// Steps the segment of currentusercode that starts at index lenth and writes the result to
        /// nextusercode; tempusercode holds the candidate.
        /// </summary>
        private static void GetNextUsercode(ref string nextusercode, int alllength, string currentusercode, ref string tempusercode, int lenth)
        {
            // A trailing 9 needs a carry, so the whole segment after lenth is parsed and
            // increased; any other last digit is bumped on its own.
            if (currentusercode != "" && currentusercode.Substring(currentusercode.Length - 1, 1) == "9")
            {
                int codeNo = AppUtils.ToInt32(currentusercode.Substring(lenth)) + 1;
                int codeLength = currentusercode.Length - lenth;
                // If the increased number needs more digits than the segment has, the code stays
                // as it was: with lenth 3, 10199 gives codeNo 100 for a 2-digit segment and 10199
                // is kept.
                if (codeLength < codeNo.ToString().Length)
                {
                    tempusercode = currentusercode;
                }
                else
                {
                    // Otherwise the number is zero-padded back to the segment width: 10109 with
                    // lenth 3 gives 101 + 10 = 10110, and 1009 with lenth 2 gives 10 + 10 = 1010.
                    tempusercode = string.Format("{0}{1}", currentusercode.Substring(0, lenth), FormatTemp(codeLength, codeNo));
                }
            }
            else
            {
                // Replaces only the last character with its value plus one, so 10105 becomes
                // 10106.
                tempusercode = currentusercode.Substring(0, currentusercode.Length - 1) + (AppUtils.ToInt32(currentusercode.Substring(currentusercode.Length - 1, 1)) + 1);
            }
            // A candidate longer than the current code is dropped in favour of the current code.
            if (tempusercode.Length > currentusercode.Length)
                nextusercode = currentusercode;
            else
            {
                nextusercode = tempusercode;
            }
        }

        [WebMethod]
        public IHashObject GetAtypeInfo(string typeid)
        {
            return DbHelper.DataRowToObject(BaseInfoProc.P_Bas_GetAtypeOneInfo(new object[] { typeid }));
        }


        /// <summary>
        /// Left-pads codeNo with zeros to codeLength characters, so (3, 7) gives 007; a number
        /// already wider is returned as is.
        /// </summary>
        private static string FormatTemp(int codeLength, int codeNo)
        {
            string codeString = codeNo.ToString();
            if (codeLength == codeString.Length) return codeString;
            int blankCodeLength = codeLength - codeString.Length;
            string blankCode = blankCodeLength > 0 ? new string('0', blankCodeLength) : string.Empty;
            return blankCode + codeString;
        }

        /// <summary>
        /// 获取账户类别
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetData(string parId)
        {
            // Lists the children of parId for the current user and renumbers them.
            return SetIdInTable(BaseInfoProc.P_BS_Bas_GetAtypeList(parId, CurrentUser.GetCurrentUserId()));
        }

        private DataTable SetIdInTable(DataTable dt)
        {
            // Null or empty tables are returned unchanged.
            if (dt == null || dt.Rows.Count == 0) return dt;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Overwrites the id column with 1-based row numbers, so the table must have an id
                // column.
                dt.Rows[i]["id"] = i + 1;
            }
            return dt;
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool GetLimit(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }
    }
}
