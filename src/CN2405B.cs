using System;
using C1.Win.C1FlexGrid;
using Selneza.Asp.Pages.Common.BPM;
using Selneza.Asp.Pages.Common.Extensions;
using Selneza.Asp.Windows.Base;
using Selneza.Asp.Windows.Base.TitleBar;
using Selneza.Asp.Windows.BpControls;
using Selneza.Asp.Windows.OneControls.OneGrids.Events;
using Selneza.Asp.Windows.OneControls.OneGrids;
using Selneza.Asp.Windows.Forms;
using System.Data;
using Selneza.BCL.Util.ICube;
using System.Globalization;
using System.Drawing;

using Selneza.Asp.Pages.Common;
using Selneza.Asp.Windows.OneControls.FlexGrids;
using Selneza.Asp.Windows.OneControls.FlexGrids.DataMap;
using Selneza.Asp.Windows.OneControls.FlexGrids.Events;
using System.Text ;
using Selneza.Asp.Pages.Etc;
using System.IO ;
using Selneza.BCL.Windows.Controls;
using Selneza.BCL.Windows.Controls.Controls.Container;

using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Linq;
using Zalvinor.China.iCUBE.Commons;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;

namespace Selneza.Asp.Pages.Etc
{
    /// <summary>
    /// Invoice page hosted by PageBase; the base drives StartInitControl, StartInitData and the
    /// OnToolBar* overrides below.
    /// </summary>
    public class CN2405B : PageBase
    {
        /// <summary>
        /// One entry of the issued list in the API response; get_invoice deserializes the JSON
        /// array text into a list of these, reading the keys invoiceNo and serialNo.
        /// </summary>
        public class IssuedInvoice
        {
            /// <summary>
            /// Number assigned by the remote service; get_invoice passes it as the last parameter
            /// of USP_CN2405B_INVOICE_NO_UPDATE.
            /// </summary>
            public string invoiceNo { get; set; }
            /// <summary>
            /// Comes back from the service as the serialNo that send_invoice put in the request,
            /// which it fills from the local INV_NO, so it ties the returned number to a local
            /// invoice.
            /// </summary>
            public string serialNo { get; set; }
        }

        /// <summary>
        /// Created in StartInitControl and first used by SetAuthorize in StartInitData, so
        /// StartInitData would fail if it ran first.
        /// </summary>
        BPM_Functions m_BPM_Functions;
        /// <summary>
        /// Built in StartInitControl from the execution directory with the key COZ0020.
        /// </summary>
        public NeoICubeIniReader m_IniReader;			//설정파일 읽는 객체
        /// <summary>
        /// Re-entry guard for OnToolBarSelect: set before SelectHeader and cleared after it;
        /// SelectHeader catches its own exceptions, so the clearing line is reached in normal flow.
        /// </summary>
        bool m_bSearching;
        /// <summary>
        /// Re-entry guard for transmission in OnToolBarCustom; set just before send_invoice is
        /// awaited and cleared in a finally block, so a failed send does not leave the button
        /// blocked.
        /// </summary>
        bool m_bSending;

        /// <summary>
        /// Permission level taken from the current page's Grant in StartInitData, defaulting to 4
        /// when Grant is empty.
        /// </summary>
        public int m_iGlobalGrant;
        string m_strSYSCFG_CTR_FG_89; //시스템설정 수불연결구분(운영관리연계여부)
        string m_strSDBCFG_CUST_CD;   //전자카드이너키값

        private System.ComponentModel.IContainer components;
        private OneGrid oneGrid1;
        private SplitContainerExt splitContainer1;
        private OneGridItem oneGridItem1;
        /// <summary>
        /// Required division filter; its code text is the division argument for the header query,
        /// for transmission and for the admin dialog.
        /// </summary>
        private L_Text_Button_Text oCond_DIV_CD;
        private PanelExt panelExt1;
        private L_Text_Button_Text oCond_EMP_CD;
        private OneGridItem oneGridItem2;
        private PanelExt panelExt2;
        private L_Text_Button_Text oCond_DEPT_CD;
        private ButtonVS _btnCancel;
        private ButtonVS _btnConfirm;
        /// <summary>
        /// Line grid; reloaded from USP_CN2405B_INVOICE_L_SELECT whenever the current header
        /// changes.
        /// </summary>
        private FlexGrid _flexL;
        private L_Text_Button_Text oCond_TR_CD;
        /// <summary>
        /// Period filter; AControl holds the start date and BControl the end date of the header
        /// query.
        /// </summary>
        private L_Date_Date oCond_INV_DT;
        private ButtonVS _btnAdocud_cancel;
        private ButtonVS _btnInv;
        /// <summary>
        /// Header grid; column S is the selection checkbox that every toolbar action reads.
        /// </summary>
        private FlexGrid _flexH;
        /// <summary>
        /// Hidden at design time; OnToolBarCustom lets this button through even when no row is
        /// checked, because it only opens the admin dialog.
        /// </summary>
        private ButtonVS _btn_connect;
        private ButtonVS _btn_fcancel;
        private ButtonVS _btnAdocud;

        /// <summary>
        /// Builds the designer layout, then subscribes ClosePage; grid columns and data wait for
        /// StartInitControl and StartInitData.
        /// </summary>
        public CN2405B()
        {
            InitializeComponent();
            this.ClosePage += new EventHandler(CN2405B_ClosePage);
        }        

        /// <summary>
        /// Standard dispose pattern: the component container is released only on an explicit
        /// dispose and only when it exists, then the base page is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout with several parts. oneGrid1 is docked at the top (64 px) and holds two
        /// filter rows: division, department and employee, then period and buyer. A horizontal
        /// split container fills the rest, with the header grid above (splitter at 246) and the
        /// line grid below. Seven custom toolbar buttons are added. Each BeginInit and
        /// SuspendLayout at the start is paired with an EndInit or ResumeLayout at the end, so
        /// property changes apply as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            this.oneGrid1 = new OneGrid();
            this.oneGridItem1 = new OneGridItem();
            this.panelExt1 = new PanelExt();
            this.oCond_DEPT_CD = new L_Text_Button_Text();
            this.oCond_EMP_CD = new L_Text_Button_Text();
            this.oCond_DIV_CD = new L_Text_Button_Text();
            this.oneGridItem2 = new OneGridItem();
            this.panelExt2 = new PanelExt();
            this.oCond_TR_CD = new L_Text_Button_Text();
            this.oCond_INV_DT = new L_Date_Date();
            this.splitContainer1 = new SplitContainerExt();
            this._flexH = new FlexGrid();
            this._flexL = new FlexGrid();
            this._btnAdocud = new ButtonVS();
            this._btnCancel = new ButtonVS();
            this._btnConfirm = new ButtonVS();
            this._btnAdocud_cancel = new ButtonVS();
            this._btnInv = new ButtonVS();
            this._btn_connect = new ButtonVS();
            this._btn_fcancel = new ButtonVS();
            this._MainArea.SuspendLayout();
            this.oneGridItem1.SuspendLayout();
            this.panelExt1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_DEPT_CD.AControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_DEPT_CD.CControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_EMP_CD.AControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_EMP_CD.CControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_DIV_CD.AControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_DIV_CD.CControl)).BeginInit();
            this.oneGridItem2.SuspendLayout();
            this.panelExt2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_TR_CD.AControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_TR_CD.CControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_INV_DT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_INV_DT.AControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_INV_DT.AControl.MaskEditBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._flexH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._flexL)).BeginInit();
            this.SuspendLayout();
            // 
            // _MainArea
            // 
            this._MainArea.Controls.Add(this.splitContainer1);
            this._MainArea.Controls.Add(this.oneGrid1);
            // 
            // oneGrid1
            // 
            this.oneGrid1.AutoScroll = true;
            this.oneGrid1.Dock = System.Windows.Forms.DockStyle.Top;
            this.oneGrid1.ItemCollection.AddRange(new OneGridItem[] {
            this.oneGridItem1,
            this.oneGridItem2});
            this.oneGrid1.Location = new System.Drawing.Point(0, 0);
            this.oneGrid1.Name = "oneGrid1";
            this.oneGrid1.Size = new System.Drawing.Size(792, 64);
            this.oneGrid1.TabIndex = 0;
            // 
            // oneGridItem1
            // 
            this.oneGridItem1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.oneGridItem1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oneGridItem1.Controls.Add(this.panelExt1);
            this.oneGridItem1.ItemSizeMode = Selneza.Asp.Windows.OneControls.OneGrids.ItemSizeMode.Fixed;
            this.oneGridItem1.Location = new System.Drawing.Point(0, 0);
            this.oneGridItem1.Name = "oneGridItem1";
            this.oneGridItem1.Size = new System.Drawing.Size(782, 22);
            this.oneGridItem1.SizeMode = Selneza.Asp.Windows.OneControls.OneGrids.SizeMode.Fixed;
            this.oneGridItem1.TabIndex = 0;
            // 
            // panelExt1
            // 
            this.panelExt1.Controls.Add(this.oCond_DEPT_CD);
            this.panelExt1.Controls.Add(this.oCond_EMP_CD);
            this.panelExt1.Controls.Add(this.oCond_DIV_CD);
            this.panelExt1.Location = new System.Drawing.Point(2, 1);
            this.panelExt1.Name = "panelExt1";
            this.panelExt1.Size = new System.Drawing.Size(776, 26);
            this.panelExt1.TabIndex = 6;
            // 
            // oCond_DEPT_CD
            // 
            this.oCond_DEPT_CD.AControl.AutoSkip = true;
            this.oCond_DEPT_CD.AControl.BackColor = System.Drawing.SystemColors.Window;
            this.oCond_DEPT_CD.AControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.oCond_DEPT_CD.AControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.oCond_DEPT_CD.AControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_DEPT_CD.AControl.Enabled = true;
            this.oCond_DEPT_CD.AControl.FocusedSelectAll = true;
            this.oCond_DEPT_CD.AControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Default;
            this.oCond_DEPT_CD.AControl.IsRaiseDataChangedEvent = false;
            this.oCond_DEPT_CD.AControl.IsVirtualKeyEditing = false;
            this.oCond_DEPT_CD.AControl.Location = new System.Drawing.Point(83, 0);
            this.oCond_DEPT_CD.AControl.MaxLength = 10;
            this.oCond_DEPT_CD.AControl.Name = "";
            this.oCond_DEPT_CD.AControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.oCond_DEPT_CD.AControl.RequireInput = false;
            this.oCond_DEPT_CD.AControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_DEPT_CD.AControl.SelectedAllEnabled = false;
            this.oCond_DEPT_CD.AControl.Size = new System.Drawing.Size(50, 18);
            this.oCond_DEPT_CD.AControl.TabIndex = 1;
            this.oCond_DEPT_CD.AControl.ValidCharacter = null;
            this.oCond_DEPT_CD.AControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Center;
            this.oCond_DEPT_CD.AControlMaxLength = 10;
            this.oCond_DEPT_CD.AControlSize = new System.Drawing.Size(50, 18);
            this.oCond_DEPT_CD.AControlValidCharacter = null;
            this.oCond_DEPT_CD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oCond_DEPT_CD.CControl.AutoSkip = true;
            this.oCond_DEPT_CD.CControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_DEPT_CD.CControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.oCond_DEPT_CD.CControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.oCond_DEPT_CD.CControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_DEPT_CD.CControl.Enabled = false;
            this.oCond_DEPT_CD.CControl.FocusedSelectAll = true;
            this.oCond_DEPT_CD.CControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Default;
            this.oCond_DEPT_CD.CControl.IsRaiseDataChangedEvent = false;
            this.oCond_DEPT_CD.CControl.IsVirtualKeyEditing = false;
            this.oCond_DEPT_CD.CControl.Location = new System.Drawing.Point(155, 0);
            this.oCond_DEPT_CD.CControl.Name = "";
            this.oCond_DEPT_CD.CControl.ReadOnly = true;
            this.oCond_DEPT_CD.CControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.oCond_DEPT_CD.CControl.RequireInput = false;
            this.oCond_DEPT_CD.CControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_DEPT_CD.CControl.SelectedAllEnabled = false;
            this.oCond_DEPT_CD.CControl.Size = new System.Drawing.Size(103, 18);
            this.oCond_DEPT_CD.CControl.TabIndex = 3;
            this.oCond_DEPT_CD.CControl.TabStop = false;
            this.oCond_DEPT_CD.CControl.ValidCharacter = null;
            this.oCond_DEPT_CD.CControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Center;
            this.oCond_DEPT_CD.CControlSize = new System.Drawing.Size(103, 18);
            this.oCond_DEPT_CD.Code1 = null;
            this.oCond_DEPT_CD.Code2 = null;
            this.oCond_DEPT_CD.Code3 = null;
            this.oCond_DEPT_CD.CompanyCode = null;
            this.oCond_DEPT_CD.HelpID = CODEHELP_DEF.DEPT_CD;
            this.oCond_DEPT_CD.LabelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oCond_DEPT_CD.LabelSize = new System.Drawing.Size(80, 18);
            this.oCond_DEPT_CD.LabelText = "部门";
            this.oCond_DEPT_CD.LabelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.oCond_DEPT_CD.Location = new System.Drawing.Point(274, 1);
            this.oCond_DEPT_CD.Name = "oCond_DEPT_CD";
            this.oCond_DEPT_CD.SearchKeyword = null;
            this.oCond_DEPT_CD.Size = new System.Drawing.Size(258, 18);
            this.oCond_DEPT_CD.TabIndex = 4;
            this.oCond_DEPT_CD.Text = "l_Text_Button_Text3";
            this.oCond_DEPT_CD.WhereClause = null;
            this.oCond_DEPT_CD.WriteHelpKey = "ITEMGRP_CD";
            // 
            // oCond_EMP_CD
            // 
            this.oCond_EMP_CD.AControl.AutoSkip = true;
            this.oCond_EMP_CD.AControl.BackColor = System.Drawing.SystemColors.Window;
            this.oCond_EMP_CD.AControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.oCond_EMP_CD.AControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.oCond_EMP_CD.AControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_EMP_CD.AControl.Enabled = true;
            this.oCond_EMP_CD.AControl.FocusedSelectAll = true;
            this.oCond_EMP_CD.AControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Default;
            this.oCond_EMP_CD.AControl.IsRaiseDataChangedEvent = false;
            this.oCond_EMP_CD.AControl.IsVirtualKeyEditing = false;
            this.oCond_EMP_CD.AControl.Location = new System.Drawing.Point(83, 0);
            this.oCond_EMP_CD.AControl.MaxLength = 10;
            this.oCond_EMP_CD.AControl.Name = "";
            this.oCond_EMP_CD.AControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.oCond_EMP_CD.AControl.RequireInput = false;
            this.oCond_EMP_CD.AControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_EMP_CD.AControl.SelectedAllEnabled = false;
            this.oCond_EMP_CD.AControl.Size = new System.Drawing.Size(50, 18);
            this.oCond_EMP_CD.AControl.TabIndex = 1;
            this.oCond_EMP_CD.AControl.ValidCharacter = null;
            this.oCond_EMP_CD.AControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Center;
            this.oCond_EMP_CD.AControlMaxLength = 10;
            this.oCond_EMP_CD.AControlSize = new System.Drawing.Size(50, 18);
            this.oCond_EMP_CD.AControlValidCharacter = null;
            this.oCond_EMP_CD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oCond_EMP_CD.CControl.AutoSkip = true;
            this.oCond_EMP_CD.CControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_EMP_CD.CControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.oCond_EMP_CD.CControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.oCond_EMP_CD.CControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_EMP_CD.CControl.Enabled = false;
            this.oCond_EMP_CD.CControl.FocusedSelectAll = true;
            this.oCond_EMP_CD.CControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Default;
            this.oCond_EMP_CD.CControl.IsRaiseDataChangedEvent = false;
            this.oCond_EMP_CD.CControl.IsVirtualKeyEditing = false;
            this.oCond_EMP_CD.CControl.Location = new System.Drawing.Point(155, 0);
            this.oCond_EMP_CD.CControl.Name = "";
            this.oCond_EMP_CD.CControl.ReadOnly = true;
            this.oCond_EMP_CD.CControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.oCond_EMP_CD.CControl.RequireInput = false;
            this.oCond_EMP_CD.CControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_EMP_CD.CControl.SelectedAllEnabled = false;
            this.oCond_EMP_CD.CControl.Size = new System.Drawing.Size(103, 18);
            this.oCond_EMP_CD.CControl.TabIndex = 3;
            this.oCond_EMP_CD.CControl.TabStop = false;
            this.oCond_EMP_CD.CControl.ValidCharacter = null;
            this.oCond_EMP_CD.CControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Center;
            this.oCond_EMP_CD.CControlSize = new System.Drawing.Size(103, 18);
            this.oCond_EMP_CD.Code1 = null;
            this.oCond_EMP_CD.Code2 = null;
            this.oCond_EMP_CD.Code3 = null;
            this.oCond_EMP_CD.CompanyCode = null;
            this.oCond_EMP_CD.HelpID = CODEHELP_DEF.EMP_CD;
            this.oCond_EMP_CD.LabelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oCond_EMP_CD.LabelSize = new System.Drawing.Size(80, 18);
            this.oCond_EMP_CD.LabelText = "职员";
            this.oCond_EMP_CD.LabelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.oCond_EMP_CD.Location = new System.Drawing.Point(514, 2);
            this.oCond_EMP_CD.Name = "oCond_EMP_CD";
            this.oCond_EMP_CD.SearchKeyword = null;
            this.oCond_EMP_CD.Size = new System.Drawing.Size(258, 18);
            this.oCond_EMP_CD.TabIndex = 4;
            this.oCond_EMP_CD.Text = "l_Text_Button_Text3";
            this.oCond_EMP_CD.WhereClause = null;
            this.oCond_EMP_CD.WriteHelpKey = "ITEMGRP_CD";
            // 
            // oCond_DIV_CD
            // 
            this.oCond_DIV_CD.AControl.AutoSkip = true;
            this.oCond_DIV_CD.AControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_DIV_CD.AControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.oCond_DIV_CD.AControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_DIV_CD.AControl.Enabled = true;
            this.oCond_DIV_CD.AControl.FocusedSelectAll = true;
            this.oCond_DIV_CD.AControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Default;
            this.oCond_DIV_CD.AControl.IsRaiseDataChangedEvent = false;
            this.oCond_DIV_CD.AControl.IsVirtualKeyEditing = false;
            this.oCond_DIV_CD.AControl.Location = new System.Drawing.Point(83, 0);
            this.oCond_DIV_CD.AControl.MaxLength = 4;
            this.oCond_DIV_CD.AControl.Name = "";
            this.oCond_DIV_CD.AControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.oCond_DIV_CD.AControl.RequireInput = true;
            this.oCond_DIV_CD.AControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_DIV_CD.AControl.SelectedAllEnabled = false;
            this.oCond_DIV_CD.AControl.Size = new System.Drawing.Size(60, 18);
            this.oCond_DIV_CD.AControl.TabIndex = 1;
            this.oCond_DIV_CD.AControl.ValidCharacter = null;
            this.oCond_DIV_CD.AControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Center;
            this.oCond_DIV_CD.AControlBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_DIV_CD.AControlBorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.oCond_DIV_CD.AControlMaxLength = 4;
            this.oCond_DIV_CD.AControlSize = new System.Drawing.Size(60, 18);
            this.oCond_DIV_CD.AControlValidCharacter = null;
            this.oCond_DIV_CD.AllowEmptyString = false;
            this.oCond_DIV_CD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oCond_DIV_CD.CControl.AutoSkip = true;
            this.oCond_DIV_CD.CControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_DIV_CD.CControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.oCond_DIV_CD.CControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_DIV_CD.CControl.Enabled = false;
            this.oCond_DIV_CD.CControl.FocusedSelectAll = true;
            this.oCond_DIV_CD.CControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Default;
            this.oCond_DIV_CD.CControl.IsRaiseDataChangedEvent = false;
            this.oCond_DIV_CD.CControl.IsVirtualKeyEditing = false;
            this.oCond_DIV_CD.CControl.Location = new System.Drawing.Point(165, 0);
            this.oCond_DIV_CD.CControl.Name = "";
            this.oCond_DIV_CD.CControl.ReadOnly = true;
            this.oCond_DIV_CD.CControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.oCond_DIV_CD.CControl.RequireInput = false;
            this.oCond_DIV_CD.CControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_DIV_CD.CControl.SelectedAllEnabled = false;
            this.oCond_DIV_CD.CControl.Size = new System.Drawing.Size(93, 18);
            this.oCond_DIV_CD.CControl.TabIndex = 3;
            this.oCond_DIV_CD.CControl.ValidCharacter = null;
            this.oCond_DIV_CD.CControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Center;
            this.oCond_DIV_CD.CControlBoderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.oCond_DIV_CD.CControlSize = new System.Drawing.Size(93, 18);
            this.oCond_DIV_CD.Code1 = null;
            this.oCond_DIV_CD.Code2 = null;
            this.oCond_DIV_CD.Code3 = null;
            this.oCond_DIV_CD.CompanyCode = null;
            this.oCond_DIV_CD.HelpID = CODEHELP_DEF.DIV_CD;
            this.oCond_DIV_CD.IsRequireControl = true;
            this.oCond_DIV_CD.LabelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oCond_DIV_CD.LabelSize = new System.Drawing.Size(80, 18);
            this.oCond_DIV_CD.LabelText = "分公司";
            this.oCond_DIV_CD.LabelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.oCond_DIV_CD.Location = new System.Drawing.Point(3, 2);
            this.oCond_DIV_CD.Name = "oCond_DIV_CD";
            this.oCond_DIV_CD.RequiredInput = true;
            this.oCond_DIV_CD.SearchKeyword = null;
            this.oCond_DIV_CD.Size = new System.Drawing.Size(265, 18);
            this.oCond_DIV_CD.TabIndex = 0;
            this.oCond_DIV_CD.UseYN = "";
            this.oCond_DIV_CD.WhereClause = null;
            // 
            // oneGridItem2
            // 
            this.oneGridItem2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.oneGridItem2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oneGridItem2.Controls.Add(this.panelExt2);
            this.oneGridItem2.ItemSizeMode = Selneza.Asp.Windows.OneControls.OneGrids.ItemSizeMode.Fixed;
            this.oneGridItem2.Location = new System.Drawing.Point(0, 22);
            this.oneGridItem2.Name = "oneGridItem2";
            this.oneGridItem2.Size = new System.Drawing.Size(782, 22);
            this.oneGridItem2.SizeMode = Selneza.Asp.Windows.OneControls.OneGrids.SizeMode.Fixed;
            this.oneGridItem2.TabIndex = 1;
            // 
            // panelExt2
            // 
            this.panelExt2.Controls.Add(this.oCond_TR_CD);
            this.panelExt2.Controls.Add(this.oCond_INV_DT);
            this.panelExt2.Location = new System.Drawing.Point(2, 1);
            this.panelExt2.Name = "panelExt2";
            this.panelExt2.Size = new System.Drawing.Size(776, 26);
            this.panelExt2.TabIndex = 6;
            // 
            // oCond_TR_CD
            // 
            this.oCond_TR_CD.AControl.AutoSkip = true;
            this.oCond_TR_CD.AControl.BackColor = System.Drawing.SystemColors.Window;
            this.oCond_TR_CD.AControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.oCond_TR_CD.AControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.oCond_TR_CD.AControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_TR_CD.AControl.Enabled = true;
            this.oCond_TR_CD.AControl.FocusedSelectAll = true;
            this.oCond_TR_CD.AControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Default;
            this.oCond_TR_CD.AControl.IsRaiseDataChangedEvent = false;
            this.oCond_TR_CD.AControl.IsVirtualKeyEditing = false;
            this.oCond_TR_CD.AControl.Location = new System.Drawing.Point(83, 0);
            this.oCond_TR_CD.AControl.MaxLength = 10;
            this.oCond_TR_CD.AControl.Name = "";
            this.oCond_TR_CD.AControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.oCond_TR_CD.AControl.RequireInput = false;
            this.oCond_TR_CD.AControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_TR_CD.AControl.SelectedAllEnabled = false;
            this.oCond_TR_CD.AControl.Size = new System.Drawing.Size(50, 18);
            this.oCond_TR_CD.AControl.TabIndex = 1;
            this.oCond_TR_CD.AControl.ValidCharacter = null;
            this.oCond_TR_CD.AControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Center;
            this.oCond_TR_CD.AControlMaxLength = 10;
            this.oCond_TR_CD.AControlSize = new System.Drawing.Size(50, 18);
            this.oCond_TR_CD.AControlValidCharacter = null;
            this.oCond_TR_CD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oCond_TR_CD.CControl.AutoSkip = true;
            this.oCond_TR_CD.CControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_TR_CD.CControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.oCond_TR_CD.CControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.oCond_TR_CD.CControl.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_TR_CD.CControl.Enabled = false;
            this.oCond_TR_CD.CControl.FocusedSelectAll = true;
            this.oCond_TR_CD.CControl.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Default;
            this.oCond_TR_CD.CControl.IsRaiseDataChangedEvent = false;
            this.oCond_TR_CD.CControl.IsVirtualKeyEditing = false;
            this.oCond_TR_CD.CControl.Location = new System.Drawing.Point(155, 0);
            this.oCond_TR_CD.CControl.Name = "";
            this.oCond_TR_CD.CControl.ReadOnly = true;
            this.oCond_TR_CD.CControl.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.oCond_TR_CD.CControl.RequireInput = false;
            this.oCond_TR_CD.CControl.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_TR_CD.CControl.SelectedAllEnabled = false;
            this.oCond_TR_CD.CControl.Size = new System.Drawing.Size(103, 18);
            this.oCond_TR_CD.CControl.TabIndex = 3;
            this.oCond_TR_CD.CControl.TabStop = false;
            this.oCond_TR_CD.CControl.ValidCharacter = null;
            this.oCond_TR_CD.CControl.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Center;
            this.oCond_TR_CD.CControlSize = new System.Drawing.Size(103, 18);
            this.oCond_TR_CD.Code1 = null;
            this.oCond_TR_CD.Code2 = null;
            this.oCond_TR_CD.Code3 = null;
            this.oCond_TR_CD.CompanyCode = null;
            this.oCond_TR_CD.HelpID = CODEHELP_DEF.TR_CD;
            this.oCond_TR_CD.LabelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oCond_TR_CD.LabelSize = new System.Drawing.Size(80, 18);
            this.oCond_TR_CD.LabelText = "购货方";
            this.oCond_TR_CD.LabelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.oCond_TR_CD.Location = new System.Drawing.Point(274, 2);
            this.oCond_TR_CD.Name = "oCond_TR_CD";
            this.oCond_TR_CD.SearchKeyword = null;
            this.oCond_TR_CD.Size = new System.Drawing.Size(258, 18);
            this.oCond_TR_CD.TabIndex = 5;
            this.oCond_TR_CD.Text = "l_Text_Button_Text3";
            this.oCond_TR_CD.WhereClause = null;
            this.oCond_TR_CD.WriteHelpKey = "ITEMGRP_CD";
            // 
            // oCond_INV_DT
            // 
            this.oCond_INV_DT.AControl.CalendarBackColor = System.Drawing.Color.White;
            this.oCond_INV_DT.AControl.DayColor = System.Drawing.SystemColors.ControlText;
            this.oCond_INV_DT.AControl.FriDayColor = System.Drawing.Color.Blue;
            this.oCond_INV_DT.AControl.Location = new System.Drawing.Point(73, 0);
            this.oCond_INV_DT.AControl.Mask = "####/##/##";
            this.oCond_INV_DT.AControl.MaskBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_INV_DT.AControl.MaskEditBox.AccessibleDescription = "MaskedEdit TextBox";
            this.oCond_INV_DT.AControl.MaskEditBox.AccessibleName = "MaskedEditBox";
            this.oCond_INV_DT.AControl.MaskEditBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.oCond_INV_DT.AControl.MaskEditBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_INV_DT.AControl.MaskEditBox.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(170)))), ((int)(((byte)(206)))));
            this.oCond_INV_DT.AControl.MaskEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.oCond_INV_DT.AControl.MaskEditBox.ClipMode = Selneza.BCL.Windows.Controls.ClipModes.IncludeLiterals;
            this.oCond_INV_DT.AControl.MaskEditBox.Culture = new System.Globalization.CultureInfo("");
            this.oCond_INV_DT.AControl.MaskEditBox.DisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.oCond_INV_DT.AControl.MaskEditBox.Enabled = true;
            this.oCond_INV_DT.AControl.MaskEditBox.FocusedSelectAll = true;
            this.oCond_INV_DT.AControl.MaskEditBox.InputMode = Selneza.BCL.Windows.Controls.InputModeEnum.Default;
            this.oCond_INV_DT.AControl.MaskEditBox.IsRaiseDataChangedEvent = false;
            this.oCond_INV_DT.AControl.MaskEditBox.IsVirtualKeyEditing = false;
            this.oCond_INV_DT.AControl.MaskEditBox.Location = new System.Drawing.Point(0, 0);
            this.oCond_INV_DT.AControl.MaskEditBox.Mask = "####/##/##";
            this.oCond_INV_DT.AControl.MaskEditBox.MaxLength = 10;
            this.oCond_INV_DT.AControl.MaskEditBox.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.oCond_INV_DT.AControl.MaskEditBox.Name = "";
            this.oCond_INV_DT.AControl.MaskEditBox.PaddingCharacterInt = 32;
            this.oCond_INV_DT.AControl.MaskEditBox.PassivePromptCharacterInt = 95;
            this.oCond_INV_DT.AControl.MaskEditBox.PromptCharacterInt = 95;
            this.oCond_INV_DT.AControl.MaskEditBox.ReadOnlyColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.oCond_INV_DT.AControl.MaskEditBox.RequireInput = true;
            this.oCond_INV_DT.AControl.MaskEditBox.RequireInputColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(199)))));
            this.oCond_INV_DT.AControl.MaskEditBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.oCond_INV_DT.AControl.MaskEditBox.SelectedAllEnabled = false;
            this.oCond_INV_DT.AControl.MaskEditBox.Size = new System.Drawing.Size(67, 18);
            this.oCond_INV_DT.AControl.MaskEditBox.SpecialCultureValue = Selneza.BCL.Windows.Controls.SpecialCultureValues.None;
            this.oCond_INV_DT.AControl.MaskEditBox.TabIndex = 0;
            this.oCond_INV_DT.AControl.MaskEditBox.UseLocaleDefault = false;
            this.oCond_INV_DT.AControl.MaskEditBox.UseUserOverride = true;
            this.oCond_INV_DT.AControl.MaskEditBox.ValidCharacter = null;
            this.oCond_INV_DT.AControl.MaskEditBox.VerticalAlignment = Selneza.BCL.Windows.Controls.VerticalAlignment.Center;
            this.oCond_INV_DT.AControl.MaxDate = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
            this.oCond_INV_DT.AControl.MinDate = new System.DateTime(1800, 1, 1, 0, 0, 0, 0);
            this.oCond_INV_DT.AControl.Modified = false;
            this.oCond_INV_DT.AControl.Name = "";
            this.oCond_INV_DT.AControl.SelectedDayColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(228)))), ((int)(((byte)(153)))));
            this.oCond_INV_DT.AControl.ShowToDay = true;
            this.oCond_INV_DT.AControl.ShowTodayCircle = true;
            this.oCond_INV_DT.AControl.ShowUpDown = false;
            this.oCond_INV_DT.AControl.Size = new System.Drawing.Size(69, 18);
            this.oCond_INV_DT.AControl.SunDayColor = System.Drawing.Color.Red;
            this.oCond_INV_DT.AControl.TabIndex = 1;
            this.oCond_INV_DT.AControl.TitleBackColor = System.Drawing.SystemColors.Control;
            this.oCond_INV_DT.AControl.TitleForeColor = System.Drawing.Color.Black;
            this.oCond_INV_DT.AControl.ToDayColor = System.Drawing.Color.Red;
            this.oCond_INV_DT.AControl.TrailingForeColor = System.Drawing.SystemColors.ControlDark;
            this.oCond_INV_DT.AControl.Value = new System.DateTime(((long)(0)));
            this.oCond_INV_DT.AControl.VisibleButton = false;
            this.oCond_INV_DT.AControlButtonVisible = false;
            this.oCond_INV_DT.AControlSize = new System.Drawing.Size(69, 18);
            this.oCond_INV_DT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oCond_INV_DT.IsRequireControl = true;
            this.oCond_INV_DT.LabelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.oCond_INV_DT.LabelSize = new System.Drawing.Size(70, 18);
            this.oCond_INV_DT.LabelText = "期间";
            this.oCond_INV_DT.LabelTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.oCond_INV_DT.Location = new System.Drawing.Point(13, 3);
            this.oCond_INV_DT.Name = "oCond_INV_DT";
            this.oCond_INV_DT.RequiredInput = true;
            this.oCond_INV_DT.Size = new System.Drawing.Size(253, 18);
            this.oCond_INV_DT.TabIndex = 2;
            this.oCond_INV_DT.Text = "l_Date_Date1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 64);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this._flexH);
            this.splitContainer1.Panel1MinSize = 0;
            this.splitContainer1.Panel2.Controls.Add(this._flexL);
            this.splitContainer1.Panel2MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(792, 501);
            this.splitContainer1.SplitterDistance = 246;
            this.splitContainer1.TabIndex = 2;
            this.splitContainer1.TabStop = false;
            // 
            // _flexH
            // 
            this._flexH.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flexH.EnableShowScroll = true;
            this._flexH.Location = new System.Drawing.Point(0, 0);
            this._flexH.Name = "_flexH";
            this._flexH.Size = new System.Drawing.Size(792, 246);
            this._flexH.TabIndex = 0;
            this._flexH.Text = "flexGrid1";
            // 
            // _flexL
            // 
            this._flexL.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flexL.EnableShowScroll = true;
            this._flexL.Location = new System.Drawing.Point(0, 0);
            this._flexL.Name = "_flexL";
            this._flexL.Size = new System.Drawing.Size(792, 251);
            this._flexL.TabIndex = 1;
            this._flexL.Text = "flexGrid1";
            // 
            // _btnAdocud
            // 
            this._btnAdocud.EnabledPullDownAutoChecked = true;
            this._btnAdocud.EnabledPullDownChecked = false;
            this._btnAdocud.EnabledPullDownMultiChecked = false;
            this._btnAdocud.Name = "_btnAdocud";
            this._btnAdocud.Text = "凭证生成";
            // 
            // _btnCancel
            // 
            this._btnCancel.EnabledPullDownAutoChecked = true;
            this._btnCancel.EnabledPullDownChecked = false;
            this._btnCancel.EnabledPullDownMultiChecked = false;
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Text = "取消";
            // 
            // _btnConfirm
            // 
            this._btnConfirm.EnabledPullDownAutoChecked = true;
            this._btnConfirm.EnabledPullDownChecked = false;
            this._btnConfirm.EnabledPullDownMultiChecked = false;
            this._btnConfirm.Name = "_btnConfirm";
            this._btnConfirm.Text = "确定";
            // 
            // _btnAdocud_cancel
            // 
            this._btnAdocud_cancel.EnabledPullDownAutoChecked = true;
            this._btnAdocud_cancel.EnabledPullDownChecked = false;
            this._btnAdocud_cancel.EnabledPullDownMultiChecked = false;
            this._btnAdocud_cancel.Name = "_btnAdocud_cancel";
            this._btnAdocud_cancel.Text = "凭证取消";
            // 
            // _btnInv
            // 
            this._btnInv.EnabledPullDownAutoChecked = true;
            this._btnInv.EnabledPullDownChecked = false;
            this._btnInv.EnabledPullDownMultiChecked = false;
            this._btnInv.Name = "_btnInv";
            this._btnInv.Text = "发票传送";
            // 
            // _btn_connect
            // 
            this._btn_connect.EnabledPullDownAutoChecked = true;
            this._btn_connect.EnabledPullDownChecked = false;
            this._btn_connect.EnabledPullDownMultiChecked = false;
            this._btn_connect.Name = "_btn_connect";
            this._btn_connect.Text = "admin_set";
            this._btn_connect.Visible = false;
            // 
            // _btn_fcancel
            // 
            this._btn_fcancel.EnabledPullDownAutoChecked = true;
            this._btn_fcancel.EnabledPullDownChecked = false;
            this._btn_fcancel.EnabledPullDownMultiChecked = false;
            this._btn_fcancel.Name = "_btn_fcancel";
            this._btn_fcancel.Text = "发票作废";
            // 
            // CN2405B
            // 
            this.CustomButtonItems.AddRange(new ButtonVS[] {
            this._btnAdocud,
            this._btnAdocud_cancel,
            this._btnConfirm,
            this._btnCancel,
            this._btnInv,
            this._btn_fcancel,
            this._btn_connect});
            this.Name = "CN2405B";
            this._MainArea.ResumeLayout(false);
            this.oneGridItem1.ResumeLayout(false);
            this.panelExt1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.oCond_DEPT_CD.AControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_DEPT_CD.CControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_EMP_CD.AControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_EMP_CD.CControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_DIV_CD.AControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_DIV_CD.CControl)).EndInit();
            this.oneGridItem2.ResumeLayout(false);
            this.panelExt2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.oCond_TR_CD.AControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_TR_CD.CControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_INV_DT.AControl.MaskEditBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_INV_DT.AControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oCond_INV_DT)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._flexH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._flexL)).EndInit();
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Creates settings and helper objects, tags the controls with UniqueID values, then builds
        /// both grids; any exception is shown through ShowError and not rethrown, so the page still
        /// opens even if setup stopped partway.
        /// </summary>
        protected override void StartInitControl()
        {
            try
            {
                m_IniReader = new NeoICubeIniReader(IGlobal.InfoSys.ExecuteDir, "COZ0020");
                // Must exist before StartInitData calls SetAuthorize on it.
                m_BPM_Functions = new BPM_Functions();
                m_strSYSCFG_CTR_FG_89 = IGlobal.InfoConfig.GetSysCfg("C", "89");
                m_strSDBCFG_CUST_CD = BPM_Functions.GetCustCodekNumber();

                oneGrid1.UniqueID = "oneGrid1";
                _flexH.UniqueID = "_flexH";
               
                // Header grid first, then the line grid; StartInitData later binds a data map to
                // _flexL's VAT_FG column, which exists only after InitGridL.
                InitGridH();
                InitGridL();
                // Lets pending window messages run so the freshly built grids paint before data
                // setup continues.
                Application.DoEvents();
            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
            }
        }

        /// <summary>
        /// Defines the 34 header columns. Captions in strColH and styles below are matched by
        /// position, so caption i belongs to the style at index i+1. Adding or moving a column
        /// means changing both lists at the same place.
        /// </summary>
        private void InitGridH()
        {
            //일단 화면 보이는 듯한 그리드를 만듦
            string[] strColH = { "S", "CO_CD", "DIV_CD", "发票编号", "SAL_FG", "PUR_FG", "购方编号", "购方名称", "INV_FG", "发票类型", "TAX_FG", "单价类型", "发票日期", "供应价", "增值税", "价税合计",
                                                     "收款人", "确认者", "开票人", "备注", "百望发票号", "P_TAX_NO","P_TAX_ADD","P_TAX_TEL","P_TAX_BANK","P_TAX_BANK_NO","TAX_NO","TAX_ADD","TAX_TEL","TAX_BANK","TAX_BANK_NO","凭证日期", "序号" ,"作废与否"};

            // Passes 35 for the 34 captions; styling starts at index 1, so index 0 stays outside
            // the named columns.
            this._flexH.SetStart(1, 1, strColH.Length + 1, 1);
            this._flexH.SetColHeadName(strColH);
           
            // Each SetColStyle uses the next index, so the call order below is the column order.
            int j = 1;
            // Checkbox column read by GetCheckedRows("S") and GetCellCheck("S") in
            // OnToolBarCustom.
            this._flexH.SetColStyleCheck(j++, "S");
            // Zero-width columns such as CO_CD, SAL_FG, PUR_FG and the tax-party fields carry
            // values that the stored procedures and the send request read, without showing them.
            this._flexH.SetColStyle(j++, "CO_CD", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "DIV_CD", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "INV_NO", 100, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "SAL_FG", 0, false, TextAlignEnum.LeftCenter);
            // SAL_FG and PUR_FG hold "1" when the seller or buyer details are to be displayed on
            // the invoice; send_invoice turns them into the displaySeller and displayBuyer flags.
            this._flexH.SetColStyle(j++, "PUR_FG", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "TR_CD", 120, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "TR_NM", 200, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "INV_FG", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "INV_NM", 100, false, TextAlignEnum.LeftCenter);
            // TAX_FG decides which unit-price caption set_column gives the line grid, and it is
            // sent as priceTaxMark.
            this._flexH.SetColStyle(j++, "TAX_FG", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "TAX_NM", 100, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "INV_DT", 100, false, IGlobal.InfoConfig.SFormat.YearMonthDay);
            // The three amount columns take their display format from system code L/06.
            this._flexH.SetColStyle(j++, "INV_AM", 100, false, IGlobal.InfoConfig.SFormat.GetSysCode("L", "06"), 17.4, true, TextAlignEnum.RightCenter);
            this._flexH.SetColStyle(j++, "VAT_AM", 100, false, IGlobal.InfoConfig.SFormat.GetSysCode("L", "06"), 17.4, true, TextAlignEnum.RightCenter);
            this._flexH.SetColStyle(j++, "SUM_AM", 100, false, IGlobal.InfoConfig.SFormat.GetSysCode("L", "06"), 17.4, true, TextAlignEnum.RightCenter);
            this._flexH.SetColStyle(j++, "PAYEE_CD", 100, false, TextAlignEnum.LeftCenter);
            // CHECK_CD holds either the unconfirmed marker 未确定 or the name of the user who
            // confirmed the invoice; the confirm, cancel, transmit and voucher actions all test
            // it.
            this._flexH.SetColStyle(j++, "CHECK_CD", 100, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "INV_CD", 100, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "REMARK_DC", 200, false, TextAlignEnum.LeftCenter);
            // Invoice number returned by the remote service; an empty value means the invoice has
            // not been transmitted, which gates confirm, cancel and void.
            this._flexH.SetColStyle(j++, "BW_INV_NO", 100, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "P_TAX_NO", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "P_TAX_ADD", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "P_TAX_TEL", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "P_TAX_BANK", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "P_TAX_BANK_NO", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "TAX_NO", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "TAX_ADD", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "TAX_TEL", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "TAX_BANK", 0, false, TextAlignEnum.LeftCenter);
            this._flexH.SetColStyle(j++, "TAX_BANK_NO", 0, false, TextAlignEnum.LeftCenter);
            // ISU_DT and ISU_SQ are filled by voucher generation and cleared by voucher
            // cancellation; a non-empty ISU_DT marks an invoice that already has a voucher.
            this._flexH.SetColStyle(j++, "ISU_DT", 100, false, IGlobal.InfoConfig.SFormat.YearMonthDay);
            this._flexH.SetColStyle(j++, "ISU_SQ", 60, false, TextAlignEnum.RightCenter);
            // Void flag, "N" or "Y", toggled by the void button and checked before voucher
            // generation.
            this._flexH.SetColStyle(j++, "YN_CANCEL", 50, false, TextAlignEnum.CenterCenter);


            // Finishes the column setup started by SetStart.
            this._flexH.SetEnd(EndStyle.EmptyColumn);
        }

        /// <summary>
        /// Defines the 19 line columns, with captions matched to styles by position as in
        /// InitGridH; set_column later replaces the whole caption list, so its arrays must keep
        /// this order.
        /// </summary>
        private void InitGridL()
        {
            //일단 화면 보이는 듯한 그리드를 만듦
            string[] strColH = { "CO_CD", "DIV_CD","INV_NO","序号","物料编码","名称","客户别编码","客户别名称","规格型号","管理单位","单位","数量","单价(含税)",
                                                        "供应价","税率/征收率","税额","价税合计","税收分类编码","税率"};

            this._flexL.SetStart(1, 1, strColH.Length + 1, 1);
            this._flexL.SetColHeadName(strColH);
            // Registers ITEM_NM and ITEM_DC for multi-language handling; these are the two column
            // names that go through CL in the styles below.
            this._flexL.SetMultiLanguage("ITEM_NM", "ITEM_DC"); 

            Int32 j = 1;
            _flexL.SetColStyle(j++, "CO_CD", 0, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, "DIV_CD", 0, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, "INV_NO", 0, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, "INV_SQ", 60, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, "ITEM_CD", 100, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, CL("ITEM_NM"), 200, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, "PRTITEM_CD", 100, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, "PRTITEM_NM", 200, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, CL("ITEM_DC"), 120, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, "UNITMANG_DC", 60, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, "UNIT_DC", 0, false, TextAlignEnum.LeftCenter);
            // Quantity uses system format L/02, while amounts use L/06 like the header grid.
            _flexL.SetColStyle(j++, "INV_QT", 80, false, IGlobal.InfoConfig.SFormat.GetSysCode("L", "02"), 17.6, true, TextAlignEnum.RightCenter);
            _flexL.SetColStyle(j++, "INV_UM", 120, false, TextAlignEnum.RightCenter);
            _flexL.SetColStyle(j++, "INV_AM", 100, false, IGlobal.InfoConfig.SFormat.GetSysCode("L", "06"), 17.4, true, TextAlignEnum.RightCenter);
            _flexL.SetColStyle(j++, "VAT_FG", 80, false, TextAlignEnum.RightCenter);
            _flexL.SetColStyle(j++, "VAT_AM", 100, false, IGlobal.InfoConfig.SFormat.GetSysCode("L", "06"), 17.4, true, TextAlignEnum.RightCenter);
            _flexL.SetColStyle(j++, "SUM_AM", 100, false, IGlobal.InfoConfig.SFormat.GetSysCode("L", "06"), 17.4, true, TextAlignEnum.RightCenter);
            // REMARK_DC sits under the caption 税收分类编码; send_invoice sends this column as
            // goodsCode.
            _flexL.SetColStyle(j++, "REMARK_DC", 150, false, TextAlignEnum.LeftCenter);
            _flexL.SetColStyle(j++, "VAT_RT", 0, false, TextAlignEnum.LeftCenter);





            // Skip columns are passed over by cursor movement; ITEM_CD must not be empty.
            _flexL.SetSkipColumn("INV_SQ", "ITEM_NM", "ITEM_DC","UNITMANG_DC");
            _flexL.SetNotNullColumn("ITEM_CD");


            // Footer row 0 shows the sums of the three amount columns for the loaded invoice.
            _flexL.SetFooter(0, "INV_AM", MergeSort.CalcuEnums.Sum, HorizontalAlignment.Right);
            _flexL.SetFooter(0, "VAT_AM", MergeSort.CalcuEnums.Sum, HorizontalAlignment.Right);
            _flexL.SetFooter(0, "SUM_AM", MergeSort.CalcuEnums.Sum, HorizontalAlignment.Right);
            _flexL.SetCodeHelp("ITEM_CD", "ITEM_CD", "ITEM_CD", CODEHELP_DEF.SCCI2010, "ITEM_CD");
           
            // Sets the path the cursor follows between editable line columns.
            _flexL.SetAutoMoveColumn(new String[] { "ITEM_CD", "INV_QT", "INV_UM", "INV_AM", "VAT_FG", "VAT_AM" });
            _flexL.SetEnd(EndStyle.EmptyColumnNoFitlast);
        }

        /// <summary>
        /// Applies authorization to the division, department and employee filters, reads the grant
        /// level, wires grid and filter events, sets default dates and binds the VAT_FG code list;
        /// errors are shown, not rethrown.
        /// </summary>
        protected override void StartInitData()
        {
            try
            {
                // 권한 설정
                m_BPM_Functions.SetAuthorize(oCond_DIV_CD, oCond_DEPT_CD, oCond_EMP_CD);
                // An empty Grant string becomes 4; a non-numeric one makes int.Parse throw, which
                // the catch below reports.
                m_iGlobalGrant = int.Parse(IGlobal.CurrentPage.Grant.ToString() == "" ? "4" : IGlobal.CurrentPage.Grant.ToString());

                // Together with oneGrid1_Enter, this lets a Down key on the last filter start a
                // search.
                oneGrid1.BeforeItemFocusChange += new ItemFocusEventHandler(oneGrid1_BeforeItemFocusChange);
                oneGrid1.Enter += new EventHandler(oneGrid1_Enter);
                _flexH.AddRow += new EventHandler(_flex_AddRowCommon);
                // 검색조건 초기세팅
                oCond_INV_DT.AControlText = IGlobal.IMFrame.Dt_MonthFirstDayShortString;
                // The period defaults to the frame's first-day-of-month string through to its
                // today string.
                oCond_INV_DT.BControlText = IGlobal.IMFrame.Dt_TodayShortString;

                // _flexH gets two AfterEdit handlers, this shared one and _flexH_AfterEdit further
                // down, and both run on each edit.
                _flexH.AfterEdit += new RowColEventHandler(_flex_AfterEditCommon);
                _flexH.CodeHelp += new CodeHelpEventHandler(_flex_CodeHelpCommon);
                // Changing the current header row reloads the line grid.
                _flexH.AfterRowChange += _flexH_AfterRowChange;
                this._flexH.BeforeRowChange += new RangeEventHandler(this._flexH_BeforeRowChange);
                _flexH.CustomDropDown += new CustomDropDownEventHandler(_flexH_CustomDropDown);
                _flexH.DBHandler += _flexH_DBHandler;
                _flexH.KeyEnter += new GridKeyDownEventHandler(this._flexH_KeyEnter);
                this._flexH.StartEdit += new RowColEventHandler(this._flexH_StartEdit);
                _flexH.AfterEdit += new RowColEventHandler(this._flexH_AfterEdit);
                // Code group VAT_FG_13 maps stored FLAG_CD values to FLAG_NM names in the line
                // grid's VAT_FG column.
                DataTable dt = CtrlCode.GetCodeData("VAT_FG_13", null);
                this._flexL.SetDataMap("VAT_FG", dt, "FLAG_CD", "FLAG_NM");
                // Starts the user in the first enabled filter control.
                oneGrid1.SetFocusEnabledFirstControl();
            }

            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
            }
        }

        //FlexGrid - 공통이벤트
        //편집완료
        private void _flex_AfterEditCommon(object sender, RowColEventArgs e)
        {
        }

        //추가
        private void _flex_AddRowCommon(object sender, EventArgs e)
        {
            // Attached only to _flexH.AddRow, so the cast always sees the header grid.
            FlexGrid flex = (FlexGrid)sender;
        }

        //코드도움
        private void _flex_CodeHelpCommon(object sender, CodeHelpEventArgs e)
        {
            // Handles F2 search and the help dialog for a fixed set of columns, writing the chosen
            // code and name into the row; for any other column the event is left untouched.
            try
            {

                if ((e.Source == CodeHelpEnum.CodeSearch || e.Source == CodeHelpEnum.Help))//F2:0, 도움창:1
                {
                    //도움창 결과
                    FlexGrid flex = (FlexGrid)sender;

                    if (flex != null)
                    {
                        string strHelpID = "";
                        string strTypeName = "";

                        // Each recognised column names the cell that receives the code (strHelpID)
                        // and the cell that receives the name (strTypeName).
                        if (e.ColumnName == CL("UM_FG_NM"))
                        {
                            strHelpID = "UM_FG";
                            strTypeName = CL("UM_FG_NM");
                            // Only the UM_FG_NM lookup sets Code2 on the help form before it runs.
                            e.IHelpForm.Code2 = "PU";
                        }
                        else if ((e.ColumnName == "EXCH_CD"))
                        {
                            strHelpID = "EXCH_CD";
                            strTypeName = CL("EXCH_NM");
                        }
                        else if ((e.ColumnName == "TR_CD"))
                        {
                            strHelpID = "TR_CD";
                            strTypeName = CL("ATTR_NM");
                        }
                        else if ((e.ColumnName == "PJT_CD"))
                        {
                            strHelpID = "PJT_CD";
                            strTypeName = CL("PJT_NM");
                        }
                        else if ((e.ColumnName == "ITEMGRP_CD"))
                        {
                            strHelpID = "ITEMGRP_CD";
                            strTypeName = CL("ITEMGRP_NM");
                        }
                        else if ((e.ColumnName != "ITEM_CD"))
                            return;

                        // Starts as FAILED, so any path that runs neither search ends in the
                        // cancel branch below.
                        CODEHELP_RESULT enHelpResult = CODEHELP_RESULT.FAILED;

                        if (e.Source == CodeHelpEnum.CodeSearch && e.ColumnName != "ITEM_CD") // F2키 - 한개일 경우 곧바로 조회
                        {
                            // F2 searches with the typed value; the existing comment notes a
                            // single match is taken at once.
                            e.IHelpForm.Code1 = e.EditValue;
                            enHelpResult = e.IHelpForm.CodeSearch();
                        }
                        else if (e.Source == CodeHelpEnum.Help && e.ColumnName != "ITEM_CD")// 도움창 띄움
                        {
                            enHelpResult = e.IHelpForm.ShowHelpDialog();
                        }

                        // On failure, only the F2 path shows the not-found message, but both paths
                        // cancel the event so the edit is rejected.
                        if (enHelpResult != CODEHELP_RESULT.SUCCESS)
                        {
                            if (e.Source == CodeHelpEnum.CodeSearch)
                            {
                                    IGlobal.IMFrame.ShowMsg(LangUtil.GetLangString(IGlobal.GlobalConfig.CApplication.Language, "SYC1220", 1011, "코드가 존재하지 않습니다."));
                            }
                            e.Cancel = true;
                        }
                        else
                        {
                            // The help form returns arrays; only the first selected code and name
                            // are written into the current row.
                            flex[e.Row, strHelpID] = ((object[])e.IHelpForm.CodeValues)[0].ToString();
                            flex[e.Row, strTypeName] = ((object[])e.IHelpForm.CodeNames)[0].ToString();
                        }
                        
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception also cancels the event, so a failed lookup never leaves a
                // half-written edit.
                IGlobal.IMFrame.ShowError(ex);
                e.Cancel = true;
            }
        }


        /// <summary>
        /// Appends a DataRow stamped with the login company code, then lets the grid finish the add
        /// and optionally focus strColumn.
        /// </summary>
        private void _flexH_AddNewRow(string strColumn, bool bFocus)
        {
            try
            {
                DataRow row = this._flexH.AddDataRow();
                row["CO_CD"] = IGlobal.InfoCompany.CompanyCode;
                this._flexH.AddFinished(strColumn, bFocus);
            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
            }
        }

        /// <summary>
		/// 헤더 이동시 디테일을 다시 조회
		/// </summary>
        private void _flexH_AfterRowChange(object sender, RangeEventArgs e)
        {
            // Loads the lines for the new current row by company, that row's DIV_CD and its
            // inv_no, then lets set_column relabel the unit-price caption from the row's TAX_FG;
            // an error cancels the row change.
            try
            {
                int j = 0;
                object[] objParam = new object[3];
                objParam[j++] = IGlobal.InfoCompany.CompanyCode;
                objParam[j++] = _flexH["DIV_CD"].ToString();
                objParam[j++] = _flexH["inv_no"].ToString();

                // Invoke returns an object that is cast to DataTable; the cast throws if the
                // procedure returns anything else, which lands in the catch.
                DataTable dt = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_L_SELECT",objParam);
                _flexL.SetDataSource(dt);
                set_column();
            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
                e.Cancel = true;
            }
        }

        private void _flexH_BeforeRowChange(object sender, RangeEventArgs e)
        {
            try
            {
                // Trace-only values: old and new row, old and new column names, and the INV_NO of
                // the row being left; nothing in the grid is changed.
                object[] param = new object[5] { e.OldRange.r1, e.NewRange.r1, this._flexH.Cols[e.OldRange.c1].Name, this._flexH.Cols[e.NewRange.c1].Name,_flexH.GetData (e.OldRange .r1,"INV_NO").ToString ()};
                System.Diagnostics.Trace.WriteLine(string.Format("BeforeRowChange [{4}] :: oldrow : {0}, newrow : {1}, old_col_name : {2}, new_col_name : {3}", param));
            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
                e.Cancel = true;
            }
        }

        private void _flexH_CustomDropDown(object sender, CustomDropDownEventArgs e)
        {
        }

        private void _flexH_DBHandler(object sender, FlexGridDBEvents e)
        {
            try
            {
               
            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
                e.Success = false;
            }
        }

        /// <summary>
        /// Only an edit in a column named ITEMGRP_CD goes on to SelectDetail with the grid's
        /// current row; edits in other columns end here.
        /// </summary>
        private void _flexH_AfterEdit(object sender, RowColEventArgs e)
        {
            FlexGrid grid = (FlexGrid)sender;
            string name = grid.Cols[e.Col].Name;
            if (name.Equals("ITEMGRP_CD"))
            {
                SelectDetail(grid.Row);
            }
        }

        private void _flexH_KeyEnter(object sender, GridKeyDownEventArgs e)
        {

        }

        private void _flexH_StartEdit(object sender, RowColEventArgs e)
        {
        }

        /// <summary>
        /// Takes the header row index from _flexH_AfterEdit; exceptions are reported through
        /// ShowError and not raised.
        /// </summary>
        private void SelectDetail(int iHeaderRow)
        {
            try
            {
            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
            }
        }        
        
        /// <summary>
		/// 헤더 파라메타세팅
		/// </summary>
		private int _flexH_MakeParam(object[] objParam, DataRow row, DBAction dbAction)
        {
            // Fills objParam in a fixed order: language first, then 18 row values, with
            // EmptyToNull for text and EmptyToZero for numbers. It returns the count written, 19
            // when every step succeeds. If a column is missing or a number fails to parse, it
            // returns -1 even though earlier slots are already filled. The caller must supply an
            // array of at least 19 slots.
            int j = 0;
            try
            {
                objParam[j++] = IGlobal.GlobalConfig.CApplication.Language;
                objParam[j++] = EmptyToNull(row["CO_CD"]);
                objParam[j++] = EmptyToNull(row["CNT_NO"]);
                objParam[j++] = EmptyToNull(row["CNT_DT"]);
                objParam[j++] = EmptyToZero(row["TR_CD"]);
                objParam[j++] = EmptyToNull(row["PJT_CD"]);
                objParam[j++] = EmptyToNull(row["ITEMGRP_CD"]);
                objParam[j++] = EmptyToNull(row["CNT_YEAR"]);
                objParam[j++] = EmptyToNull(row["CNT_BDT"]);
                objParam[j++] = EmptyToNull(row["CNT_TDT"]);
                objParam[j++] = EmptyToNull(row["CNT_RFG"]);
                objParam[j++] = EmptyToNull(row["CNT_SFG"]);
                objParam[j++] = EmptyToNull(row["CNT_HFG"]);
                objParam[j++] = EmptyToZero(row["MK_QT"]);
                objParam[j++] = EmptyToZero(row["MK_ST_QT"]);
                objParam[j++] = EmptyToNull(row["ST_REGION"]);
                objParam[j++] = EmptyToNull(row["ST_FORM"]);
                objParam[j++] = EmptyToZero(row["SAL_AM"]);
                objParam[j++] = EmptyToNull(row["REMARK_DC"]);
            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
                return -1;
            }
            return j;
        }

        /// <summary>
        /// 조회
        /// </summary>
        private void SelectHeader()
        {
            // Runs the header query with seven positional filters: company, division, buyer,
            // period start and end, department and employee. When rows come back it also loads the
            // lines of the grid's current row and sets the line captions.
            try
            {

                int j = 0;
                object[] objParam = new object[7];
                objParam[j++] = IGlobal.InfoCompany.CompanyCode;
                objParam[j++] = this.oCond_DIV_CD.AControl.Text.ToString();
                objParam[j++] = this.oCond_TR_CD.AControl.Text.ToString();
                objParam[j++] = this.oCond_INV_DT.AControl.Text.ToString();
                objParam[j++] = this.oCond_INV_DT.BControl.Text.ToString();
                objParam[j++] = this.oCond_DEPT_CD.AControl.Text.ToString();
                objParam[j++] = this.oCond_EMP_CD.AControl.Text.ToString();

                // Filters go as the controls' raw text, so an empty buyer, department or employee
                // is sent as an empty string.
                DataTable dt = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_H_SELECT", objParam);
                _flexH.SetDataSource(dt);
               
                // With no header rows the line query is skipped and _flexL is not reloaded.
                if (dt.Rows.Count > 0)
                {
                    int j1 = 0;
                    object[] objParam1 = new object[3];
                    objParam1[j1++] = IGlobal.InfoCompany.CompanyCode;
                    objParam1[j1++] = this.oCond_DIV_CD.AControl.Text.ToString();
                    objParam1[j1++] = _flexH[ "inv_no"].ToString();

                    DataTable dt2 = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_L_SELECT", objParam1);
                    _flexL.SetDataSource(dt2);
                    set_column();
                }
            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
            }
           
        }

        /// <summary>
        /// Called from oneGrid1_Enter with _flexH and row -1; a null sender is skipped, and errors
        /// go to ShowError.
        /// </summary>
        private void oneGrid_EnableByFlexCode(object sender, int rowIndex)
        {
            try
            {
                if (sender != null)
                {
                    FlexGrid _gridtemp = (FlexGrid)sender;
                  
                }
            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
            }
        }
        
        /// <summary>
        /// 그리드 항목이 이동될때 있을경우 메니저무쪽으로 이동시켜준다.
        /// 연관 Method : oneGrid1_Enter(), oneGrid1_BeforeItemFocusChange()
        /// </summary>
        private void oneGrid1_BeforeItemFocusChange(object sender, ItemFocusEventArgs e)
        {
            // A Down key on the last enabled filter runs the search and cancels the focus move, so
            // the cursor stays in the filters.
            if (e.KeyDirection == KeyDirectionEnums.Down && e.Control == oneGrid1.GetEnabledLastControl())
            {
                OnToolBarSelect();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 그리드가 포커스를 받을 시 이벤트
        /// </summary>
        private void oneGrid1_Enter(object sender, EventArgs e)
        {
            try
            {
                oneGrid_EnableByFlexCode(_flexH, -1);
            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
            }
        }

        /// <summary>
        /// 비하인드 이벤트
        /// </summary>
        public override bool OnToolBarClose()
        {
            // If the header grid has focus, the first close only moves focus back to the filters
            // and keeps the page open; otherwise SaveMsgAction decides whether the page may close.
            if (_flexH.Focused)
            {
                oneGrid1.SetFocusEnabledFirstControl();
                return false;
            }
            else if (this.SaveMsgAction())
            {
                return true;
            }
            else
                return false;

        }

        /// <summary>
        /// 닫기
        /// </summary>
        private void CN2405B_ClosePage(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// 비하인드 이벤트
        /// </summary>
        protected override void OnToolBarDelete()
        {
            
        }
        
        /// <summary>
        /// 비하인드 이벤트
        /// </summary>
        protected override void OnToolBarPrint()
        {
        }

        /// <summary>
        /// 비하인드 이벤트
        /// </summary>
        protected override void OnToolBarSelect()
        {
            // Drops a second search request while one is still running.
            if (m_bSearching)
            {
                return;
            }
            m_bSearching = true;
            SelectHeader();
            m_bSearching = false;
        }

        private bool SaveMsgAction()
        {
            // Returns true, meaning it is fine to proceed, when the header grid is in neither
            // Insert nor Delete state. Rows the toolbar buttons mark as Update do not cause a
            // prompt, because their changes were already written by stored procedures. When a
            // prompt is shown, No returns true and leaves the changes unsaved. Yes returns
            // whatever RaiseDBHandler returns, so a failed save keeps the page open.
            if ((_flexH.GetCheckState() != CHECK_STATE.Insert && _flexH.GetCheckState() != CHECK_STATE.Delete))
                return true;

            if (System.Windows.Forms.DialogResult.Yes != IGlobal.IMFrame.ShowMsg(
                LangUtil.GetLangString(IGlobal.GlobalConfig.CApplication.Language, "COZ0020", 1025, "저장되지 않은 항목이 있습니다.\n\n저장하시겠습니까?"),
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.DialogResult.OK))
                return true;

            if (this._flexH.RaiseDBHandler())
                return true;

            return false;
        }

        /// <summary>
        /// DBNull.Value.ToString() is an empty string, so both database nulls and blank text become
        /// null; a null reference argument throws instead.
        /// </summary>
        public string EmptyToNull(object value)
        {
            if (value.ToString() == "")
            {
                return null;
            }
            return value.ToString();
        }

        /// <summary>
        /// Empty text and DBNull both become 0; any other text must parse as a decimal in the
        /// current culture, otherwise decimal.Parse throws FormatException.
        /// </summary>
        public decimal EmptyToZero(object value)
        {
            return decimal.Parse(value.ToString() == "" ? "0" : value.ToString());
        }
        /// <summary>
        /// Relabels the line grid for the current header's TAX_FG: "1" gives the unit-price caption
        /// 单价(含税) and "0" gives 单价; any other value leaves the captions as they are. The two arrays
        /// differ only in the 13th caption, which sits over INV_UM.
        /// </summary>
        private void set_column()
        {
            if (_flexH["TAX_FG"].ToString() == "1")
            {
                string[] strColH = { "CO_CD", "DIV_CD","INV_NO","序号","物料编码","名称","客户别编码","客户别名称","规格型号","管理单位","单位","数量","单价(含税)",
                                     "供应价","税率/征收率","税额","价税合计","税收分类编码","税率"};

                this._flexL.SetColHeadName(strColH);
            }
            if (_flexH["TAX_FG"].ToString() == "0")
            {
                string[] strColH = { "CO_CD", "DIV_CD","INV_NO","序号","物料编码","名称","客户别编码","客户别名称","规格型号","管理单位","单位","数量","单价",
                                     "供应价","税率/征收率","税额","价税合计","税收分类编码","税率"};

                this._flexL.SetColHeadName(strColH);
            }
        }

        /// <summary>
        /// Password-grant token request. args[0] is the URL, args[1..3] are the password, username
        /// and client secret, and args[4] is the division code under which the tokens are stored.
        /// On success the requestId, access token and refresh token go to
        /// USP_CN2405B_INVOICE_T_UPDATE; otherwise only a message is shown. A non-success HTTP
        /// status throws from EnsureSuccessStatusCode, and the exception propagates to the caller.
        /// </summary>
        public static async Task get_token(string[] args)
        {
            using (var client = new HttpClient())
            {
                var url = args[0];
                // JsonConvert.ToString wraps each value as a quoted, escaped JSON string, so a
                // value holding a double quote, such as a"b, is sent as "a\"b".
                var body = "{\"password\":" + JsonConvert.ToString(args[1]) + ",\"username\":" + JsonConvert.ToString(args[2]) + ",\"client_secret\":" + JsonConvert.ToString(args[3]) + "}";
                var content = new StringContent(body, System.Text.Encoding.UTF8);

                HttpResponseMessage response = await client.PostAsync(url, content);
                response.EnsureSuccessStatusCode();

                string result = await response.Content.ReadAsStringAsync();//Response data

                JObject jo = JObject.Parse(result);
                var requestId = jo["requestId"].ToString();
                var issuccess = jo["success"].ToString();
                // A JSON boolean true turns into the text "True" through JToken.ToString, which is
                // what this comparison expects; a string "true" would take the failure branch.
                if (issuccess == "True")
                {
                    // The response field is turned back into text and parsed again, which works
                    // both when it is a nested object and when it is a JSON string holding an
                    // object.
                    var resp = jo["response"].ToString ();
                    JObject resp_j = JObject.Parse(resp);
                    var token= resp_j["access_token"].ToString();
                    var refresh_token = resp_j["refresh_token"].ToString();
          

                    // Parameter order for the token table update: company, division, requestId,
                    // access token, refresh token.
                    object[] objParam = new object[5];
                    objParam[0] = IGlobal.InfoCompany.CompanyCode;
                    objParam[1] = args[4];
                    objParam[2] = requestId;
                    objParam[3] = token;
                    objParam[4] = refresh_token;
                    IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_UPDATE", objParam);
                }
                else
                {
                    IGlobal.IMFrame.ShowMsg("链接不成功,稍后再试.");
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Refresh-grant token request. args[0] is the URL, which already carries the stored
        /// refresh token, and args[1] is the client secret. args[2..6] are the five password-grant
        /// arguments in get_token order. If the service does not report success, it falls back to
        /// get_token with those five. On success it stores the new pair under the division in
        /// args[6], the same slot get_token reads as args[4].
        /// </summary>
        public static async Task refresh_token(string[] args)
        {
            using (var client = new HttpClient())
            {
                var url = args[0];
                var content = new StringContent("{\"client_secret\":" + JsonConvert.ToString(args[1]) + "}", System.Text.Encoding.UTF8);

                HttpResponseMessage response = await client.PostAsync(url, content);
                response.EnsureSuccessStatusCode();

                string result = await response.Content.ReadAsStringAsync();//Response data

                JObject jo = JObject.Parse(result);
                var requestId = jo["requestId"].ToString();
                var issuccess = jo["success"].ToString();
                if (issuccess != "True")
                {
                    // Repacks args[2..6] into get_token's layout: URL, hashed password, user,
                    // secret, division.
                    await get_token(new string[5] { args[2], args[3], args[4], args[5], args[6] });
                    return;
                }

                if (issuccess == "True")
                {
                    var resp = jo["response"].ToString();
                    JObject resp_j = JObject.Parse(resp);
                    var token = resp_j["access_token"].ToString();
                    var refresh_token = resp_j["refresh_token"].ToString();


                    object[] objParam = new object[5];
                    objParam[0] = IGlobal.InfoCompany.CompanyCode;
                    objParam[1] = args[6];
                    objParam[2] = requestId;
                    objParam[3] = token;
                    objParam[4] = refresh_token;
                    IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_UPDATE", objParam);
                }
                
            }
            return;
        }

        /// <summary>
        /// Posts args[1] as the raw body to the URL in args[0] and shows the response text in a
        /// message, with a message before the call as well.
        /// </summary>
        private static async Task vld_check(string[] args)
        {
            using (var client = new HttpClient())
            {
                IGlobal.IMFrame.ShowMsg("vld_check:TEST");
                var url = args[0];
                var body = args[1];
                var content = new StringContent(body, System.Text.Encoding.UTF8);
                HttpResponseMessage response = await client.PostAsync(url, content);
                response.EnsureSuccessStatusCode();

                string result = await response.Content.ReadAsStringAsync();//Response data
                IGlobal.IMFrame.ShowMsg("vld_check:" + result);
            }
        }

        /// <summary>
        /// Issue request. args[0] is the signed URL, args[1] the JSON body and args[2] the division
        /// code. When the service reports success, the nested response.success value is a JSON
        /// array of issued invoices, and each one is written back through
        /// USP_CN2405B_INVOICE_NO_UPDATE. Otherwise the raw response text is shown and nothing is
        /// written.
        /// </summary>
        private static async Task get_invoice(string [] args)
        {
             
            using (var client = new HttpClient())
            {
                var url = args[0];
                var content = new StringContent(args[1], System.Text.Encoding.UTF8);
                HttpResponseMessage response = await client.PostAsync(url, content);
                response.EnsureSuccessStatusCode();

                string result = await response.Content.ReadAsStringAsync();//Response data
                JObject jo = JObject.Parse (result);
                var issuccess= jo["success"].ToString();
                if (issuccess != "True")
                {
                    IGlobal.IMFrame.ShowMsg("传送失败:"+result);
                    return;
                }
                if (issuccess == "True")
                {
                    var resp = jo["response"].ToString();
                    JObject resp_j = JObject.Parse(resp);
                    // ToString on the array token yields its JSON text, which DeserializeObject
                    // then reads into the list.
                    var issued = resp_j["success"].ToString();

                    List<IssuedInvoice> invoices = JsonConvert.DeserializeObject<List<IssuedInvoice>>(issued);
                    foreach (IssuedInvoice invoice in invoices)
                    {
                        var inv_no = invoice.invoiceNo.ToString();
                        var ser_no = invoice.serialNo.ToString();
                        var div_cd = args [2];
                        var co_cd = IGlobal.InfoCompany.CompanyCode;

                        // Parameter order: company, division from the caller, serialNo (the local
                        // INV_NO), then the returned invoice number.
                        object[] objParam = new object[4];
                        objParam[0] = co_cd;
                        objParam[1] = div_cd;
                        objParam[2] = ser_no;
                        objParam[3] = inv_no;
                        IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_NO_UPDATE", objParam);
                    }
                    IGlobal.IMFrame.ShowMsg("传送成功!");

                }


            }
           
            return;
        }

        //기능버튼 이벤트
        protected override async void OnToolBarCustom(object sender, EventArgs e)
        {
            try
            {
                // Transmit works on this DataTable of checked rows, while the other branches read
                // the grid cells directly.
                DataTable dt_select_h = this._flexH.GetCheckedRows("S");
                // Only the admin button is exempt from the need for at least one checked row.
                if( (dt_select_h== null || dt_select_h.Rows.Count == 0) && sender.Equals(this._btn_connect) != true )
                {               
                    IGlobal.IMFrame.ShowMsg("请选择要处理的发票!");
                    return;
                }
                int k=0;
                string msg;
                object[] objParam;
                
                // Confirm applies only to rows without BW_INV_NO. A row's CHECK_CD moves from the
                // marker 未确定 to the user's name, and USP_CN2405B_INVOICE_H_UPDATE gets the user
                // code and "Y". Rows already confirmed or sent produce a message and are skipped.
                if (sender.Equals(this._btnConfirm))
                {
                    msg = "确定选中的发票?";
                    if (IGlobal.IMFrame.ShowMsg(msg, MessageBoxButtons.YesNo, DialogResult.No) == DialogResult.Yes)
                    {
                        k = _flexH.Rows.Count - 1;
                        for (; k >= _flexH.Rows.Fixed; k--)
                        {
                            if (this._flexH.GetCellCheck(k, "S"))
                            {
                                if (_flexH[k, "BW_INV_NO"].ToString() == "")
                                { 
                                    // Compares against the drawer name in INV_CD; the person who
                                    // requested the invoice cannot confirm it, and the whole
                                    // action stops at this row.
                                    if (IGlobal.InfoUser.UserName == _flexH[k, "INV_CD"].ToString())
                                    {
                                        IGlobal.IMFrame.ShowMsg("确认人和开票申请人不能相同!");
                                        return;
                                    }
                                    if (_flexH[k, "CHECK_CD"].ToString() == "未确定")
                                    {
                                        _flexH[k, "CHECK_CD"] = IGlobal.InfoUser.UserName;
                                        _flexH.SetCheckState(k, CHECK_STATE.Update);
                                        int j = 0;
                                        objParam = new object[5];
                                        objParam[j++] = _flexH[k, "CO_CD"].ToString();
                                        objParam[j++] = _flexH[k, "DIV_CD"].ToString();
                                        objParam[j++] = _flexH[k, "INV_NO"].ToString();
                                        objParam[j++] = IGlobal.InfoUser.UserCode;
                                        objParam[j++] = "Y";

                                        IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_H_UPDATE", objParam);
                                    }
                                    else
                                    {
                                        IGlobal.IMFrame.ShowMsg("已确定的发票,无需再确定!");

                                    }
                                }
                                else
                                {
                                    IGlobal.IMFrame.ShowMsg("已经传送的发票,无需再确定!");

                                }
                            }
                        }
                    }
                }
                // Unconfirm applies only to rows with neither BW_INV_NO nor ISU_DT and requires
                // CHECK_CD to equal the current user's name. It writes the marker back and calls
                // the same procedure with "N".
                if (sender.Equals(this._btnCancel))
                {
                    msg = "取消选中的发票?";
                    if (IGlobal.IMFrame.ShowMsg(msg, MessageBoxButtons.YesNo, DialogResult.No) == DialogResult.Yes)
                    {
                        k = _flexH.Rows.Count - 1;
                        for (; k >= _flexH.Rows.Fixed; k--)
                        {
                            if (this._flexH.GetCellCheck(k, "S"))
                            {
                                
                                if (_flexH[k, "BW_INV_NO"].ToString() == "" && _flexH[k, "ISU_DT"].ToString()=="")
                                { 
                                    if (IGlobal.InfoUser.UserName != _flexH[k, "CHECK_CD"].ToString())
                                    {
                                        IGlobal.IMFrame.ShowMsg("只能取消自己确认的发票!");
                                        return;
                                    }
                                    if (_flexH[k, "CHECK_CD"].ToString() != "未确定")
                                    {
                                        _flexH[k, "CHECK_CD"] = "未确定";
                                        _flexH.SetCheckState(k, CHECK_STATE.Update);
                                        int j = 0;
                                        objParam = new object[5];
                                        objParam[j++] = _flexH[k, "CO_CD"].ToString();
                                        objParam[j++] = _flexH[k, "DIV_CD"].ToString();
                                        objParam[j++] = _flexH[k, "INV_NO"].ToString();
                                        objParam[j++] = IGlobal.InfoUser.UserCode;
                                        objParam[j++] = "N";

                                        IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_H_UPDATE", objParam);
                                    }
                                }
                                else
                                {
                                    IGlobal.IMFrame.ShowMsg("已经传送或生成凭证的发票,不能确定取消!");

                                }
                            }

                        }
                    }
                }
                // Transmit runs three checks over every checked row before anything is sent, and
                // each check lists the offending INV_NO values and stops if any are found. The
                // first finds rows still unconfirmed. The second finds rows whose BW_INV_NO is
                // longer than one character. The third finds rows whose buyer and seller tax
                // numbers are not 15, 18 or 20 characters long, or whose buyer name is empty.
                if (sender.Equals(this._btnInv))
                {   
                    // The division from the filter, not from each row, selects the connection
                    // settings in send_invoice.
                    string[] args = new string[1] { oCond_DIV_CD.AControl.Text.ToString() };
                    StringBuilder sb_unconfirmed = new StringBuilder();
                    sb_unconfirmed.AppendLine("  < 有未确定发票,无法传送 >  ");
                    sb_unconfirmed.AppendLine("----------------");
                    int unconfirmed = 0;
                    //确认
                    for (int j = 0; j < dt_select_h.Rows.Count; j++ )
                    {
                        if (dt_select_h.Rows[j]["CHECK_CD"].ToString() == "未确定")
                        {
                            unconfirmed = 1;
                            sb_unconfirmed.AppendLine(dt_select_h.Rows[j]["INV_NO"].ToString());
                        }
                    }
                    if (unconfirmed == 1)
                    {
                        IGlobal.IMFrame.ShowMsg(sb_unconfirmed.ToString());
                        return;
                    }
                    //已有发票号
                    StringBuilder sb_sent = new StringBuilder();
                    sb_sent.AppendLine("  < 有已传送发票,无法传送 >  ");
                    sb_sent.AppendLine("----------------");
                    int sent = 0;
                    for (int j = 0; j < dt_select_h.Rows.Count; j++)
                    {
                        if (dt_select_h.Rows[j]["BW_INV_NO"].ToString().Length>1)
                        {
                            sent = 1;
                            sb_sent.AppendLine(dt_select_h.Rows[j]["INV_NO"].ToString());
                        }
                    }
                    if (sent == 1)
                    {
                        IGlobal.IMFrame.ShowMsg(sb_sent.ToString());
                        return;
                    }
                    //销方和购方名称及税号
                    StringBuilder sb_invalid = new StringBuilder();
                    sb_invalid.AppendLine("  < 销方和购方的名称不能为空,或者税号不正确 >  ");
                    sb_invalid.AppendLine("----------------");
                    int invalid = 0;
                    for (int j = 0; j < dt_select_h.Rows.Count; j++)
                    {
                        // Example: a buyer tax number of 17 characters lists that invoice, and so
                        // does a seller tax number of 16.
                        if ( (dt_select_h.Rows[j]["P_TAX_NO"].ToString().Length!=18 && dt_select_h.Rows[j]["P_TAX_NO"].ToString().Length != 15 && dt_select_h.Rows[j]["P_TAX_NO"].ToString().Length != 20)
                            ||(dt_select_h.Rows[j]["TAX_NO"].ToString().Length != 18 && dt_select_h.Rows[j]["TAX_NO"].ToString().Length != 15 && dt_select_h.Rows[j]["TAX_NO"].ToString().Length != 20)
                            || dt_select_h.Rows[j]["TR_NM"].ToString()=="" )
                        {
                            invalid = 1;
                            sb_invalid.AppendLine(dt_select_h.Rows[j]["INV_NO"].ToString());
                        }
                    }
                    if (invalid == 1)
                    {
                        IGlobal.IMFrame.ShowMsg(sb_invalid.ToString());
                        return;
                    }
                    // A second click while an earlier send is still being awaited gets past the
                    // checks and stops here.
                    if (m_bSending)
                    {
                        return;
                    }
                    m_bSending = true;
                    try
                    {
                        // Awaiting on the UI context lets the page stay responsive; the handler
                        // resumes here after every invoice has been sent.
                        await send_invoice(args, dt_select_h);
                    }
                    finally
                    {
                        m_bSending = false;
                    }
                }
                int j2=0;
                decimal fil_am;
                object[] objResult;

                // Voucher generation applies only to rows with no ISU_DT and YN_CANCEL "N"; an
                // unconfirmed row stops the whole action. USP_CN2405B_ADOCUD_INSERT gets INV_DT
                // twice and an amount of 0. A non-empty first result becomes ISU_DT, and the
                // second result becomes ISU_SQ.
                if (sender.Equals(this._btnAdocud))
                {
                    msg = "凭证生成选中的发票?";
                    if (IGlobal.IMFrame.ShowMsg(msg, MessageBoxButtons.YesNo, DialogResult.No) == DialogResult.Yes)
                    {
                        k = _flexH.Rows.Count - 1;
                        for (; k >= _flexH.Rows.Fixed; k--)
                        {
                            if (this._flexH.GetCellCheck(k, "S"))
                            {
                                if (_flexH[k, "ISU_DT"].ToString() == "" && _flexH[k, "YN_CANCEL"].ToString() =="N")
                                {
                                    if (_flexH[k, "CHECK_CD"].ToString() == "未确定")
                                    {
                                        IGlobal.IMFrame.ShowMsg("未确定的发票,不能生成凭证!");
                                        return;
                                    }

                                    fil_am = 0;
                                    j2 = 0;
                                    objParam = new object[7];
                                    objParam[j2++] = _flexH[k, "CO_CD"].ToString();
                                    objParam[j2++] = _flexH[k, "DIV_CD"].ToString();
                                    objParam[j2++] = _flexH[k, "INV_NO"].ToString();
                                    objParam[j2++] = IGlobal.InfoUser.UserCode;
                                    objParam[j2++] = _flexH[k, "INV_DT"].ToString();
                                    objParam[j2++] = _flexH[k, "INV_DT"].ToString();
                                    objParam[j2++] = fil_am;
                                    // The procedure returns an object array; result[0] is the
                                    // voucher date and result[1] its sequence.
                                    objResult = (object[])IGlobal.IMFrame.Invoke("USP_CN2405B_ADOCUD_INSERT", objParam);
                                    if (objResult[0].ToString() != "")
                                    {
                                        _flexH[k, "ISU_DT"] = objResult[0].ToString();
                                        _flexH[k, "ISU_SQ"] = objResult[1];
                                        _flexH.SetCheckState(k, CHECK_STATE.Update);
                                    }
                                }
                                else
                                {
                                    IGlobal.IMFrame.ShowMsg("已经生成凭证/已作废发票,无需再生成凭证!");

                                }
                            }
                        }

                    }
                }

                // Voucher cancellation applies only to rows with ISU_DT. It passes the row's
                // ISU_SQ as a decimal through fil_am, along with the voucher date and "0". Only a
                // first result of "1" clears ISU_DT and ISU_SQ in the grid.
                if (sender.Equals(this._btnAdocud_cancel))
                {
                    msg = "凭证取消选中的发票?";
                    if (IGlobal.IMFrame.ShowMsg(msg, MessageBoxButtons.YesNo, DialogResult.No) == DialogResult.Yes)
                    {
                        k = _flexH.Rows.Count - 1;
                        for (; k >= _flexH.Rows.Fixed; k--)
                        {
                            if (this._flexH.GetCellCheck(k, "S"))
                            {
                                if (_flexH[k, "ISU_DT"].ToString() !="")
                                {
                                    fil_am = C.GetDecimal( _flexH[k, "ISU_SQ"]);
                                    j2 = 0;
                                    objParam = new object[8];
                                    objParam[j2++] = _flexH[k, "CO_CD"].ToString();
                                    objParam[j2++] = _flexH[k, "DIV_CD"].ToString();
                                    objParam[j2++] = _flexH[k, "INV_NO"].ToString();
                                    objParam[j2++] = IGlobal.InfoUser.UserCode;
                                    objParam[j2++] = _flexH[k, "INV_DT"].ToString();
                                    objParam[j2++] = _flexH[k, "ISU_DT"].ToString();
                                    objParam[j2++] = fil_am;
                                    objParam[j2++] = "0";
                                    objResult = (object[])IGlobal.IMFrame.Invoke("USP_CN2405B_ADOCUD_CANCEL_UPDATE", objParam);
                                    if (objResult[0].ToString() == "1")
                                    {
                                        _flexH[k, "ISU_DT"] = "";
                                        _flexH[k, "ISU_SQ"] = "";
                                        _flexH.SetCheckState(k, CHECK_STATE.Update);
                                    }

                                }
                                else
                                {
                                    IGlobal.IMFrame.ShowMsg("未生成凭证的发票,无需做凭证取消!");

                                }

                            }
                        }

                    }
                }

                // Opens the admin dialog modally with this page and the filter's division code and
                // name; no rows are read.
                if (sender.Equals(this._btn_connect))
                {
                    CN2405B_ADMIN oPageLogin = new CN2405B_ADMIN(this, this.oCond_DIV_CD.AControl.Text.ToString(), this.oCond_DIV_CD.CControl.Text.ToString());
                    oPageLogin.ShowDialog();
                }

                // Void toggle applies only to transmitted rows (non-empty BW_INV_NO). "N" becomes
                // "Y" and any other value becomes "N", and the new value is what
                // USP_CN2405B_INVOICE_H_FCANCEL_UPDATE receives.
                if (sender.Equals(this._btn_fcancel))
                {
                    msg = "作废/恢复选中的发票?";
                    if (IGlobal.IMFrame.ShowMsg(msg, MessageBoxButtons.YesNo, DialogResult.No) == DialogResult.Yes)
                    {
                        k = _flexH.Rows.Count - 1;
                        for (; k >= _flexH.Rows.Fixed; k--)
                        {
                            if (this._flexH.GetCellCheck(k, "S"))
                            {
                                if (_flexH[k, "BW_INV_NO"].ToString() != "")
                                {
                                    if (_flexH[k, "YN_CANCEL"].ToString() == "N")
                                    {
                                        _flexH[k, "YN_CANCEL"] = "Y";
                                        _flexH.SetCheckState(k, CHECK_STATE.Update);
                                  
                                    }
                                    else
                                    {
                                        _flexH[k, "YN_CANCEL"] = "N";
                                        _flexH.SetCheckState(k, CHECK_STATE.Update);
  
                                    }
                                    j2 = 0;
                                    objParam = new object[4];
                                    objParam[j2++] = _flexH[k, "CO_CD"].ToString();
                                    objParam[j2++] = _flexH[k, "DIV_CD"].ToString();
                                    objParam[j2++] = _flexH[k, "INV_NO"].ToString();
                                    objParam[j2++] = _flexH[k, "YN_CANCEL"].ToString();
                                    IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_H_FCANCEL_UPDATE", objParam);
                                }
                                else
                                {
                                    IGlobal.IMFrame.ShowMsg("未生成发票的记录,无需再确定!");

                                }
                            }
                        }
                    }
                }

            }
            catch (Exception x)
            {
                IGlobal.IMFrame.ShowError(x);
            }
        }

        //md5和sha码
        public static string md5AndSha(string inputText)
        {
            return sha(md5(inputText));
        }

        /// <summary>
        /// UTF-8 bytes of the input, hashed and written as two lowercase hex digits per byte, which
        /// gives 32 characters.
        /// </summary>
        public static string md5(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                StringBuilder sb = new StringBuilder();
                foreach (byte hashByte in hashBytes)
                {
                    sb.AppendFormat("{0:x2}", hashByte);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Same as md5 but with uppercase hex; send_invoice uses this form for the request
        /// signature.
        /// </summary>
        public static string md5_upper(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                StringBuilder sb = new StringBuilder();
                foreach (byte hashByte in hashBytes)
                {
                    sb.AppendFormat("{0:X2}", hashByte);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// UTF-8 bytes, SHA-1, lowercase hex: 20 bytes give 40 characters.
        /// </summary>
        public static string sha(string data)
        {
            using (SHA1 sha = SHA1.Create())
            {
                byte[] inputArray = Encoding.UTF8.GetBytes(data);
                byte[] hash = sha.ComputeHash(inputArray);
                StringBuilder result = new StringBuilder();
                foreach (byte hashByte in hash)
                {
                    result.AppendFormat("{0:x2}", hashByte);
                }
                return result.ToString();
            }
        }

        //timestamp
        public static long GetTimeStamp(bool accurateToMilliseconds = true)
        {
            if (accurateToMilliseconds)
            {
                return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            }

            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Sends each row of dt_inv to the remote API. It reads the division's settings row,
        /// validates it, gets or refreshes a token, and re-reads the settings for the new access
        /// token. It then builds, signs and posts one issue request per invoice. Missing settings
        /// show a message and return, and HTTP or parsing errors propagate to OnToolBarCustom.
        /// args[0] is the division code.
        /// </summary>
        private static async Task send_invoice(string[] args,DataTable dt_inv)
        {   
            
           
            int j = 0;
            object[] objParam = new object[2];
            objParam[j++] = IGlobal.InfoCompany.CompanyCode;
            objParam[j++] = args[0];
            // Connection settings by company and division; every later read uses only the first
            // row.
            DataTable dt = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_SELECT", objParam);



            var x_url = dt.Rows[0]["KEY_HTTP"].ToString();

            // Body for the settings check: product code, company, division and stored key, posted
            // to the URL from KEY_HTTP.
            var x_melralia = "{\"prd_cd\": \"" + dt.Rows[0]["PRD_CD"].ToString() + "\",\"co_cd\": \"" + IGlobal.InfoCompany.CompanyCode + "\",\"div_cd\": \"" + args[0] + "\",\"melralia_key\": \"" + dt.Rows[0]["KEY_CHAR"].ToString() + "\"}";

            var args_vld = new string[2] { x_url, x_melralia };
            var check = CN2405B_PWD.vld_scheck(args_vld);
            // An empty result from the check ends the send without a message from this method.
            if (check.ToString() == "")
            {
                return;
            }

            string[] token_args = new string[5];
            var timestamp = CN2405B.GetTimeStamp().ToString();
            // The first 8 characters of the check result become the client id sent with every
            // request; a shorter result makes Substring throw.
            string client_id = check.Substring(0, 8);
            string secret = dt.Rows[0]["APPSECRET"].ToString();
            string salt = dt.Rows[0]["SALT_VALUE"].ToString();
            string user_id = dt.Rows[0]["ADMIN_ID"].ToString();
            string user_pass;

            if (dt.Rows[0]["PASS"].ToString() != "")
            {
                // A stored password is decrypted with the division code as the second argument; an
                // empty PASS stays empty and is rejected just below.
                user_pass = CN2405B_PWD.Decrypt(dt.Rows[0]["PASS"].ToString(), args[0]);
            }
            else
            {
                user_pass = "";
            }
            if (client_id == "" || secret == "" || salt == "")
            {
                IGlobal.IMFrame.ShowMsg("请联系示例软件服务有限公司的售后服务检查接口参数.");
                return;
            }
            if (user_id == "" || user_pass == "")
            {
                IGlobal.IMFrame.ShowMsg("请检查是否在ERP中登记管理员账户和密码.");
                return;
            }

            // The salt goes after the password, so the value sent is SHA-1(hex(MD5(password +
            // salt))).
            var salted_pass = user_pass + salt;
            token_args[0] = "https://openapi.baiwang.com/router/rest?timestamp=" + timestamp + "&method=baiwang.oauth.token&grant_type=password&version=6.0&client_id=" + client_id;
            token_args[1] = CN2405B.md5AndSha(salted_pass);
            token_args[2] = user_id;
            token_args[3] = secret;
            token_args[4] = args[0];

            // A stored refresh token is tried first, and refresh_token itself falls back to the
            // password grant; without one, the password grant runs directly.
            if (dt.Rows[0]["REFRESH_TOKEN"].ToString() != "")
            {
                string[] refresh_args = new string[7] { "https://openapi.baiwang.com/router/rest?method=baiwang.oauth.token&grant_type=refresh_token&refresh_token=" + dt.Rows[0]["REFRESH_TOKEN"].ToString() + "&client_id=" + client_id + "&timestamp=" + timestamp + "&version=6.0", secret, token_args[0], token_args[1], token_args[2], token_args[3], token_args[4] };

                await refresh_token(refresh_args);

            }

            else
            {
                await get_token(token_args);
            }

            //--------------------------------------
            dt = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_SELECT", objParam);

            string token_code = "";
            var timestamp_inv = CN2405B.GetTimeStamp().ToString();

            // Parameters that enter the signature; the same keys and values are repeated in the
            // request URL below.
            var dic = new Dictionary<string, string>
             {
                {"method","baiwang.output.invoice.issue" },
                {"version","6.0" },
                {"appKey",client_id },
                {"format","json" },
                {"timestamp",timestamp_inv},
                {"token",dt.Rows[0]["ACCESS_TOKEN"].ToString()},
                {"type","sync" }

             };

            //根据dictionary中的key进行字母升序
            foreach (KeyValuePair<string, string> kvp in dic.OrderBy(kvp => kvp.Key))
            {
                // Keys are joined in ascending order as key followed by value, giving
                // appKey…format json method… timestamp… token… type sync version 6.0 with no
                // separators.
                token_code += kvp.Key.ToString() + kvp.Value.ToString();
            }
            string body, sign_text;
            string buyerBankAccount = "";
            string buyerAddressPhone, sellerBankAccount, sellerAddressPhone;
            // One request, one get_invoice call and one completion message for each selected
            // invoice.
            for (int i = 0; i < dt_inv.Rows.Count; i++)
            {
                body = "";
                // Account fields join bank name and number with a single space, e.g. BankA and 123
                // give "BankA 123"; address and phone are joined the same way.
                buyerBankAccount = dt_inv.Rows[i]["P_TAX_BANK"].ToString() + " " + dt_inv.Rows[i]["P_TAX_BANK_NO"].ToString();
                buyerAddressPhone = dt_inv.Rows[i]["P_TAX_ADD"].ToString() + " " + dt_inv.Rows[i]["P_TAX_TEL"].ToString();
                sellerBankAccount = dt_inv.Rows[i]["TAX_BANK"].ToString() + " " + dt_inv.Rows[i]["TAX_BANK_NO"].ToString();
                sellerAddressPhone = dt_inv.Rows[i]["TAX_ADD"].ToString() + " " + dt_inv.Rows[i]["TAX_TEL"].ToString();
                string drawer = dt_inv.Rows[i]["INV_CD"].ToString();
                string checker = dt_inv.Rows[i]["CHECK_CD"].ToString();
                string payee = dt_inv.Rows[i]["PAYEE_CD"].ToString();
                string tax_email = dt_inv.Rows[i]["TAX_E_MAIL"].ToString();
                string orderNo = "";
                string serialNo = dt_inv.Rows[i]["INV_NO"].ToString();
                string displaySeller = "false";
                string displayBuyer = "false";
                // SAL_FG and PUR_FG equal to "1" switch the display flags on; they are written
                // unquoted as JSON booleans.
                if (dt_inv.Rows[i]["SAL_FG"].ToString() == "1")
                {
                    displaySeller = "true";
                }
                if (dt_inv.Rows[i]["PUR_FG"].ToString() == "1")
                {
                    displayBuyer = "true";
                }
                // Totals are formatted with two decimals, e.g. 1234.5 gives 1234.50, and written
                // unquoted as JSON numbers.
                string invoiceTotalPrice = C.GetDecimal(dt_inv.Rows[i]["INV_AM"]).ToString("0.00");
                string invoiceTotalTax = C.GetDecimal(dt_inv.Rows[i]["VAT_AM"]).ToString("0.00");

                string invoiceTotalPriceTax = C.GetDecimal(dt_inv.Rows[i]["SUM_AM"]).ToString("0.00");

                string sellerBankName = dt_inv.Rows[i]["TAX_BANK"].ToString();
                string sellerBankNumber = dt_inv.Rows[i]["TAX_BANK_NO"].ToString();
                string sellerTelphone = dt_inv.Rows[i]["TAX_TEL"].ToString();
                string sellerAddress = dt_inv.Rows[i]["TAX_ADD"].ToString();
                string buyerTaxNo = dt_inv.Rows[i]["P_TAX_NO"].ToString();
                string buyerName = dt_inv.Rows[i]["TR_NM"].ToString();
                string buyerTelphone = dt_inv.Rows[i]["P_TAX_TEL"].ToString();
                string buyerBankName = dt_inv.Rows[i]["P_TAX_BANK"].ToString();
                string buyerBankNumber = dt_inv.Rows[i]["P_TAX_BANK_NO"].ToString();
                string buyerAddress = dt_inv.Rows[i]["P_TAX_ADD"].ToString();
                string buyerEmail = dt_inv.Rows[i]["P_TAX_E_MAIL"].ToString();

                string buyerPhone = "";
                string priceTaxMark = dt_inv.Rows[i]["TAX_FG"].ToString();
                string invoiceTypeCode = dt_inv.Rows[i]["INV_FG"].ToString();
                string remarks = dt_inv.Rows[i]["REMARK_DC"].ToString();
                string orgCode = "";
                string taxNo = dt_inv.Rows[i]["TAX_NO"].ToString();

                string taxUserName = "";
                // The body is built as text in pieces; parts 0 to 13 are joined below.
                string[] body_parts = new string[20];
                body_parts[0] = "{\"data\":{";
                // Text fields go through JsonConvert.ToString and arrive quoted and escaped, while
                // amounts and flags are inserted raw.
                body_parts[1] = "\"discountRate\":0,\"redConfirmUuid\":\"\",\"buyerBankAccount\":" + JsonConvert.ToString(buyerBankAccount) + ",\"buyerEmail\":" + JsonConvert.ToString(buyerEmail) + ",\"invoiceTotalTax\":" + invoiceTotalTax + ",";
                body_parts[2] = "\"buyerNaturalPerson\":\"N\",\"discountAmount\":0,\"credentialsType\":\"\",\"sellerAddress\":" + JsonConvert.ToString(sellerAddress) + ",\"checker\":" + JsonConvert.ToString(checker) + ",\"taxationMethod\":\"0\",";
                body_parts[3] = "\"redInfoNo\":\"\",\"payee\":" + JsonConvert.ToString(payee) + ",\"reducedTaxCode\":\"\",\"buyerAddress\":" + JsonConvert.ToString(buyerAddress) + ",\"systemName\":\"\",\"invoiceType\":\"0\",";
                body_parts[4] = "\"redIssueReason\":\"\",\"emailCarbonCopy\":" + JsonConvert.ToString(tax_email) + ",\"ext\":{},\"orderNo\":" + JsonConvert.ToString(orderNo) + ",\"buyerTaxNo\":" + JsonConvert.ToString(buyerTaxNo) + ",\"taxReason\":\"\",";
                body_parts[5] = "\"isConfirmIssue\":\"\",\"contractNumber\":\"\",\"originalInvoiceNo\":\"\",\"invoiceListMark\":\"0\",\"serialNo\":" + JsonConvert.ToString(serialNo) + ",\"voucherNo\":\"\",\"displaySeller\":" + displaySeller + ",";
                body_parts[6] = "\"buyerPhone\":" + JsonConvert.ToString(buyerPhone) + ",\"confirmIssue\":\"1\",\"invoiceTotalPrice\":" + invoiceTotalPrice + ",\"userAccount\":\"\",";

                //invoice_list
                body_parts[7] = "\"invoiceDetailsList\":[";
                // Reuses j and objParam to load the lines of this invoice by company, the row's
                // DIV_CD and INV_NO.
                j = 0;
                objParam = new object[3];
                objParam[j++] = IGlobal.InfoCompany.CompanyCode;
                objParam[j++] = dt_inv.Rows[i]["DIV_CD"].ToString();
                objParam[j++] = dt_inv.Rows[i]["INV_NO"].ToString();
                DataTable dt_l = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_L2_SELECT", objParam);

                for (int a = 0; a < dt_l.Rows.Count; a++)
                {
                    var line = dt_l.Rows[a]["LINE"].ToString();
                    // The tax rate gets three decimals, e.g. 0.13 gives 0.130, while price and
                    // quantity keep their own scale.
                    var goodsTaxRate = C.GetDecimal(dt_l.Rows[a]["VAT_RT"]).ToString("0.000");
                    var goodsTotalPrice = C.GetDecimal(dt_l.Rows[a]["INV_AM"]).ToString("0.00");
                    var goodsPrice = C.GetDecimal(dt_l.Rows[a]["INV_UM"]).ToString();
                    var goodsQuantity = C.GetDecimal(dt_l.Rows[a]["INV_QT"]).ToString();
                    var goodsUnit = dt_l.Rows[a]["UNITMANG_DC"].ToString();
                    var goodsTotalTax = C.GetDecimal(dt_l.Rows[a]["VAT_AM"]).ToString("0.00");
                    // goodsCode comes from the lines' REMARK_DC, which the line grid labels
                    // 税收分类编码.
                    var goodsCode = dt_l.Rows[a]["REMARK_DC"].ToString();
                    var goodsName = dt_l.Rows[a]["ITEM_NM"].ToString();
                    var goodsSpecification = dt_l.Rows[a]["ITEM_DC"].ToString();
                    // Line numbers start at 1 and follow the order returned by
                    // USP_CN2405B_INVOICE_L2_SELECT.
                    var goodsLineNo = (a + 1).ToString();
                    // A comma goes before every element except the first, so two lines give
                    // [{…},{…}] and no lines give [].
                    if (a != 0)
                    {
                        body_parts[7] = body_parts[7] + ",";

                    }
                    body_parts[7] = body_parts[7] + "{\"goodsLineNo\":" + goodsLineNo + ",\"goodsName\":" + JsonConvert.ToString(goodsName) + ",\"goodsCode\":" + JsonConvert.ToString(goodsCode) + ",\"invoiceLineNature\":" + JsonConvert.ToString(line) + ",\"goodsSpecification\":" + JsonConvert.ToString(goodsSpecification) + ",\"goodsTotalTax\":" + goodsTotalTax + ",\"goodsUnit\":" + JsonConvert.ToString(goodsUnit) + ",\"goodsQuantity\":" + goodsQuantity + ",";
                    body_parts[7] = body_parts[7] + "\"goodsPrice\":" + goodsPrice + ",\"goodsTotalPrice\":" + goodsTotalPrice + ",\"goodsTaxRate\":" + goodsTaxRate + "}";

                }

                body_parts[7] = body_parts[7] + "],";
                body_parts[8] = "\"sellerBankName\":" + JsonConvert.ToString(sellerBankName) + ",\"displayBuyer\":" + displayBuyer + ",\"originalInvoiceCode\":\"\",\"mulPurchaserMark\":\"\",\"sellerTelphone\":" + JsonConvert.ToString(sellerTelphone) + ",";
                body_parts[9] = "\"paperInvoiceTypeCode\":\"\",\"priceTaxMark\":" + JsonConvert.ToString(priceTaxMark) + ",\"buyerTelphone\":" + JsonConvert.ToString(buyerTelphone) + ",\"paperInvoiceFlag\":\"N\",\"mainGoodsName\":\"\",";
                body_parts[10] = "\"sellerAddressPhone\":" + JsonConvert.ToString(sellerAddressPhone) + ",\"buyerBankName\":" + JsonConvert.ToString(buyerBankName) + ",\"discountType\":\"\",\"buyerAddressPhone\":" + JsonConvert.ToString(buyerAddressPhone) + ",\"systemId\":\"\",";
                body_parts[11] = "\"deductibleAmount\":0,\"drawer\":" + JsonConvert.ToString(drawer) + ",\"invoiceSpecialMark\":\"\",\"buyerName\":" + JsonConvert.ToString(buyerName) + ",\"invoiceTotalPriceTax\":" + invoiceTotalPriceTax + ",";
                body_parts[12] = "\"sellerBankNumber\":" + JsonConvert.ToString(sellerBankNumber) + ",\"buyerBankNumber\":" + JsonConvert.ToString(buyerBankNumber) + ",\"sellerBankAccount\":" + JsonConvert.ToString(sellerBankAccount) + ",\"invoiceTypeCode\":" + JsonConvert.ToString(invoiceTypeCode) + ",";
                // Closes the data object and adds the top-level fields, including the seller tax
                // number from TAX_NO.
                body_parts[13] = "\"remarks\":" + JsonConvert.ToString(remarks) + "},\"orgCode\":" + JsonConvert.ToString(orgCode) + ",\"invoiceTerminalCode\":\"\",\"taxNo\":" + JsonConvert.ToString(taxNo) + ",\"formatPushType\":false,\"taxDiskNo\":\"\",\"formatGenerate\":false,\"taxUserName\":" + JsonConvert.ToString(taxUserName) + "}";

                // Joins parts 0 to 13 in order; the signature must cover exactly this text.
                for (int z = 0; z < 14; z++)
                {
                    body = body + body_parts[z];
                }
                // The signature is the uppercase MD5 of secret + sorted parameters + body +
                // secret, so any change to the body after this line would break it.
                sign_text = secret + token_code + body + secret;
                var signature = CN2405B.md5_upper(sign_text);
                // The query repeats the signed parameters with the token from the re-read settings
                // and adds the signature.
                var url = "https://openapi.baiwang.com/router/rest?method=baiwang.output.invoice.issue&version=6.0&appKey=" + client_id + "&format=json&timestamp=" + timestamp_inv + "&token=" + dt.Rows[0]["ACCESS_TOKEN"].ToString() + "&type=sync&sign=" + signature;
                string[] issue_args = new string[3] { url, body, args[0] };
                // get_invoice shows its own success or failure message; the completion message
                // below then follows for every invoice, whatever the result.
                await get_invoice(issue_args);
                IGlobal.IMFrame.ShowMsg("传送完成");
            }


            return;
        }

    }
}
