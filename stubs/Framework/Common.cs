// Stand-in for the ERP's common page services: code lists, language strings, the user's
// authorisation defaults, the ini reader and the value conversions.
using System;
using System.Data;
using Selneza.Asp.Windows.Base;
using Selneza.Asp.Windows.BpControls;

namespace Selneza.Asp.Pages.Common
{
    public enum CODEHELP_DEF { DIV_CD, DEPT_CD, EMP_CD, TR_CD, SCCI2010 }

    public enum CODEHELP_RESULT { SUCCESS, FAILED }

    public static class LangUtil
    {
        // There are no language resources here: the default text is the text.
        public static string GetLangString(string language, string pageId, int id, string defaultText)
        {
            return defaultText;
        }
    }
}

namespace Selneza.Asp.Pages.Common.Extensions
{
    public static class CtrlCode
    {
        // The code list of a field: FLAG_CD and FLAG_NM.
        public static DataTable GetCodeData(string field, string filter)
        {
            return IGlobal.IMFrame.Query("SELECT FLAG_CD, FLAG_NM FROM MA_CODEDTL WHERE CO_CD = @p0 AND FIELD_CD = @p1 ORDER BY FLAG_CD",
                IGlobal.InfoCompany.CompanyCode, field);
        }
    }
}

namespace Selneza.Asp.Pages.Common.BPM
{
    public class BPM_Functions
    {
        // The signed-in user's division, department and employee, code and name.
        public void SetAuthorize(L_Text_Button_Text div, L_Text_Button_Text dept, L_Text_Button_Text emp)
        {
            UserInfo user = IGlobal.InfoUser;
            div.AControl.Text = user.DivCode;
            div.CControl.Text = user.DivName;
            dept.AControl.Text = user.DeptCode;
            dept.CControl.Text = user.DeptName;
            emp.AControl.Text = user.EmpCode;
            emp.CControl.Text = user.EmpName;
        }

        // The host's customer key is not here.
        public static string GetCustCodekNumber()
        {
            return string.Empty;
        }
    }
}

namespace Selneza.BCL.Util.ICube
{
    public class NeoICubeIniReader
    {
        public NeoICubeIniReader(string directory, string section)
        {
        }
    }
}

namespace Zalvinor.China.iCUBE.Commons
{
    public static class C
    {
        public static decimal GetDecimal(object value)
        {
            return value == null || value == DBNull.Value || value.ToString() == "" ? 0m : Convert.ToDecimal(value);
        }
    }
}
