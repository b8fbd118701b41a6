// Confirm, cancel confirmation, create and cancel vouchers, void/restore, nothing checked, close;
// each from the page's toolbar in the main frame, checked on screen and in the database.
using System;
using System.Windows.Forms;
using Selneza.Asp.Windows.Base;
using Xunit;

namespace CN2405B.Tests
{
    /// <summary>
    /// Each test opens the page through Host.Open and presses Search so that _flexH lists the
    /// invoices. It then checks rows by invoice number and presses a toolbar button. Last, it
    /// compares the cell shown on screen, the stored row read through Host.Invoice, and the exact
    /// sequence of texts in Host.Messages.
    /// </summary>
    public class ActionTests
    {
        private static int Vouchers(string invNo)
        {
            return IGlobal.IMFrame.Query("SELECT * FROM FI_ADOCU WHERE INV_NO = @p0", invNo).Rows.Count;
        }

        /// <summary>
        /// Confirming INV0001 stores the user code U001 in CHECK_CD, while the grid shows a name
        /// for that code instead of the code. The confirmation prompt is the only message expected.
        /// </summary>
        [Fact]
        public void Confirm_RecordsTheUserAsConfirmer()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Check("INV0001");
                frame.Press("确定");

                Assert.Equal("王明", header.Screen("INV0001", "CHECK_CD"));
                Assert.Equal("U001", Host.Invoice("INV0001")["CHECK_CD"]);
                Assert.Equal(new[] { "确定选中的发票?" }, Host.Messages);
            }
        }

        /// <summary>
        /// INV0001 can be confirmed on its own, as the test above shows, yet here it stays
        /// unconfirmed both in the grid and as DBNull in the table. So the test expects a refusal
        /// of any checked row to stop the whole confirmation. Three refusal messages follow the
        /// prompt.
        /// </summary>
        [Fact]
        public void Confirm_RefusesSentConfirmedAndOwnInvoices()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Check("INV0001", "INV0002", "INV0003", "INV0005");
                frame.Press("确定");

                Assert.Equal(new[] { "确定选中的发票?", "已经传送的发票,无需再确定!", "已确定的发票,无需再确定!", "确认人和开票申请人不能相同!" }, Host.Messages);
                Assert.Equal("未确定", header.Screen("INV0002", "CHECK_CD"));
                Assert.Equal("未确定", header.Screen("INV0001", "CHECK_CD"));
                Assert.Equal(DBNull.Value, Host.Invoice("INV0001")["CHECK_CD"]);
            }
        }

        /// <summary>
        /// With DialogResult.No given to Host.Open, neither confirmation nor its cancellation may
        /// change anything. INV0001 stays unconfirmed, and INV0003 keeps the confirmer U001 it
        /// starts with, on screen and in the table.
        /// </summary>
        [Fact]
        public void AnsweringNo_ChangesNothing()
        {
            using (var frame = Host.Open(DialogResult.No))
            {
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Check("INV0001", "INV0003");
                frame.Press("确定");
                frame.Press("取消");

                Assert.Equal("未确定", header.Screen("INV0001", "CHECK_CD"));
                Assert.Equal("王明", header.Screen("INV0003", "CHECK_CD"));
                Assert.Equal("U001", Host.Invoice("INV0003")["CHECK_CD"]);
            }
        }

        /// <summary>
        /// INV0003 starts confirmed by U001, so cancelling clears CHECK_CD to DBNull in the table
        /// and shows 未确定 in the grid again.
        /// </summary>
        [Fact]
        public void CancelConfirmation_UndoesTheUsersOwn()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Check("INV0003");
                frame.Press("取消");

                Assert.Equal("未确定", header.Screen("INV0003", "CHECK_CD"));
                Assert.Equal(DBNull.Value, Host.Invoice("INV0003")["CHECK_CD"]);
            }
        }

        /// <summary>
        /// INV0003 alone is cancelled in the test above, but here it keeps U001. So any refused row
        /// is expected to stop the whole cancellation, and INV0004 keeps the other user's code
        /// U003.
        /// </summary>
        [Fact]
        public void CancelConfirmation_RefusesSentVoucheredAndOthers()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Check("INV0003", "INV0004", "INV0005", "INV0006");
                frame.Press("取消");

                Assert.Equal(new[] { "取消选中的发票?", "已经传送或生成凭证的发票,不能确定取消!", "已经传送或生成凭证的发票,不能确定取消!", "只能取消自己确认的发票!" }, Host.Messages);
                Assert.Equal("U003", Host.Invoice("INV0004")["CHECK_CD"]);
                Assert.Equal("U001", Host.Invoice("INV0003")["CHECK_CD"]);
            }
        }

        /// <summary>
        /// The voucher for INV0003 is expected to balance: one debit of 139.90 against credits of
        /// 130.00 + 9.90. These are the same supply, tax and total amounts that PageTests expects
        /// in the footer for this invoice. The new sequence number 2 must appear both in the grid
        /// and in the table.
        /// </summary>
        [Fact]
        public void CreateVoucher_WritesItAndShowsItsNumber()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Check("INV0003");
                frame.Press("凭证生成");

                // ISU_DT is expected to be the first day of the current month in yyyyMMdd form,
                // the same day the period condition starts on when the page opens.
                string first = DateTime.Today.ToString("yyyyMM01");
                Assert.Equal(first, header.Screen("INV0003", "ISU_DT"));
                Assert.Equal(2, Convert.ToInt32(header.Screen("INV0003", "ISU_SQ")));
                Assert.Equal(2, Convert.ToInt32(Host.Invoice("INV0003")["ISU_SQ"]));
                // Ordering by LN_SQ fixes the expected sequence: the debit line first, then the
                // two credit lines.
                var rows = IGlobal.IMFrame.Query("SELECT DRCR_FG, ACCT_AM FROM FI_ADOCU WHERE INV_NO = 'INV0003' ORDER BY LN_SQ").Rows;
                Assert.Equal(new object[] { "D", 139.90m, "C", 130.00m, "C", 9.90m },
                    new[] { rows[0][0], rows[0][1], rows[1][0], rows[1][1], rows[2][0], rows[2][1] });
            }
        }

        /// <summary>
        /// INV0001 is unconfirmed, INV0006 already has a voucher (see the cancel test) and INV0007
        /// is voided (the void test restores it). So no voucher rows may appear for INV0001 or
        /// INV0007, and INV0001's ISU_DT stays DBNull.
        /// </summary>
        [Fact]
        public void CreateVoucher_RefusesUnconfirmedVoucheredAndVoided()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Check("INV0001", "INV0006", "INV0007");
                frame.Press("凭证生成");

                Assert.Equal(new[] { "凭证生成选中的发票?", "已经生成凭证/已作废发票,无需再生成凭证!", "已经生成凭证/已作废发票,无需再生成凭证!", "未确定的发票,不能生成凭证!" }, Host.Messages);
                Assert.Equal(0, Vouchers("INV0001") + Vouchers("INV0007"));
                Assert.Equal(DBNull.Value, header.Screen("INV0001", "ISU_DT"));
            }
        }

        /// <summary>
        /// Unlike confirmation, one refused row does not block the others here. INV0001 has no
        /// voucher and draws the single message after the prompt, yet INV0006 still loses its
        /// FI_ADOCU rows and its ISU_SQ.
        /// </summary>
        [Fact]
        public void CancelVoucher_DeletesItAndClearsItsNumber()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Check("INV0001", "INV0006");
                frame.Press("凭证取消");

                // A cleared date is expected as an empty string on screen, while ISU_SQ and a date
                // that was never set (INV0001 above) read as DBNull.
                Assert.Equal("", header.Screen("INV0006", "ISU_DT"));
                Assert.Equal(DBNull.Value, header.Screen("INV0006", "ISU_SQ"));
                Assert.Equal(DBNull.Value, Host.Invoice("INV0006")["ISU_SQ"]);
                Assert.Equal(0, Vouchers("INV0006"));
                Assert.Equal(new[] { "凭证取消选中的发票?", "未生成凭证的发票,无需做凭证取消!" }, Host.Messages);
            }
        }

        /// <summary>
        /// The button is expected to flip YN_CANCEL: INV0005 ends as Y and INV0007 as N. INV0001
        /// stays N and is refused with one message, while the other two rows are still processed.
        /// </summary>
        [Fact]
        public void VoidRestore_TogglesSentInvoices()
        {
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Check("INV0001", "INV0005", "INV0007");
                frame.Press("发票作废");

                Assert.Equal("Y", header.Screen("INV0005", "YN_CANCEL"));
                Assert.Equal("N", header.Screen("INV0007", "YN_CANCEL"));
                Assert.Equal("Y", Host.Invoice("INV0005")["YN_CANCEL"]);
                Assert.Equal("N", Host.Invoice("INV0007")["YN_CANCEL"]);
                Assert.Equal("N", Host.Invoice("INV0001")["YN_CANCEL"]);
                Assert.Equal(new[] { "作废/恢复选中的发票?", "未生成发票的记录,无需再确定!" }, Host.Messages);
            }
        }

        /// <summary>
        /// The request to choose invoices is the only message, with no prompt before it. So the
        /// empty selection is caught before any confirmation question is asked.
        /// </summary>
        [Fact]
        public void NothingChecked_AsksToChoose()
        {
            using (var frame = Host.Open())
            {
                frame.Press("Search");
                frame.Press("凭证生成");

                Assert.Equal(new[] { "请选择要处理的发票!" }, Host.Messages);
            }
        }

        /// <summary>
        /// MainFrame raises ClosePage and closes only when the page's OnToolBarClose returns true.
        /// The first press, made while _flexH has focus, must therefore return false and move focus
        /// to the division condition. The second press, with focus out of the grid, closes the
        /// page.
        /// </summary>
        [Fact]
        public void Close_FromTheGridMovesToTheConditions_ElseClosesThePage()
        {
            using (var frame = Host.Open())
            {
                bool closed = false;
                frame.Page.ClosePage += (s, e) => closed = true;
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Focus();
                // DoEvents handles the pending window messages, so the focus change has taken
                // effect before Focused is read.
                Application.DoEvents();
                Assert.True(header.Focused);

                frame.Press("Close");
                Application.DoEvents();
                Assert.False(closed);
                Assert.True(frame.Visible);
                Assert.True(frame.Find<Selneza.Asp.Windows.BpControls.L_Text_Button_Text>("oCond_DIV_CD").AControl.Focused);

                frame.Press("Close");
                Assert.True(closed);
                Assert.False(frame.Visible);
            }
        }
    }
}
