// The start program (stand-in for the ERP's launcher): signs in from its settings, starts the
// key-service stand-in on the address that the division's KEY_HTTP names, and opens CN2405B in the
// main frame.
using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using Selneza.Asp.Pages.Etc;
using Selneza.Asp.Windows.Base;

namespace Start
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            IGlobal.SignIn(ConfigurationManager.AppSettings);
            var keys = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_SELECT", IGlobal.InfoCompany.CompanyCode, IGlobal.InfoUser.DivCode);
            using (new KeyService(keys.Rows[0]["KEY_HTTP"].ToString()))
            {
                Application.EnableVisualStyles();
                Application.Run(new MainFrame(new CN2405B()));
            }
        }
    }
}
