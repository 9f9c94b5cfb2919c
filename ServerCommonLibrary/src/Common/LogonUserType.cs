/*
 * Holds one session's machine, database and identity strings plus its last heartbeat time; it
 * counts as online while that time is under 10 seconds old.
 */
using System;

namespace ServerCommonLibrary.Common
{
    public class LogonUserType
    {
        public string eTypeid="";
        public string eFullName="";
        public string localIP = "";
        public string localName = "";
        public string wanIP = "";
        public string dataBaseName = "";
        public string guid = "";
        public DateTime timer = DateTime.Now;

        public bool IsOnLine() 
        {
            return (DateTime.Now - timer).TotalSeconds < 10;
        }

        public TimeSpan GetTimeSpan() 
        {
            return DateTime.Now - timer;
        }
    }
}
