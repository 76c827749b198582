/*
 * Attaches a folder URL to each UploadTypes enum member and reads it back by reflection on that
 * member's field; a member without the attribute makes aAttr[0] throw an IndexOutOfRangeException.
 */
using System;
using System.Reflection;

namespace PrisaRio
{
    [AttributeUsage(AttributeTargets.Field)]
    public class UploadTypesAttribute : Attribute
    {
        private string mUrl;

        public UploadTypesAttribute(string Url)
        {
            mUrl = Url;
        }

        public string Url
        {
            get { return mUrl; }
        }

        public static UploadTypesAttribute GetAttribute(UploadTypes Item)
        {
            FieldInfo fi = Item.GetType().GetField(Item.ToString());
            UploadTypesAttribute[] aAttr = (UploadTypesAttribute[])fi.GetCustomAttributes(typeof(UploadTypesAttribute), false);
            return aAttr[0];
        }
    }
}
