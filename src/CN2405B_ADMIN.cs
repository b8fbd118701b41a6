/*
 * Edits the admin account and password stored for one unit code, and tests that account by
 * requesting tokens from a remote open API. The constructor loads the unit's row with
 * USP_CN2405B_INVOICE_T_SELECT and decrypts the stored password into both password boxes. Save
 * checks the boxes, encrypts with the unit code through CN2405B_PWD and writes through
 * USP_CN2405B_INVOICE_ADMIN_UPDATE. The test button runs connect_test, which reloads the row and
 * gets an app key from CN2405B_PWD.vld_scheck. It then calls refresh_token when a refresh token is
 * stored, or get_token otherwise, and a successful call writes the new tokens back with
 * USP_CN2405B_INVOICE_T_UPDATE.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Selneza.Asp.Windows.Base;
using System.Data;
using Selneza.Asp.Windows.OneControls.OneGrids;
using Selneza.Asp.Windows.BpControls.Utils;
using System.Net.Http;
using System.Diagnostics;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;

namespace Selneza.Asp.Pages.Etc
{
    /// <summary>
    /// 百望账户登记
    /// </summary>
    public class CN2405B_ADMIN : Selneza.Asp.Windows.Forms.PageDialog
    {
        private System.ComponentModel.IContainer components;
        private Selneza.Asp.Windows.OneControls.OneGrids.OneGrid oneGrid1;
        private Selneza.Asp.Windows.OneControls.OneGrids.OneGridItem oneGridItem1;
        private Selneza.BCL.Windows.Controls.LabelExt labelExt1;
        private Selneza.Asp.Windows.OneControls.OneGrids.OneGridItem oneGridItem2;
        private Selneza.BCL.Windows.Controls.LabelExt labelExt2;
        private Selneza.Asp.Windows.OneControls.OneGrids.OneGridItem oneGridItem3;
        private Selneza.BCL.Windows.Controls.LabelExt labelExt3;
        private Selneza.Asp.Windows.OneControls.OneGrids.OneGridItem oneGridItem8;
        private Selneza.BCL.Windows.Controls.LabelExt labelExt8;
        private Selneza.BCL.Windows.Controls.PanelExt panelExt1;
        private Selneza.BCL.Windows.Controls.PanelExt panelExt2;
        private Selneza.BCL.Windows.Controls.PanelExt panelExt3;
        private Selneza.BCL.Windows.Controls.PanelExt panelExt8;
        private Selneza.Asp.Windows.BpControls.L_Text l_ADMIN;
        private Selneza.Asp.Windows.BpControls.L_Text l_PASS;
        private Selneza.Asp.Windows.BpControls.L_Text l_PASS_2;
        private CN2405B _CN2405B;
        /// <summary>
        /// Unit code that selects the database row and is also passed to CN2405B_PWD as the key for
        /// encrypting and decrypting the password.
        /// </summary>
        private string _div_cd;
        private Selneza.BCL.Windows.Controls.PanelExt panelExt9;
        private Selneza.BCL.Windows.Controls.RoundedButton BTN_CANCEL;
        private Selneza.BCL.Windows.Controls.RoundedButton BTN_SAVE;
        private Selneza.BCL.Windows.Controls.RoundedButton BTN_TEST;
        private string _div_nm;
        /// <summary>
        /// Only builds the controls: no row is loaded and _div_cd stays null, so save and test
        /// would run with a null unit code.
        /// </summary>
        public CN2405B_ADMIN()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the controls first, so the text boxes exist before the loaded values are written
        /// into them.
        /// </summary>
        public CN2405B_ADMIN(CN2405B CN2405B,string div_cd, string div_nm)
        {
            InitializeComponent();

            this._CN2405B = CN2405B;
            this._div_cd = div_cd;
            // At least one row is expected; Rows[0] throws if the procedure returns an empty
            // table.
            DataTable d2 = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_SELECT",
                                   IGlobal.InfoCompany.CompanyCode, div_cd);
            l_ADMIN.AControl.Text = d2.Rows[0]["ADMIN_ID"].ToString();
            // An empty stored password goes into the boxes as it is, because decrypting is only
            // attempted on a non-empty value.
            if (d2.Rows[0]["PASS"].ToString() != "")
            {
                // Both boxes get the same decrypted text, so pressing save without editing passes
                // the match check in BTN_SAVE_Click.
                l_PASS.AControl.Text = CN2405B_PWD.Decrypt(d2.Rows[0]["PASS"].ToString(), this._div_cd);
                l_PASS_2.AControl.Text = CN2405B_PWD.Decrypt(d2.Rows[0]["PASS"].ToString(), this._div_cd);
            }
            else {
                l_PASS.AControl.Text = d2.Rows[0]["PASS"].ToString();
                l_PASS_2.AControl.Text = d2.Rows[0]["PASS"].ToString();
            }
        }

        private void CN2405B_ADMIN_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out four grid rows, of which the last holds no input, and a button panel with test,
        /// save and close, wiring each button's Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Selneza.Asp.Windows.OneControls.OneGrids.OneGridSettings oneGridSettings1 = new Selneza.Asp.Windows.OneControls.OneGrids.OneGridSettings();
            this.oneGrid1 = new Selneza.Asp.Windows.OneControls.OneGrids.OneGrid();
            this.oneGridItem1 = new Selneza.Asp.Windows.OneControls.OneGrids.OneGridItem();
            this.panelExt1 = new Selneza.BCL.Windows.Controls.PanelExt();
            this.l_ADMIN = new Selneza.Asp.Windows.BpControls.L_Text();
            this.labelExt1 = new Selneza.BCL.Windows.Controls.LabelExt();
            this.oneGridItem2 = new Selneza.Asp.Windows.OneControls.OneGrids.OneGridItem();
            this.panelExt2 = new Selneza.BCL.Windows.Controls.PanelExt();
            this.l_PASS = new Selneza.Asp.Windows.BpControls.L_Text();
            this.labelExt2 = new Selneza.BCL.Windows.Controls.LabelExt();
            this.oneGridItem3 = new Selneza.Asp.Windows.OneControls.OneGrids.OneGridItem();
            this.panelExt3 = new Selneza.BCL.Windows.Controls.PanelExt();
            this.l_PASS_2 = new Selneza.Asp.Windows.BpControls.L_Text();
            this.labelExt3 = new Selneza.BCL.Windows.Controls.LabelExt();
            this.oneGridItem8 = new Selneza.Asp.Windows.OneControls.OneGrids.OneGridItem();
            this.panelExt8 = new Selneza.BCL.Windows.Controls.PanelExt();
            this.labelExt8 = new Selneza.BCL.Windows.Controls.LabelExt();
            this.panelExt9 = new Selneza.BCL.Windows.Controls.PanelExt();
            this.BTN_TEST = new Selneza.BCL.Windows.Controls.RoundedButton(this.components);
            this.BTN_SAVE = new Selneza.BCL.Windows.Controls.RoundedButton(this.components);
            this.BTN_CANCEL = new Selneza.BCL.Windows.Controls.RoundedButton(this.components);
            this._MainArea.SuspendLayout();
            this.oneGridItem1.SuspendLayout();
            this.panelExt1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.l_ADMIN.AControl)).BeginInit();
            this.oneGridItem2.SuspendLayout();
            this.panelExt2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.l_PASS.AControl)).BeginInit();
            this.oneGridItem3.SuspendLayout();
            this.panelExt3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.l_PASS_2.AControl)).BeginInit();
            this.oneGridItem8.SuspendLayout();
            this.panelExt9.SuspendLayout();
            this.SuspendLayout();
            // 
            // _MainArea
            // 
            this._MainArea.Controls.Add(this.panelExt9);
            this._MainArea.Controls.Add(this.oneGrid1);
            this._MainArea.Size = new System.Drawing.Size(493, 264);
            // 
            // oneGrid1
            // 
            this.oneGrid1.AutoScroll = true;
            this.oneGrid1.ItemCollection.AddRange(new Selneza.Asp.Windows.OneControls.OneGrids.OneGridItem[] {
            this.oneGridItem1,
            this.oneGridItem2,
            this.oneGridItem3,
            this.oneGridItem8});
            this.oneGrid1.Location = new System.Drawing.Point(0, 0);
            this.oneGrid1.Name = "oneGrid1";
            oneGridSettings1.AutoScroll = true;
            oneGridSettings1.CellBackColor = System.Drawing.Color.PowderBlue;
            oneGridSettings1.CellBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(188)))), ((int)(((byte)(216)))));
            oneGridSettings1.CellBorderStyle = Selneza.Asp.Windows.OneControls.OneGrids.CellBorderStyle.FixedSingle;
            oneGridSettings1.ColumnHeaders.AddRange(new Selneza.Asp.Windows.OneControls.OneGrids.CallColumnHeader[] {
            new Selneza.Asp.Windows.OneControls.OneGrids.CallColumnHeader("test", "0123456789", null)});
            oneGridSettings1.DataKey = "";
            oneGridSettings1.DefaultResizabled = false;
            oneGridSettings1.Enable = true;
            oneGridSettings1.HeightMargin = 0;
            oneGridSettings1.HeightPadding = 0;
            oneGridSettings1.HeightSpace = 8;
            oneGridSettings1.HorizontalSpace = 0;
            oneGridSettings1.HScrollMode = Selneza.Asp.Windows.OneControls.OneGrids.ScrollMode.Hide;
            oneGridSettings1.ItemMargin = new System.Windows.Forms.Padding(4);
            oneGridSettings1.ItemPadding = new System.Windows.Forms.Padding(0);
            oneGridSettings1.LabelBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            oneGridSettings1.LabelBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(188)))), ((int)(((byte)(216)))));
            oneGridSettings1.LabelBorderStyle = Selneza.Asp.Windows.OneControls.OneGrids.LabelBorderStyle.FixedSingle;
            oneGridSettings1.LabelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            oneGridSettings1.LabelWidth = 100;
            oneGridSettings1.MainGridRow = -1;
            oneGridSettings1.RowHeaderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            oneGridSettings1.RowHeaderBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(188)))), ((int)(((byte)(216)))));
            oneGridSettings1.ShrinkToAutoHeight = false;
            oneGridSettings1.ShrinkToAutoWidth = false;
            oneGridSettings1.Size = new System.Drawing.Size(491, 197);
            oneGridSettings1.TabIndex = 0;
            oneGridSettings1.VScrollMode = Selneza.Asp.Windows.OneControls.OneGrids.ScrollMode.Hide;
            this.oneGrid1.Settings = oneGridSettings1;
            this.oneGrid1.TabIndex = 0;
            // 
            // oneGridItem1
            // 
            this.oneGridItem1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.oneGridItem1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oneGridItem1.Controls.Add(this.panelExt1);
            this.oneGridItem1.Controls.Add(this.labelExt1);
            this.oneGridItem1.ItemSizeMode = Selneza.Asp.Windows.OneControls.OneGrids.ItemSizeMode.SpecifiedSize;
            this.oneGridItem1.Location = new System.Drawing.Point(0, 0);
            this.oneGridItem1.Name = "oneGridItem1";
            this.oneGridItem1.Size = new System.Drawing.Size(481, 22);
            this.oneGridItem1.SizeMode = Selneza.Asp.Windows.OneControls.OneGrids.SizeMode.Fixed;
            this.oneGridItem1.TabIndex = 0;
            // 
            // panelExt1
            // 
            this.panelExt1.Controls.Add(this.l_ADMIN);
            this.panelExt1.Location = new System.Drawing.Point(28, 1);
            this.panelExt1.Name = "panelExt1";
            this.panelExt1.Size = new System.Drawing.Size(470, 21);
            this.panelExt1.TabIndex = 1;
            // 
            // l_ADMIN
            // 
            // 
            // l_ADMIN.AControl
            // 
            this.l_ADMIN.AControl.AutoSkip = true;
            this.l_ADMIN.AControl.BackColor = System.Drawing.SystemColors.Window;
            this.l_ADMIN.AControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.l_ADMIN.AControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_ADMIN.AControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.l_ADMIN.AControl.Enabled = true;
            this.l_ADMIN.AControl.FocusedSelectAll = true;
            this.l_ADMIN.AControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Normal;
            this.l_ADMIN.AControl.IsRaiseDataChangedEvent = false;
            this.l_ADMIN.AControl.IsVirtualKeyEditing = false;
            this.l_ADMIN.AControl.Location = new System.Drawing.Point(83, 0);
            this.l_ADMIN.AControl.Name = "";
            this.l_ADMIN.AControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.l_ADMIN.AControl.RequireInput = false;
            this.l_ADMIN.AControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.l_ADMIN.AControl.SelectedAllEnabled = false;
            this.l_ADMIN.AControl.Size = new System.Drawing.Size(300, 18);
            this.l_ADMIN.AControl.TabIndex = 1;
            this.l_ADMIN.AControl.ValidCharacter = null;
            this.l_ADMIN.AControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Middle;
            this.l_ADMIN.AControlSize = new System.Drawing.Size(300, 18);
            this.l_ADMIN.AControlValidCharacter = null;
            this.l_ADMIN.LabelBackColor = System.Drawing.Color.Transparent;
            this.l_ADMIN.LabelSize = new System.Drawing.Size(80, 18);
            this.l_ADMIN.LabelText = "百望账户";
            this.l_ADMIN.LabelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.l_ADMIN.Location = new System.Drawing.Point(45, 3);
            this.l_ADMIN.Name = "l_ADMIN";
            this.l_ADMIN.Size = new System.Drawing.Size(406, 18);
            this.l_ADMIN.TabIndex = 13;
            this.l_ADMIN.Text = "l_Text5";
            // 
            // labelExt1
            // 
            this.labelExt1.BorderColor = System.Drawing.Color.Empty;
            this.labelExt1.Location = new System.Drawing.Point(2, 1);
            this.labelExt1.Name = "labelExt1";
            this.labelExt1.Resizeble = true;
            this.labelExt1.Size = new System.Drawing.Size(24, 18);
            this.labelExt1.TabIndex = 0;
            this.labelExt1.TextBold = false;
            // 
            // oneGridItem2
            // 
            this.oneGridItem2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.oneGridItem2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oneGridItem2.Controls.Add(this.panelExt2);
            this.oneGridItem2.Controls.Add(this.labelExt2);
            this.oneGridItem2.ItemSizeMode = Selneza.Asp.Windows.OneControls.OneGrids.ItemSizeMode.SpecifiedSize;
            this.oneGridItem2.Location = new System.Drawing.Point(0, 22);
            this.oneGridItem2.Name = "oneGridItem2";
            this.oneGridItem2.Size = new System.Drawing.Size(481, 22);
            this.oneGridItem2.SizeMode = Selneza.Asp.Windows.OneControls.OneGrids.SizeMode.Fixed;
            this.oneGridItem2.TabIndex = 1;
            // 
            // panelExt2
            // 
            this.panelExt2.Controls.Add(this.l_PASS);
            this.panelExt2.Location = new System.Drawing.Point(28, 1);
            this.panelExt2.Name = "panelExt2";
            this.panelExt2.Size = new System.Drawing.Size(707, 21);
            this.panelExt2.TabIndex = 3;
            // 
            // l_PASS
            // 
            // 
            // l_PASS.AControl
            // 
            this.l_PASS.AControl.AutoSkip = true;
            this.l_PASS.AControl.BackColor = System.Drawing.SystemColors.Window;
            this.l_PASS.AControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.l_PASS.AControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_PASS.AControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.l_PASS.AControl.Enabled = true;
            this.l_PASS.AControl.FocusedSelectAll = true;
            this.l_PASS.AControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Normal;
            this.l_PASS.AControl.IsRaiseDataChangedEvent = false;
            this.l_PASS.AControl.IsVirtualKeyEditing = false;
            this.l_PASS.AControl.Location = new System.Drawing.Point(83, 0);
            this.l_PASS.AControl.Name = "";
            this.l_PASS.AControl.PasswordChar = '*';
            this.l_PASS.AControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.l_PASS.AControl.RequireInput = false;
            this.l_PASS.AControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.l_PASS.AControl.SelectedAllEnabled = false;
            this.l_PASS.AControl.Size = new System.Drawing.Size(300, 18);
            this.l_PASS.AControl.TabIndex = 1;
            this.l_PASS.AControl.ValidCharacter = null;
            this.l_PASS.AControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Middle;
            this.l_PASS.AControlSize = new System.Drawing.Size(300, 18);
            this.l_PASS.AControlValidCharacter = null;
            this.l_PASS.LabelBackColor = System.Drawing.Color.Transparent;
            this.l_PASS.LabelSize = new System.Drawing.Size(80, 18);
            this.l_PASS.LabelText = "账号密码";
            this.l_PASS.LabelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.l_PASS.Location = new System.Drawing.Point(45, 2);
            this.l_PASS.Name = "l_PASS";
            this.l_PASS.Size = new System.Drawing.Size(408, 18);
            this.l_PASS.TabIndex = 16;
            this.l_PASS.Text = "l_Text3";
            // 
            // labelExt2
            // 
            this.labelExt2.BorderColor = System.Drawing.Color.Empty;
            this.labelExt2.Location = new System.Drawing.Point(2, 1);
            this.labelExt2.Name = "labelExt2";
            this.labelExt2.Resizeble = true;
            this.labelExt2.Size = new System.Drawing.Size(24, 18);
            this.labelExt2.TabIndex = 2;
            this.labelExt2.TextBold = false;
            // 
            // oneGridItem3
            // 
            this.oneGridItem3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.oneGridItem3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oneGridItem3.Controls.Add(this.panelExt3);
            this.oneGridItem3.Controls.Add(this.labelExt3);
            this.oneGridItem3.ItemSizeMode = Selneza.Asp.Windows.OneControls.OneGrids.ItemSizeMode.SpecifiedSize;
            this.oneGridItem3.Location = new System.Drawing.Point(0, 44);
            this.oneGridItem3.Name = "oneGridItem3";
            this.oneGridItem3.Size = new System.Drawing.Size(481, 22);
            this.oneGridItem3.SizeMode = Selneza.Asp.Windows.OneControls.OneGrids.SizeMode.Fixed;
            this.oneGridItem3.TabIndex = 2;
            // 
            // panelExt3
            // 
            this.panelExt3.Controls.Add(this.l_PASS_2);
            this.panelExt3.Location = new System.Drawing.Point(28, 1);
            this.panelExt3.Name = "panelExt3";
            this.panelExt3.Size = new System.Drawing.Size(704, 21);
            this.panelExt3.TabIndex = 3;
            // 
            // l_PASS_2
            // 
            // 
            // l_PASS_2.AControl
            // 
            this.l_PASS_2.AControl.AutoSkip = true;
            this.l_PASS_2.AControl.BackColor = System.Drawing.SystemColors.Window;
            this.l_PASS_2.AControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.l_PASS_2.AControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_PASS_2.AControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.l_PASS_2.AControl.Enabled = true;
            this.l_PASS_2.AControl.FocusedSelectAll = true;
            this.l_PASS_2.AControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Normal;
            this.l_PASS_2.AControl.IsRaiseDataChangedEvent = false;
            this.l_PASS_2.AControl.IsVirtualKeyEditing = false;
            this.l_PASS_2.AControl.Location = new System.Drawing.Point(83, 0);
            this.l_PASS_2.AControl.Name = "";
            this.l_PASS_2.AControl.PasswordChar = '*';
            this.l_PASS_2.AControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.l_PASS_2.AControl.RequireInput = false;
            this.l_PASS_2.AControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.l_PASS_2.AControl.SelectedAllEnabled = false;
            this.l_PASS_2.AControl.Size = new System.Drawing.Size(300, 18);
            this.l_PASS_2.AControl.TabIndex = 1;
            this.l_PASS_2.AControl.ValidCharacter = null;
            this.l_PASS_2.AControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Middle;
            this.l_PASS_2.AControlSize = new System.Drawing.Size(300, 18);
            this.l_PASS_2.AControlValidCharacter = null;
            this.l_PASS_2.LabelBackColor = System.Drawing.Color.Transparent;
            this.l_PASS_2.LabelSize = new System.Drawing.Size(80, 18);
            this.l_PASS_2.LabelText = "再输入密码";
            this.l_PASS_2.LabelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.l_PASS_2.Location = new System.Drawing.Point(45, 2);
            this.l_PASS_2.Name = "l_PASS_2";
            this.l_PASS_2.Size = new System.Drawing.Size(408, 18);
            this.l_PASS_2.TabIndex = 16;
            this.l_PASS_2.Text = "l_Text1";
            // 
            // labelExt3
            // 
            this.labelExt3.BorderColor = System.Drawing.Color.Empty;
            this.labelExt3.Location = new System.Drawing.Point(2, 1);
            this.labelExt3.Name = "labelExt3";
            this.labelExt3.Resizeble = true;
            this.labelExt3.Size = new System.Drawing.Size(24, 18);
            this.labelExt3.TabIndex = 2;
            this.labelExt3.TextBold = false;
            // 
            // oneGridItem8
            // 
            this.oneGridItem8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.oneGridItem8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oneGridItem8.Controls.Add(this.panelExt8);
            this.oneGridItem8.Controls.Add(this.labelExt8);
            this.oneGridItem8.ItemSizeMode = Selneza.Asp.Windows.OneControls.OneGrids.ItemSizeMode.SpecifiedSize;
            this.oneGridItem8.Location = new System.Drawing.Point(0, 66);
            this.oneGridItem8.Name = "oneGridItem8";
            this.oneGridItem8.Size = new System.Drawing.Size(481, 22);
            this.oneGridItem8.SizeMode = Selneza.Asp.Windows.OneControls.OneGrids.SizeMode.Fixed;
            this.oneGridItem8.TabIndex = 3;
            // 
            // panelExt8
            // 
            this.panelExt8.Location = new System.Drawing.Point(28, 1);
            this.panelExt8.Name = "panelExt8";
            this.panelExt8.Size = new System.Drawing.Size(704, 21);
            this.panelExt8.TabIndex = 3;
            // 
            // labelExt8
            // 
            this.labelExt8.BorderColor = System.Drawing.Color.Empty;
            this.labelExt8.Location = new System.Drawing.Point(2, 1);
            this.labelExt8.Name = "labelExt8";
            this.labelExt8.Resizeble = true;
            this.labelExt8.Size = new System.Drawing.Size(24, 18);
            this.labelExt8.TabIndex = 2;
            this.labelExt8.TextBold = false;
            // 
            // panelExt9
            // 
            this.panelExt9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.panelExt9.Controls.Add(this.BTN_TEST);
            this.panelExt9.Controls.Add(this.BTN_SAVE);
            this.panelExt9.Controls.Add(this.BTN_CANCEL);
            this.panelExt9.Location = new System.Drawing.Point(0, 190);
            this.panelExt9.Name = "panelExt9";
            this.panelExt9.Size = new System.Drawing.Size(491, 72);
            this.panelExt9.TabIndex = 7;
            // 
            // BTN_TEST
            // 
            this.BTN_TEST.Location = new System.Drawing.Point(197, 29);
            this.BTN_TEST.Name = "BTN_TEST";
            this.BTN_TEST.Size = new System.Drawing.Size(97, 21);
            this.BTN_TEST.TabIndex = 7;
            this.BTN_TEST.TabStop = false;
            this.BTN_TEST.Text = "连接测试";
            this.BTN_TEST.Click += new System.EventHandler(this.BTN_TEST_Click);
            // 
            // BTN_SAVE
            // 
            this.BTN_SAVE.Location = new System.Drawing.Point(78, 29);
            this.BTN_SAVE.Name = "BTN_SAVE";
            this.BTN_SAVE.Size = new System.Drawing.Size(97, 21);
            this.BTN_SAVE.TabIndex = 6;
            this.BTN_SAVE.TabStop = false;
            this.BTN_SAVE.Text = "保存";
            this.BTN_SAVE.Click += new System.EventHandler(this.BTN_SAVE_Click);
            // 
            // BTN_CANCEL
            // 
            this.BTN_CANCEL.Location = new System.Drawing.Point(323, 29);
            this.BTN_CANCEL.Name = "BTN_CANCEL";
            this.BTN_CANCEL.Size = new System.Drawing.Size(97, 21);
            this.BTN_CANCEL.TabIndex = 5;
            this.BTN_CANCEL.TabStop = false;
            this.BTN_CANCEL.Text = "关闭";
            this.BTN_CANCEL.Click += new System.EventHandler(this.BTN_CANCEL_Click);
            // 
            // CN2405B_ADMIN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(507, 321);
            this.Name = "CN2405B_ADMIN";
            this.TitleText = "百望账户信息登记";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CN2405B_ADMIN_FormClosed);
            this._MainArea.ResumeLayout(false);
            this.oneGridItem1.ResumeLayout(false);
            this.panelExt1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.l_ADMIN.AControl)).EndInit();
            this.oneGridItem2.ResumeLayout(false);
            this.panelExt2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.l_PASS.AControl)).EndInit();
            this.oneGridItem3.ResumeLayout(false);
            this.panelExt3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.l_PASS_2.AControl)).EndInit();
            this.oneGridItem8.ResumeLayout(false);
            this.panelExt9.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Closes without saving; nothing typed into the boxes is kept.
        /// </summary>
        private void BTN_CANCEL_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saves only the admin id and the encrypted password. Tokens are written only by the test
        /// path.
        /// </summary>
        private void BTN_SAVE_Click(object sender, EventArgs e)
        {
            // An empty password is refused before encrypting, so an empty value never replaces a
            // stored password.
            if (l_PASS.AControl.Text.ToString() == "") {
                IGlobal.IMFrame.ShowMsg("密码不能为空,重新输入后再保存!");
                return;
            }
            // Compares the two boxes exactly, case and spaces included, and stops at the first
            // mismatch.
            if (l_PASS.AControl.Text.ToString() != l_PASS_2.AControl.Text.ToString())
            {
                IGlobal.IMFrame.ShowMsg("两次输入密码不一直,重新输入后再保存!");
                return;
            }
            // Encrypted with the unit code. It must stay paired with the Decrypt calls in the
            // constructor and in connect_test, which pass the same code. An empty result means the
            // key service refused, and the stored password is kept.
            string pass = CN2405B_PWD.Encrypt(l_PASS.AControl.Text.ToString(), this._div_cd);
            if (pass == "")
            {
                return;
            }
            // The admin id is written as typed and is not checked, so it may be empty.
            IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_ADMIN_UPDATE",
                                   IGlobal.InfoCompany.CompanyCode,
                                   this._div_cd,
                                   l_ADMIN.AControl.Text.ToString(),
                                   pass);
            IGlobal.IMFrame.ShowMsg("保存完成");
        }

        protected override void StartInitControl()
        {
            try
            {
                
            }
            catch (Exception ex)
            {
                IGlobal.IMFrame.ShowError(ex);
            }
        }

        /// <summary>
        /// Any exception from the HTTP calls, JSON parsing or the database, including a non-success
        /// status, ends up in this catch and is shown as an error.
        /// </summary>
        private async void BTN_TEST_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes only the unit code; connect_test reads everything else from the database.
                await connect_test(new string[] { this._div_cd});
            }
            catch (Exception ex)
            {
                IGlobal.IMFrame.ShowError(ex);
            }
        }

        /// <summary>
        /// refresh token
        /// </summary>
        public static async Task refresh_token(string[] args)
        {
            // Takes seven arguments: [0] the refresh URL, [1] the client secret, and [2] to [6]
            // the five get_token arguments, kept for the fallback. If the response's success field
            // is not "True", it requests a new token with the password instead.
            Debug.WriteLine("开始授权...");
            using HttpClient httpClient = new HttpClient();


            string url = args[0];
            // JsonConvert.ToString quotes and escapes the secret, so quotes or backslashes in it
            // keep the body valid JSON.
            var contents = "{\"client_secret\":" + JsonConvert.ToString(args[1]) + "}";
            var postData = new StringContent(contents, System.Text.Encoding.UTF8);
            var response = await httpClient.PostAsync(url, postData);
            // A non-2xx status throws here, before the body is read, so the password fallback is
            // not tried for HTTP errors.
            response.EnsureSuccessStatusCode();
            var resultStr = await response.Content.ReadAsStringAsync();
            var resultJson = JObject.Parse(resultStr);
            var req_id = resultJson["requestId"].ToString();
            // A JSON boolean true turns into "True" through ToString; any other value, such as the
            // string "true", counts as failure.
            var issuccess = resultJson["success"].ToString();
            if (issuccess != "True")
            {
                await get_token(new string[] { args[2], args[3], args[4], args[5], args[6] });
            }
            // issuccess is not changed by the fallback, so after a failed refresh this block is
            // skipped and only get_token writes tokens.
            if (issuccess == "True")
            {
                var resp = resultJson["response"].ToString();
                var resp_j = JObject.Parse(resp);
                var token = resp_j["access_token"].ToString();
                var refreshToken = resp_j["refresh_token"].ToString();

                // args[6] is the unit code, the same slot as get_token's args[4].
                IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_UPDATE", IGlobal.InfoCompany.CompanyCode, args[6],req_id,token,refreshToken);
                IGlobal.IMFrame.ShowMsg("链接成功");
            }
        }

        /// <summary>
        /// get_token
        /// </summary>
        public static async Task get_token(string[] args)
        {
            // Arguments: [0] the token URL, [1] the hashed password, [2] the user name, [3] the
            // client secret, [4] the unit code.
            Debug.WriteLine("开始授权...");
            using HttpClient httpClient = new HttpClient();
            string url = args[0];
            var contents = "{" +
                "\"password\":" + JsonConvert.ToString(args[1]) + "," +
                "\"username\":" + JsonConvert.ToString(args[2]) + "," +
                "\"client_secret\":" + JsonConvert.ToString(args[3]) +
                "}";
            var postData = new StringContent(contents, System.Text.Encoding.UTF8);
            var response = await httpClient.PostAsync(url, postData);
            response.EnsureSuccessStatusCode();
            var resultStr = await response.Content.ReadAsStringAsync();
            var resultJson = JObject.Parse(resultStr);
            var req_id = resultJson["requestId"].ToString();
            var issuccess = resultJson["success"].ToString();
            if (issuccess == "True")
            {
                var resp = resultJson["response"].ToString();
                var resp_j = JObject.Parse(resp);
                var token = resp_j["access_token"].ToString();
                var refreshToken = resp_j["refresh_token"].ToString();
                IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_UPDATE", IGlobal.InfoCompany.CompanyCode, args[4],req_id, token, refreshToken);
                IGlobal.IMFrame.ShowMsg("链接成功");
            }
            else { 
                // On failure nothing is written, so any tokens already stored stay as they are.
                IGlobal.IMFrame.ShowMsg("链接不成功,稍后再试.");
                return;
            }
        }

        /// <summary>
        /// connect_test
        /// </summary>
        private static async Task connect_test(string[] args)
        {
            // Reloads the row instead of using the dialog's boxes, so it tests what was last
            // saved, not unsaved edits.
            DataTable d2 = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_SELECT",
                                  IGlobal.InfoCompany.CompanyCode, args[0]);
            var secret_key = d2.Rows[0]["KEY_HTTP"].ToString();
            // JSON made from product code, company, unit and key characters; vld_scheck checks it
            // against KEY_HTTP.
            var key =
              "{\"prd_cd\": \"" + d2.Rows[0]["PRD_CD"].ToString() + "\","
                + "\"co_cd\": \"" + IGlobal.InfoCompany.CompanyCode + "\","
                + "\"div_cd\": \"" + args[0] + "\","
                + "\"duzon_key\": \"" + d2.Rows[0]["KEY_CHAR"].ToString() + "\""
                + "}";

            string[] checkParams = new[] {
                    secret_key,key
                };
            var scheck = CN2405B_PWD.vld_scheck(checkParams);
            // An empty check result stops the test without a message from this method.
            if (scheck.ToString() == "")
            {
                return;
            }
            string[] tokenArgs = new string[5];
            ///========= 百望接口 key 分配========
            var timeStamp = GetTimeStamp().ToString();
            ///密钥
            var appkey = scheck.Substring(0, 8);
            ///秘钥
            var secret = d2.Rows[0]["APPSECRET"].ToString();
            ///盐值
            var salt = d2.Rows[0]["SALT_VALUE"].ToString();
            ///百望账号
            var admin = d2.Rows[0]["ADMIN_ID"].ToString();
            ///百望账号密码
            var adminpass = "";
            if (d2.Rows[0]["PASS"].ToString() != "")
            {
                adminpass = CN2405B_PWD.Decrypt(d2.Rows[0]["PASS"].ToString(), args[0]);
            }
            else
            {
                adminpass = "";
            }
            // Interface parameters are checked before the account, so a unit missing both gets
            // only the parameter message.
            if (appkey == "" || secret == "" || salt == "")
            {
                IGlobal.IMFrame.ShowMsg("请联系示例软件服务商的售后服务检查接口参数.");
                return;
            }
            if (admin == "" || adminpass == "")
            {
                IGlobal.IMFrame.ShowMsg("请检查是否在ERP中登记管理员账户和密码.");
                return;
            }
            // The salt is appended after the plain password before hashing.
            string password = adminpass + salt;
            tokenArgs[0] = "https://openapi.baiwang.com/router/rest?timestamp="+timeStamp+ "&method=baiwang.oauth.token&grant_type=password&version=6.0&client_id="+appkey;
            // md5 gives 32 lowercase hex characters, and sha1 over that text gives 40, so the
            // password field is always 40 hex characters.
            tokenArgs[1] =md5AndSha(password);
            tokenArgs[2] =admin;
            tokenArgs[3] = secret;
            tokenArgs[4] = args[0];
            // A stored refresh token chooses the refresh path; the return means get_token runs
            // only through the fallback inside refresh_token.
            if (d2.Rows[0]["REFRESH_TOKEN"].ToString() != "")
            {
                // The last five entries are tokenArgs in order, so refresh_token's args[2..6] line
                // up with get_token's args[0..4].
                string[] refreshArgs = new[] {
                    "https://openapi.baiwang.com/router/rest?method=baiwang.oauth.token&grant_type=refresh_token&refresh_token="+ d2.Rows[0]["REFRESH_TOKEN"].ToString() + "&client_id=" + appkey + "&timestamp=" + timeStamp + "&version=6.0",
                    secret,tokenArgs[0],tokenArgs[1],tokenArgs[2],tokenArgs[3],tokenArgs[4]
                };
        
                await refresh_token(refreshArgs);
                return;
            }

            await get_token(tokenArgs);
        }

        /// <summary>
        /// md5_sha
        /// </summary>
        public static string md5AndSha(string inputText)
        {
            // SHA-1 is taken over the UTF-8 bytes of the lowercase MD5 hex text, not over the raw
            // MD5 bytes.
            return sha(md5(inputText));
        }
        /// <summary>
        /// md5 小写
        /// </summary>
        public static string md5(string input)
        {
            using var md5 = System.Security.Cryptography.MD5.Create();
            var bytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));
            var sb = new System.Text.StringBuilder();
            foreach (var t in bytes)
            {
                // "x2" writes each byte as two lowercase hex digits, e.g. 10 becomes "0a", so 16
                // bytes give 32 characters.
                sb.AppendFormat("{0:x2}", t);
            }
            return sb.ToString();
        }
        /// <summary>
        /// md5 大写
        /// </summary>
        public static string md5_upper(string input)
        {
            using var md5 = System.Security.Cryptography.MD5.Create();
            var bytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));
            var sb = new System.Text.StringBuilder();
            foreach (var t in bytes)
            {
                // Same as md5 except that "X2" gives uppercase digits, e.g. 10 becomes "0A".
                sb.AppendFormat("{0:X2}", t);
            }
            return sb.ToString();
        }
        /// <summary>
        /// sha
        /// </summary>
        public static string sha(string data)
        {
            using var sha = SHA1.Create();
            var bytes = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(data));
            var sb = new System.Text.StringBuilder();
            foreach (var t in bytes)
            {
                // 20 SHA-1 bytes become 40 lowercase hex characters.
                sb.AppendFormat("{0:x2}", t);
            }
            return sb.ToString();
        }

        /// <summary>
        /// get time stamp
        /// </summary>
        public static long GetTimeStamp(bool accurateToMilliseconds = true)
        {
            // connect_test uses the default, milliseconds since the Unix epoch in UTC; false gives
            // whole seconds instead.
            if (accurateToMilliseconds)
            {
                return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            }
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
