using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace JalbeZa
{
    public class CFile
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern bool GetVolumeInformation(string RootPathName, StringBuilder VolumeNameBuffer, int VolumeNameSize, out uint VolumeSerialNumber, out uint MaximumComponentLength, out uint FileSystemFlags, StringBuilder FileSystemNameBuffer, int FileSystemNameSize);

        [DllImport("libc", EntryPoint = "statvfs")]
        private static extern int StatVfs(string Path, byte[] Buffer);

        /// <summary>
        /// 시스템 드라이브의 볼륨 일련번호 (16진수). Mono로 Linux에서 실행 중이면 루트 파일 시스템의 ID.
        /// </summary>
        public static string GetSystemHardDiskVolumeSerial()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // struct statvfs (64비트 glibc)의 f_fsid는 8바이트 필드 8개 뒤, 64바이트 위치에 있다.
                // stat -f -c %i 와 같은 형식으로 두 부분을 잇는다.
                byte[] Buffer = new byte[256];
                if (StatVfs("/", Buffer) != 0)
                    throw new IOException("statvfs(/) 실패");
                return BitConverter.ToUInt32(Buffer, 64).ToString("x") + BitConverter.ToUInt32(Buffer, 68).ToString("x8");
            }

            uint Serial, MaximumComponentLength, FileSystemFlags;
            if (!GetVolumeInformation(Path.GetPathRoot(Environment.SystemDirectory), null, 0, out Serial, out MaximumComponentLength, out FileSystemFlags, null, 0))
                throw new IOException("GetVolumeInformation 실패");
            return Serial.ToString("X8");
        }

        public static string GetTempFileName()
        {
            return Path.GetTempFileName();
        }

        /// <summary>
        /// 파일 끝에 Text와 줄바꿈을 덧붙인다. 파일이 없으면 만든다.
        /// </summary>
        public static void AppendTextToFile(string FullPath, string Text)
        {
            File.AppendAllText(FullPath, Text + Environment.NewLine);
        }
    }
}
