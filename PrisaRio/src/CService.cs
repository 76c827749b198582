/*
 * Holds the service timing constants and writes timestamped entries to a log file chosen by day,
 * log type and service type, in a Log folder beside the executing assembly. WriteLog gets the path
 * from GetLogFullPath, which creates the folder the first time it is needed, and then appends the
 * entry through CFile.AppendTextToFile.
 */
using System;
using System.Reflection;
using System.IO;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI;
using JalbeZa;

namespace PrisaRio
{
    public class CService
    {
        public struct Const
        {
            public const int IntervalForCacheToAccess = 60000;  // 밀리초
            public const int IntervalForSms = 1000;  // 밀리초
            public const int IntervalForEmail = 5000;  // 밀리초
            public const int IntervalForRealName = 500;  // 밀리초
            public const int IntervalForDeleteWpFile = 86400000;  // 밀리초, 하루 = 1000 * 60 * 60 * 24
            public const string UrlServer = "http://www.exam-server.example";
        }

        static private string GetLogFullPath(ServiceTypes ServiceType, ServiceLogTypes LogType)
        {
            string FolderToLog = CInfo.GetAppFolder(Assembly.GetExecutingAssembly()) + @"\Log";
            if (Directory.Exists(FolderToLog) == false)
            {
                Directory.CreateDirectory(FolderToLog);
            }
            // The file name is the yyyyMMdd date followed by the two enum names, for example a
            // name ending in TestWpLog.log, so each day starts a new file for each pair.
            return FolderToLog + @"\" + DateTime.Now.ToString("yyyyMMdd") + LogType + ServiceType + ".log";
        }

        static public void WriteLog(ServiceTypes ServiceType, ServiceLogTypes LogType, string Log)
        {
            string FullPath = GetLogFullPath(ServiceType, LogType);
            // The separator line and the timestamp go in front of the text. AppendTextToFile adds
            // the closing newline, so entries stay apart.
            Log = "===============================================\r\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n" + Log;
            CFile.AppendTextToFile(FullPath, Log);
        }
    }
}
