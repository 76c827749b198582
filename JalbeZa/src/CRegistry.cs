using System;
using System.Globalization;
using Microsoft.Win32;

namespace JalbeZa
{
    /// <summary>
    /// 설치된 한글(HWP)의 버전: 레지스트리 키 이름(예: "7.0")의 10배
    /// </summary>
    public enum HwpVersion
    {
        None = 0,
        Hwp2002 = 50,
        Hwp2005 = 65,
        Hwp2007 = 70,
        Hwp2010 = 80
    }

    public class CRegistry
    {
        /// <summary>
        /// HKEY_CURRENT_USER\Software\Section의 Key 값. 없으면 Default.
        /// </summary>
        public static string GetSetting(string Section, string Key, object Default)
        {
            using (RegistryKey Rk = Registry.CurrentUser.OpenSubKey(@"Software\" + Section))
            {
                return Convert.ToString(Rk == null ? Default : Rk.GetValue(Key, Default));
            }
        }

        /// <summary>
        /// HKEY_CURRENT_USER\Software\Section의 Key에 Value를 문자열로 저장한다.
        /// </summary>
        public static void SaveSetting(string Section, string Key, object Value)
        {
            using (RegistryKey Rk = Registry.CurrentUser.CreateSubKey(@"Software\" + Section))
            {
                Rk.SetValue(Key, Convert.ToString(Value));
            }
        }

        /// <summary>
        /// HKEY_LOCAL_MACHINE\SOFTWARE\HNC\Hwp 아래 버전 키 중 가장 높은 것. 설치되지 않았으면 None.
        /// </summary>
        public static HwpVersion GetHwpVersionHighest()
        {
            HwpVersion Highest = HwpVersion.None;
            using (RegistryKey Rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\HNC\Hwp"))
            {
                if (Rk == null)
                    return Highest;
                foreach (string Name in Rk.GetSubKeyNames())
                {
                    decimal Version;
                    if (decimal.TryParse(Name, NumberStyles.Number, CultureInfo.InvariantCulture, out Version) && Version * 10 > (int)Highest)
                        Highest = (HwpVersion)(int)(Version * 10);
                }
            }
            return Highest;
        }
    }
}
