using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml;

namespace JalbeZa
{
    /// <summary>
    /// 웹 서버의 Select 페이지를 통해 저장 프로시저를 실행하는 데이터 클라이언트.
    /// 요청: DbName, ProcName, 입력 파라미터마다 이름=값, ParamsOut=출력 파라미터 이름(쉼표로 구분)
    /// (IsGet이면 쿼리 문자열, 아니면 POST 폼)
    /// 응답: &lt;Result&gt;&lt;Row 열이름="값" .../&gt;...&lt;ParamOut Name="@이름" Value="값"/&gt;&lt;/Result&gt;,
    /// 오류이면 &lt;Result ErrMsg="메세지"/&gt;
    /// UrlUpdate(Update 페이지)를 쓰는 멤버는 아직 아무도 부르지 않으므로 보관하지 않는다.
    /// </summary>
    public class CXmlClient
    {
        private string mUrlSelect;
        private string mDbName;
        private bool mIsGet;

        public CXmlClient(string UrlSelect, string UrlUpdate, string DbName, bool IsGet)
        {
            mUrlSelect = UrlSelect;
            mDbName = DbName;
            mIsGet = IsGet;
        }

        /// <summary>
        /// 프로시저의 결과 행을 DataTable(모든 열은 문자열)로 리턴하고, ParamsOut 각각의 Value를 그 DbType으로 채운다.
        /// 서버가 오류를 알리면 그 메세지로 예외가 발생한다.
        /// </summary>
        public DataTable ExecDataTable(string ProcName, SqlParameter[] Params, ref SqlParameter[] ParamsOut)
        {
            NameValueCollection Values = new NameValueCollection();
            Values["DbName"] = mDbName;
            Values["ProcName"] = ProcName;
            foreach (SqlParameter Param in Params)
                Values[Param.ParameterName] = Convert.ToString(Param.Value, CultureInfo.InvariantCulture);
            Values["ParamsOut"] = string.Join(",", Array.ConvertAll(ParamsOut, Param => Param.ParameterName));

            XmlDocument Doc = new XmlDocument();
            using (WebClient Client = new WebClient())
            {
                byte[] Answer;
                if (mIsGet)
                {
                    Client.QueryString = Values;
                    Answer = Client.DownloadData(mUrlSelect);
                }
                else
                    Answer = Client.UploadValues(mUrlSelect, "POST", Values);
                Doc.Load(new MemoryStream(Answer));
            }

            XmlElement Root = Doc.DocumentElement;
            if (Root.HasAttribute("ErrMsg"))
                throw new Exception(Root.GetAttribute("ErrMsg"));

            DataTable Table = new DataTable(ProcName);
            foreach (XmlElement Row in Root.SelectNodes("Row"))
            {
                DataRow NewRow = Table.Rows.Add();
                foreach (XmlAttribute Attr in Row.Attributes)
                {
                    if (!Table.Columns.Contains(Attr.Name))
                        Table.Columns.Add(Attr.Name);
                    NewRow[Attr.Name] = Attr.Value;
                }
            }

            foreach (SqlParameter Param in ParamsOut)
            {
                foreach (XmlElement Node in Root.SelectNodes("ParamOut"))
                {
                    if (Node.GetAttribute("Name") == Param.ParameterName)
                        Param.Value = Convert.ChangeType(Node.GetAttribute("Value"), Type.GetType("System." + Param.DbType) ?? typeof(string), CultureInfo.InvariantCulture);
                }
            }
            return Table;
        }
    }
}
