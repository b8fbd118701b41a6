// Open the page, search, move to another invoice.
using System;
using System.Linq;
using System.Windows.Forms;
using Selneza.Asp.Windows.BpControls;
using Xunit;

namespace CN2405B.Tests
{
    /// <summary>
    /// In both grids, row 0 holds the column captions read through GetData, and the invoice and
    /// line data start at row 1.
    /// </summary>
    public class PageTests
    {
        /// <summary>
        /// Opening alone must fill the conditions without any message. The period runs from the
        /// first of the month to today, the division shows code 1000 with its name, the department
        /// shows D100, and the employee shows the same name the grid shows for confirmer U001.
        /// </summary>
        [Fact]
        public void Open_GivesColumnsPeriodAndUserConditions()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                var lines = frame.Grid("_flexL");
                Assert.Equal(34, header.Columns.Count);
                Assert.Equal("发票编号", header.GetData(0, "INV_NO"));
                Assert.Equal("作废与否", header.GetData(0, "YN_CANCEL"));
                Assert.False(header.Columns["CO_CD"].Visible);
                Assert.Equal("单价(含税)", lines.GetData(0, "INV_UM"));
                Assert.Equal("VAT_RT", lines.Cols[19].Name);

                var period = frame.Find<L_Date_Date>("oCond_INV_DT");
                Assert.Equal(DateTime.Today.ToString("yyyyMM01"), period.AControl.Text);
                Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), period.BControl.Text);
                var div = frame.Find<L_Text_Button_Text>("oCond_DIV_CD");
                Assert.Equal(new[] { "1000", "上海分公司" }, new[] { div.AControl.Text, div.CControl.Text });
                Assert.Equal("D100", frame.Find<L_Text_Button_Text>("oCond_DEPT_CD").AControl.Text);
                Assert.Equal("王明", frame.Find<L_Text_Button_Text>("oCond_EMP_CD").CControl.Text);
                Assert.Empty(Host.Messages);
            }
        }

        /// <summary>
        /// The default search lists INV0001 to INV0010 in order and selects row 1, which loads that
        /// invoice's lines. Its footer adds 200.00 + 26.00 = 226.00, and 26.00 is 13% of 200.00,
        /// matching the 13% shown in VAT_FG.
        /// </summary>
        [Fact]
        public void Search_ListsThePeriodsInvoicesWithTheFirstOnesLines()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                var lines = frame.Grid("_flexL");
                frame.Press("Search");

                var invoices = Enumerable.Range(1, header.Rows.Count - 1).Select(r => header[r, "INV_NO"].ToString());
                Assert.Equal(Enumerable.Range(1, 10).Select(i => "INV" + i.ToString("D4")), invoices);
                Assert.Equal(1, header.Row);
                Assert.Equal(new[] { "A100", "A200" }, new[] { lines[1, "ITEM_CD"], lines[2, "ITEM_CD"] });
                Assert.Equal("单价(含税)", lines.GetData(0, "INV_UM"));
                Assert.Equal("13%", ((DataGridView)lines).Rows[0].Cells["VAT_FG"].FormattedValue);
                Assert.Equal("供应价: 200.00    税额: 26.00    价税合计: 226.00", lines.Parent.Find<Label>("footer").Text);

                // With TR_CD set to C002, the list narrows to four invoices. The INV_UM caption
                // turns from 单价(含税) into 单价, so the caption follows the invoice whose lines are
                // loaded.
                frame.Find<L_Text_Button_Text>("oCond_TR_CD").AControl.Text = "C002";
                frame.Press("Search");
                Assert.Equal(new object[] { "INV0002", "INV0004", "INV0006", "INV0010" },
                    Enumerable.Range(1, header.Rows.Count - 1).Select(r => header[r, "INV_NO"]));
                Assert.Equal("B100", lines[1, "ITEM_CD"]);
                Assert.Equal("单价", lines.GetData(0, "INV_UM"));
            }
        }

        /// <summary>
        /// The DataGridView's own Rows start at the first invoice, unlike the grid's row 0 of
        /// captions, so Rows[2] is INV0003. Setting CurrentCell alone, with no Search press, must
        /// load its three lines and the footer 130.00 + 9.90 = 139.90.
        /// </summary>
        [Fact]
        public void MovingToAnotherInvoice_LoadsItsLines()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                var lines = frame.Grid("_flexL");
                frame.Press("Search");

                ((DataGridView)header).CurrentCell = ((DataGridView)header).Rows[2].Cells["INV_NO"];

                Assert.Equal(3, lines.Rows.Count - 1);
                Assert.Equal("C100", lines[3, "ITEM_CD"]);
                Assert.Equal("供应价: 130.00    税额: 9.90    价税合计: 139.90", lines.Parent.Find<Label>("footer").Text);
                Assert.Empty(Host.Messages);
            }
        }
    }
}
