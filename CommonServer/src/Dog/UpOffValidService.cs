/*
 * Runs an offline check as a file exchange in a BackUp folder under the system directory.
 * GetVerifierFile has DogClass write an upload file there and returns its text.
 * ValidateUpgradeCode writes the returned text back as a result file, then has DogClass validate
 * it. Initialize puts two labels and an address into the page context, and both web methods create
 * the folder when it is missing.
 */
using System.IO;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Dog;
using ServerCommonLibrary.Common;

namespace CommonServer.Dog
{
    public class UpOffValidService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["set2"] = "导出验证文件\ngjpyz_上传";
            this.Context["set3"] = "导入验证文件\ngjpyz_结果";
            this.Context["url"] = "http://certificate.example/WebPages\n/ProductUpdateCheck.aspx";
        }

        [WebMethod]
        public IHashObject GetVerifierFile()
        {
            string filepath = CommonFunc.GetSystemDirectory() + "BackUp";
            if (!Directory.Exists(filepath))
                Directory.CreateDirectory(filepath);

            int ret = 0;
            string retMsg = "";
            DogClass.GetOffLineValidateFile(filepath, ref ret, ref retMsg);
            IHashObject result = new HashObject();
            result["errorCode"] = ret;
            result["errorMsg"] = retMsg;
            // The file is read only when DogClass reports code 0. Otherwise the result carries
            // just the error code and message, with no buffer.
            if (ret == 0)
            {
                using (StreamReader filestrm = new StreamReader(filepath + @"\gjpyz_上传.upd"))
                {
                    result["buffer"] = filestrm.ReadToEnd();
                }
            }
            return result;
        }

        [WebMethod]
        public IHashObject ValidateUpgradeCode(string buffer)
        {
            string filepath = CommonFunc.GetSystemDirectory() + "BackUp";
            if (!Directory.Exists(filepath))
                Directory.CreateDirectory(filepath);
            using (StreamWriter strm = new StreamWriter(filepath + @"\gjpyz_结果.vpd"))
            {
                strm.Write(buffer);
                strm.Flush();
            }
            int ret = 0;
            string retMsg = "";
            IHashObject result = new HashObject();
            // nSuccess starts at -1. It becomes 0 only when the file validates with code 0 and
            // CheckQZUpdateValid then returns 1, so a return of 0 from either step leaves -1.
            result["nSuccess"] = -1;
            DogClass.ValidateUpgradeCodeFile(filepath, ref ret, ref retMsg);
            if (ret == 0)
            {
                int retValue = DogClass.CheckQZUpdateValid();
                if (retValue == 1)
                    result["nSuccess"] = 0;                
            }
            result["errorCode"] = ret;
            result["errorMsg"] = retMsg;
            return result;
        }
    }
}
