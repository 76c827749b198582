/*
 * Renders a breadcrumb trail as an HTML list in which each step can drop down a menu of links.
 * CInfoPathRoot holds the steps in display order, each a CInfoPathParent with its own child links.
 * CScriptNavigation.GetFullPath turns that tree into a ul with id cssdropdown, and hover handlers
 * written inline show and hide each step's nested list.
 */
using System;
using System.Collections.Generic;

namespace PrisaRio
{
    #region CInfoPath Classes

    public class CInfoPathRoot
    {
        /// <summary>
        /// Rendered in list order, left to right, with a separator between steps.
        /// </summary>
        public List<CInfoPathParent> Parent = new List<CInfoPathParent>();
        public bool IsLeftAlign = false;
    }

    public class CInfoPathNavigation
    {
        public string Title;
        public string Description;
        public string Url;
        public bool NewWindow;
    }

    public class CInfoPathParent : CInfoPathNavigation
    {
        public List<CInfoPathChild> Child = new List<CInfoPathChild>();
        public bool IsCurrent;

        /// <summary>
        /// Copies the four shared fields into a new parent; Child starts empty and IsCurrent starts
        /// false.
        /// </summary>
        public static CInfoPathParent Convert(CInfoPathNavigation Info)
        {
            CInfoPathParent Result = new CInfoPathParent();
            Result.Title = Info.Title;
            Result.Description = Info.Description;
            Result.Url = Info.Url;
            Result.NewWindow = Info.NewWindow;
            return Result;
        }
    }

    public class CInfoPathChild : CInfoPathNavigation
    {
        public static CInfoPathChild Convert(CInfoPathNavigation Info)
        {
            CInfoPathChild Result = new CInfoPathChild();
            Result.Title = Info.Title;
            Result.Description = Info.Description;
            Result.Url = Info.Url;
            Result.NewWindow = Info.NewWindow;
            return Result;
        }
    }
    #endregion

    public class CScriptNavigation
    {
        #region GetFullPath

        /// <summary>
        /// Each parent is prefixed with the separator, and the first separator is cut off
        /// afterwards, so three parents give A &gt; B &gt; C. Parent must not be empty: Substring
        /// on an empty string with the separator's length throws.
        /// </summary>
        public static string GetFullPath(CInfoPathRoot InfoPathRoot)
        {
            string Result = "";
            string Separator = "<li class=\"separator\"><span>&gt;</span></li>";
            foreach (CInfoPathParent Item in InfoPathRoot.Parent)
            {
                Result += Separator + GetNode(Item);
            }
            Result = Result.Substring(Separator.Length);
            // IsLeftAlign adds an inline float:left style to the outer list.
            string FloatLeft = InfoPathRoot.IsLeftAlign ? "style=\"float:left\"" : "";
            return string.Format("<ul {0} id=\"cssdropdown\">{1}</ul>", FloatLeft, Result);
        }

        /// <summary>
        /// 부모 노드와 그 자식 노드의 HTML 생성
        /// </summary>
        private static string GetNode(CInfoPathParent InfoPathParent)
        {
            // The current step is shown as plain text with no link. Other steps become anchors
            // that open in a new window when NewWindow is set and otherwise carry an empty target.
            string result = (InfoPathParent.IsCurrent ? "<span title=\"{{Description}}\">{{Title}}</span>" : "<a title=\"{{Description}}\" href=\"{{Url}}\" target=\"{{Target}}\">{{Title}}</a>");
            result = result
            .Replace("{{Title}}", InfoPathParent.Title)
            .Replace("{{Description}}", InfoPathParent.Description)
            .Replace("{{Url}}", InfoPathParent.Url)
            .Replace("{{Target}}", InfoPathParent.NewWindow ? "_blank" : "")
            ;

            string ChildString = "";
            foreach (CInfoPathChild Item in InfoPathParent.Child)
            {
                ChildString += "<li><a title=\"{{Description}}\" href=\"{{Url}}\" target=\"{{Target}}\">{{Title}}</a></li>"
                .Replace("{{Description}}", Item.Description)
                .Replace("{{Url}}", Item.Url)
                .Replace("{{Title}}", Item.Title)
                .Replace("{{Target}}", Item.NewWindow ? "_blank" : "")
                + Environment.NewLine;
            }
            // With no children the nested ul is left out, and the hover script then finds no ul
            // and does nothing.
            if (ChildString != "")
            {
                ChildString = "<ul>" + ChildString + "</ul>";
            }

            return @"
<li class=""headlink"" onmouseover=""var ul = this.getElementsByTagName('ul').item(0); if (ul) ul.style.display = 'block';"" onmouseout=""var ul = this.getElementsByTagName('ul').item(0); if (ul) ul.style.display = 'none';"">
	{{Parent}}
	{{Child}}
</li>"
            .Replace("{{Parent}}", result)
            .Replace("{{Child}}", ChildString)
            ;
        }
        #endregion
    }
}
