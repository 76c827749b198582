using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace JalbeZa
{
    public class CInfo
    {
        /// <summary>
        /// 디버거가 붙어서 실행 중이면 true
        /// </summary>
        public static bool IsDebugMode
        {
            get { return Debugger.IsAttached; }
        }

        /// <summary>
        /// 어셈블리 파일이 있는 폴더
        /// </summary>
        public static string GetAppFolder(Assembly Asm)
        {
            return Path.GetDirectoryName(Asm.Location);
        }
    }
}
