/*
 * Reads publisher settings from Publisher.xml in the executable's folder. Every property read goes
 * through GetValue, which opens and reads the file again, so nothing is cached and a changed file
 * is seen on the next access. Numeric properties pass their text through CFindRep.IfNotNumberThen0
 * with a default of 0. String properties default to an empty string.
 */
using System.IO;
using System.Windows.Forms;
using JalbeZa;
using PrisaRio;

namespace MiraRa {
    public class CPublisherXml {
        static public int SiteKind {
            get {
                return CFindRep.IfNotNumberThen0(GetValue("SiteKind", 0));
            }
        }
        /// <summary>
        /// SeriesSeq is cast to ComhwalWpSeriesKind with no range check. CComhwalWp.GetIsValidBook
        /// uses its integer value to build its registry key.
        /// </summary>
        static public ComhwalWpSeriesKind Series {
            get {
                return (ComhwalWpSeriesKind)CFindRep.IfNotNumberThen0(GetValue("SeriesSeq", 0));
            }
        }
        static public int Year {
            get {
                return CFindRep.IfNotNumberThen0(GetValue("Year", 0));
            }
        }
        static public int Grade {
            get {
                return CFindRep.IfNotNumberThen0(GetValue("Grade", 0));
            }
        }
        /// <summary>
        /// True only when the stored text is exactly "1"; values such as "true" or " 1" give false.
        /// </summary>
        static public bool EnableObjection {
            get {
                return GetValue("EnableObjection", "0") == "1";
            }
        }
        static public string HomeUrl {
            get {
                return GetValue("HomeUrl", "");
            }
        }
        static public string ObjectionUrl {
            get {
                return GetValue("ObjectionUrl", "");
            }
        }
        static public string QuestionUrl {
            get {
                return GetValue("QuestionUrl", "");
            }
        }
        static public string RemoteUrlSelect {
            get {
                return GetValue("RemoteUrlSelect", "");
            }
        }
        static public string RemoteUrlUpdate {
            get {
                return GetValue("RemoteUrlUpdate", "");
            }
        }
        static public string Title {
            get {
                return GetValue("Title", "");
            }
        }

        /// <summary>
        /// The path is built from the executable's directory rather than the working directory, so
        /// the file is found wherever the program is launched from.
        /// </summary>
        static private string GetValue(string Name, object DefaultValue) {
            string PublisherXml = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Publisher.xml");
            CXmlConfig conf = new CXmlConfig(PublisherXml);
            return conf.GetSetting(Name, DefaultValue);
        }
    }
}
