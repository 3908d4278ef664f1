/*
 * Manages one SQLite file under the app's persistent data folder that holds scene listings, saved
 * user and brand records, a single remembered login and a schema version row. Static methods open
 * a fresh connection from Strcn for each call. Instance methods reuse the connection the
 * constructor opens, and release it only when IsCloseConn is true or Close is called.
 * CreateAllSceneDataBase must run first: it creates the file when it is missing and rebuilds every
 * table when the stored version differs from its own constant. Scene queries build filters from
 * bound parameters, and style and type ids are turned into names through
 * GlobalClass.SceneTypeNodes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using System.Xml;
using UnityEngine;
public class DataHelper
{
    /// <summary>
    /// Set once when the class loads and refreshed by SetConnString; SqlConn reads it each time an
    /// instance is created, so instances made after a refresh use the new path.
    /// </summary>
    public static string Strcn = "data source=" + Application.persistentDataPath + "/Data/Data.db";
    public SqliteConnection SqlConn = new SqliteConnection(Strcn);
    /// <summary>
    /// Each instance opens its own connection at construction, and the caller must release it
    /// through Close or through a call with IsCloseConn true.
    /// </summary>
    public DataHelper()
    {
        SqlConn.Open();
    }
    public static void SetConnString() {
        Strcn = "data source=" + Application.persistentDataPath + "/Data/Data.db";
    }
    /// <summary>
    /// After Dispose the instance's connection cannot be reopened, so the helper must not be used
    /// again.
    /// </summary>
    public void Close()
    {
        SqlConn.Close();
        SqlConn.Dispose();
    }
    /// <summary>
    /// A null value is bound as an empty string, which also keeps the NOT NULL columns from
    /// rejecting the row.
    /// </summary>
    private static SqliteParameter Param(string name, string value)
    {
        return new SqliteParameter(name, value ?? string.Empty);
    }

    #region DataBase-创建
    /// <summary>
    /// Called before any other access; on failure the exception is logged and its message is shown
    /// in a dialog, and nothing is returned to the caller.
    /// </summary>
    public static void CreateAllSceneDataBase()
    {
        // Recomputes Strcn so the helper constructed below connects to the same dbPath that is
        // checked here.
        SetConnString();
        // Compared with the dbversion row that has id 1. Changing this value makes every existing
        // install drop and recreate all four tables on its next start, which loses stored scenes,
        // users and the remembered login.
        string DBVersion = "1.9";
        // scenelist has no primary key or unique constraint, so uniqueness of id rests on
        // InsertScene calling ExistsScene first.
        string TableAllScene = @"DROP TABLE IF EXISTS [scenelist];CREATE TABLE [scenelist]
                                   ([id] [varcher](20) NOT NULL,[scene_number] [text] NOT NULL, [scene_image] [text] NOT NULL ,
                                   [scene_version] [text] NOT NULL, [scene_text] [text] NOT NULL, [function_space] [text],
                                   [space_style] [text],[product_cate] [text],[scene_url] [text] Not Null,[scene_path] [text] NOT NULL,[scene_istour] [vercher](2) NOT NULL,[scene_layout][vercher](2) NOT NULL,[scene_clicksum][int](10),
                                   [scene_area][varcher](20),[scene_free][varcher](2),[scene_vip][varcher](2))";
        // user_name has no unique constraint; SetUserInformation chooses between insert and update
        // so that each name keeps a single row.
        string TableUserBrand = @"DROP TABLE IF EXISTS [userbrand];CREATE TABLE [userbrand]
                                   ([id] INTEGER PRIMARY KEY,[user_name] [text] NOT NULL,[password][vercher](32) NOT NULL, [brand_id] [varcher](20) NOT NULL,[brand_name] [text] NOT NULL,[permissions] [text] NOT NULL,[exptime][text],[role][vercher](1) NOT NULL,[offlinenum][vercher](2) NOT NULL)";
        // Holds one remembered login; the seed insert below gives it id 1, which GetLoginUser and
        // SetLoginUser address.
        string TableUserLogin = @"DROP TABLE IF EXISTS [userlogin];CREATE TABLE [userlogin] ([id] INTEGER PRIMARY KEY,[user_name][text],[password][text])";
        string TableDBVersion = @"DROP TABLE IF EXISTS [dbversion];CREATE TABLE [dbversion]
                                   ([id] INTEGER PRIMARY KEY,[version] [text] NOT NULL)";
        try {
            if (!Directory.Exists(Application.persistentDataPath + "/Data"))
                Directory.CreateDirectory(Application.persistentDataPath + "/Data");
            string dbPath = Application.persistentDataPath + "/Data/Data.db";
            if (!File.Exists(dbPath)) {
                SqliteConnection.CreateFile(dbPath);
                SqliteConnectionStringBuilder sDB = new SqliteConnectionStringBuilder();
                sDB.DataSource = dbPath;

                DataHelper sdbhelper = new DataHelper();
                // dbversion is created and seeded first so its row gets id 1 for GetDBVersion.
                // userlogin is seeded with an empty row so later updates of id 1 have a row to
                // change. The whole batch runs as one command on the helper's connection, which is
                // closed afterwards by the default IsCloseConn.
                string createtable = TableDBVersion + ";insert into dbversion (version) values ('" + DBVersion + "');" + TableAllScene + ";" + TableUserBrand + ";" + TableUserLogin + ";insert into userlogin (user_name,password) values ('','')";
                sdbhelper.ExecuteNonQueryInit(createtable);

            } else {

                DataHelper sdbhelper = new DataHelper();
                // false keeps the connection open for the rebuild or for the Close below. A
                // missing or unreadable version comes back as an empty string, which never equals
                // DBVersion and so also triggers the rebuild.
                string sdbversion = sdbhelper.GetDBVersion(false);
                // For example, a stored "1.8" against the constant "1.9" drops and recreates all
                // tables and seeds both rows again.
                if (sdbversion != DBVersion) {
                    string createtable = TableDBVersion + ";insert into dbversion (version) values ('" + DBVersion + "');" + TableAllScene + ";" + TableUserBrand + ";" + TableUserLogin + ";insert into userlogin (user_name,password) values ('','')";
                    sdbhelper.ExecuteNonQueryInit(createtable);
                } else {
                    // Versions match, so nothing is rebuilt and only this helper's connection is
                    // released.
                    sdbhelper.Close();
                }
            }
           
        }  catch (Exception e) {
            Debug.Log(e.ToString());
            UguiMessageBox.Show("提示", e.Message, UguiMessageButtonStyle.Ok);
        }
    }
    /// <summary>
    /// A missing table, an empty table or a null result from ExecuteDataBase all make the indexing
    /// throw, and the catch turns that into an empty string.
    /// </summary>
    public string GetDBVersion(bool IsCloseConn) {
        string sql = "select version from dbversion where id=1";
        try
        {
            string version = ExecuteDataBase(sql, IsCloseConn).Rows[0][0].ToString();
            return version;
        }
        catch {
            return string.Empty; 
        }
    }
    #endregion

    #region DataHelper-公共执行
    /// <summary>
    /// Opens a connection of its own for each call. It returns true on success and false on any
    /// exception, and the exception is swallowed.
    /// </summary>
    public static bool ExecuteNonQuery(string strsq)
    {
        return ExecuteNonQuery(strsq, new SqliteParameter[0]);
    }
    private static bool ExecuteNonQuery(string strsq, params SqliteParameter[] parameters)
    {
        SqliteConnection thisconn = new SqliteConnection(Strcn);
        try
        {
            thisconn.Open();
            //创建临时游标并设定执行SQL语句
            SqliteCommand command = new SqliteCommand(strsq, thisconn);
            command.Parameters.AddRange(parameters);
            //执行SQL语句
            command.ExecuteNonQuery();
            //关闭数据库
            thisconn.Close();
            return true;
        }
        catch
        {
            thisconn.Close();
            return false;
        }
    }
    /// <summary>
    /// Returns the whole result copied into a DataTable, with columns named after the reader's
    /// fields. It returns null on any error, so callers that index Rows must expect null.
    /// </summary>
    public static DataTable SelectDataBase(string sql)
    {
        return SelectDataBase(sql, new SqliteParameter[0]);
    }
    private static DataTable SelectDataBase(string sql, params SqliteParameter[] parameters)
    {
        SqliteConnection thisconn = new SqliteConnection(Strcn);
        try
        {
            thisconn.Open();
            SqliteCommand command = new SqliteCommand(sql, thisconn);                 //执行SQL语句
            command.Parameters.AddRange(parameters);
            SqliteDataReader thisreader = command.ExecuteReader();                     //返回查询结果
            DataTable thisschemaTable = new DataTable();                            //返回的结构表
            // Columns are added by name only, so the table's shape follows whatever columns the
            // SQL selects, including the order of select *.
            for (int i = 0; i < thisreader.FieldCount; i++)                               //得到列
                thisschemaTable.Columns.Add(thisreader.GetName(i));
            while (thisreader.Read())                                               //根据结果逐行读取
            {
                DataRow thisrow = thisschemaTable.NewRow();
                for (int i = 0; i < thisreader.FieldCount; i++)
                {
                    // Values are copied as returned by the reader; SQL NULL arrives as DBNull, and
                    // ToString on it gives an empty string.
                    thisrow[i] = thisreader.GetValue(i);
                }
                thisschemaTable.Rows.Add(thisrow);
            }
            command.Dispose();                                                      //释放游标
            thisreader.Close();                                                     //结束读取
            thisconn.Close();                                                       //结束连接
            thisconn.Dispose();
            return thisschemaTable;
        }
        catch
        {
            thisconn.Close();
            thisconn.Dispose();
            return null;
        }
    }
    /// <summary>
    /// Same copy into a DataTable as SelectDataBase, but it runs on the instance's open connection.
    /// The default true closes and disposes that connection, so a further query on the same
    /// instance needs false here.
    /// </summary>
    public DataTable ExecuteDataBase(string sql, bool IsCloseConn = true)
    {
        return ExecuteDataBase(sql, IsCloseConn, new SqliteParameter[0]);
    }
    private DataTable ExecuteDataBase(string sql, bool IsCloseConn, params SqliteParameter[] parameters)
    {
        try
        {
            SqliteCommand command = new SqliteCommand(sql, SqlConn);                 //执行SQL语句
            command.Parameters.AddRange(parameters);
            SqliteDataReader thisreader = command.ExecuteReader();                     //返回查询结果
            DataTable thisschemaTable = new DataTable();                            //返回的结构表
            for (int i = 0; i < thisreader.FieldCount; i++)                               //得到列
                thisschemaTable.Columns.Add(thisreader.GetName(i));
            while (thisreader.Read())                                               //根据结果逐行读取
            {
                DataRow thisrow = thisschemaTable.NewRow();
                for (int i = 0; i < thisreader.FieldCount; i++)
                {
                    thisrow[i] = thisreader.GetValue(i);
                }
                thisschemaTable.Rows.Add(thisrow);
            }
            command.Dispose();                                                      //释放游标
            thisreader.Close();                                                     //结束读取
            if (IsCloseConn)
            {
                SqlConn.Close();                                                     //结束连接
                SqlConn.Dispose();
            }
            return thisschemaTable;
        }
        catch
        {
            // The connection is released on failure as well when asked, and null is returned
            // instead of throwing.
            if (IsCloseConn)
            {
                SqlConn.Close();                                                     //结束连接
                SqlConn.Dispose();
            }
            return null;
        }
    }
    /// <summary>
    /// Write counterpart of ExecuteDataBase on the instance connection. CreateAllSceneDataBase
    /// relies on one command running several semicolon-separated statements.
    /// </summary>
    public bool ExecuteNonQueryInit(string strsq, bool IsCloseConn = true)
    {
        return ExecuteNonQueryInit(strsq, IsCloseConn, new SqliteParameter[0]);
    }
    private bool ExecuteNonQueryInit(string strsq, bool IsCloseConn, params SqliteParameter[] parameters)
    {
        try
        {
            //创建临时游标并设定执行SQL语句
            SqliteCommand command = new SqliteCommand(strsq, SqlConn);
            command.Parameters.AddRange(parameters);
            //执行SQL语句
            command.ExecuteNonQuery();
            if (IsCloseConn)
            {
                SqlConn.Close();                                                     //结束连接
                SqlConn.Dispose();
            }
            return true;
        }
        catch
        {
            if (IsCloseConn)
            {
                SqlConn.Close();                                                     //结束连接
                SqlConn.Dispose();
            }
            return false;
        }
    }
    #endregion
    #region Scene
    /// <summary>
    /// When the id already exists, the row is left unchanged and true is returned. The connection
    /// stays open, so a caller can insert many scenes on one helper and must call Close at the end.
    /// </summary>
    public bool InsertScene(string ID, string Scene_Number, string Scene_Image, string Scene_Version, string Scene_Text, string Function_Space, string Space_Style, string Product_Cate, string Scene_Url, string Scene_Path, string Scene_Istour, string Scene_ClickSum, string Scene_Area, string Scene_Layout, string Scene_Free, string Scene_Vip)
    {
        if (!ExistsScene(ID))
        {
            string strsql = "insert into scenelist (id,scene_number,scene_image,scene_version,scene_text,function_space,space_style,product_cate,scene_url,scene_path,scene_istour,scene_clicksum,scene_area,scene_layout,scene_free,scene_vip) values (@id,@scene_number,@scene_image,@scene_version,@scene_text,@function_space,@space_style,@product_cate,@scene_url,@scene_path,@scene_istour,@scene_clicksum,@scene_area,@scene_layout,@scene_free,@scene_vip)";
            return ExecuteNonQueryInit(strsql, false,
                Param("@id", ID), Param("@scene_number", Scene_Number), Param("@scene_image", Scene_Image), Param("@scene_version", Scene_Version),
                Param("@scene_text", Scene_Text), Param("@function_space", Function_Space), Param("@space_style", Space_Style), Param("@product_cate", Product_Cate),
                Param("@scene_url", Scene_Url), Param("@scene_path", Scene_Path), Param("@scene_istour", Scene_Istour), Param("@scene_clicksum", Scene_ClickSum),
                Param("@scene_area", Scene_Area), Param("@scene_layout", Scene_Layout), Param("@scene_free", Scene_Free), Param("@scene_vip", Scene_Vip));
        }
        else
            return true;
    }
    /// <summary>
    /// Needs the instance connection to be open. The reader is closed on both paths so that the
    /// insert that follows can run on the same connection.
    /// </summary>
    public bool ExistsScene(string SceneId)
    {
        string sql = "select id from scenelist where id=@id";
        SqliteCommand thiscommand = new SqliteCommand(sql, SqlConn);
        thiscommand.Parameters.Add(Param("@id", SceneId));
        SqliteDataReader thisreader = thiscommand.ExecuteReader();
        if (thisreader.Read())
        {

            thisreader.Close();
            return true;
        }
        thisreader.Close();
        return false;
    }
    /// <summary>
    /// Overwrites the stored count with the given value, whereas AddSceneClick increments it in
    /// SQL. The connection is left open.
    /// </summary>
    public bool UpdateSceneClick(string ID, string ClickSum)
    {
        string sql = "update scenelist set scene_clicksum=@clicksum where id=@id";
        return ExecuteNonQueryInit(sql, false, Param("@clicksum", ClickSum), Param("@id", ID));
    }
    #endregion
    #region User
    /// <summary>
    /// Needs the instance connection to be open; the static callers below construct a helper just
    /// before calling it.
    /// </summary>
    private bool ExistsUserName( string UserName)
    {
        string sql = "select id from userbrand where user_name=@user_name";
        SqliteCommand thiscommand = new SqliteCommand(sql, SqlConn);
        thiscommand.Parameters.Add(Param("@user_name", UserName));
        SqliteDataReader thisreader = thiscommand.ExecuteReader();
        if (thisreader.Read())
        {

            thisreader.Close();
            return true;
        }
        thisreader.Close();
        return false;
    }
    /// <summary>
    /// Upsert keyed by user_name. The same eight parameters serve both statements because both name
    /// every placeholder, and passing true releases the helper's connection afterwards.
    /// </summary>
    public static bool SetUserInformation(string User_Name, string Password, string Brand_Id, string Brand_Name, string Permissions
       , string Exptime, string Role, string Offlinenum)
    {

        DataHelper sdbhelper = new DataHelper();
        SqliteParameter[] parameters = new SqliteParameter[] {
            Param("@user_name", User_Name), Param("@password", Password), Param("@brand_id", Brand_Id), Param("@brand_name", Brand_Name),
            Param("@permissions", Permissions), Param("@exptime", Exptime), Param("@role", Role), Param("@offlinenum", Offlinenum) };
        string sql = "insert into userbrand (user_name,password,brand_id,brand_name,permissions,exptime,role,offlinenum) values (@user_name,@password,@brand_id,@brand_name,@permissions,@exptime,@role,@offlinenum)";
        if (sdbhelper.ExistsUserName(User_Name))
        {
            sql = "update userbrand set password=@password, brand_id=@brand_id,brand_name=@brand_name,permissions=@permissions,exptime=@exptime,role=@role, offlinenum=@offlinenum where user_name=@user_name";
        }
        return sdbhelper.ExecuteNonQueryInit(sql, true, parameters);
    }
    /// <summary>
    /// Every path releases the helper's connection: ExecuteDataBase closes it when the user exists,
    /// and Close does so otherwise. An unknown user yields an empty string.
    /// </summary>
    public static string GetRole(string User_Name)
    {
        DataHelper sdbhelper = new DataHelper();
        if (sdbhelper.ExistsUserName(User_Name))
        {
            string sql = "select role from userbrand where user_name=@user_name";
            return sdbhelper.ExecuteDataBase(sql, true, Param("@user_name", User_Name)).Rows[0][0].ToString();
        }
        else
        {
            sdbhelper.Close();
            return string.Empty;
        }
    }
    /// <summary>
    /// Same lookup and connection handling as GetRole, reading the permissions column.
    /// </summary>
    public static string GetPermissions(string User_Name)
    {
        DataHelper sdbhelper = new DataHelper();
        if (sdbhelper.ExistsUserName(User_Name))
        {
            string sql = "select permissions from userbrand where user_name=@user_name";
            return sdbhelper.ExecuteDataBase(sql, true, Param("@user_name", User_Name)).Rows[0][0].ToString();
        }
        else
        {
            sdbhelper.Close();
            return string.Empty;
        }
    }
    /// <summary>
    /// Like GetRole, but the read is wrapped so that a failed query falls into the catch and an
    /// empty string is returned.
    /// </summary>
    public static string GetExptime(string User_Name)
    {
        DataHelper sdbhelper = new DataHelper();
        if (sdbhelper.ExistsUserName(User_Name))
        {
            string sql = "select exptime from userbrand where user_name=@user_name";
            try
            {
                return sdbhelper.ExecuteDataBase(sql, true, Param("@user_name", User_Name)).Rows[0][0].ToString();
            }
            catch
            {
                sdbhelper.Close();
                return string.Empty;
            }
        }
        else
        {
            sdbhelper.Close();
            return string.Empty;
        }
    }
    /// <summary>
    /// Returns the seven values in select order: [0] password, [1] brand_id, [2] brand_name, [3]
    /// permissions, [4] exptime, [5] role, [6] offlinenum. It returns null when the name has no
    /// row.
    /// </summary>
    public static string[] GetUserInformation(string User_Name)
    {
        string sql = "select password,brand_id,brand_name,permissions,exptime,role,offlinenum from userbrand where user_name=@user_name";
        DataTable dt = SelectDataBase(sql, Param("@user_name", User_Name));
        if (dt.Rows.Count > 0)
        {
            string[] str = new string[7] { dt.Rows[0][0].ToString(), dt.Rows[0][1].ToString(), dt.Rows[0][2].ToString(), dt.Rows[0][3].ToString(), dt.Rows[0][4].ToString(),dt.Rows[0][5].ToString(), dt.Rows[0][6].ToString() };
            return str;
        }
        return null;
    }
    /// <summary>
    /// The result is discarded, and an unknown name changes no row.
    /// </summary>
    public static void SetOfflineNum(string User_Name, string Num)
    {
        string sql = "update userbrand set offlinenum=@offlinenum where user_name=@user_name";
        ExecuteNonQuery(sql, Param("@offlinenum", Num), Param("@user_name", User_Name));
    }
    /// <summary>
    /// With select *, columns come in table order (id, user_name, password), so indexes 1 and 2 are
    /// the name and password. Two empty strings are returned when the row is absent.
    /// </summary>
    public static string[] GetLoginUser()
    {
        string sql = "select * from userlogin where id=1";
        DataTable dt = SelectDataBase(sql);
        if (dt.Rows.Count > 0)
        {
            string[] user = new string[2] { dt.Rows[0][1].ToString(), dt.Rows[0][2].ToString() };
            return user;
        }
        else
            return new string[2] { string.Empty, string.Empty };

    }
    /// <summary>
    /// Only updates the row with id 1 that was seeded at creation; if that row is absent, nothing
    /// is stored.
    /// </summary>
    public static void SetLoginUser(string User_Name, string Password)
    {
        string sql = "update userlogin set user_name=@user_name,password=@password where id=1";
        ExecuteNonQuery(sql, Param("@user_name", User_Name), Param("@password", Password));
    }
    #endregion
    #region SceneSelect
    public static DataTable SelectSceneBySceneNumber(string Number) {
        string sql = "select * from scenelist where scene_number=@scene_number";
        return SelectDataBase(sql, Param("@scene_number", Number));
    }
    public static DataTable SelectSceneBySceneId(string id)
    {
        string sql = "select * from scenelist where id=@id";
        return SelectDataBase(sql, Param("@id", id));
    }
    //获取方案图列表
    public static DataTable GetAllScene(string Sort)
    {
        // Only "Area" and "Popularity" change the sort column; any other value, null included,
        // sorts by id. Only these constants are concatenated, so the caller's text never enters
        // the SQL. The order is always descending.
        string sort="id";
        switch (Sort)
        { 
            case "Area":
                sort="scene_area";
                break;
            case "Popularity":
                sort="scene_clicksum";
                break;
        }
        string sql = "select id,scene_number,scene_version,scene_path,scene_layout from scenelist order by "+sort+" desc";
        return SelectDataBase(sql);
    }
    public static DataTable SelectSceneByTypeAndStyle(string function_space, string space_style, string product_cate, bool Is720, string Sort, string Layout,string Free) {
        string sql = string.Empty;
        List<SqliteParameter> parameters = new List<SqliteParameter>();
        if (function_space != "all") {
            // A substring match, so filter "1" also matches stored values such as "12" or "3,15".
            sql += "where function_space like '%' || @function_space || '%' ";
            parameters.Add(Param("@function_space", function_space));
        }
        if (space_style != "all")
        {
            // Each condition starts the clause with where if it is first and appends with and
            // otherwise; the trailing spaces keep the fragments apart.
            if (sql != string.Empty)
            {
                sql += "and space_style=@space_style ";
            }
            else
            {
                sql += "where space_style=@space_style ";
            }
            parameters.Add(Param("@space_style", space_style));
        }
        if (product_cate != "all")
        {
            if (sql != string.Empty)
            {
                sql += "and product_cate like '%' || @product_cate || '%' ";
            }
            else
            {
                sql += "where product_cate like '%' || @product_cate || '%' ";
            }
            parameters.Add(Param("@product_cate", product_cate));
        }
        //如果为720全景
        if (Is720) {
            if (sql == string.Empty){
                sql = "where scene_istour='1'";
            }
            else {
                sql += "and scene_istour='1'";
            }
        }
        // Layout and free are always filtered, even when every other filter is "all".
        if (sql == string.Empty)
        {
            sql = "where scene_layout=@scene_layout and scene_free=@scene_free";
        }
        else {
            sql = sql + " and scene_layout=@scene_layout and scene_free=@scene_free";
        }
        // Added unconditionally to match the two placeholders above; a null Layout or Free becomes
        // an empty string and matches only empty values.
        parameters.Add(Param("@scene_layout", Layout));
        parameters.Add(Param("@scene_free", Free));
        string sort="id";
        switch (Sort)
        { 
            case "Area":
                sort="scene_area";
                break;
            case "Popularity":
                sort="scene_clicksum";
                break;
        }
        string strsql = "select * from scenelist " + sql + " order by "+sort+" desc";
        return SelectDataBase(strsql, parameters.ToArray());
    }
     /// <summary>
     /// Substring match on scene_number plus an exact layout match, sorted with the same mapping as
     /// GetAllScene.
     /// </summary>
     public static DataTable SelectSceneByText(string text, string sort, string layout)
    {
        string strsort="id";
        switch (sort)
        {
            case "Area":
                strsort="scene_area";
                break;
            case "Popularity":
                strsort="scene_clicksum";
                break;
        }
        string sql = "select * from scenelist where scene_number like '%' || @text || '%' and scene_layout=@scene_layout order by "+ strsort+" desc";
        return SelectDataBase(sql, Param("@text", text), Param("@scene_layout", layout));
    }
    public static string SceneNumberToId(string number)
    {
        // Only layout '0' rows are considered; the first row's id is returned, or an empty string
        // when none matches.
        string sql = "select id from scenelist where scene_number=@scene_number and scene_layout='0'";
        DataTable dt = SelectDataBase(sql, Param("@scene_number", number));
        string id = dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : string.Empty;
        return id;
    }
    public static DataTable GetSceneClick()
    {
        string sql = "select id,scene_clicksum from scenelist";
        return  SelectDataBase(sql);
    }
    /// <summary>
    /// The increment happens in SQL. true means only that no exception occurred, so an unknown id
    /// also returns true.
    /// </summary>
    public static bool AddSceneClick(string ID)
    {
        string sql = "update scenelist set scene_clicksum=scene_clicksum+1 where id=@id";
        return ExecuteNonQuery(sql, Param("@id", ID));

    }
    /// <summary>
    /// Removes the rows but keeps the table and the other tables.
    /// </summary>
    public static bool DeleteAllScene(){
        string sql="delete from scenelist";
        return ExecuteNonQuery(sql);

    }
    /// <summary>
    /// Returns [style name, type name]. An entry stays null when no node matches or when the number
    /// finds zero or several rows. Only the first comma-separated function_space id is used: for
    /// example, style "5" with function_space "3,7" looks for node id 5 with parentid "1" and node
    /// id 3 with parentid "0".
    /// </summary>
    public static string[] GetSceneStyleAndType(string SceneNumber)
    {
        string sql = "select space_style,function_space from scenelist where scene_number=@scene_number";
        DataTable dt = SelectDataBase(sql, Param("@scene_number", SceneNumber));
        string[] stytp = new string[2];
        if (dt != null && dt.Rows.Count == 1)
        {
            string style = dt.Rows[0][0].ToString();
            string type = dt.Rows[0][1].ToString().Split(',')[0];
            // Loads the shared node list on first use only.
            if (GlobalClass.SceneTypeNodes == null) {
                GlobalClass.GetSceneType();
            }
            foreach (XmlNode node in GlobalClass.SceneTypeNodes)
            {
                if (node.Attributes["id"].Value == style && node.Attributes["parentid"].Value == "1")
                {
                    stytp[0] = node.Attributes["name"].Value;
                }
                if (node.Attributes["id"].Value == type && node.Attributes["parentid"].Value == "0")
                {
                    stytp[1] = node.Attributes["name"].Value;
                }
                // Stops scanning once both names are found.
                if (!string.IsNullOrEmpty(stytp[0]) && !string.IsNullOrEmpty(stytp[1]))
                {
                    break;
                }

            }
        }
        return stytp;
    }
    /// <summary>
    /// Style-only lookup that returns an empty string when nothing matches. It scans every node
    /// without stopping early, so the last matching node wins.
    /// </summary>
    public static string GetSceneStyle(string SceneNumber)
    {
        string sql = "select space_style from scenelist where scene_number=@scene_number";
        DataTable dt = SelectDataBase(sql, Param("@scene_number", SceneNumber));
        if (dt.Rows.Count == 1)
        {
            string style = dt.Rows[0][0].ToString();
            if (style!=string.Empty)
            {
                string styleString=string.Empty;
                if(GlobalClass.SceneTypeNodes==null){
                    GlobalClass.GetSceneType();
                }
                foreach (XmlNode node in GlobalClass.SceneTypeNodes)
                {
                    if (node.Attributes["id"].Value == style && node.Attributes["parentid"].Value == "1")
                    {
                        styleString = node.Attributes["name"].Value;
                    }
                }
                return styleString;
            }
            else
                return string.Empty;
        }
        else
            return string.Empty;
    }
    #endregion
}
