// Sending invoices and the account dialog, which stop at the refusing key service, and the calls
// behind that check against the Baiwang stand-in.
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selneza.Asp.Pages.Etc;
using Selneza.Asp.Windows.Base;
using Selneza.Asp.Windows.BpControls;
using Xunit;
using Page = Selneza.Asp.Pages.Etc.CN2405B;

namespace CN2405B.Tests
{
    /// <summary>
    /// Every test here shares one database seed and one key service with Host, so each test reseeds
    /// or reopens the page first and reads the stored values again before it asserts.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// The key service answers with exactly this text, and the tests compare recorded messages
        /// to it character for character.
        /// </summary>
        private const string Refusal = "请联系示例软件科技有限公司的售后服务,确认发票管理是否已过有效期!";
        /// <summary>
        /// The grant and invoice URLs are all built on this loopback address; GetToken swaps its
        /// port 18732 for 18733 to reach a second service.
        /// </summary>
        private const string Rest = "http://127.0.0.1:18732/router/rest";
        private const string ClientId = "ab12cd34";
        /// <summary>
        /// Created once, when the class is first used, and not disposed here, so it keeps listening
        /// for every test; its account, password, salt and secret match what PasswordGrant and
        /// RefreshGrant send.
        /// </summary>
        private static readonly BaiwangService Baiwang = new BaiwangService(Rest, "bw_admin_sh", "pw-1000", "salt-1000", ClientId, "secret-1000");

        private static DataRow Account()
        {
            // Takes the first row for company 1000 and division 1000; the tests call it after each
            // action so they see the values just written, never a copy read earlier.
            return ((DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_SELECT", "1000", "1000")).Rows[0];
        }

        // The password grant as send_invoice and connect_test build it, addressed to the stand-in.
        private static string[] PasswordGrant(string password)
        {
            // The order is URL, hashed password, account, secret, division code; the salt is
            // appended before hashing, so PasswordGrant("wrong") yields a hash the service
            // refuses.
            return new[] { Rest + "?timestamp=1&method=baiwang.oauth.token&grant_type=password&version=6.0&client_id=" + ClientId,
                Page.md5AndSha(password + "salt-1000"), "bw_admin_sh", "secret-1000", "1000" };
        }

        private static string[] RefreshGrant(string refreshToken)
        {
            // The refresh URL and secret come first, followed by the five password-grant values,
            // which lets refresh_token fall back to the password grant when the refresh token is
            // unknown.
            return new[] { Rest + "?method=baiwang.oauth.token&grant_type=refresh_token&refresh_token=" + refreshToken + "&client_id=" + ClientId + "&timestamp=1&version=6.0",
                "secret-1000" }.Concat(PasswordGrant("pw-1000")).ToArray();
        }

        private static Task GetInvoice(string token, string serialNo)
        {
            string url = Rest + "?method=baiwang.output.invoice.issue&version=6.0&appKey=" + ClientId + "&format=json&timestamp=1&token=" + token + "&type=sync&sign=0";
            string body = "{\"data\":{\"serialNo\":\"" + serialNo + "\"},\"taxNo\":\"91310000MA1FL1234X\"}";
            // get_invoice is private and static, so it is reached by reflection; the single
            // argument is one string array, and the returned Task is passed back so the caller can
            // await it.
            return (Task)typeof(Page).GetMethod("get_invoice", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { url, body, "1000" } });
        }

        // The division's KEY_HTTP moved to a port where nothing listens: the key service is unreachable.
        private static void KeyServiceDown()
        {
            // Nothing listens on port 18739, so the next key check fails to connect instead of
            // receiving the refusal.
            IGlobal.IMFrame.Query("UPDATE CN_INVOICE_T SET KEY_HTTP = @p0 WHERE CO_CD = '1000' AND DIV_CD = '1000'", "http://127.0.0.1:18739/key");
            // Answer also clears the recorded messages, so a following Single sees only the next
            // press's message.
            Host.Answer(DialogResult.Yes);
        }

        private static CN2405B_ADMIN Dialog()
        {
            // The key service is started before the reseed because StartKeyService reads KEY_HTTP
            // only on its first call and keeps that address afterwards.
            Host.StartKeyService();
            Host.Reseed();
            Host.Answer(DialogResult.Yes);
            // The dialog is shown without an owner and modeless, so PerformClick works on it
            // directly; the caller must dispose it.
            var dialog = new CN2405B_ADMIN(null, "1000", "上海分公司");
            dialog.Show();
            return dialog;
        }

        [Fact]
        public void Send_ListsWhatCannotBeSent_ThenStopsAtTheKeyCheck()
        {
            // Each press reports only the first group of checked rows that fails, in this order:
            // unconfirmed, already sent, missing names or a bad tax number, and finally the key
            // check.
            Host.StartKeyService();
            using (var frame = Host.Open())
            {
                var header = frame.Grid("_flexH");
                frame.Press("Search");
                header.Check("INV0001", "INV0005", "INV0010");
                frame.Press("发票传送");
                // Carriage returns are stripped so the comparison holds whichever line endings the
                // page writes.
                Assert.Equal("  < 有未确定发票,无法传送 >  \n----------------\nINV0001\n", Host.Messages.Single().Replace("\r", ""));

                header[header.RowOf("INV0001"), "S"] = false;
                // Answering again clears the previous message before the next press.
                Host.Answer(DialogResult.Yes);
                frame.Press("发票传送");
                Assert.Equal("  < 有已传送发票,无法传送 >  \n----------------\nINV0005\n", Host.Messages.Single().Replace("\r", ""));

                header[header.RowOf("INV0005"), "S"] = false;
                header.Check("INV0008", "INV0009");
                Host.Answer(DialogResult.Yes);
                frame.Press("发票传送");
                Assert.Equal("  < 销方和购方的名称不能为空,或者税号不正确 >  \n----------------\nINV0008\nINV0009\n", Host.Messages.Single().Replace("\r", ""));

                header[header.RowOf("INV0008"), "S"] = false;
                header[header.RowOf("INV0009"), "S"] = false;
                header.Check("INV0003");
                Host.Answer(DialogResult.Yes);
                frame.Press("发票传送");
                // With every list check passed, the key service refuses, so nothing reaches
                // Baiwang: INV0010 gets no BW_INV_NO and no access token is stored.
                Assert.Equal(new[] { Refusal }, Host.Messages);
                Assert.Equal(DBNull.Value, Host.Invoice("INV0010")["BW_INV_NO"]);
                Assert.Equal(DBNull.Value, Account()["ACCESS_TOKEN"]);

                KeyServiceDown();
                frame.Press("发票传送");
                // With the key service unreachable, exactly one message appears, and it differs
                // from the refusal.
                Assert.NotEqual(Refusal, Host.Messages.Single());
            }
        }

        [Fact]
        public void AccountDialog_OpensFromTheHiddenButtonWithTheStoredAccount()
        {
            Host.StartKeyService();
            using (var frame = Host.Open())
            {
                string[] shown = null;
                // The dialog opens modally, so Invoke blocks until it closes; this 50 ms timer
                // runs inside that modal loop, copies the fields and closes the dialog the first
                // time it finds it.
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    CN2405B_ADMIN dialog = Application.OpenForms.OfType<CN2405B_ADMIN>().FirstOrDefault();
                    if (dialog != null)
                    {
                        timer.Stop();
                        shown = new[] { dialog.Text, dialog.Find<L_Text>("l_ADMIN").AControl.Text, dialog.Find<L_Text>("l_PASS").AControl.Text, dialog.Find<L_Text>("l_PASS_2").AControl.Text };
                        dialog.Close();
                    }
                };
                timer.Start();
                // The hidden _btn_connect is passed as the sender, just as a click on that button
                // would pass it.
                frame.Page.GetType().GetMethod("OnToolBarCustom", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(frame.Page, new[] { Host.Field(frame.Page, "_btn_connect"), EventArgs.Empty });

                Assert.Equal(new[] { "百望账户信息登记", "bw_admin_sh", "", "" }, shown);
                // Two refusals are recorded while the dialog opens.
                Assert.Equal(new[] { Refusal, Refusal }, Host.Messages);
            }
        }

        [Fact]
        public void AccountDialog_Save_RefusesEmptyOrDifferingPasswords_ElseStopsAtTheKeyCheck()
        {
            using (var dialog = Dialog())
            {
                var pass = dialog.Find<L_Text>("l_PASS").AControl;
                var pass2 = dialog.Find<L_Text>("l_PASS_2").AControl;
                var save = dialog.Find<Button>("BTN_SAVE");
                Host.Answer(DialogResult.Yes);
                // The first click is made with both passwords empty and the second with different
                // passwords; both are refused before the key check, so PASS keeps its seeded
                // value.
                save.PerformClick();
                pass.Text = "pw-1000";
                pass2.Text = "pw-2000";
                save.PerformClick();
                Assert.Equal(new[] { "密码不能为空,重新输入后再保存!", "两次输入密码不一直,重新输入后再保存!" }, Host.Messages);
                Assert.Equal("Qk0xOXRyN2ZhS0pYcGw0dw==", Account()["PASS"]);

                dialog.Find<L_Text>("l_ADMIN").AControl.Text = "bw_admin_new";
                pass2.Text = "pw-1000";
                Host.Answer(DialogResult.Yes);
                // Matching passwords and a new account name pass those checks, but the key refusal
                // stops the save, so ADMIN_ID and PASS stay as seeded.
                save.PerformClick();
                Assert.Equal(new[] { Refusal }, Host.Messages);
                Assert.Equal(new object[] { "bw_admin_sh", "Qk0xOXRyN2ZhS0pYcGw0dw==" }, new[] { Account()["ADMIN_ID"], Account()["PASS"] });
            }
        }

        [Fact]
        public void AccountDialog_ConnectionTest_StopsAtTheKeyCheck()
        {
            using (var dialog = Dialog())
            {
                Host.Answer(DialogResult.Yes);
                dialog.Find<Button>("BTN_TEST").PerformClick();

                Assert.Equal(new[] { Refusal }, Host.Messages);
                Assert.Equal(DBNull.Value, Account()["ACCESS_TOKEN"]);

                KeyServiceDown();
                dialog.Find<Button>("BTN_TEST").PerformClick();
                Assert.NotEqual(Refusal, Host.Messages.Single());
            }
        }

        [Fact]
        public void AccountDialog_Close_ClosesIt()
        {
            var dialog = Dialog();
            dialog.Find<Button>("BTN_CANCEL").PerformClick();

            // Cancel disposes the modeless dialog, so no using block is needed.
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public async Task GetToken_StoresTheGrantedTokens_OrReportsFailure()
        {
            Host.Reseed();
            Host.Answer(DialogResult.OK);
            // The page's get_token stores both tokens without a message, while the dialog's
            // get_token below reports success and replaces the access token.
            await Page.get_token(PasswordGrant("pw-1000"));
            string pageToken = Account()["ACCESS_TOKEN"].ToString();
            Assert.NotEqual("", pageToken);
            Assert.NotEqual("", Account()["REFRESH_TOKEN"].ToString());
            Assert.Empty(Host.Messages);

            await CN2405B_ADMIN.get_token(PasswordGrant("pw-1000"));
            Assert.NotEqual(pageToken, Account()["ACCESS_TOKEN"].ToString());
            Assert.Equal(new[] { "链接成功" }, Host.Messages);

            Host.Reseed();
            Host.Answer(DialogResult.OK);
            // A wrong password makes both variants report failure, and the reseeded ACCESS_TOKEN
            // stays null.
            await Page.get_token(PasswordGrant("wrong"));
            await CN2405B_ADMIN.get_token(PasswordGrant("wrong"));
            Assert.Equal(new[] { "链接不成功,稍后再试.", "链接不成功,稍后再试." }, Host.Messages);
            Assert.Equal(DBNull.Value, Account()["ACCESS_TOKEN"]);

            // An account name with a backslash reaches the service as it was typed.
            Host.Answer(DialogResult.OK);
            // A second service on port 18733 expects the backslash account, so the grant's URL
            // (index 0) and account (index 2) are changed to match.
            using (new BaiwangService("http://127.0.0.1:18733/router/rest", @"sh\finance", "pw-1000", "salt-1000", ClientId, "secret-1000"))
            {
                string[] grant = PasswordGrant("pw-1000");
                grant[0] = grant[0].Replace("18732", "18733");
                grant[2] = @"sh\finance";
                await Page.get_token(grant);
                await CN2405B_ADMIN.get_token(grant);
            }
            // Only the dialog's variant shows a message, so one success message means both calls
            // were accepted.
            Assert.Equal(new[] { "链接成功" }, Host.Messages);
        }

        [Fact]
        public async Task RefreshToken_StoresNewTokens_OrFallsBackToThePasswordGrant()
        {
            Host.Reseed();
            Host.Answer(DialogResult.OK);
            await Page.get_token(PasswordGrant("pw-1000"));
            string refresh = Account()["REFRESH_TOKEN"].ToString();

            // A known refresh token is replaced by a new, non-empty one.
            await Page.refresh_token(RefreshGrant(refresh));
            string refreshed = Account()["REFRESH_TOKEN"].ToString();
            Assert.NotEqual(refresh, refreshed);
            Assert.NotEqual("", refreshed);

            // An unknown refresh token falls back to the password grant, which still stores a new
            // token and reports success.
            await CN2405B_ADMIN.refresh_token(RefreshGrant("unknown"));
            Assert.NotEqual(refreshed, Account()["REFRESH_TOKEN"].ToString());
            Assert.Equal(new[] { "链接成功" }, Host.Messages);
        }

        [Fact]
        public async Task GetInvoice_StoresTheIssuedNumber_OrReportsFailure()
        {
            Host.Reseed();
            Host.Answer(DialogResult.OK);
            await Page.get_token(PasswordGrant("pw-1000"));

            await GetInvoice(Account()["ACCESS_TOKEN"].ToString(), "INV0010");
            // A valid token makes the service issue INV0010, and the issued twenty-digit number is
            // stored on the invoice.
            Assert.Matches("^[0-9]{20}$", Host.Invoice("INV0010")["BW_INV_NO"].ToString());
            Assert.Equal(new[] { "传送成功!" }, Host.Messages);

            Host.Answer(DialogResult.OK);
            // A rejected token produces a failure message and leaves INV0003 without a number.
            await GetInvoice("bad-token", "INV0003");
            Assert.StartsWith("传送失败:", Host.Messages.Single());
            Assert.Equal(DBNull.Value, Host.Invoice("INV0003")["BW_INV_NO"]);
        }
    }
}
