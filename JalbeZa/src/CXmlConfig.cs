using System;
using System.IO;
using System.Xml;

namespace JalbeZa
{
    /// <summary>
    /// 루트 아래에 설정 이름의 요소를 두는 XML 설정 파일을 읽는다.
    /// &lt;Publisher&gt;&lt;SeriesSeq&gt;14&lt;/SeriesSeq&gt;&lt;/Publisher&gt;
    /// </summary>
    public class CXmlConfig
    {
        private XmlDocument mDoc = new XmlDocument();

        public CXmlConfig(string FullPath)
        {
            if (File.Exists(FullPath))
                mDoc.Load(FullPath);
        }

        /// <summary>
        /// 파일이나 요소가 없으면 DefaultValue를 문자열로 리턴한다.
        /// </summary>
        public string GetSetting(string Name, object DefaultValue)
        {
            XmlNode Node = mDoc.DocumentElement == null ? null : mDoc.DocumentElement.SelectSingleNode(Name);
            return Node == null ? Convert.ToString(DefaultValue) : Node.InnerText.Trim();
        }
    }
}
