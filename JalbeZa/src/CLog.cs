using System;
using System.IO;

namespace JalbeZa
{
    public class CLog
    {
        /// <summary>
        /// 프로그램 폴더의 Error.log에 시각과 예외 내용을 덧붙인다.
        /// </summary>
        public void WriteLog(Exception ex)
        {
            string FullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Error.log");
            CFile.AppendTextToFile(FullPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine + ex.ToString());
        }
    }
}
