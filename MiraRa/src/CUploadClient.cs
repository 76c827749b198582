/*
 * Uploads a file or asks the server to copy an uploaded item, entirely asynchronously, and reports
 * results on the SynchronizationContext captured at construction. An upload POSTs raw bytes:
 * BeginGetRequestStream leads to RequestProceed, which writes the body, then BeginGetResponse
 * leads to ResponseProceed. A copy skips the body and goes straight to ResponseProceed.
 * ResponseProceed turns the attributes of the server's Return element into CUploadClientEventArgs
 * for OnUploadCompleted. Failures at either stage go to OnErrorRaised if it is set. MySendInfo
 * carries the request, bytes and tag between callbacks.
 */
using System.Net;
using System.IO;
using System.Threading;
using System.Xml;
using PrisaRio;
using System;

namespace MiraRa {
    /// <summary>
    /// Key, FileName, FileUrlWithNoDomain, IsSuccess and ErrMsg come from the response. Url,
    /// FileContent and Tag are copied back from the request so the caller can match replies to
    /// calls.
    /// </summary>
    public class CUploadClientEventArgs : System.EventArgs {
        public string Url;
        public bool IsSuccess;
        public string Key;
        public string FileName;
        public byte[] FileContent;
        public string FileUrlWithNoDomain;
        public string ErrMsg;
        public object Tag;
    }

    public class CErrorRaisedEventArgs : System.EventArgs {
        public Exception ex;
    }

    public class CUploadClient {
        /// <summary>
        /// Both callbacks are run through mSyncContext.Post. The state object is
        /// CUploadClientEventArgs for OnUploadCompleted and CErrorRaisedEventArgs for
        /// OnErrorRaised.
        /// </summary>
        public SendOrPostCallback OnUploadCompleted;
        public SendOrPostCallback OnErrorRaised;

        /// <summary>
        /// Captured in the constructor, so create the client on the UI thread for callbacks to run
        /// there.
        /// </summary>
        private SynchronizationContext mSyncContext;
        /// <summary>
        /// Overwritten by every UploadFile call; the callbacks use the request's own URI instead.
        /// </summary>
        private string mUrl;

        /// <summary>
        /// Holds the bytes of the most recent completed upload. Copy requests carry no bytes, so
        /// they leave it unchanged.
        /// </summary>
        private byte[] _FileContentOld;

        public CUploadClient() {
            mSyncContext = SynchronizationContext.Current;
        }
        public void UploadFile(string UrlServer, UploadTypes UploadType, int Seq, string FileName, byte[] FileContent, object Tag) {
            string ReqUrl = UrlServer + CPrisaRio.Const.UrlUpload;
            // Only FileName is escaped. For example, Seq 5 and FileName "a b.txt" end the query
            // with "&Seq=5&FileName=a%20b.txt".
            mUrl = string.Concat(ReqUrl, "?UploadType=", UploadType.ToString(), "&Seq=", Seq.ToString(), "&FileName=", Uri.EscapeDataString(FileName));

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(new System.Uri(mUrl));
            // The body is the raw file bytes, written unchanged despite this content type.
            request.ContentType = "application/x-www-form-urlencoded";
            request.Method = "POST";

            MySendInfo sendInfo = new MySendInfo { Request = request, FileContent = FileContent, Tag = Tag };

            // Returns at once; the outcome arrives later through the callbacks.
            request.BeginGetRequestStream(new AsyncCallback(RequestProceed), sendInfo);
        }
        public void UploadFile(string UrlServer, UploadTypes UploadType, int Seq, string FileName, byte[] FileContent) {
            UploadFile(UrlServer, UploadType, Seq, FileName, FileContent, null);
        }
        public void CopyUploaded(string UrlServer, UploadTypes UploadTypeFrom, UploadTypes UploadTypeTo, object KeyFrom, object KeyTo, object Tag) {
            string ReqUrl = UrlServer + CPrisaRio.Const.UrlCopyUploaded;
            // KeyFrom and KeyTo are inserted as their ToString() text with no escaping, so their
            // text must already be valid in a query.
            string url = string.Concat(ReqUrl, "?UploadTypeFrom=", UploadTypeFrom.ToString(), "&UploadTypeTo=", UploadTypeTo.ToString(), "&KeyFrom=", KeyFrom.ToString(), "&KeyTo=", KeyTo.ToString());

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(new System.Uri(url));

            MySendInfo sendInfo = new MySendInfo { Request = request, Tag = Tag };

            // Method is left at its default and no body is sent, so the completed args have a null
            // FileContent.
            request.BeginGetResponse(new AsyncCallback(ResponseProceed), sendInfo);
        }
        public void CopyUploaded(string UrlServer, UploadTypes UploadType, object KeyFrom, object KeyTo, object Tag) {
            CopyUploaded(UrlServer, UploadType, UploadType, KeyFrom, KeyTo, Tag);
        }
        public void CopyUploaded(string UrlServer, UploadTypes UploadTypeFrom, UploadTypes UploadTypeTo, object KeyFrom, object KeyTo) {
            CopyUploaded(UrlServer, UploadTypeFrom, UploadTypeTo, KeyFrom, KeyTo, null);
        }
        public void CopyUploaded(string UrlServer, UploadTypes UploadType, object KeyFrom, object KeyTo) {
            CopyUploaded(UrlServer, UploadType, UploadType, KeyFrom, KeyTo, null);
        }
        /// <summary>
        /// Runs on a thread-pool thread. If getting or writing the stream fails, the request is
        /// aborted and only the error callback fires; no response is requested.
        /// </summary>
        void RequestProceed(IAsyncResult asyncResult) {
            MySendInfo sendInfo = (MySendInfo)asyncResult.AsyncState;
            HttpWebRequest request = sendInfo.Request;

            try {
                Stream stream = request.EndGetRequestStream(asyncResult);
                stream.Write(sendInfo.FileContent, 0, sendInfo.FileContent.Length);
                stream.Close();
            } catch (Exception ex) {
                request.Abort();
                if (OnErrorRaised != null) {
                    mSyncContext.Post(OnErrorRaised, new CErrorRaisedEventArgs { ex = ex });
                }
                return;
            }

            request.BeginGetResponse(new AsyncCallback(ResponseProceed), sendInfo);
        }
        /// <summary>
        /// A WebException for an error status can carry a response; it is closed here so the
        /// connection is released.
        /// </summary>
        void ResponseProceed(IAsyncResult asyncResult) {
            MySendInfo sendInfo = (MySendInfo)asyncResult.AsyncState;
            HttpWebRequest request = sendInfo.Request;

            HttpWebResponse response;
            try {
                response = (HttpWebResponse)request.EndGetResponse(asyncResult);
            } catch (Exception ex) {
                WebException wex = ex as WebException;
                if (wex != null && wex.Response != null) {
                    wex.Response.Close();
                }
                if (OnErrorRaised != null) {
                    mSyncContext.Post(OnErrorRaised, new CErrorRaisedEventArgs { ex = ex });
                }
                return;
            }
            Stream stream = response.GetResponseStream();

            CUploadClientEventArgs ResultEventArgs = new CUploadClientEventArgs();
            ResultEventArgs.FileContent = sendInfo.FileContent;
            ResultEventArgs.Tag = sendInfo.Tag;
            ResultEventArgs.Url = request.RequestUri.AbsoluteUri;
            // Only elements named Return are read, and only the five attributes below; anything
            // else is ignored. If several Return elements appear, later values overwrite earlier
            // ones. For example, IsSuccess="1" Key="12" gives IsSuccess true and Key "12", while
            // IsSuccess="true" gives false.
            using (XmlReader reader = XmlReader.Create(new StreamReader(stream, true))) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.Name) {
                                case "Return":
                                    while (reader.MoveToNextAttribute()) {
                                        switch (reader.Name) {
                                            case "IsSuccess":
                                                ResultEventArgs.IsSuccess = reader.Value == "1";
                                                break;
                                            case "ErrMsg":
                                                ResultEventArgs.ErrMsg = reader.Value;
                                                break;
                                            case "Key":
                                                ResultEventArgs.Key = reader.Value;
                                                break;
                                            case "FileName":
                                                ResultEventArgs.FileName = reader.Value;
                                                break;
                                            case "FileUrlWithNoDomain":
                                                ResultEventArgs.FileUrlWithNoDomain = reader.Value;
                                                break;
                                        }
                                    }
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            break;
                    }
                }
            }

            response.Close();

            // Successful and failed replies both update it, as long as bytes were sent.
            if (ResultEventArgs.FileContent != null) {
                _FileContentOld = ResultEventArgs.FileContent;
            }
            // Posted whatever IsSuccess says, so handlers must check IsSuccess and ErrMsg
            // themselves.
            mSyncContext.Post(OnUploadCompleted, ResultEventArgs);
        }
        /// <summary>
        /// Returns null until an upload has completed.
        /// </summary>
        public byte[] FileContentOld() {
            return _FileContentOld;
        }
        struct MySendInfo {
            public HttpWebRequest Request;
            public byte[] FileContent;
            public object Tag;
        }
    }
}
