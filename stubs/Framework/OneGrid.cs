// Stand-in for the ERP's condition panel (OneGrid): it stacks its items and, when Enter or Down is
// pressed in a condition field, raises BeforeItemFocusChange and then moves to the next field.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selneza.Asp.Windows.OneControls.OneGrids.Events;

namespace Selneza.Asp.Windows.OneControls.OneGrids
{
    public enum ItemSizeMode { Fixed, SpecifiedSize }

    public enum SizeMode { Fixed }

    public enum CellBorderStyle { FixedSingle }

    public enum LabelBorderStyle { FixedSingle }

    public enum ScrollMode { Hide }

    public class OneGridItem : Panel
    {
        public ItemSizeMode ItemSizeMode { get; set; }
        public SizeMode SizeMode { get; set; }
    }

    public class CallColumnHeader
    {
        public CallColumnHeader(string name, string text, object tag)
        {
        }
    }

    public class OneGridSettings
    {
        public bool AutoScroll { get; set; }
        public Color CellBackColor { get; set; }
        public Color CellBorderColor { get; set; }
        public CellBorderStyle CellBorderStyle { get; set; }
        public List<CallColumnHeader> ColumnHeaders { get; } = new List<CallColumnHeader>();
        public string DataKey { get; set; }
        public bool DefaultResizabled { get; set; }
        public bool Enable { get; set; }
        public int HeightMargin { get; set; }
        public int HeightPadding { get; set; }
        public int HeightSpace { get; set; }
        public int HorizontalSpace { get; set; }
        public ScrollMode HScrollMode { get; set; }
        public Padding ItemMargin { get; set; }
        public Padding ItemPadding { get; set; }
        public Color LabelBackgroundColor { get; set; }
        public Color LabelBorderColor { get; set; }
        public LabelBorderStyle LabelBorderStyle { get; set; }
        public ContentAlignment LabelTextAlign { get; set; }
        public int LabelWidth { get; set; }
        public int MainGridRow { get; set; }
        public Color RowHeaderBackColor { get; set; }
        public Color RowHeaderBorderColor { get; set; }
        public bool ShrinkToAutoHeight { get; set; }
        public bool ShrinkToAutoWidth { get; set; }
        public Size Size { get; set; }
        public int TabIndex { get; set; }
        public ScrollMode VScrollMode { get; set; }
    }

    public class OneGridItemCollection : List<OneGridItem>
    {
        private readonly OneGrid owner;

        public OneGridItemCollection(OneGrid owner)
        {
            this.owner = owner;
        }

        public new void AddRange(IEnumerable<OneGridItem> items)
        {
            foreach (OneGridItem item in items)
            {
                Add(item);
                owner.Controls.Add(item);
            }
        }
    }

    public class OneGrid : Panel
    {
        private OneGridSettings settings;

        public OneGrid()
        {
            ItemCollection = new OneGridItemCollection(this);
        }

        public OneGridItemCollection ItemCollection { get; }

        public string UniqueID { get; set; }

        public OneGridSettings Settings
        {
            get { return settings; }
            set { settings = value; Size = value.Size; }
        }

        public event ItemFocusEventHandler BeforeItemFocusChange;

        // The condition fields in tab order: enabled, editable text boxes.
        private List<Control> Fields()
        {
            var fields = new List<Control>();
            Collect(this, fields);
            return fields;
        }

        private static void Collect(Control parent, List<Control> fields)
        {
            foreach (Control c in parent.Controls.Cast<Control>().OrderBy(c => c.TabIndex))
            {
                if (c is TextBox box)
                {
                    if (box.Enabled && box.TabStop && !box.ReadOnly)
                    {
                        fields.Add(box);
                    }
                }
                else
                {
                    Collect(c, fields);
                }
            }
        }

        public void SetFocusEnabledFirstControl()
        {
            Fields().FirstOrDefault()?.Focus();
        }

        public Control GetEnabledLastControl()
        {
            return Fields().LastOrDefault();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int top = 0;
            foreach (OneGridItem item in ItemCollection)
            {
                item.SetBounds(0, top, ClientSize.Width, item.Height);
                top += item.Height;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter || keyData == Keys.Down)
            {
                List<Control> fields = Fields();
                int i = fields.FindIndex(c => c.Focused);
                if (i >= 0)
                {
                    var e = new ItemFocusEventArgs(KeyDirectionEnums.Down, fields[i]);
                    BeforeItemFocusChange?.Invoke(this, e);
                    if (!e.Cancel && i + 1 < fields.Count)
                    {
                        fields[i + 1].Focus();
                    }
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}

namespace Selneza.Asp.Windows.OneControls.OneGrids.Events
{
    public enum KeyDirectionEnums { Up, Down }

    public class ItemFocusEventArgs : EventArgs
    {
        public ItemFocusEventArgs(KeyDirectionEnums keyDirection, Control control)
        {
            KeyDirection = keyDirection;
            Control = control;
        }

        public KeyDirectionEnums KeyDirection { get; }
        public Control Control { get; }
        public bool Cancel { get; set; }
    }

    public delegate void ItemFocusEventHandler(object sender, ItemFocusEventArgs e);
}
