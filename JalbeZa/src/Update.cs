/*
 * Pulls files onto a client and builds on a server the XML table of contents (TOC) that describes
 * them. On the client, GetTocFromUrl finds the first update URL that serves a usable TOC.
 * GetUpdateInfo then turns its elements into CUpdateInfo entries for the items whose local copy is
 * out of date. UpdateFile then creates shortcuts, downloads, unzips, registers and runs those
 * entries in order, reporting progress through the MsgChanged, StateChanged and FailedToUpdate
 * delegates. On the server, GetToc expands each TOC element through GetElemList, stamping version
 * or date/size attributes, splitting a folder into per-file elements or replacing it with a cached
 * "_AU_" zip. The date and size stamped on the server are what the client later compares in
 * GetIsUpdateRequired and writes back after a download.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using ICSharpCode.SharpZipLib.Checksums;
using ICSharpCode.SharpZipLib.Zip;
using IWshRuntimeLibrary;

namespace JalbeZa
{
    public  enum UnitType
    {
        VbTwip,
        Point,
        Pixel,
        Character,
        Inch,
        Millimeter,
        Centimeter
    }

    /// <summary>
    /// Holds the client update steps (instance methods sharing the three delegate fields) and the
    /// server TOC builders (static methods that need an ASP.NET request context).
    /// </summary>
    public class CUpdate
    {
        public const string drAutoUpdate = "AutoUpdate";
        /// <summary>
        /// Base name of the temporary .exe that GetUpdateInfo writes to, instead of the target,
        /// when an entry would overwrite the running executable.
        /// </summary>
        public const string drAutoUpdate2 = "AutoUpdate2";

        /// <summary>
        /// Receives a status text together with the 1-based index of the entry being processed and
        /// the entry count; UpdateFile null-checks it before every call.
        /// </summary>
        public CUpdate.MsgChangedEventHandler MsgChanged;

        //이벤트 핸들러 정의
        public delegate void MsgChangedEventHandler(string Msg, int Current, int Total);
        /// <summary>
        /// Signature of the handler that UpdateFile attaches to CNet.OnStateChanged, so download
        /// state comes from CNet rather than from this class.
        /// </summary>
        public delegate void StateChangedEventHandler(string PathFile, DownloadState State, long FileSize);
        public delegate void FailedToUpdateEventHandler(string Log);

        //이벤트 정의
        public CUpdate.StateChangedEventHandler StateChanged;

        /// <summary>
        /// Called by UpdateFile's outer catch with the exception text and, when an entry was being
        /// processed, a dump of that entry's fields.
        /// </summary>
        public CUpdate.FailedToUpdateEventHandler FailedToUpdate;

        /// <summary>
        /// Tries the base URLs in array order and returns the TOC text from the first one that
        /// answers with usable content, setting UpdateUrlIs to that base. A URL is skipped when the
        /// request throws, when the text holds an %ERROR% marker or the compile-error phrase, or
        /// when it is empty. ErrMsgIs keeps only the most recent failure. If every URL fails, the
        /// method returns "" and UpdateUrlIs stays "".
        /// </summary>
        public string GetTocFromUrl(string[] aUpdateUrl, string ServerFileName,
            out string UpdateUrlIs, out string ErrMsgIs)
        {
            UpdateUrlIs = "";
            ErrMsgIs = "";

            for (int i = 0, loopTo = aUpdateUrl.Length - 1; i <= loopTo; i++)
            {
                string TocUrl = aUpdateUrl[i] + "/" + ServerFileName;
                string Toc = "";

                try
                {
                    Toc = CNet.GetTextFromUrl(TocUrl);
                }
                catch (Exception excp)
                {
                    ErrMsgIs = excp.Message;
                    continue;
                }

                // The marker test is case-insensitive through ToUpper. The message is whatever
                // follows the first space: "%ERROR% no file" gives "no file". With no space at
                // all, IndexOf gives -1 and Substring(0) keeps the whole text.
                if (Toc.ToUpper().IndexOf("%ERROR%") != -1)
                {
                    ErrMsgIs = Toc.Substring(Toc.IndexOf(" ") + 1);
                }
                else if ((Toc == ""))
                {
                    ErrMsgIs = "서버의 " + ServerFileName + " 파일을 읽을 수 없으므로 최신 버전이 아닙니다. " +
                                        "다음의 경우인 지 확인하십시오.\r\n\r\n" +
                                        "1. 인터넷 연결이 끊어진 경우. -> 인터넷에 다시 연결 후 실행하십시오.\r\n\r\n" +
                                        "2. 서버가 다운된 경우. -> 관리자에게 문의하십시오.";
                }
                else if (Toc.IndexOf("컴파일 오류") != -1)
                {
                    ErrMsgIs = "서버의 " + ServerFileName + " 파일에서 다음 오류가 발생했으므로 최신 버전이 아닙니다. " +
                                        "관리자에게 문의하십시오.\r\n\r\n" + Toc;
                }
                else
                {
                    UpdateUrlIs = aUpdateUrl[i];
                    return Toc;
                }
            }

            return "";
        }

        /// <summary>
        /// Builds one CUpdateInfo per TOC child element that needs an update. An empty TOC gives
        /// null rather than an empty array. Malformed XML makes LoadXml throw, and a non-element
        /// child node (such as a comment) makes the cast throw InvalidCastException.
        /// </summary>
        public CUpdateInfo[] GetUpdateInfo(string UpdateUrl, string MainPath, string Toc)
        {
            if ((Toc == ""))
            {
                return null;
            }

            CUpdateInfo[] aUI;
            // Index of the last filled slot; it starts at -1 so the first kept entry lands in slot
            // 0, and if nothing is kept the final Resize gives a zero-length array.
            int UICount = -1;

            XmlDocument xml = new XmlDocument();

            xml.LoadXml(Toc);
            XmlElement elemRoot = xml.DocumentElement;
            // Sized for the worst case where every child is kept; the unused tail is cut off at
            // the end.
            aUI = new CUpdateInfo[elemRoot.ChildNodes.Count];
            int loopTo = elemRoot.ChildNodes.Count - 1;

            for (int i = 0; i <= loopTo; i++)
            {
                XmlElement elemChild = (XmlElement)elemRoot.ChildNodes[i];

                // A type attribute other than "shortcut" or "folder", or no type attribute at all,
                // is handled as a plain file.
                bool IsShortcut = elemChild.GetAttribute("type") == "shortcut";
                bool IsFolder = elemChild.GetAttribute("type") == "folder";

                string FileName = elemChild.GetAttribute("filename");

                //나중에 올 것이기 때문에 \\ 문자가 들어가더라도 문제되지 않음.
                string FolderToUpdate =
                    CPath.GetVariableReplacedFolder(elemChild.GetAttribute("path"),
                        MainPath, FileName);
                // Trailing backslashes are removed so the join below inserts exactly one
                // separator; server-expanded folder entries can end in "\" when the file sits
                // directly in the folder.
                FolderToUpdate = FolderToUpdate.TrimEnd('\\');

                string TargetPath = "";
                string IconLocation = "";
                string Arguments = "";
                string Description = "";

                string OverwriteBy = "";
                bool Register = false;
                bool RunAfter = false;
                bool AskBeforeRun = false;
                bool IsSelfUpdate = false;
                string MsgBeforeRun = "";

                string Version = "";
                string YYYYMMDDHHNNSS = "";
                long Size = 0L;

                bool IsZip = false;

                // Only shortcut entries resolve target and icon paths against MainPath. Only file
                // entries read the overwrite mode and the flags, each of which is true only for
                // the exact text "1".
                if (IsShortcut)
                {
                    TargetPath = CPath.GetVariableReplacedFolder(elemChild.GetAttribute("target_path"),
                        MainPath, "");
                    IconLocation = CPath.GetVariableReplacedFolder(elemChild.GetAttribute("icon_location"),
                        MainPath, "");
                    Arguments = elemChild.GetAttribute("arguments");
                    Description = elemChild.GetAttribute("description");
                }
                else
                {
                    OverwriteBy = elemChild.GetAttribute("overwriteby");
                    Register = elemChild.GetAttribute("register").Equals("1");
                    RunAfter = elemChild.GetAttribute("runafter").Equals("1");
                    AskBeforeRun = elemChild.GetAttribute("askbeforerun").Equals("1");
                    MsgBeforeRun = elemChild.GetAttribute("msgbeforerun");

                    IsZip = elemChild.GetAttribute("zip").Equals("1");
                }

                string FolderUrl = "";
                if (IsFolder)
                {
                    FolderUrl = elemChild.GetAttribute("folder");
                    // Trailing slashes are stripped so "bin/" and "bin" both produce UpdateUrl
                    // "U/bin" when the base is "U"; server expansion of top-level files produces
                    // the trailing-slash form.
                    FolderUrl = FolderUrl.TrimEnd('/');
                }
                else
                {
                    FolderUrl = "";
                }

                string PathFileToUpdate = FolderToUpdate + "\\" + FileName;

                bool IsUpdateRequired = false;
                // Shortcuts skip every comparison and are always rewritten.
                if (IsShortcut)
                {
                    IsUpdateRequired = true;
                }
                else
                {
                    // This switch is case-sensitive, while GetIsUpdateRequired lowercases the
                    // mode. Any mode other than "version" or "date" (case-insensitively),
                    // including an empty one, makes that call throw.
                    switch (OverwriteBy ?? "")
                    {
                        case "version":
                            Version = elemChild.GetAttribute("version");
                            break;

                        case "date":
                            YYYYMMDDHHNNSS = elemChild.GetAttribute("yyyymmddhhnnss");
                            // Non-numeric or missing size becomes 0, which turns off the size
                            // check in GetIsUpdateRequired.
                            Size = CFindRep.IfNotNumberThen0(elemChild.GetAttribute("size"));
                            break;
                    }

                    // Compared against the real target path, before any redirect to the temporary
                    // self-update file.
                    IsUpdateRequired = GetIsUpdateRequired(OverwriteBy, Version, YYYYMMDDHHNNSS, Size, PathFileToUpdate);

                    // The lowercased target is matched against the path CInfo gives for the
                    // executing assembly. On a match, the download goes to AutoUpdate2.exe in the
                    // same folder so the running executable is not written over.
                    IsSelfUpdate = (PathFileToUpdate.ToLower() == CInfo.GetAppPathFile(System.Reflection.Assembly.GetExecutingAssembly()));
                    if (IsSelfUpdate)
                    {
                        //임시 파일로 업데이트.
                        PathFileToUpdate = FolderToUpdate + "\\" + drAutoUpdate2 + ".exe";
                    }
                }

                // Entries that do not need updating are dropped entirely, so the result can be
                // shorter than the TOC.
                if (IsUpdateRequired)
                {
                    UICount++;
                    aUI[UICount] = new CUpdateInfo();

                    aUI[UICount].IsShortcut = IsShortcut;
                    aUI[UICount].FileName = FileName;
                    aUI[UICount].PathFileToUpdate = PathFileToUpdate;

                    if (IsShortcut)
                    {
                        aUI[UICount].TargetPath = TargetPath;
                        aUI[UICount].IconLocation = IconLocation;
                        aUI[UICount].Arguments = Arguments;
                        aUI[UICount].Description = Description;
                    }
                    else
                    {
                        //업데이트 url에서 파일의 폴더 경로를 반영해줌.
                        aUI[UICount].UpdateUrl = UpdateUrl + (!(FolderUrl == "") ? "/" + FolderUrl : "");

                        // The URL set just above already includes the entry's subfolder, which
                        // UpdateFile appends the file name to.
                        aUI[UICount].IsSelfUpdate = IsSelfUpdate;
                        aUI[UICount].Register = Register;
                        aUI[UICount].OverwriteBy = OverwriteBy;
                        aUI[UICount].YYYYMMDDHHNNSS = YYYYMMDDHHNNSS;
                        aUI[UICount].RunAfter = RunAfter;
                        aUI[UICount].AskBeforeRun = AskBeforeRun;
                        aUI[UICount].MsgBeforeRun = MsgBeforeRun;

                        aUI[UICount].IsZip = IsZip;
                    }
                }
            }

            // Cuts the array to the kept entries: with UICount at 2, the length becomes 3.
            Array.Resize(ref aUI, UICount + 1);

            return aUI;
        }

        /// <summary>
        /// Processes the entries in order. Each step that fails locally shows a message box and
        /// either continues with the next step or skips to the next entry. An exception outside
        /// those local catches ends the whole run and goes to FailedToUpdate. GroupPathToOpenIs
        /// ends as the folder of the last shortcut written. PathFileToRunIs is set only when a
        /// self-update entry is reached, and the method returns right there, leaving later entries
        /// unprocessed.
        /// </summary>
        public void UpdateFile(string MainPathFile, CUpdateInfo[] aUI, out string PathFileToRunIs, out string GroupPathToOpenIs)
        {
            PathFileToRunIs = "";
            GroupPathToOpenIs = "";

            CUpdateInfo ui = null;
            int total = aUI.Length;

            try
            {
                // One CNet serves every download, so the StateChanged handler is attached once for
                // the whole run.
                CNet net = new CNet();
                if ((StateChanged != null))
                {
                    net.OnStateChanged += new CNet.StateChanged(StateChanged);
                }

                for (int i = 0, loopTo = aUI.Length - 1; i <= loopTo; i++)
                {
                    ui = aUI[i];
                    int current = i + 1;

                    // The extension is compared against bare "tlb" and "reg" below, with case
                    // ignored.
                    string FileExt = CPath.GetExtFromFileExt(ui.FileName);

                    //폴더가 없으면 생성한다.
                    if ((!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(ui.PathFileToUpdate))))
                    {
                        // Creates the target folder, including any missing parents, before
                        // anything is written into it.
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(ui.PathFileToUpdate));
                    }

                    // The existing component is unregistered before it is overwritten. Type
                    // libraries are excluded here and again at registration. A failure is only
                    // reported, and the update goes on.
                    if ((ui.Register) && (((ui.PathFileToUpdate != "") && (FileExt.ToLower() != "tlb"))))
                    {
                        if ((MsgChanged != null))
                        {
                            MsgChanged(ui.FileName + " 레지스트리에서 삭제 중...", current, total);
                        }

                        try
                        {
                            CRegComponent.Unregister(ui.PathFileToUpdate);
                        }
                        catch (Exception excp)
                        {
                            string MsgErr = ui.PathFileToUpdate + "가(이) 다음 이유로 레지스트리에서 삭제되지 못했습니다." +
                                            "\n\n" + excp.Message;

                            MessageBox.Show(MsgErr, "알림",
                                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }

                    if (ui.IsShortcut)
                    {
                        // Overwritten by each shortcut entry, so only the last one's folder is
                        // returned.
                        GroupPathToOpenIs = System.IO.Path.GetDirectoryName(ui.PathFileToUpdate);

                        if ((MsgChanged != null))
                        {
                            MsgChanged(ui.FileName + " 바로가기 생성 중...", current, total);
                        }                       

                        string Err = "";

                        // A failed shortcut skips all remaining steps for this entry (unzip,
                        // registry, run) through the continue below.
                        if (!CFile.CreateShortcutDetail(ui.PathFileToUpdate, ui.TargetPath, ui.IconLocation, ui.Arguments, ui.Description, out Err))
                        {
                            Err = "다음 에러 때문에 " + ui.PathFileToUpdate + " 바로가기가 생성되지 않았습니다.\r\n\r\n" + Err;

                            MessageBox.Show(Err, "알림",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button1);

                            continue;
                        }
                    }
                    else
                    {
                        //일반 파일인 경우.

                        if ((MsgChanged != null))
                        {
                            MsgChanged(ui.FileName + " 다운로드 중...(" + ui.PathFileToUpdate + ") ", current, total);
                        }

                        try
                        {
                            // The file is fetched from the entry's UpdateUrl plus "/" plus its
                            // name.
                            net.DownloadFile(ui.UpdateUrl + "/" + ui.FileName, ui.PathFileToUpdate, true);
                        }
                        catch (Exception excp)
                        {
                            // For an .exe, a second download goes to a numbered path from
                            // CFile.GetNumberedFullPath. If that also throws, the exception leaves
                            // this catch and ends the whole run. Whether or not it succeeds, the
                            // first error is shown and the entry's later steps are skipped.
                            if (ui.FileName.EndsWith(".exe"))
                            {
                                net.DownloadFile(ui.UpdateUrl + "/" + ui.FileName, CFile.GetNumberedFullPath(ui.PathFileToUpdate), true);
                            }
                            
                            MessageBox.Show(excp.Message, "알림",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button1);

                            continue;
                        }
                    }

                    //다운로드 완료 후 압축인 경우 다시 풀어준다.
                    if ((ui.IsZip))
                    {
                        // The downloaded archive is copied aside and extracted from the copy into
                        // the target's folder. The copy is then written back over the target, so
                        // the file on disk is the archive again, with the size the server stamped
                        // for the zip, and the date step below can stamp it for the next
                        // comparison.
                        if ((MsgChanged != null))
                        {
                            MsgChanged(ui.FileName + " 압축 해제 중...", current, total);
                        }

                        string PathFileZipTemp = CFile.GetNumberedFullPath(ui.PathFileToUpdate);
                        System.IO.File.Copy(ui.PathFileToUpdate, PathFileZipTemp);

                        try
                        {
                            FastZip zip = new FastZip();
                            // An empty filter extracts every entry, overwriting files of the same
                            // name in the target folder.
                            zip.ExtractZip(PathFileZipTemp, System.IO.Path.GetDirectoryName(ui.PathFileToUpdate), "");

                            System.IO.File.Copy(PathFileZipTemp, ui.PathFileToUpdate, true);
                            System.IO.File.Delete(PathFileZipTemp);
                        }
                        catch (Exception)
                        {
                            string MsgErr = ui.PathFileToUpdate + "이 압축 해제되지 못했습니다.";

                            MessageBox.Show(MsgErr, "알림",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button1);
                        }
                    }

                    if ((FileExt.ToLower() == "reg"))
                    {
                        if ((MsgChanged != null))
                        {
                            MsgChanged(ui.FileName + " 레지스트리 파일 등록 중...", current, total);
                        }

                        // The .reg file is passed quoted so paths with spaces stay one argument.
                        // The call waits through CProc.WaitUntilExitProc before the next step.
                        int PID = System.Diagnostics.Process.Start("RegEdit.exe",
                            "\"" + ui.PathFileToUpdate + "\"").Id;
                        CProc.WaitUntilExitProc(PID, 1);
                    }

                    // Exact, case-sensitive comparison with the caller's main executable path.
                    if ((ui.PathFileToUpdate == MainPathFile))
                    {
                        if ((MsgChanged != null))
                        {
                            MsgChanged(ui.FileName + " 참조하는 바로가기의 아이콘 변경 중...", current, total);
                        }

                        //실행 파일의 경우 바로가기가 있으면 바로가기 아이콘을 바꾸어줌.
                        ChangeShortcutIconWithExeIcon(CPath.GetFolderName(ui.PathFileToUpdate),
                            ui.FileName);
                    }

                    //날짜가 우선인 경우 날짜를 변경.
                    if ((ui.OverwriteBy == "date"))
                    {
                        // Sets the local write time to the TOC stamp so the next date comparison
                        // in GetIsUpdateRequired sees the two as equal.
                        if ((MsgChanged != null))
                        {
                            MsgChanged(ui.FileName + " 파일의 날짜 변경 중...", current, total);
                        }

                        System.IO.File.SetLastWriteTime(ui.PathFileToUpdate,
                            CDateTime.GetDateFromYYYYMMDDHHNNSS(ui.YYYYMMDDHHNNSS));
                    }

                    //레지스트리 등록.
                    if (((ui.Register) & (FileExt.ToLower() != "tlb")))
                    {
                        // Registration runs after the new file is in place, mirroring the
                        // unregister step above.
                        if ((MsgChanged != null))
                        {
                            MsgChanged(ui.FileName + " 레지스트리에 등록 중...", current, total);
                        }

                        try
                        {
                            CRegComponent.Register(ui.PathFileToUpdate);
                        }
                        catch (Exception)
                        {
                            string MsgErr = ui.PathFileToUpdate + "이 레지스트리에 등록되지 못했습니다.";

                            MessageBox.Show(MsgErr, "알림",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button1);
                        }
                    }

                    //실행 파일인 경우 실행. 시스템 파일의 경우 건너 뜀.
                    if ((ui.RunAfter))
                    {
                        // Defaults to Yes so entries without askbeforerun start without a prompt.
                        DialogResult DR = DialogResult.Yes;
                        if ((ui.AskBeforeRun))
                        {
                            DR = MessageBox.Show(ui.MsgBeforeRun, "확인",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1);
                        }

                        if ((DR == DialogResult.Yes))
                        {
                            System.Diagnostics.Process.Start(ui.PathFileToUpdate);
                        }
                    }

                    //임시 파일로 다운로드 했다면 다운로드가 끝날 때까지 기다린다.
                    if ((ui.IsSelfUpdate))
                    {
                        // The temporary executable must exist before the caller is told to run it.
                        if ((MsgChanged != null))
                        {
                            MsgChanged(ui.PathFileToUpdate + " 파일의 생성을 기다리는 중...", current, total);
                        }

                        CFile.WaitForFileCreation(ui.PathFileToUpdate);
                        // Returns a full command line, not just a path: the temporary exe, then
                        // "/u" with this entry's UpdateUrl and "/m" with MainPathFile, all
                        // unquoted.
                        PathFileToRunIs = ui.PathFileToUpdate + " /u " + ui.UpdateUrl + " /m " + MainPathFile;
                        // Stops here, so entries after the self-update one are not processed in
                        // this call.
                        return;
                    }
                }
            }
            catch (Exception excp)
            {
                string err = "";

                // A null ui means the failure came before the first entry was picked up, so only
                // the exception is reported.
                if ((ui != null))
                {
                    err = err + excp.Message + "\r\n" + excp.StackTrace;
                    err = err + "Arguments: " + ui.Arguments + "\r\n";
                    err = err + "AskBeforeRun: " + ui.AskBeforeRun + "\r\n";
                    err = err + "Description: " + ui.Description + "\r\n";
                    err = err + "FileName: " + ui.FileName + "\r\n";
                    err = err + "IconLocation: " + ui.IconLocation + "\r\n";
                    err = err + "IsSelfUpdate: " + ui.IsSelfUpdate + "\r\n";
                    err = err + "IsShortcut: " + ui.IsShortcut + "\r\n";
                    err = err + "MsgBeforeRun: " + ui.MsgBeforeRun + "\r\n";
                    err = err + "OverwriteBy: " + ui.OverwriteBy + "\r\n";
                    err = err + "PathFileToUpdate: " + ui.PathFileToUpdate + "\r\n";
                    err = err + "Register: " + ui.Register + "\r\n";
                    err = err + "RunAfter: " + ui.RunAfter + "\r\n";
                    err = err + "TargetPath: " + ui.TargetPath + "\r\n";
                    err = err + "UpdateURL: " + ui.UpdateUrl + "\r\n";
                    err = err + "YYYYMMDDHHNNSS: " + ui.YYYYMMDDHHNNSS + "\r\n";
                }
                else
                {
                    err = excp.Message + "\r\n" + excp.StackTrace;
                }

                FailedToUpdate(err);
            }
        }

        private bool GetIsUpdateRequired(string OverwriteBy, string VersionSrc, string YYYYMMDDHHNNSSSrc,
            long SizeSrc, string PathFileToUpdate)
        {
            bool IsUpdateRequired = false;

            switch (OverwriteBy.ToLower())
            {
                // Both sides go through CFindRep.GetNumberFromVersionInfo, and only a strictly
                // higher server number triggers an update, so an equal or lower server version is
                // never installed.
                case "version":
                    string Version = "";

                    if (!System.IO.File.Exists(PathFileToUpdate))
                    {
                        Version = "0.0.0.0";
                    }
                    else
                    {
                        // The local version is rebuilt from the product version parts, the same
                        // way SetOverwriteBy builds the server value.
                        FileVersionInfo FVI = FileVersionInfo.GetVersionInfo(PathFileToUpdate);
                        Version = FVI.ProductMajorPart + "." + FVI.ProductMinorPart + "." + FVI.ProductBuildPart + "." +
                                  FVI.ProductPrivatePart;
                    }

                    long NumVersionSrc = CFindRep.GetNumberFromVersionInfo(VersionSrc);
                    long NumVersionDst = CFindRep.GetNumberFromVersionInfo(Version);

                    IsUpdateRequired = (NumVersionSrc > NumVersionDst);
                    break;

                case "date":
                    string YYYYMMDDHHNNSSDst = "";
                    long Size = 0L;

                    if (!System.IO.File.Exists(PathFileToUpdate))
                    {
                        YYYYMMDDHHNNSSDst = "19000101010101";
                        Size = 0L;
                    }
                    else
                    {
                        FileInfo FilI = new FileInfo(PathFileToUpdate);
                        YYYYMMDDHHNNSSDst = FilI.LastWriteTime.ToString("yyyyMMddHHmmss");
                        Size = FilI.Length;
                    }

                    // Only the first 12 characters (down to minutes) are compared, so stamps that
                    // differ only in their last two digits (seconds) count as equal. A server
                    // stamp shorter than 12 characters makes Substring throw
                    // ArgumentOutOfRangeException.
                    IsUpdateRequired = (YYYYMMDDHHNNSSSrc.Substring(0, 12) !=
                                        YYYYMMDDHHNNSSDst.Substring(0, 12));

                    // When the stamps match and the server gave a nonzero size, a size difference
                    // alone still forces the update.
                    if ((!IsUpdateRequired & (SizeSrc != 0L)))
                    {
                        IsUpdateRequired = (SizeSrc != Size);
                    }
                    break;
                // Any other mode, including an empty one, aborts with an exception, which
                // UpdateFile's outer catch reports.
                default:
                    Exception excp = new Exception("OverwriteBy 값이 잘못되었습니다.");
                    throw excp;
            }

            return IsUpdateRequired;
        }

        /// <summary>
        /// Points existing shortcuts at the updated executable's icon. The shortcut must be named
        /// after the executable without its extension. In each of the four shell folders, only the
        /// first matching .lnk that CFile.FindFirstFile returns is changed.
        /// </summary>
        private void ChangeShortcutIconWithExeIcon(string ExePath, string ExeFile)
        {
            //exe확장자를 뺌.
            string ExeName = CPath.GetFileFromFileExt(ExeFile);

            //바로가기 경로들
            string[] aPathToFind =
            {
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                "\\Microsoft\\Internet Explorer\\Quick Launch",
                Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                Environment.GetFolderPath(Environment.SpecialFolder.Programs),
                Environment.GetFolderPath(Environment.SpecialFolder.StartMenu)
            };

            WshShell shell = new WshShellClass();

            for (int i = 0, loopTo = aPathToFind.Length - 1; i <= loopTo; i++)
            {
                FileInfo FilI = CFile.FindFirstFile(aPathToFind[i], ExeName + ".lnk", true);

                if (FilI != null)
                {
                    string PathFile = FilI.FullName;
                    // CreateShortcut on an existing .lnk path loads that shortcut, so only the
                    // icon changes before it is saved.
                    IWshRuntimeLibrary.WshShortcut shortcut = (WshShortcut)shell.CreateShortcut(PathFile);

                    shortcut.IconLocation = ExePath + "\\" + ExeFile;
                    shortcut.Save();
                }
            }
        }

        /// <summary>
        /// Writes a new shortcut at PathFileDest. Only the arguments are copied from the source;
        /// the target is the one given, and the description is the source file's name without
        /// extension.
        /// </summary>
        public static void CopyShortCut(string PathFileSrc, string PathFileDest, string TargetPath)
        {
            WshShell shell = new WshShellClass();

            WshShortcut shortcut = (WshShortcut)shell.CreateShortcut(PathFileSrc);
            WshShortcut shortcutNew = (WshShortcut)shell.CreateShortcut(PathFileDest);

            shortcutNew.Arguments = shortcut.Arguments;
            shortcutNew.TargetPath = TargetPath;
            shortcutNew.Description = CPath.GetFileFromFileExt(CPath.GetFileName(PathFileSrc));

            shortcutNew.Save();
        }

        /// <summary>Toc파일에 에러 메시지가 있으면 출력하고 없으면 목록을 출력한다.</summary>
        public static string GetToc(string TocFullPath, out string ErrMsgIs)
        {
            // Builds the TOC that clients download, as text. The root is always <body>, whatever
            // root the source file uses. An XML parse error returns "" with the parser message,
            // and any other failure returns "" with the message plus stack trace.
            ErrMsgIs = "";
            try
            {
                string Contents = "";
                // The EUC-KR declaration is only text here; this method returns a string and does
                // not encode it.
                Contents += "<?xml version=\"1.0\" encoding=\"EUC-KR\"?>\r\n";
                Contents += "<body>\r\n";

                XmlDocument xml = new XmlDocument();

                try
                {
                    xml.Load(TocFullPath);
                }
                catch (XmlException excp)
                {
                    ErrMsgIs = excp.Message.ToString();
                    return "";
                }
                XmlElement elemRoot = xml.DocumentElement;
                int loopTo = elemRoot.ChildNodes.Count - 1;

                for (int i = 0; i <= loopTo; i++)
                {
                    // A child node that is not an element fails this cast and is reported through
                    // the outer catch.
                    XmlElement elemChild = (XmlElement)elemRoot.ChildNodes[i];

                    Hashtable tabElemList = GetElemList(elemChild);

                    // Hashtable enumeration order is unspecified, so the per-file elements from
                    // one folder can come out in any order.
                    foreach (DictionaryEntry item in tabElemList)
                    {
                        XmlElement Elem = (XmlElement)item.Value;

                        Contents = Contents + Elem.OuterXml + "\r\n";

                    }
                }

                Contents += "</body>\r\n";

                return Contents;
            }
            catch (Exception excp)
            {
                ErrMsgIs = "GetToc " + excp.Message + excp.StackTrace;
                return "";
            }
        }

        /// <summary>
        /// Expands one TOC element into the elements sent to clients, keyed by the element itself.
        /// Shortcuts pass through unchanged. Files and zips get stamped with version or date/size.
        /// A folder becomes either one zip file element or one cloned element per allowed file.
        /// Missing or disallowed files yield no elements. The element passed in is modified in
        /// place.
        /// </summary>
        private static Hashtable GetElemList(XmlElement ElemChild)
        {
            string type = ElemChild.GetAttribute("type");

            bool isZip = (ElemChild.GetAttribute("zip") == "1");
            bool isOverWriteByDate = (ElemChild.GetAttribute("overwriteby") == "date");
            string DisallowedFileList = ElemChild.GetAttribute("disallowed_file_list");

            string[] aDisallowedFile = null;

            // Entries are separated by ';'. Each piece is matched as a substring of file names in
            // GetAllowedForUpdate.
            if (!string.IsNullOrEmpty(DisallowedFileList))
            {
                aDisallowedFile = DisallowedFileList.Split(';');
            }

            Hashtable tabElem = new Hashtable();

            // Needs a live ASP.NET request: MapPath resolves the filename and folder attributes
            // relative to it.
            HttpServerUtility Server = HttpContext.Current.Server;

            switch (type.ToLower())
            {
                case "shortcut":
                    tabElem.Add(ElemChild, ElemChild);
                    break;

                case "file":
                    //해당 경로와 파일 객체만 가져옴.
                    string PathFile = Server.MapPath(ElemChild.GetAttribute("filename"));

                    if ((!GetAllowedForUpdate(PathFile, aDisallowedFile)))
                    {
                        break;
                    }

                    FileInfo FilI = new FileInfo(PathFile);

                    if ((isZip))
                    {
                        // The zip is always stamped by date, whatever overwriteby the element had,
                        // so the client compares zip time and size.
                        FilI = GetZipped(FilI, false, true, null);

                        ElemChild.SetAttribute("filename", FilI.Name);
                        ElemChild.SetAttribute("overwriteby", "date");
                        ElemChild = SetOverwriteBy(FilI, ElemChild, true);
                    }
                    else
                    {
                        ElemChild = SetOverwriteBy(FilI, ElemChild, isOverWriteByDate);
                    }

                    tabElem.Add(ElemChild, ElemChild);
                    break;

                case "folder":
                    // The folder attribute is used both as a local path here and as the URL
                    // subfolder the client downloads from.
                    string PathFolder = Server.MapPath(ElemChild.GetAttribute("folder"));

                    if ((isZip))
                    {
                        // A zipped folder collapses into a single file element named after the
                        // cached zip, stamped by date.
                        FilI = GetZipped(new FileInfo(PathFolder), true, true, aDisallowedFile);
                        if (FilI == null)
                        {
                            break;
                        }

                        ElemChild.SetAttribute("type", "file");
                        ElemChild.SetAttribute("overwriteby", "date");
                        ElemChild.SetAttribute("filename", FilI.Name);

                        ElemChild = SetOverwriteBy(FilI, ElemChild, true);

                        tabElem.Add(ElemChild, ElemChild);
                        break;
                    }

                    //해당 폴더에 속해있는 파일을 각각 다운로드 받도록 한다.
                    DirectoryInfo FolI = new DirectoryInfo(PathFolder);

                    // A missing folder produces no elements.
                    if ((FolI.Exists))
                    {
                        string ParentPath = FolI.FullName;

                        FileInfo[] aFilI = FolI.GetFiles("*", SearchOption.AllDirectories);
                        int loopTo = aFilI.Length - 1;

                        for (int j = 0; j <= loopTo; j++)
                        {
                            string FilePath = aFilI[j].FullName;

                            if ((!GetAllowedForUpdate(FilePath, aDisallowedFile)))
                            {
                                continue;
                            }

                            XmlElement ElemCopy = (XmlElement)ElemChild.CloneNode(true);

                            string RelPath;

                            // RelPath is the file's subfolder below the listed folder. For
                            // "bin\sub\a.dll" under "bin" it is "\sub", giving folder "bin/sub"
                            // and path suffix "\sub". For a file directly in "bin" it is "\",
                            // giving "bin/" and a trailing "\", which the client trims.
                            RelPath = System.IO.Path.GetDirectoryName(FilePath.Substring(ParentPath.Length));

                            // Each clone is stamped from its own file, using the parent element's
                            // mode.
                            ElemCopy = SetOverwriteBy(aFilI[j], ElemCopy, isOverWriteByDate);
                            ElemCopy.SetAttribute("folder", ElemCopy.GetAttribute("folder")
                                + RelPath.Replace('\\', '/'));

                            ElemCopy.SetAttribute("filename", aFilI[j].Name);
                            ElemCopy.SetAttribute("path", ElemCopy.GetAttribute("path")
                                + RelPath);

                            tabElem.Add(ElemCopy, ElemCopy);
                        }
                    }
                    break;
            }

            return tabElem;
        }

        /// <summary>
        /// A file is allowed only if it exists and no disallowed piece appears, ignoring case,
        /// anywhere in its name without extension: "debug" rejects "MyDebugTool.exe". An empty
        /// piece, such as the one a trailing ';' leaves, matches at index 0 and so rejects every
        /// file.
        /// </summary>
        private static bool GetAllowedForUpdate(string FileName, string[] aDisallowedFile)
        {
            if ((!System.IO.File.Exists(FileName)))
            {
                return false;
            }

            if ((aDisallowedFile == null))
            {
                return true;
            }

            for (int k = 0, loopTo = aDisallowedFile.Length - 1; k <= loopTo; k++)
            {
                string FileNamePure = System.IO.Path.GetFileNameWithoutExtension(FileName);
                int L = FileNamePure.IndexOf(aDisallowedFile[k], 0, StringComparison.CurrentCultureIgnoreCase);

                if (L != -1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds either a yyyyMMddHHmmss stamp plus byte size, or a dotted product version, to the
        /// element and returns the same element.
        /// </summary>
        private static XmlElement SetOverwriteBy(FileInfo fi, XmlElement Elem, bool IsOverwriteByDate)
        {
            if ((IsOverwriteByDate))
            {
                DateTime LastWriteTime = fi.LastWriteTime;
                string YYYYMMDDHHNNSS = LastWriteTime.ToString("yyyyMMddHHmmss");

                Elem.SetAttribute("yyyymmddhhnnss", YYYYMMDDHHNNSS);
                Elem.SetAttribute("size", fi.Length.ToString());
            }
            else
            {
                FileVersionInfo FVI = FileVersionInfo.GetVersionInfo(fi.FullName);
                string VersionNumber = FVI.ProductMajorPart
                                   + "." + FVI.ProductMinorPart + "." + FVI.ProductBuildPart + "." + FVI.ProductPrivatePart;
                Elem.SetAttribute("version", VersionNumber);
            }

            return Elem;
        }

        /// <summary>
        /// Returns the cached zip for a file or folder, named "_AU_&lt;name&gt;.&lt;stamp&gt;.zip".
        /// The stamp is the newest write time in yyyyMMddHHmmss form, or the highest numeric
        /// product version. A zip with that name is reused as is. Any change that moves the stamp
        /// produces a new name and a new zip. The file branch returns null when the file is missing
        /// or disallowed.
        /// </summary>
        private static FileInfo GetZipped(FileInfo fi, bool IsFolder, bool IsOverwriteByDate,
            string[] aDisallowedFile)
        {
            HttpServerUtility Server = HttpContext.Current.Server;

            string ZipPrefix = "_AU_";

            string Time = "";

            if ((IsFolder))
            {
                // The folder stamp is taken over the files CFile.FindFiles returns, before the
                // disallowed list is applied.
                FileInfo[] aFilI = CFile.FindFiles(fi.FullName, "*.*", true);

                //폴더인 경우 해당 폴더 내의 모든 파일의 최종 변경일이나 버젼을 기록한다.
                //폴더 내의 모든 파일을 zip한 리턴한다.

                if ((IsOverwriteByDate))
                {
                    // The starting value is the stamp an empty file list ends with.
                    DateTime MaxTime = new DateTime(1900, 1, 1);
                    foreach (FileInfo FilIItem in aFilI)
                    {
                        if ((FilIItem.LastWriteTime > MaxTime))
                        {
                            MaxTime = FilIItem.LastWriteTime;
                        }
                    }
                    Time = MaxTime.ToString("yyyyMMddHHmmss");
                }
                else
                {
                    long MaxVersion = 0L;
                    foreach (FileInfo FilIItem in aFilI)
                    {
                        long Version = CFindRep.GetNumberFromVersionInfo(FileVersionInfo.GetVersionInfo(FilIItem.FullName).ProductVersion);

                        if ((Version > MaxVersion))
                        {
                            MaxVersion = Version;
                        }
                    }

                    Time = MaxVersion.ToString();
                }
            }
            else
            {
                //파일인 경우 파일의 최종 변경일이나 버젼을 기록한다.
                if ((!GetAllowedForUpdate(fi.FullName, aDisallowedFile)))
                {
                    return null;
                }

                if ((IsOverwriteByDate))
                {
                    DateTime LastWriteTime = fi.LastWriteTime;
                    Time = LastWriteTime.ToString("yyyyMMddHHmmss");
                }
                else
                {
                    long Version = CFindRep.GetNumberFromVersionInfo(FileVersionInfo.GetVersionInfo(fi.FullName).ProductVersion);
                    Time = Version.ToString();
                }
            }

            string ZipUrl = ZipPrefix + System.IO.Path.GetFileNameWithoutExtension(fi.FullName) + "." + Time + ".zip";

            // The relative name is mapped against the current request, so the zip is stored in the
            // folder MapPath gives for it.
            string ZipPath = Server.MapPath(ZipUrl);

            if ((System.IO.File.Exists(ZipPath)))
            {
                return new FileInfo(ZipPath);
            }

            if ((IsFolder))
            {
                CreateZip(ZipPath, fi.FullName, true, "*", aDisallowedFile);
            }
            else
            {
                CreateZip(ZipPath, System.IO.Path.GetDirectoryName(fi.FullName), false, fi.Name, aDisallowedFile);
            }

            return new FileInfo(ZipPath);
        }

        /// <summary>
        /// Writes the matching allowed files into a new zip at compression level 6. Each file is
        /// read whole into memory, and its size and CRC are set on the entry before PutNextEntry.
        /// On any failure the partial zip is deleted and the exception rethrown; otherwise
        /// GetZipped would find the file by name later and reuse it.
        /// </summary>
        private static void CreateZip(string ZipFullPath, string SourceFolder, bool Recurse, string FileFilter, string[] aDisallowedFile)
        {
            string[] aPathFile = System.IO.Directory.GetFiles(SourceFolder,
            FileFilter, Recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);

            ZipNameTransform trans = new ZipNameTransform(true);
            Crc32 cr = new Crc32();
            ZipOutputStream z = new ZipOutputStream(System.IO.File.Create(ZipFullPath));
            System.IO.FileStream fs = null;

            z.SetLevel(6);

            try
            {
                foreach (var PathFile in aPathFile)
                {
                    if ((!GetAllowedForUpdate(PathFile, aDisallowedFile)))
                    {
                        continue;
                    }

                    fs = System.IO.File.OpenRead(PathFile);

                    byte[] buffer = new byte[fs.Length];

                    fs.Read(buffer, 0, buffer.Length);

                    ZipEntry entry = new ZipEntry(trans.TransformFile(PathFile));
                    // Entries carry the packing time, not the source file's time, so extracted
                    // files on the client get that time until the date step restamps the target.
                    entry.DateTime = DateTime.Now;
                    entry.Size = fs.Length;
                    fs.Close();

                    // Reset per file so each CRC covers only that file's bytes.
                    cr.Reset();
                    cr.Update(buffer);
                    entry.Crc = cr.Value;

                    z.PutNextEntry(entry);

                    z.Write(buffer, 0, buffer.Length);
                }
                z.Finish();
                z.Close();
            }
            catch (Exception)
            {
                //읽지 못한 파일이 있으면 스트림을 닫고, 덜 만든 zip은 지운다.
                if ((fs != null))
                {
                    fs.Close();
                }
                z.Close();
                System.IO.File.Delete(ZipFullPath);
                throw;
            }
        }
    }
}
