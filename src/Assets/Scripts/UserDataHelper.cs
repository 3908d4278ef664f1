/*
 * Keeps each user's own SQLite file under User/<User_Name>/Data, which holds saved plans and a
 * list of named mode entries. The static fields hold the current session's identity, and because
 * GetConnString reads User_Name on every call, changing it switches the file used by later calls.
 * Every method opens and closes a connection of its own. CreatUserSceneDataBase must run for a
 * user before the other methods, and plan rows are scoped by the current Brand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;
using System.IO;
public class UserDataHelper
{
    /// <summary>
    /// Defaults that stay in effect until they are overwritten; User_Name forms the database path
    /// and Brand is stamped onto plan rows.
    /// </summary>
    public static string User_Name = "demo_user";
    public static string Brand = "3";
    public static string Brand_Name = "示例品牌";
    public static string Permissions = "1111";
    public static string Sex = "男";
    public static string PeopleName = "demo_person";
    public static string PhoneNumber = "00000000000";
    public static string Role = "4";
    public static string Loginway = "1";
    public static DateTime ExpirationTime;
    public static string DownLoadSize = string.Empty;
    //返回连接字符串
    public static string GetConnString() {
        // For example, User_Name "abc" gives persistentDataPath + "/User/abc/Data/Data.db".
        string StrConn = "data source=" + Application.persistentDataPath + "/User/" + User_Name + "/Data/Data.db";
        return StrConn;
    }
    private static SqliteParameter Param(string name, string value)
    {
        return new SqliteParameter(name, value ?? string.Empty);
    }
    #region DataBase-执行

    public static bool ExecuteNonQuery(string strsq)
    {
        return ExecuteNonQuery(strsq, new SqliteParameter[0]);
    }
    /// <summary>
    /// Returns true on success and false on any swallowed exception, like
    /// DataHelper.ExecuteNonQuery, but against the per-user file.
    /// </summary>
    private static bool ExecuteNonQuery(string strsq, params SqliteParameter[] parameters)
    {
        SqliteConnection thisconn = new SqliteConnection(GetConnString());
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
    public static DataTable SelectDataBase(string sql)
    {
        return SelectDataBase(sql, new SqliteParameter[0]);
    }
    /// <summary>
    /// Copies the result into a DataTable and returns null on any error.
    /// </summary>
    private static DataTable SelectDataBase(string sql, params SqliteParameter[] parameters)
    {

        SqliteConnection thisconn = new SqliteConnection(GetConnString());
        try
        {
            thisconn.Open();
            SqliteCommand command = new SqliteCommand(sql, thisconn);
            command.Parameters.AddRange(parameters);
            SqliteDataReader thisreader = command.ExecuteReader();
            DataTable thisschemaTable = new DataTable();
            for (int i = 0; i < thisreader.FieldCount; i++)
                thisschemaTable.Columns.Add(thisreader.GetName(i));
            while (thisreader.Read())
            {
                DataRow thisrow = thisschemaTable.NewRow();
                for (int i = 0; i < thisreader.FieldCount; i++)
                {
                    thisrow[i] = thisreader.GetValue(i);
                }
                thisschemaTable.Rows.Add(thisrow);
            }
            thisconn.Close();
            return thisschemaTable;
        }
        catch
        {
            thisconn.Close();
            return null;
        }
    }
    #endregion DataBase -执行
    #region UserDataBase-我的方案表

    //根据指定方案名查找方案
    public static bool SelectPlanByName(string PlanName)
    {
        // A plan name counts as existing only under the current Brand; the same name under another
        // brand is not found.
        string sql = "select id from userplan where plan_name=@plan_name and user_brand=@user_brand";
        SqliteConnection sqliteconnection = new SqliteConnection(GetConnString());
        sqliteconnection.Open();
        SqliteCommand sqlitecommand = new SqliteCommand(sql, sqliteconnection);
        sqlitecommand.Parameters.Add(Param("@plan_name", PlanName));
        sqlitecommand.Parameters.Add(Param("@user_brand", Brand));
        SqliteDataReader thisreader = sqlitecommand.ExecuteReader();
        if (thisreader.Read())
        {
            sqliteconnection.Close();
            return true;
        }
        sqliteconnection.Close();
        return false;
    }
    //添加方案
    public static bool InsertPlan(string PlanName, string SceneNumber, string PlanTime)
    {
        // An existing name under this Brand is not updated, so its scene number and time stay as
        // they were, and true is returned.
        if (!SelectPlanByName(PlanName))
        {
            string sql = "insert into userplan (user_brand,plan_name,scene_number,plan_time) values (@user_brand,@plan_name,@scene_number,@plan_time)";
            return ExecuteNonQuery(sql, Param("@user_brand", Brand), Param("@plan_name", PlanName), Param("@scene_number", SceneNumber), Param("@plan_time", PlanTime));
        }
        return true;
    }
    //删除方案
    public static bool DeletePlan(string PlanName)
    {
        // Deletes only rows of the current Brand.
        string sql = "delete from userplan where plan_name=@plan_name and user_brand=@user_brand";
        return ExecuteNonQuery(sql, Param("@plan_name", PlanName), Param("@user_brand", Brand));
    }
    //获取方案
    public static DataTable GetPlan()
    {
        // Newest first, because ids grow with each insert.
        string sql = "select * from userplan where user_brand=@user_brand order by id desc";
        return SelectDataBase(sql, Param("@user_brand", Brand));
    }
    // 获取方案最近用的方案名称
    public static string GetLastPlanName(string scene_number) {
        string planName = string.Empty;
        // Not filtered by Brand: it returns the most recently inserted plan for this scene across
        // all brands.
        string strsql = "select plan_name from userplan where scene_number =@scene_number order by id desc  limit 1";
        DataTable dt = SelectDataBase(strsql, Param("@scene_number", scene_number));
        if (dt != null && dt.Rows.Count > 0)
        {
            planName = dt.Rows[0][0].ToString();
        }
        return planName;
    }
    public static bool ExistsSceneNumber(string number)
    {
        // Prefix match: true when any plan's scene number starts with the given text.
        string sql = "select scene_number from userplan where scene_number like @number || '%'";
        DataTable dt = SelectDataBase(sql, Param("@number", number));
        if (dt!=null && dt.Rows.Count > 0)
        {
            return true ;
        }
        return false;

    }
    #endregion
    #region UserDataBase-我的效果图表
    //根据名称查找是否存在
    public static bool ExistsModeByName(string name)
    {
        string sql = "select * from modelist where mode_name=@mode_name";
        // using releases the connection even on the early returns.
        using (SqliteConnection SqlConn = new SqliteConnection(GetConnString()))
        {
            SqlConn.Open();
            SqliteCommand thiscommand = new SqliteCommand(sql, SqlConn);
            thiscommand.Parameters.Add(Param("@mode_name", name));
            SqliteDataReader thisreader = thiscommand.ExecuteReader();
            if (thisreader.Read())
            {
                return true;
            }
            return false;
        }

    }
    public static bool InsertMode(string Mode_Name, string Mode_Type)
    {
        // An existing name keeps its stored type and still reports true.
        if (!ExistsModeByName(Mode_Name))
        {
            string sql = "insert into modelist (mode_name,mode_type) values (@mode_name,@mode_type)";
            return ExecuteNonQuery(sql, Param("@mode_name", Mode_Name), Param("@mode_type", Mode_Type));
        }
        return true;
             
    }
     //删除效果图
         public static bool DeleteModeByName(string Mode_Name)
    {
        string sql = "delete from modelist where mode_name=@mode_name";
        return ExecuteNonQuery(sql, Param("@mode_name", Mode_Name));
    }
    //获取效果图列表
    public static DataTable SelectModeByType(string Mode_Type)
    {
        string sql = "select mode_name,mode_type from modelist where mode_type=@mode_type order by mode_name";
        return SelectDataBase(sql, Param("@mode_type", Mode_Type));
    }
    //获取数量
    public static int GetModeSumByType(string Mode_Type)
    {
        string sql = "select count(id) from modelist where mode_type=@mode_type";
        // count always returns one row when the query succeeds, so Rows[0] exists for an unknown
        // type too and gives 0.
        return int.Parse(SelectDataBase(sql, Param("@mode_type", Mode_Type)).Rows[0][0].ToString());
    }
    #endregion
    #region 数据库数据
    /// <summary>
    /// 创建方案图数据库
    /// </summary>
    public static void CreatUserSceneDataBase()
    {
      
        try {
            if (!Directory.Exists(Application.persistentDataPath + "/User/" + User_Name + "/Data"))
                Directory.CreateDirectory(Application.persistentDataPath + "/User/" + User_Name + "/Data");
            string dbPath = Application.persistentDataPath + "/User/" + User_Name + "/Data/Data.db";
            // An existing file is left as is; its tables are neither checked nor recreated.
            if (!File.Exists(dbPath))
            {
                SqliteConnection.CreateFile(dbPath);
                SqliteConnectionStringBuilder sDB = new SqliteConnectionStringBuilder();
                sDB.DataSource = dbPath;
                //创建方案表
                string CreateUserPlanTable = @"DROP TABLE IF EXISTS [userplan];CREATE TABLE [userplan]
                                   ([id] INTEGER PRIMARY KEY,[user_brand] [text] NOT NULL,[plan_name] [text] NOT NULL,[scene_number] [text] NOT NULL,[plan_time] [text] NOT NULL)";
               
                //创建效果图表
                string CreateModePlanTable = @"DROP TABLE IF EXISTS [modelist];CREATE TABLE [modelist]
                                   ([id] INTEGER PRIMARY KEY,[mode_name] [text] NOT NULL,[mode_type] [text] NOT NULL)";

                // CreateTable connects through GetConnString, which points at the same dbPath as
                // long as User_Name is unchanged; the plan table is created before the mode table.
                CreateTable(CreateUserPlanTable);
                CreateTable(CreateModePlanTable);
            }
        }
        catch (Exception ex) {
            UguiMessageBox.Show("提示", ex.Message, UguiMessageButtonStyle.Ok);
        }
    }
    /// <summary>
    /// Errors are not caught here; inside CreatUserSceneDataBase they reach its catch and are shown
    /// in a dialog.
    /// </summary>
    public static void CreateTable(string sql)
    {
        SqliteConnection SqlConn = new SqliteConnection(GetConnString());
        SqlConn.Open();
        SqliteCommand thiscommand = new SqliteCommand(sql, SqlConn);
        thiscommand.ExecuteNonQuery();
        SqlConn.Close();
    }
    #endregion
}
