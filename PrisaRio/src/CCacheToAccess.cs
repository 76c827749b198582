/*
 * Caches stored-procedure results, SqlParameter sets and downloaded files as binary blobs in the
 * Cache table of a Jet .mdb file, keyed by a string. Data is first written to a temp file (an ADO
 * recordset saved as XML, or a DataTable written as XML with schema, chosen by the UseAdo flag).
 * The file's bytes then go into a Key/Content row and the temp file is deleted. Reads copy the
 * Content blob out to a new temp file and rebuild the object from it. Each database call opens its
 * own connection through GetRsCache and closes it before returning, so no connection is shared
 * between calls.
 */
using System;
using System.Linq;
using JalbeZa;
using System.IO;
using ADODB;
using System.Data.SqlClient;
using System.Data;

namespace PrisaRio
{
    public class CCacheToAccess
    {
        /// <summary>
        /// Path of the Access file holding the Cache table; it is checked for being empty and for
        /// existence on every database open, not in the constructor.
        /// </summary>
        private string mCacheMdbFullPath;
        /// <summary>
        /// Selects the serialization format for the whole instance: true means ADODB.Recordset
        /// objects persisted as ADO XML, false means DataTable objects written as DataSet XML.
        /// Writes and reads of a key must agree on it, since GetCachedData picks its reader by this
        /// flag alone.
        /// </summary>
        private bool mUseAdo;

        const int drUnitForFile100 = 100;

        public CCacheToAccess(string CacheMdbFullPath, bool UseAdo)
        {
            mCacheMdbFullPath = CacheMdbFullPath;
            mUseAdo = UseAdo;
        }

        /// <summary>
        /// Turns the parameters into a one-row table with one column per parameter, in the format
        /// chosen by mUseAdo, and stores it under Key so GetCachedParam can rebuild the array
        /// later.
        /// </summary>
        public void SaveParamByProcToCache(string Key, SqlParameter[] aParamToSave)
        {
            object objTo = null;
            if (mUseAdo)
            {
                objTo = ConvertToAdoRecordset(aParamToSave);
            }
            else
            {
                objTo = ConvertToDataTable(aParamToSave);
            }

            SaveDataByProcToCache(Key, objTo);
        }

        public void SaveParamByProcToCache(string DbName, string ProcName, string ParamList, SqlParameter[] aParamToSave)
        {
            // Composite key, e.g. DbName "Shop", ProcName "uspList", ParamList "3,10" gives
            // "Shop@uspList@3,10"; every overload builds it the same way, so lookups match saves.
            string Key = DbName + "@" + ProcName + "@" + ParamList;
            SaveParamByProcToCache(Key, aParamToSave);
        }

        /// <summary>
        /// DataToSave must be a Recordset when mUseAdo is true and a DataTable otherwise; the
        /// as-casts give null for the other type and the next call on it then throws.
        /// </summary>
        public void SaveDataByProcToCache(string Key, object DataToSave)
        {
            string FullPathToSave = CFile.GetTempFileName();

            if (mUseAdo)
            {
                ADODB.Recordset Rs = DataToSave as ADODB.Recordset;
                Rs.Save(FullPathToSave, PersistFormatEnum.adPersistXML);
            }
            else
            {
                System.Data.DataTable dt = DataToSave as DataTable;
                // DataTable.WriteXml needs a table name, and a new unnamed table such as the one
                // ConvertToDataTable builds would fail without it.
                dt.TableName = "Content";
                // A table that belongs to a DataSet is written through its DataSet, which includes
                // that set's other tables; a standalone table is written with its schema and with
                // hierarchy set to true.
                if (dt.DataSet == null)
                {
                    dt.WriteXml(FullPathToSave, XmlWriteMode.WriteSchema, true);
                }
                else
                {
                    dt.DataSet.WriteXml(FullPathToSave, XmlWriteMode.WriteSchema);
                }
            }

            SaveToCacheMdb(Key, FullPathToSave);

            // Only the bytes stored in the Access file are kept; the temp file is removed once
            // SaveToCacheMdb has returned.
            File.Delete(FullPathToSave);
        }

        public void SaveDataByProcToCache(string DbName, string ProcName, string ParamList, object DataToSave)
        {
            string Key = DbName + "@" + ProcName + "@" + ParamList;
            SaveDataByProcToCache(Key, DataToSave);
        }

        /// <summary>
        /// Downloads Url to a temp file and stores its bytes with the URL itself as key, so URLs
        /// and procedure keys share one key space.
        /// </summary>
        public void SaveInternetFileToCache(string Url)
        {
            string FullPathToSave = CFile.GetTempFileName();

            CNet NetTool = new CNet();
            NetTool.DownloadFile(Url, FullPathToSave, true);
            SaveToCacheMdb(Url, FullPathToSave);

            File.Delete(FullPathToSave);
        }

        /// <summary>
        /// Returns the path of a new temp-file copy of the cached bytes, or "" when the URL was
        /// never cached.
        /// </summary>
        public string GetCachedInternetFullPath(string Url)
        {
            return GetFullPathCacheContent(Url);
        }

        /// <summary>
        /// Returns null for a missing key; otherwise a Recordset or a DataTable, depending on
        /// mUseAdo.
        /// </summary>
        public object GetCachedData(string Key)
        {
            string FullPath = GetFullPathCacheContent(Key);
            if (FullPath == "")
            {
                return null;
            }

            if (mUseAdo)
            {
                Recordset Rs = new RecordsetClass();
                // Opening a Recordset with a file path as its source loads the XML written earlier
                // by Recordset.Save.
                Rs.Open(FullPath, Type.Missing, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockPessimistic, -1);
                return Rs;
            }
            else
            {
                DataTable dt = CDataTable.ReadXml(FullPath);
                // The DataTable is fully read into memory, so its temp copy can be deleted before
                // returning.
                File.Delete(FullPath);
                return dt;
            }
        }

        public object GetCachedData(string DbName, string ProcName, string ParamList)
        {
            string Key = DbName + "@" + ProcName + "@" + ParamList;
            return GetCachedData(Key);
        }

        /// <summary>
        /// Reverses SaveParamByProcToCache: reads the cached one-row table and turns each column
        /// into a SqlParameter. Returns null when the key is absent.
        /// </summary>
        public SqlParameter[] GetCachedParam(string Key)
        {
            SqlParameter[] aParam = null;
            if (mUseAdo)
            {
                Recordset Rs = (Recordset)GetCachedData(Key);
                if (Rs == null)
                {
                    return null;
                }
                aParam = ConvertRsToSqlParameter(Rs);
            }
            else
            {
                DataTable dt = (DataTable)GetCachedData(Key);
                if (dt == null)
                {
                    return null;
                }
                aParam = ConvertDtToSqlParameter(dt);
            }

            return aParam;
        }

        public SqlParameter[] GetCachedParam(string DbName, string ProcName, string ParamList)
        {
            string Key = DbName + "@" + ProcName + "@" + ParamList;
            return GetCachedParam(Key);
        }

        /// <summary>
        /// Deletes the row for Key and throws if no row matches, unlike the Get methods, which
        /// return null or an empty path.
        /// </summary>
        public void Remove(string Key)
        {
            // Single quotes are doubled for the Find criteria, e.g. key O'Neil becomes Key =
            // 'O''Neil'.
            string Criteria = "Key = '" + Key.Replace("'", "''") + "'";

            Connection conn = new ConnectionClass();
            Recordset Rs = GetRsCache(conn);
            Rs.Find(Criteria, 0, SearchDirectionEnum.adSearchForward, Type.Missing);
            if (Rs.EOF)
            {
                Rs.Close();
                conn.Close();
                throw new Exception(Criteria + " 조건에 해당하는 행이 없습니다.");
            }
            Rs.Delete(AffectEnum.adAffectCurrent);
            Rs.Close();
            Rs = null;
            conn.Close();
            conn = null;
        }

        public void Remove(string DbName, string ProcName, string ParamList)
        {
            string Key = DbName + "@" + ProcName + "@" + ParamList;
            Remove(Key);
        }

        /// <summary>
        /// Builds a disconnected single-row recordset whose fields are the parameters in array
        /// order, each name stripped of a leading @.
        /// </summary>
        private ADODB.Recordset ConvertToAdoRecordset(SqlParameter[] aParam)
        {
            ADODB.Recordset Rs = new ADODB.RecordsetClass();

            string FieldName;

            foreach (SqlParameter sp in aParam)
            {
                FieldName = sp.ParameterName;
                if (FieldName.StartsWith("@"))
                {
                    FieldName = FieldName.Substring(1);  // 앞에 @ 제거
                }
                ADODB.DataTypeEnum DataType = CAdo.ConvertSqlDbTypeToAdoType(sp.SqlDbType);
                // Character types get a defined size of 4000; long text and all other types are
                // appended with -1.
                switch (DataType)
                {
                    case ADODB.DataTypeEnum.adChar:
                    case ADODB.DataTypeEnum.adWChar:
                    case ADODB.DataTypeEnum.adVarChar:
                    case ADODB.DataTypeEnum.adVarWChar:
                        Rs.Fields.Append(FieldName, DataType, 4000, ADODB.FieldAttributeEnum.adFldIsNullable, null);
                        break;
                    case ADODB.DataTypeEnum.adLongVarChar:
                        Rs.Fields.Append(FieldName, DataType, -1, ADODB.FieldAttributeEnum.adFldIsNullable, null);
                        break;
                    default:
                        Rs.Fields.Append(FieldName, DataType, -1, ADODB.FieldAttributeEnum.adFldIsNullable, null);
                        break;
                }
            }

            // Opening with no source or connection creates an in-memory recordset from the
            // appended fields; AddNew then starts its only row.
            Rs.Open(Type.Missing, Type.Missing, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockPessimistic, -1);

            Rs.AddNew(Type.Missing, Type.Missing);

            // Field i matches aParam[i] because the fields were appended in the same order.
            for (int i = 0, iLen = aParam.Length; i < iLen; i++)
            {
                Rs.Fields[i].Value = aParam[i].Value;
            }

            return Rs;
        }

        /// <summary>
        /// DataTable counterpart of ConvertToAdoRecordset: one column per parameter, typed by
        /// CType, and one row holding the values in array order.
        /// </summary>
        private DataTable ConvertToDataTable(SqlParameter[] aParam)
        {
            DataTable dt = new DataTable();

            string FieldName;
            Type PropertyType;

            foreach (SqlParameter sp in aParam)
            {
                FieldName = sp.ParameterName;
                if (FieldName.StartsWith("@"))
                {
                    FieldName = FieldName.Substring(1);  // 앞에 @ 제거
                }
                PropertyType = CType.ConvertSqlDbTypeToDotNetType(sp.SqlDbType);
                dt.Columns.Add(FieldName, PropertyType);
            }

            DataRow row = dt.NewRow();

            for (int i = 0, iLen = aParam.Length; i < iLen; i++)
            {
                row[i] = aParam[i].Value;
            }

            dt.Rows.Add(row);

            return dt;
        }

        /// <summary>
        /// Rebuilds parameters from the fields in order; names come back without the @ removed at
        /// save time, and Direction is not stored, so each parameter keeps the SqlParameter
        /// defaults.
        /// </summary>
        private SqlParameter[] ConvertRsToSqlParameter(ADODB.Recordset Rs)
        {
            SqlParameter[] aParam = new SqlParameter[Rs.Fields.Count];

            for (int i = 0, iLen = aParam.Length; i < iLen; i++)
            {
                SqlDbType SqlType = CAdo.ConvertAdoTypeToSqlDbType(Rs.Fields[i].Type);
                switch (SqlType)
                {
                    case SqlDbType.Char:
                    case SqlDbType.NChar:
                    case SqlDbType.NVarChar:
                    case SqlDbType.VarChar:
                        // String types get size 4000, matching the size used when saving.
                        aParam[i] = new SqlParameter(Rs.Fields[i].Name, SqlType, 4000);
                        break;
                    default:
                        aParam[i] = new SqlParameter(Rs.Fields[i].Name, SqlType);
                        break;
                }
                aParam[i].Value = Rs.Fields[i].Value;
            }

            return aParam;
        }

        private SqlParameter[] ConvertDtToSqlParameter(DataTable dt)
        {
            SqlParameter[] aParam = new SqlParameter[dt.Columns.Count];

            for (int i = 0, iLen = aParam.Length; i < iLen; i++)
            {
                SqlDbType SqlType = CType.ConvertDotNetTypeToSqlDbType(dt.Columns[i].DataType);
                switch (SqlType)
                {
                    case SqlDbType.Char:
                    case SqlDbType.NChar:
                    case SqlDbType.NVarChar:
                    case SqlDbType.VarChar:
                        aParam[i] = new SqlParameter(dt.Columns[i].ColumnName, SqlType, 4000);
                        break;
                    default:
                        aParam[i] = new SqlParameter(dt.Columns[i].ColumnName, SqlType);
                        break;
                }
                // Values come from the first row only, the single row ConvertToDataTable wrote.
                aParam[i].Value = dt.Rows[0][i];
            }

            return aParam;
        }

        /// <summary>
        /// Inserts a new Key/Content row, or for an existing key writes the new bytes only when
        /// they differ from the stored ones, so saving unchanged data does no update.
        /// </summary>
        private void SaveToCacheMdb(string Key, string FullPathToSave)
        {
            Connection conn = new ConnectionClass();
            Recordset Rs = GetRsCache(conn);
            string Criteria = "Key = '" + Key.Replace("'", "''") + "'";
            Rs.Find(Criteria, 0, SearchDirectionEnum.adSearchForward, Type.Missing);

            byte[] aByteNew = CFile.GetByteFromFile(FullPathToSave);
            if (!Rs.EOF)
            {
                // GetChunk with the field's ActualSize reads the whole stored blob in one call.
                byte[] aByteOld = (byte[])Rs.Fields["Content"].GetChunk(Rs.Fields["Content"].ActualSize);
                if (aByteNew.SequenceEqual(aByteOld) == false)
                {
                    Rs.Fields["Content"].AppendChunk(aByteNew);
                    Rs.Update(Type.Missing, Type.Missing);
                }
            }
            else
            {
                Rs.AddNew(Type.Missing, Type.Missing);
                Rs.Fields["Key"].Value = Key;
                Rs.Fields["Content"].AppendChunk(aByteNew);
                Rs.Update(Type.Missing, Type.Missing);
            }
            Rs.Close();
            Rs = null;
            conn.Close();
            conn = null;
        }

        /// <summary>
        /// Copies the Content blob of the matching row to a new temp file and returns its path, or
        /// "" when no row matches; the connection and recordset are closed on both paths.
        /// </summary>
        private string GetFullPathCacheContent(string Key)
        {
            Connection conn = new ConnectionClass();
            Recordset Rs = GetRsCache(conn);
            string Criteria = "Key = '" + Key.Replace("'", "''") + "'";
            Rs.Find(Criteria, 0, SearchDirectionEnum.adSearchForward, Type.Missing);
            if (Rs.EOF)
            {
                Rs.Close();
                Rs = null;
                conn.Close();
                conn = null;
                return "";
            }

            string FullPathCopied = CFile.GetTempFileName();
            CAdo.GetFileFromField(Rs.Fields["Content"], FullPathCopied);

            Rs.Close();
            Rs = null;
            conn.Close();
            conn = null;

            return FullPathCopied;
        }

        /// <summary>
        /// Validates the path, opens conn on the Access file and returns the whole Cache table as a
        /// static, pessimistically locked recordset; the caller must close both the recordset and
        /// conn.
        /// </summary>
        private ADODB.Recordset GetRsCache(Connection conn)
        {
            CheckValid();
            // Share Deny None opens the file without locking out other connections to it.
            string ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Data Source=" + mCacheMdbFullPath + ";" +
                                        "Mode=Share Deny None;Persist Security Info=False;";
            conn.Open(ConnectionString, "", "", 0);

            ADODB.Recordset Rs = new ADODB.RecordsetClass();
            Rs.Open("Cache", conn, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockPessimistic, (int)ADODB.CommandTypeEnum.adCmdTable);
            return Rs;
        }

        /// <summary>
        /// Throws when the path is empty or the file is missing; neither the file nor its Cache
        /// table is created here.
        /// </summary>
        private void CheckValid()
        {
            if (string.IsNullOrEmpty(mCacheMdbFullPath))
            {
                throw new Exception("CacheMdbFullPath 값이 없습니다.");
            }

            if (File.Exists(mCacheMdbFullPath) == false)
            {
                throw new Exception(mCacheMdbFullPath + " 파일이 존재하지 않습니다.");
            }
        }
    }
}
