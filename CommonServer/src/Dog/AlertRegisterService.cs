/*
 * Prepares a registration reminder page by deciding whether the user may continue and by supplying
 * the text to display. Initialize stores both values in the page Context under IsContinue and
 * RegAlert, basing the decision on the dog registration flag and first-use date and taking the
 * text from a file or a built-in message.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using System.IO;
using ServerCommonLibrary.Dog;

namespace CommonServer.Dog
{
    public class AlertRegisterService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["IsContinue"] = ForceReg();
            Context["RegAlert"] = GetRegAlertText();
        }

        private string GetRegAlertText()
        {
            // The path is joined by plain concatenation, so it is only correct if the system
            // directory string already ends in a separator.
            string regalertpath = CommonFunc.GetSystemDirectory() + "Bin\\RegData\\RegAlert.txt";
            if (File.Exists(regalertpath))
            {
                using (StreamReader sr = new StreamReader(regalertpath))
                {
                    // An existing file fully replaces the built-in message, even when the file is
                    // empty.
                    return sr.ReadToEnd();
                }
            }
            else
            {
                // Built-in reminder used when no file exists; it asks for registration within 30
                // days, the same length as the window checked in ForceReg.
                string regalerttxt = "尊敬的客户：\r\n" +
                    "    感谢您使用星河财贸双全系列软件，为了保证您的合法权益，更好地\r\n" +
                    "为您服务，您的产品在启用后30天内务必进行软件注册。\r\n" +
                    "\r\n" +
                    "请按照以下步骤完成注册：\r\n" +
                    "第一步：点击【注册】提交注册信息\r\n" +
                    "第二步：软件注册\r\n" +
                    "    1、联网状态下，周一至周五（9:00-17:00）在提交注册信息30分钟后\r\n" +
                    "请重新登录软件，系统会自动完成软件注册。\r\n" +
                    "    2、如果本机无法上网，请登录www.vendor.example--产品注册--注册信\r\n" +
                    "息查询，查询注册码并登录软件注册。\r\n" +
                    "\r\n" +
                    "请及时获取注册码，如果一个月内你没有注册，软件将被停用，谢谢合作！";

                return regalerttxt;
            }
        }

        /// <summary>
        /// 判断是否强制注册，注册完毕或在可被容忍的时间内则不会强制注册
        /// </summary>
        /// <returns></returns>
        private bool ForceReg()
        {
            //如果已经注册完成则强制注册为false
            if (DogInfo.RegFlag == 1)
            {
                // A registered copy also returns true, the same value as inside the 30-day window.
                return true;
            }
            else
            {
                // FirstDate must parse as a date or this throws; the window runs from 2 days
                // before it to 30 days after.
                DateTime endDate = DateTime.Parse(DogInfo.FirstDate).AddDays(30);
                //操守作申人的良知，不要更改系统时间，造成提示的异常。
                return DateTime.Now < endDate &&
                        DateTime.Now > DateTime.Parse(DogInfo.FirstDate).AddDays(-2);
            }
        }
    }
}
