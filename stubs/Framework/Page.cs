// Stand-in for the ERP host's page base (PageBase), toolbar button (ButtonVS) and main frame: the
// frame opens one page in a window with the toolbar Search, Delete, Print, Close and the page's
// visible custom buttons, and calls the page the way the host's frame does.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selneza.Asp.Windows.Base.TitleBar;

namespace Selneza.Asp.Windows.Base
{
    public class PageBase : UserControl
    {
        protected Panel _MainArea;

        public PageBase()
        {
            _MainArea = new Panel { Name = "_MainArea", Dock = DockStyle.Fill };
            Controls.Add(_MainArea);
        }

        public List<ButtonVS> CustomButtonItems { get; } = new List<ButtonVS>();

        public event EventHandler ClosePage;

        protected internal virtual void StartInitControl()
        {
        }

        protected internal virtual void StartInitData()
        {
        }

        protected internal virtual void OnToolBarSelect()
        {
        }

        protected internal virtual void OnToolBarDelete()
        {
        }

        protected internal virtual void OnToolBarPrint()
        {
        }

        protected internal virtual void OnToolBarCustom(object sender, EventArgs e)
        {
        }

        public virtual bool OnToolBarClose()
        {
            return true;
        }

        // There are no language resources here: the column name is its own caption.
        protected string CL(string name)
        {
            return name;
        }

        internal void RaiseClosePage()
        {
            ClosePage?.Invoke(this, EventArgs.Empty);
        }
    }

    public class MainFrame : Form
    {
        public MainFrame(PageBase page)
        {
            Page = page;
            Text = page.GetType().Name;
            Size = new System.Drawing.Size(1100, 720);
            ToolBar = new ToolStrip { Dock = DockStyle.Top };
            AddButton("Search", page.OnToolBarSelect);
            AddButton("Delete", page.OnToolBarDelete);
            AddButton("Print", page.OnToolBarPrint);
            AddButton("Close", ClosePageIfAllowed);
            foreach (ButtonVS button in page.CustomButtonItems)
            {
                if (button.Visible)
                {
                    AddButton(button.Text, () => page.OnToolBarCustom(button, EventArgs.Empty));
                }
            }
            page.Dock = DockStyle.Fill;
            Controls.Add(page);
            Controls.Add(ToolBar);
        }

        public PageBase Page { get; }

        public ToolStrip ToolBar { get; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Page.StartInitControl();
            Page.StartInitData();
        }

        private void AddButton(string text, Action action)
        {
            ToolBar.Items.Add(new ToolStripButton(text, null, (s, e) => action()));
        }

        private void ClosePageIfAllowed()
        {
            if (Page.OnToolBarClose())
            {
                Page.RaiseClosePage();
                Close();
            }
        }
    }
}

namespace Selneza.Asp.Windows.Base.TitleBar
{
    public class ButtonVS : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public bool EnabledPullDownAutoChecked { get; set; }
        public bool EnabledPullDownChecked { get; set; }
        public bool EnabledPullDownMultiChecked { get; set; }
    }
}

namespace Selneza.Asp.Windows.Forms
{
    public class PageDialog : Form
    {
        protected System.Windows.Forms.Panel _MainArea;

        public PageDialog()
        {
            _MainArea = new System.Windows.Forms.Panel { Name = "_MainArea", Dock = DockStyle.Fill };
            Controls.Add(_MainArea);
            StartPosition = FormStartPosition.CenterParent;
        }

        public string TitleText
        {
            get { return Text; }
            set { Text = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            StartInitControl();
            base.OnLoad(e);
        }

        protected virtual void StartInitControl()
        {
        }
    }
}
