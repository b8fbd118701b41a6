// Stand-in for the ERP's base control library and its labelled condition controls: plain WinForms
// controls with the properties that the designer sets.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selneza.Asp.Pages.Common;
using Selneza.Asp.Windows.BpControls.Utils;
using Selneza.BCL.Windows.Controls;

namespace Selneza.BCL.Windows.Controls
{
    public enum InputModeEnum { Default, Normal }

    public enum VerticalAlignment { Top, Center, Middle, Bottom }

    public enum ClipModes { IncludeLiterals, ExcludeLiterals }

    public enum SpecialCultureValues { None }

    public class TextBoxExt : TextBox, ISupportInitialize
    {
        public bool AutoSkip { get; set; }
        public Color BorderColor { get; set; }
        public Color DisabledColor { get; set; }
        public bool FocusedSelectAll { get; set; }
        public InputModeEnum InputMode { get; set; }
        public bool IsRaiseDataChangedEvent { get; set; }
        public bool IsVirtualKeyEditing { get; set; }
        public Color ReadOnlyColor { get; set; }
        public bool RequireInput { get; set; }
        public Color RequireInputColor { get; set; }
        public bool SelectedAllEnabled { get; set; }
        public string ValidCharacter { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class MaskEditBox : TextBoxExt
    {
        public string Mask { get; set; }
        public ClipModes ClipMode { get; set; }
        public System.Globalization.CultureInfo Culture { get; set; }
        public decimal MinValue { get; set; }
        public int PaddingCharacterInt { get; set; }
        public int PassivePromptCharacterInt { get; set; }
        public int PromptCharacterInt { get; set; }
        public SpecialCultureValues SpecialCultureValue { get; set; }
        public bool UseLocaleDefault { get; set; }
        public bool UseUserOverride { get; set; }
    }

    // A date box whose Text is yyyyMMdd.
    public class DateBox : UserControl, ISupportInitialize
    {
        public DateBox()
        {
            MaskEditBox = new MaskEditBox { Dock = DockStyle.Fill };
            Controls.Add(MaskEditBox);
        }

        public MaskEditBox MaskEditBox { get; }

        public override string Text
        {
            get { return MaskEditBox.Text; }
            set { MaskEditBox.Text = value; }
        }

        public Color CalendarBackColor { get; set; }
        public Color DayColor { get; set; }
        public Color FriDayColor { get; set; }
        public string Mask { get; set; }
        public Color MaskBackColor { get; set; }
        public DateTime MaxDate { get; set; }
        public DateTime MinDate { get; set; }
        public bool Modified { get; set; }
        public Color SelectedDayColor { get; set; }
        public bool ShowToDay { get; set; }
        public bool ShowTodayCircle { get; set; }
        public bool ShowUpDown { get; set; }
        public Color SunDayColor { get; set; }
        public Color TitleBackColor { get; set; }
        public Color TitleForeColor { get; set; }
        public Color ToDayColor { get; set; }
        public Color TrailingForeColor { get; set; }
        public DateTime Value { get; set; }
        public bool VisibleButton { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class PanelExt : Panel
    {
    }

    public class LabelExt : Label
    {
        public Color BorderColor { get; set; }
        public bool Resizeble { get; set; }
        public bool TextBold { get; set; }
    }

    public class RoundedButton : Button
    {
        public RoundedButton(IContainer container)
        {
        }

        // Mono leaves out a caption that is taller than the button: the button draws its own.
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var brush = new SolidBrush(ForeColor))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoClip })
            {
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
            }
        }
    }
}

namespace Selneza.BCL.Windows.Controls.Controls.Container
{
    public class SplitContainerExt : SplitContainer, ISupportInitialize
    {
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}

namespace Selneza.Asp.Windows.BpControls.Utils
{
    // A label beside input boxes: the common part of the condition controls.
    public class LabeledBox : UserControl
    {
        private readonly Label label = new Label();

        public LabeledBox()
        {
            Controls.Add(label);
        }

        public string LabelText
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public Size LabelSize
        {
            get { return label.Size; }
            set { label.Size = value; }
        }

        public ContentAlignment LabelTextAlign
        {
            get { return label.TextAlign; }
            set { label.TextAlign = value; }
        }

        public Color LabelBackColor
        {
            get { return label.BackColor; }
            set { label.BackColor = value; }
        }

        public bool IsRequireControl { get; set; }
        public bool RequiredInput { get; set; }
    }
}

namespace Selneza.Asp.Windows.BpControls
{
    public class L_Text : LabeledBox
    {
        public L_Text()
        {
            AControl = new TextBoxExt();
            Controls.Add(AControl);
        }

        public TextBoxExt AControl { get; }

        public Size AControlSize
        {
            get { return AControl.Size; }
            set { AControl.Size = value; }
        }

        public string AControlValidCharacter { get; set; }
    }

    // A code box (AControl) and its name box (CControl).
    public class L_Text_Button_Text : L_Text
    {
        public L_Text_Button_Text()
        {
            CControl = new TextBoxExt();
            Controls.Add(CControl);
        }

        public TextBoxExt CControl { get; }

        public Size CControlSize
        {
            get { return CControl.Size; }
            set { CControl.Size = value; }
        }

        public int AControlMaxLength
        {
            get { return AControl.MaxLength; }
            set { AControl.MaxLength = value; }
        }

        public Color AControlBackColor
        {
            get { return AControl.BackColor; }
            set { AControl.BackColor = value; }
        }

        public BorderStyle AControlBorderStyle
        {
            get { return AControl.BorderStyle; }
            set { AControl.BorderStyle = value; }
        }

        public BorderStyle CControlBoderStyle
        {
            get { return CControl.BorderStyle; }
            set { CControl.BorderStyle = value; }
        }

        public bool AllowEmptyString { get; set; }
        public string Code1 { get; set; }
        public string Code2 { get; set; }
        public string Code3 { get; set; }
        public string CompanyCode { get; set; }
        public CODEHELP_DEF HelpID { get; set; }
        public string SearchKeyword { get; set; }
        public string UseYN { get; set; }
        public string WhereClause { get; set; }
        public string WriteHelpKey { get; set; }
    }

    // A period: the dates AControl and BControl.
    public class L_Date_Date : LabeledBox, ISupportInitialize
    {
        public L_Date_Date()
        {
            AControl = new DateBox();
            BControl = new DateBox();
            Controls.Add(AControl);
            Controls.Add(BControl);
        }

        public DateBox AControl { get; }

        public DateBox BControl { get; }

        public Size AControlSize
        {
            get { return AControl.Size; }
            set { AControl.Size = BControl.Size = value; }
        }

        public string AControlText
        {
            get { return AControl.Text; }
            set { AControl.Text = value; }
        }

        public string BControlText
        {
            get { return BControl.Text; }
            set { BControl.Text = value; }
        }

        public bool AControlButtonVisible { get; set; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (BControl != null)
            {
                BControl.Location = new Point(AControl.Right + 8, AControl.Top);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
