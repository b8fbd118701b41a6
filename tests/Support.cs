// Test support: signs in from the start program's settings, reloads the seed, opens CN2405B in the
// main frame, answers its messages and drives its toolbar and grids as a user would.
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MySqlConnector;
using Selneza.Asp.Pages.Etc;
using Selneza.Asp.Windows.Base;
using Selneza.Asp.Windows.OneControls.FlexGrids;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CN2405B.Tests
{
    public static class Host
    {
        /// <summary>
        /// Created once for the whole run and never replaced, so it stays on the address read first
        /// even after KEY_HTTP changes.
        /// </summary>
        private static KeyService keyService;

        static Host()
        {
            // Runs before any Host member is used, so IGlobal.IMFrame is signed in before Reseed
            // or Answer touch it.
            IGlobal.SignIn(ConfigurationManager.AppSettings);
        }

        // The seed reloaded, the questions answered with answer, the page open in the main frame.
        public static MainFrame Open(DialogResult answer = DialogResult.Yes)
        {
            // The reseed comes first, so the page loads from fresh data with the answers already
            // set.
            Reseed();
            Answer(answer);
            var frame = new MainFrame(new Selneza.Asp.Pages.Etc.CN2405B());
            frame.Show();
            return frame;
        }

        public static void Reseed()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output directory until it finds a parent that holds
            // stubs/seed.sql.
            while (!File.Exists(Path.Combine(dir, "stubs", "seed.sql")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            using (var conn = new MySqlConnection(IGlobal.ConnectionString))
            using (var cmd = new MySqlCommand(File.ReadAllText(Path.Combine(dir, "stubs", "seed.sql")), conn))
            {
                conn.Open();
                // The whole file runs as one command, so the seed may hold several statements.
                cmd.ExecuteNonQuery();
            }
        }

        public static void Answer(DialogResult answer)
        {
            IGlobal.IMFrame.ClearMessages();
            // Yes/No questions get the given answer; every other button set gets OK.
            IGlobal.IMFrame.Answer = (msg, buttons) => buttons == MessageBoxButtons.YesNo ? answer : DialogResult.OK;
        }

        // The key-service stand-in, on the address that the seed's KEY_HTTP names.
        public static void StartKeyService()
        {
            // Only the first call starts the service; later calls do nothing.
            if (keyService == null)
            {
                var keys = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_SELECT", "1000", "1000");
                keyService = new KeyService(keys.Rows[0]["KEY_HTTP"].ToString());
            }
        }

        /// <summary>
        /// Returns a snapshot, so messages recorded later do not show up in an array already taken.
        /// </summary>
        public static string[] Messages => IGlobal.IMFrame.Messages.ToArray();

        public static void Press(this MainFrame frame, string text)
        {
            // Single throws unless exactly one toolbar item has this text.
            frame.ToolBar.Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
        }

        public static T Find<T>(this Control parent, string name) where T : Control
        {
            // Searches all nested controls and requires exactly one match.
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static FlexGrid Grid(this MainFrame frame, string name)
        {
            return frame.Find<FlexGrid>(name);
        }

        public static object Field(object owner, string name)
        {
            // Finds only non-public instance fields declared on the object's own runtime type.
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static int RowOf(this FlexGrid grid, string invNo)
        {
            // Row 0 is the header, so the search starts at 1; it throws if the invoice is missing
            // or appears twice.
            return Enumerable.Range(1, grid.Rows.Count - 1).Single(r => grid[r, "INV_NO"].ToString() == invNo);
        }

        public static void Check(this FlexGrid grid, params string[] invNos)
        {
            foreach (string invNo in invNos)
            {
                grid[grid.RowOf(invNo), "S"] = true;
            }
        }

        public static object Screen(this FlexGrid grid, string invNo, string column)
        {
            return grid[grid.RowOf(invNo), column];
        }

        public static DataRow Invoice(string invNo)
        {
            // Reads the first row for company 1000, straight from the table rather than from the
            // grid.
            return IGlobal.IMFrame.Query("SELECT * FROM SA_INVOICE_H WHERE CO_CD = '1000' AND INV_NO = @p0", invNo).Rows[0];
        }
    }
}
