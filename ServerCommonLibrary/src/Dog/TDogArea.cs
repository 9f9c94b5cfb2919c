/*
 * Maps in both directions between two-digit region codes and region names, using a fixed table of
 * 36 entries with codes 01 to 36. GetArea builds the list afresh on every call, then scans it in
 * order. It returns the first exact match, or an empty string when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace ServerCommonLibrary.Dog
{
    /// <summary>
    /// One code/name pair; both start as empty strings.
    /// </summary>
    public class TDogArea
    {
        public string Code = "";
        public string Name = "";
    }

    public static class DogArea
    {
        //如果isGetCode为true则代表区域名获取区域码；否则相反
        public static string GetArea(string sValue, bool isGetCode)
        {
            // The table is a local list, so each call allocates all 36 entries again and no state
            // outlives the call.
            IList<TDogArea> areaArray = new List<TDogArea>();

            // The same variable is reused, so each entry needs its own new TDogArea before Add;
            // otherwise the list would hold one object 36 times, all showing the last values.
            TDogArea area = new TDogArea();
            // Codes are zero-padded strings, so a lookup with "1" finds nothing while "01" returns
            // the first name.
            area.Code = "01";
            area.Name = "四川";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "02";
            area.Name = "重庆";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "03";
            area.Name = "广东";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "04";
            area.Name = "广西";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "05";
            area.Name = "海南";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "06";
            area.Name = "福建";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "07";
            area.Name = "湖北";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "08";
            area.Name = "哈尔滨";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "09";
            area.Name = "辽宁";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "10";
            area.Name = "吉林";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "11";
            area.Name = "黑龙江";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "12";
            area.Name = "北京";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "13";
            area.Name = "天津";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "14";
            area.Name = "河北";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "15";
            area.Name = "内蒙古";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "16";
            area.Name = "山东";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "17";
            area.Name = "江苏";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "18";
            area.Name = "浙江";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "19";
            area.Name = "上海";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "20";
            area.Name = "安徽";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "21";
            area.Name = "江西";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "22";
            area.Name = "河南";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "23";
            area.Name = "湖南";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "24";
            area.Name = "云南";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "25";
            area.Name = "贵州";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "26";
            area.Name = "青海";
            areaArray.Add(area);


            area = new TDogArea();
            area.Code = "27";
            area.Name = "西藏";
            areaArray.Add(area);


            area = new TDogArea();
            area.Code = "28";
            area.Name = "新疆";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "29";
            area.Name = "陕西";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "30";
            area.Name = "甘肃";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "31";
            area.Name = "宁夏";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "32";
            area.Name = "山西";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "33";
            area.Name = "香港";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "34";
            area.Name = "澳门";
            areaArray.Add(area);

            area = new TDogArea();
            area.Code = "35";
            area.Name = "台湾";
            areaArray.Add(area);

            // Entry 36 is the catch-all name for other regions and is the last one; no code above
            // 36 exists, so for example "37" returns an empty string.
            area = new TDogArea();
            area.Code = "36";
            area.Name = "其它地区";
            areaArray.Add(area);

            // Entries are checked in insertion order; codes and names are each unique in the
            // table, so the first match is the only one.
            foreach (TDogArea aArea in areaArray)
            {
                // isGetCode true means sValue is a name and its code is returned; false means
                // sValue is a code and its name is returned.
                if (isGetCode == true)
                {
                    // string.Equals here is an ordinal, case-sensitive comparison, so surrounding
                    // spaces or a differently written name do not match, and a null sValue simply
                    // never matches.
                    if (aArea.Name.Equals(sValue))
                        return aArea.Code;
                }
                else
                {
                    if (aArea.Code.Equals(sValue))
                        return aArea.Name;
                }
            }

            // An empty string means no match in either direction, so callers cannot tell an
            // unknown value from an empty input.
            return "";
        }
    }
}
