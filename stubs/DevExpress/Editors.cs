// Stand-in for the DevExpress WinForms controls (XtraTab, XtraEditors) on standard WinForms.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage { }

    public class XtraTabPageCollection
    {
        readonly XtraTabControl owner;
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }
        public void AddRange(XtraTabPage[] pages)
        {
            owner.Pages.AddRange(pages);
            owner.SelectPending();
        }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        XtraTabPage selected;
        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }
        internal TabPageCollection Pages => base.TabPages;
        public new XtraTabPageCollection TabPages { get; }

        /// <summary>A page chosen before it is added is selected when it joins the control.</summary>
        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage ?? selected;
            set { selected = value; SelectPending(); }
        }

        internal void SelectPending() { if (selected != null && Pages.Contains(selected)) SelectedTab = selected; }

        /// <summary>An index outside the pages is ignored.</summary>
        public int SelectedTabPageIndex
        {
            get => SelectedIndex;
            set { if (value >= 0 && value < TabCount) SelectedIndex = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, Glyph }

    public enum TextEditStyles { Standard, DisableTextEditor }

    public class EditorButton
    {
        /// <summary>
        /// The kind passed in is ignored in this stub, so the button gets no Kind and no predefined
        /// glyph, unlike DevExpress, where this constructor sets the button's Kind from the
        /// argument.
        /// </summary>
        public EditorButton(ButtonPredefines kind) { }
        public string Caption { get; set; }
        /// <summary>Position in the editor's Buttons.</summary>
        public int Index { get; internal set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
        protected override void InsertItem(int index, EditorButton item)
        {
            base.InsertItem(index, item);
            for (int i = 0; i < Count; i++) this[i].Index = i;
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        internal ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public class ConvertEditValueEventArgs : EventArgs
    {
        internal ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    /// <summary>The combo's items: the list of the ComboBox it belongs to.</summary>
    public class ComboBoxItemCollection
    {
        readonly ComboBoxEdit owner;
        internal ComboBoxItemCollection(ComboBoxEdit owner) { this.owner = owner; }
        public int Add(object item) { int i = owner.Items.Add(item); owner.ShowEditValue(); return i; }
        public void AddRange(object[] items) { owner.Items.AddRange(items); owner.ShowEditValue(); }
        public void Clear() => owner.Items.Clear();
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, Numeric, Simple }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        /// <summary>
        /// UseMaskAsDisplayFormat is stored but never read in this stub, and DateTime and Simple
        /// masks do not restrict typing. In DevExpress, the mask checks input against EditMask, and
        /// this flag makes the control show its value in the mask's format when it is not being
        /// edited.
        /// </summary>
        public bool UseMaskAsDisplayFormat { get; set; }

        /// <summary>What a Simple mask shows while nothing is entered: '_' per character place, the
        /// culture's separators for '/' and ':', other characters as they are.</summary>
        internal string Placeholder()
        {
            var f = CultureInfo.CurrentCulture.DateTimeFormat;
            return string.Concat((EditMask ?? "").Select(c =>
                "09#L?Aa&C".IndexOf(c) >= 0 ? "_" : c == '/' ? f.DateSeparator : c == ':' ? f.TimeSeparator : c.ToString()));
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>An editor's settings; those that have a WinForms counterpart are applied to the editor it belongs to.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        public RepositoryItem() { Appearance = new AppearanceObject(Apply); }
        internal Control Owner { get; set; }
        public AppearanceObject Appearance { get; }
        internal virtual void Apply() { }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength;
        public MaskProperties Mask { get; } = new MaskProperties();

        /// <summary>0 or less: no limit.</summary>
        public int MaxLength { get => maxLength; set { maxLength = value; Apply(); } }

        internal override void Apply()
        {
            if (!(Owner is TextBox box)) return;
            box.MaxLength = maxLength > 0 ? maxLength : 32767;
            box.TextAlign = Appearance.TextOptions.HAlignment == HorzAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle;
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        /// <summary>DisableTextEditor makes a combo a drop-down list.</summary>
        public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; Apply(); } }

        internal override void Apply()
        {
            base.Apply();
            if (Owner is ComboBox combo)
                combo.DropDownStyle = textEditStyle == TextEditStyles.DisableTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        internal RepositoryItemComboBox(ComboBoxEdit owner) { Owner = owner; Items = new ComboBoxItemCollection(owner); }
        public ComboBoxItemCollection Items { get; }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public string EditMask { get => Mask.EditMask; set => Mask.EditMask = value; }
        /// <summary>Earlier dates are not taken as a value.</summary>
        public DateTime MinValue { get; set; } = DateTime.MinValue;
    }
}

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, MiddleRight }

    public class SimpleButton : Button
    {
        ImageLocation imageLocation;
        public SimpleButton() { TextImageRelation = TextImageRelation.ImageBeforeText; }
        public ImageLocation ImageLocation
        {
            get => imageLocation;
            set
            {
                imageLocation = value;
                TextImageRelation = value == ImageLocation.MiddleRight ? TextImageRelation.TextBeforeImage : TextImageRelation.ImageBeforeText;
            }
        }
    }

    /// <summary>A text box with an edit value: each text change is parsed into EditValue (ParseEditValue
    /// may take it over), and a new EditValue is written into the text.</summary>
    public abstract class BaseEdit : TextBox
    {
        object editValue;
        bool writing;

        public event ConvertEditValueEventHandler ParseEditValue;

        public object EditValue
        {
            get => editValue;
            set { editValue = value; writing = true; base.Text = Format(value); writing = false; }
        }

        internal abstract object Parse(string text);
        internal abstract string Format(object value);

        protected override void OnTextChanged(EventArgs e)
        {
            if (!writing)
            {
                var args = new ConvertEditValueEventArgs(base.Text);
                ParseEditValue?.Invoke(this, args);
                editValue = args.Handled ? args.Value : Parse(base.Text);
            }
            base.OnTextChanged(e);
        }
    }

    public class TextEdit : BaseEdit
    {
        public TextEdit() : this(new RepositoryItemTextEdit()) { }
        internal TextEdit(RepositoryItemTextEdit properties) { Properties = properties; properties.Owner = this; }

        public RepositoryItemTextEdit Properties { get; }

        /// <summary>An empty box with a Simple mask reads as the mask's placeholder text.</summary>
        public override string Text
        {
            get => base.Text.Length == 0 && Properties.Mask.MaskType == MaskType.Simple ? Properties.Mask.Placeholder() : base.Text;
            set => base.Text = value;
        }

        internal override object Parse(string text) => text;
        internal override string Format(object value) => Convert.ToString(value);

        /// <summary>A Numeric mask takes digits, separators and the minus sign only.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // This only filters typed characters. Pasted text, the EditMask pattern and where
            // separators and the minus sign fall go unchecked, unlike a DevExpress numeric mask,
            // which holds the whole value to EditMask.
            if (Properties.Mask.MaskType == MaskType.Numeric && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && ".,-".IndexOf(e.KeyChar) < 0)
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }

    /// <summary>
    /// In this stub the date editor is a plain text box with no drop-down calendar, unlike
    /// DevExpress's DateEdit, which opens a calendar from its button.
    /// </summary>
    public class DateEdit : TextEdit
    {
        public DateEdit() : base(new RepositoryItemDateEdit()) { }

        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

        /// <summary>DateTime.MinValue while there is no date.</summary>
        public DateTime DateTime
        {
            get => EditValue is DateTime d ? d : DateTime.MinValue;
            set => EditValue = value;
        }

        internal override object Parse(string text) =>
            DateTime.TryParse(text, out var d) && d >= Properties.MinValue ? (object)d : null;

        internal override string Format(object value) => value is DateTime d ? d.ToString("d") : Convert.ToString(value);
    }

    /// <summary>A ComboBox whose EditValue is the chosen item (or a value set before the items exist).</summary>
    public class ComboBoxEdit : ComboBox
    {
        object editValue;

        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(this); }

        public RepositoryItemComboBox Properties { get; }

        public object EditValue
        {
            get => SelectedIndex >= 0 ? SelectedItem : editValue;
            set { editValue = value; ShowEditValue(); }
        }

        internal void ShowEditValue()
        {
            int i = editValue == null ? -1 : Items.IndexOf(editValue);
            if (i >= 0) SelectedIndex = i;
            else if (DropDownStyle != ComboBoxStyle.DropDownList) Text = Convert.ToString(editValue);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndex >= 0) editValue = SelectedItem;
            base.OnSelectedIndexChanged(e);
        }
    }
}
