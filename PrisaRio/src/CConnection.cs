/*
 * Opens SQL Server connections to localhost with SQL login credentials; the shorter overloads fill
 * in database "Web" and user "sa". The returned SqlConnection is already open, and the caller must
 * close or dispose it.
 */
using System.Data.SqlClient;

namespace PrisaRio
{
    public class CConnection
    {
        public static SqlConnection GetConnection(string Password)
        {
            return GetConnection("Web", "sa", Password);
        }

        public static SqlConnection GetConnection(string DbName, string Password)
        {
            return GetConnection(DbName, "sa", Password);
        }

        public static SqlConnection GetConnection(string DbName, string UserId, string Password)
        {
            string ServerName = "localhost";

            SqlConnectionStringBuilder Builder = new SqlConnectionStringBuilder();
            Builder.DataSource = ServerName;
            // A null database, user or password becomes an empty string rather than being left
            // unset.
            Builder.InitialCatalog = DbName ?? "";
            Builder.PersistSecurityInfo = true;
            Builder.UserID = UserId ?? "";
            Builder.Password = Password ?? "";

            SqlConnection Conn = new SqlConnection(Builder.ConnectionString);
            Conn.Open();
            return Conn;
        }
    }
}
