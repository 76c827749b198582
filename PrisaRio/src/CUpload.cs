/*
 * Maps each UploadTypes value to a web folder taken from its UploadTypesAttribute and to a stored
 * file name of the form "<type>.<key>.file", and builds URLs, physical paths, download links and
 * popup links for those files. CopyImgSrcBackground rewrites image, background and param URLs in
 * HTML to point into a destination folder and copies or moves the referenced files there. Before
 * touching a file it checks that paths stay inside allowed folders and that remote hosts resolve
 * to public addresses. Physical paths go through HttpContext.Current, so these methods need a
 * running ASP.NET request.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using JalbeZa;

namespace PrisaRio
{
    public class CUpload
    {
        /// <summary>
        /// Fixed URL paths; UrlUserFiles and UrlPublicData also bound which source files
        /// CopyImgSrcBackground may move or copy.
        /// </summary>
        public struct Const
        {
            public const string UploadedExtension_DotFile = ".file";
            public const string UrlDownload = "/tool/download.aspx";
            public const string UrlPopImage = "/tool/pop_image.aspx";
            public const string UrlUserFiles = "/ckfinder/userfiles/";
            public const string UrlUserFilesMp3 = "/ckfinder/userfiles/mp3/";
            public const string UrlPublicData = "/PublicData/";
        }

        public static string GetFolderByUploadType(UploadTypes UploadType)
        {
            return UploadTypesAttribute.GetAttribute(UploadType).Url;
        }

        /// <summary>
        /// Returns the second '_'-separated part of the enum member name, e.g. a member named
        /// Board_Image gives "Image" and A_B_C gives "B"; a name without '_' throws.
        /// </summary>
        public static string GetFieldNameByUploadType(UploadTypes UploadType)
        {
            string[] aName = UploadType.ToString().Split(new char[] { '_' });
            if (aName.Length >= 2)
            {
                return aName[1];
            }

            throw new Exception("UploadType 변수 이름에 '_'가 없습니다");
        }

        /// <summary>
        /// Example: UploadTypes.Temp with key 42 gives "Temp.42.file".
        /// </summary>
        public static string GetRealUploadFileName(UploadTypes UploadType, object Key)
        {
            string FileName = UploadType.ToString() + "." + Key.ToString() + Const.UploadedExtension_DotFile;
            return FileName;
        }

        public static string GetRealUploadFullUrl(UploadTypes UploadType, object Key)
        {
            return GetFolderByUploadType(UploadType) + "/" + GetRealUploadFileName(UploadType, Key);
        }

        public static string GetRealUploadFullPath(UploadTypes UploadType, object Key)
        {
            string FullUrl = GetRealUploadFullUrl(UploadType, Key);
            // MapPath goes through HttpContext.Current, so calling this outside a request fails.
            return HttpContext.Current.Server.MapPath(FullUrl);
        }

        public static string GetDownloadUrl(UploadTypes UploadType, object Key)
        {
            string Url = Const.UrlDownload;
            string QueryString = "UploadType=" + UploadType.ToString() + "&Key=" + Key.ToString();
            return Url + "?" + QueryString;
        }

        public static string GetHrefToPopImage(UploadTypes UploadType, object Key)
        {
            string Url = Const.UrlPopImage;
            string QueryString = "UploadType=" + UploadType.ToString() + "&Key=" + Key.ToString();
            string FullUrl = Url + "?" + QueryString;
            return GetHrefToPopImage(FullUrl);
        }

        public static string GetHrefToPopImage(string FullUrl)
        {
            // FullUrl is placed unchanged inside a single-quoted JavaScript string.
            return "javascript:CCommon.ShowPopImage('" + FullUrl + "');";
        }

        /// <summary>
        /// Moves the file stored under the Temp type with a string key to the destination type with
        /// an integer key; File.Move throws if the destination exists.
        /// </summary>
        public static void MoveTempFile(string KeySrc, UploadTypes UploadTypeDest, int KeyDest)
        {
            UploadTypes UploadTypeSrc = UploadTypes.Temp;
            string FullPathSrc = GetRealUploadFullPath(UploadTypeSrc, KeySrc);
            string FullPathDest = GetRealUploadFullPath(UploadTypeDest, KeyDest);
            File.Move(FullPathSrc, FullPathDest);
        }

        /// <summary>
        /// Runs four patterns in turn over Html: img src, the background attribute, CSS background
        /// or background-image url(), and param value. Each pass rebuilds Html, so later patterns
        /// see URLs already rewritten by earlier passes.
        /// </summary>
        public static string CopyImgSrcBackground(string Html, CopyImgSrcTypes CopyType, string FolderDestInUrl, bool UseOriginalName)
        {
            HttpServerUtility Server = HttpContext.Current.Server;
            string FolderDestFullPath = Server.MapPath(FolderDestInUrl);

            string PatternParam = "<\\s*param[^.]+value\\s*=\\s*['\"]?(?<Url>[^>\"']*)['\"]?\\s*.*/?>";
            string[] aPattern = new string[]
            {
                "<\\s*img[^.]+src\\s*=\\s*['\"]?(?<Url>[^>\"']*)['\"]?[^/>]*/?>",
                "\\s*background\\s*=\\s*['\"]?(?<Url>[^>\"']*)['\"]?\\s*.*/?>",
                "\\s*background(-image)?\\s*:\\s*url\\s*\\(['\"]?(?<Url>[^)\"']*)['\"]?\\).*/?>",
                PatternParam
            };

            for (int i = 0; i < aPattern.Length; i++)
            {
                StringBuilder sb = new StringBuilder();
                Regex r = new Regex(aPattern[i], RegexOptions.IgnoreCase);
                // IndexNext marks the end of the previous match; text between matches is copied
                // unchanged.
                int IndexNext = 0;

                for (Match m = r.Match(Html); m.Success; m = m.NextMatch())
                {
                    sb.Append(Html.Substring(IndexNext, m.Index - IndexNext));
                    IndexNext = m.Index + m.Length;

                    string UrlSrc = m.Groups["Url"].Value;
                    string UrlSrcReal = UrlSrc;
                    string FileNameDest = "";
                    // With UseOriginalName the file name from the URL is kept but
                    // percent-unescaped, e.g. .../a%20b.png gives "a b.png", and the source URL is
                    // rebuilt with that name so MapPath finds the file as stored on disk.
                    if (UseOriginalName)
                    {
                        FileNameDest = CPath.GetFileName(UrlSrc, '/');
                        string FileNameUnescaped = Uri.UnescapeDataString(FileNameDest);
                        if (FileNameDest != FileNameUnescaped)
                        {
                            UrlSrcReal = CPath.Combine(CPath.GetFolderName(UrlSrcReal, '/'), FileNameUnescaped, '/');
                            FileNameDest = FileNameUnescaped;
                        }
                    }
                    else
                    {
                        string NewName = Guid.NewGuid().ToString();
                        string Extension = Path.GetExtension(CPath.GetFileName(UrlSrc, '/'));
                        if (string.IsNullOrEmpty(Extension))
                        {
                            // New names are a GUID plus the source extension; when there is none,
                            // param matches get .swf and all others .png.
                            Extension = (aPattern[i] == PatternParam) ? ".swf" : ".png";
                        }
                        FileNameDest = NewName + Extension;
                    }

                    string UrlDest = CPath.Combine(FolderDestInUrl, FileNameDest, '/');

                    if ((CopyType == CopyImgSrcTypes.CopyStartsWithHttp) && UrlSrc.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string FullPathDestHttp = Server.MapPath(UrlDest);
                        if (!IsInFolder(FullPathDestHttp, FolderDestFullPath))
                        {
                            throw new Exception(FullPathDestHttp + " 경로가 " + FolderDestInUrl + " 폴더 밖에 있습니다.");
                        }
                        if (!IsPublicHost(UrlSrc))
                        {
                            throw new Exception(UrlSrc + " 주소가 내부 네트워크를 가리킵니다.");
                        }

                        // Replace changes every occurrence of UrlSrc inside the matched text, not
                        // only the captured group.
                        sb.Append(m.Value.Replace(UrlSrc, UrlDest));
                        Stream st = CNet.GetStreamFromUrl(UrlSrc);
                        byte[] aByte = CFile.GetByteFromStream(st);
                        CFile.WriteByteToFile(FullPathDestHttp, aByte);
                    }
                    else if ((CLang.In(CopyType, new object[] { CopyImgSrcTypes.MoveStartsWithUserFiles, CopyImgSrcTypes.CopyStartsWithUserFiles })
                                && UrlSrc.StartsWith(Const.UrlUserFiles, StringComparison.CurrentCultureIgnoreCase))
                            || CLang.In(CopyType, new object[] { CopyImgSrcTypes.MoveAllImgSrc, CopyImgSrcTypes.CopyAllImgSrc }))
                    {
                        // Reached in the UserFiles modes when the URL starts with UrlUserFiles,
                        // and in the All modes for any URL.
                        sb.Append(m.Value.Replace(UrlSrc, UrlDest));

                        string FullPathSrc = Server.MapPath(UrlSrcReal);
                        string FullPathDest = Server.MapPath(UrlDest);
                        if (!IsInFolder(FullPathDest, FolderDestFullPath))
                        {
                            throw new Exception(FullPathDest + " 경로가 " + FolderDestInUrl + " 폴더 밖에 있습니다.");
                        }
                        // Source limits: the UserFiles modes require the mapped source under
                        // UrlUserFiles, while the All modes accept UrlUserFiles or UrlPublicData.
                        if (CLang.In(CopyType, new object[] { CopyImgSrcTypes.MoveStartsWithUserFiles, CopyImgSrcTypes.CopyStartsWithUserFiles })
                            && !IsInFolder(FullPathSrc, Server.MapPath(Const.UrlUserFiles)))
                        {
                            throw new Exception(FullPathSrc + " 경로가 " + Const.UrlUserFiles + " 폴더 밖에 있습니다.");
                        }
                        if (CLang.In(CopyType, new object[] { CopyImgSrcTypes.MoveAllImgSrc, CopyImgSrcTypes.CopyAllImgSrc })
                            && !IsInFolder(FullPathSrc, Server.MapPath(Const.UrlUserFiles)) && !IsInFolder(FullPathSrc, Server.MapPath(Const.UrlPublicData)))
                        {
                            throw new Exception(FullPathSrc + " 경로가 " + Const.UrlUserFiles + " 또는 " + Const.UrlPublicData + " 폴더 밖에 있습니다.");
                        }
                        try
                        {
                            // File.Move and File.Copy throw when the destination exists, so with
                            // original names the old file is removed first; GUID names are new
                            // each time.
                            if (UseOriginalName && File.Exists(FullPathDest))
                            {
                                File.Delete(FullPathDest);
                            }

                            if (CLang.In(CopyType, new object[] { CopyImgSrcTypes.MoveStartsWithUserFiles, CopyImgSrcTypes.MoveAllImgSrc }))
                            {
                                File.Move(FullPathSrc, FullPathDest);
                            }
                            else if (CLang.In(CopyType, new object[] { CopyImgSrcTypes.CopyStartsWithUserFiles, CopyImgSrcTypes.CopyAllImgSrc }))
                            {
                                File.Copy(FullPathSrc, FullPathDest);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Rethrows with both paths and the copy type added to the original
                            // message.
                            throw new Exception(string.Format("FullPathSrc: {0}, FullPathDest: {1}, CopyType: {2}\r\n{3}",
                                FullPathSrc, FullPathDest, CopyType, ex.Message));
                        }
                    }
                    else
                    {
                        sb.Append(m.Value);
                    }
                }

                // Appends the text after the last match; with no matches IndexNext is 0 and the
                // whole Html is kept.
                if (IndexNext < Html.Length)
                {
                    sb.Append(Html.Substring(IndexNext));
                }

                Html = sb.ToString();
            }

            return Html;
        }

        private static bool IsInFolder(string FullPath, string FolderFullPath)
        {
            string Folder = Path.GetFullPath(FolderFullPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(FullPath).StartsWith(Folder, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsPublicHost(string Url)
        {
            foreach (IPAddress Address in Dns.GetHostAddresses(new Uri(Url).DnsSafeHost))
            {
                IPAddress Ip = Address.IsIPv4MappedToIPv6 ? Address.MapToIPv4() : Address;
                byte[] aByte = Ip.GetAddressBytes();
                if (IPAddress.IsLoopback(Ip) || Ip.IsIPv6LinkLocal || Ip.IsIPv6SiteLocal || (aByte.Length == 16 && (aByte[0] & 0xFE) == 0xFC)
                    || (aByte.Length == 4 && (aByte[0] == 0 || aByte[0] == 10 || (aByte[0] == 172 && aByte[1] >= 16 && aByte[1] <= 31)
                        || (aByte[0] == 192 && aByte[1] == 168) || (aByte[0] == 169 && aByte[1] == 254))))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the folder attached to the upload type as the destination.
        /// </summary>
        public static string CopyImgSrcBackground(string Html, CopyImgSrcTypes CopyType, UploadTypes Type, bool UseOriginalName)
        {
            string FolderDestInUrl = GetFolderByUploadType(Type);
            return CopyImgSrcBackground(Html, CopyType, FolderDestInUrl, UseOriginalName);
        }

        public static void CopyUploaded(UploadTypes UploadType, object KeyFrom, object KeyTo)
        {
            CopyUploaded(UploadType, UploadType, KeyFrom, KeyTo);
        }

        /// <summary>
        /// Throws if the destination file already exists instead of overwriting it.
        /// </summary>
        public static void CopyUploaded(UploadTypes UploadTypeFrom, UploadTypes UploadTypeTo, object KeyFrom, object KeyTo)
        {
            string FullPathFrom = GetRealUploadFullPath(UploadTypeFrom, KeyFrom);
            string FullPathTo = GetRealUploadFullPath(UploadTypeTo, KeyTo);
            if (File.Exists(FullPathTo))
            {
                throw new Exception(FullPathTo + " 파일이 존재합니다.");
            }

            File.Copy(FullPathFrom, FullPathTo);
        }
    }
}
