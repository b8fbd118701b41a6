// Stand-in for the ERP host's global context (IGlobal), its main-frame services (IMFrame) and the
// sign-in: the signed-in company and user come from the start program's settings, and Invoke calls
// the stored procedures in MariaDB. Not the ERP framework itself.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;

namespace Selneza.Asp.Windows.Base
{
    public static class IGlobal
    {
        public static MFrame IMFrame { get; } = new MFrame();
        public static CompanyInfo InfoCompany { get; } = new CompanyInfo();
        public static UserInfo InfoUser { get; } = new UserInfo();
        public static SysInfo InfoSys { get; } = new SysInfo();
        public static ConfigInfo InfoConfig { get; } = new ConfigInfo();
        public static GlobalConfigInfo GlobalConfig { get; } = new GlobalConfigInfo();
        public static PageInfo CurrentPage { get; } = new PageInfo();
        public static string ConnectionString { get; private set; }

        // The sign-in: every value is read from the settings, none is checked.
        public static void SignIn(NameValueCollection settings)
        {
            ConnectionString = settings["ConnectionString"];
            InfoCompany.CompanyCode = settings["CompanyCode"];
            InfoUser.UserCode = settings["UserCode"];
            InfoUser.UserName = settings["UserName"];
            InfoUser.DivCode = settings["DivCode"];
            InfoUser.DivName = settings["DivName"];
            InfoUser.DeptCode = settings["DeptCode"];
            InfoUser.DeptName = settings["DeptName"];
            InfoUser.EmpCode = settings["EmpCode"];
            InfoUser.EmpName = settings["EmpName"];
            GlobalConfig.CApplication.Language = settings["Language"];
            CurrentPage.Grant = settings["Grant"] ?? "";
        }
    }

    public class CompanyInfo
    {
        public string CompanyCode { get; set; }
    }

    public class UserInfo
    {
        public string UserCode { get; set; }
        public string UserName { get; set; }
        public string DivCode { get; set; }
        public string DivName { get; set; }
        public string DeptCode { get; set; }
        public string DeptName { get; set; }
        public string EmpCode { get; set; }
        public string EmpName { get; set; }
    }

    public class SysInfo
    {
        public string ExecuteDir => AppDomain.CurrentDomain.BaseDirectory;
    }

    public class ConfigInfo
    {
        public FormatInfo SFormat { get; } = new FormatInfo();

        // The host's system settings table is not here: no setting is set.
        public string GetSysCfg(string group, string code)
        {
            return string.Empty;
        }
    }

    public class FormatInfo
    {
        // Display format of yyyyMMdd date strings.
        public string YearMonthDay => "yyyy-MM-dd";

        // Number formats: L 02 quantities, L 06 amounts.
        public string GetSysCode(string group, string code)
        {
            return code == "02" ? "#,##0.###" : "#,##0.00";
        }
    }

    public class GlobalConfigInfo
    {
        public ApplicationInfo CApplication { get; } = new ApplicationInfo();
    }

    public class ApplicationInfo
    {
        public string Language { get; set; }
    }

    public class PageInfo
    {
        public object Grant { get; set; } = "";
    }

    public class MFrame
    {
        private readonly List<string> messages = new List<string>();

        // Where set, answers each message instead of a message box (tests set it).
        public Func<string, MessageBoxButtons, DialogResult> Answer { get; set; }

        public List<string> Messages
        {
            get { lock (messages) { return messages.ToList(); } }
        }

        public string Dt_MonthFirstDayShortString => DateTime.Today.ToString("yyyyMM01");

        public string Dt_TodayShortString => DateTime.Today.ToString("yyyyMMdd");

        public DialogResult ShowMsg(string msg)
        {
            return ShowMsg(msg, MessageBoxButtons.OK, DialogResult.OK);
        }

        public DialogResult ShowMsg(string msg, MessageBoxButtons buttons, DialogResult defaultResult)
        {
            Console.WriteLine(msg);
            lock (messages)
            {
                messages.Add(msg);
            }
            if (Answer != null)
            {
                return Answer(msg, buttons);
            }
            return MessageBox.Show(msg, "CN2405B", buttons);
        }

        public void ShowError(Exception x)
        {
            ShowMsg(x.Message);
        }

        public void ClearMessages()
        {
            lock (messages)
            {
                messages.Clear();
            }
        }

        // Calls the stored procedure with args as its IN parameters in order: the rows it returns,
        // else its OUT parameters in order.
        public object Invoke(string name, params object[] args)
        {
            using (var conn = new MySqlConnection(IGlobal.ConnectionString))
            using (var cmd = new MySqlCommand(name, conn) { CommandType = CommandType.StoredProcedure })
            {
                conn.Open();
                MySqlCommandBuilder.DeriveParameters(cmd);
                var inputs = cmd.Parameters.Cast<MySqlParameter>().Where(p => p.Direction != ParameterDirection.Output).ToList();
                for (int i = 0; i < inputs.Count; i++)
                {
                    inputs[i].Value = i < args.Length && args[i] != null ? args[i] : DBNull.Value;
                }
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.FieldCount > 0)
                    {
                        var dt = new DataTable();
                        dt.Load(reader);
                        return dt;
                    }
                }
                return cmd.Parameters.Cast<MySqlParameter>().Where(p => p.Direction != ParameterDirection.Input).Select(p => p.Value).ToArray();
            }
        }

        // A query of the host's own tables, values as parameters @p0, @p1, ...
        public DataTable Query(string sql, params object[] args)
        {
            using (var conn = new MySqlConnection(IGlobal.ConnectionString))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                conn.Open();
                for (int i = 0; i < args.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
                }
                var dt = new DataTable();
                using (var reader = cmd.ExecuteReader())
                {
                    dt.Load(reader);
                }
                return dt;
            }
        }
    }
}
