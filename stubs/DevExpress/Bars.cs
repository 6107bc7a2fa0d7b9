// Stand-in for the DevExpress WinForms controls (XtraBars, XtraLayout, XtraPivotGrid) on standard WinForms: bars are ToolStrips.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Imitates the DevExpress bar, docking, ribbon, layout and pivot-grid controls on plain
    /// WinForms. Each bar item wraps a ToolStrip item, and BarManager builds one ToolStrip per bar
    /// at EndInit. Clicking an item raises ItemClick with the manager as sender and PressedLink
    /// set. This BarDockStyle has only Top, while DevExpress also has None, Left, Right, Bottom and
    /// Standalone.
    /// </summary>
    public enum BarDockStyle { Top }

    public enum BarItemLinkAlignment { Default, Right }

    public enum BarItemPaintStyle { CaptionGlyph }

    public enum BarLinkUserDefines { PaintStyle }

    public class StateAppearances
    {
        internal StateAppearances(Action changed) { Normal = new AppearanceObject(changed); }
        public AppearanceObject Normal { get; }
    }

    /// <summary>Where an item is shown; PressedLink while its ItemClick runs.</summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class ItemClickEventArgs : EventArgs { }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>An item shown as a ToolStrip item; clicking it (or PerformClick) raises ItemClick with the
    /// BarManager as sender and the manager's PressedLink set to the item's link.</summary>
    public abstract class BarItem
    {
        string caption, name;
        Image glyph, largeGlyph;
        BarItemLinkAlignment alignment;
        internal readonly ToolStripItem Strip;
        internal readonly BarItemLink Link;

        protected BarItem()
        {
            Strip = CreateStrip();
            Strip.Click += (s, e) => PerformClick();
            Link = new BarItemLink(this);
            ItemAppearance = new StateAppearances(Show);
        }

        internal virtual ToolStripItem CreateStrip() => new ToolStripButton();

        internal BarManager Manager { get; set; }
        public string Caption { get => caption; set { caption = value; Show(); } }
        public Image Glyph { get => glyph; set { glyph = value; Show(); } }
        public Image LargeGlyph { get => largeGlyph; set { largeGlyph = value; Show(); } }
        public int Id { get; set; }
        public string Name { get => name; set { name = value; Show(); } }
        public object Tag { get; set; }
        public BarItemLinkAlignment Alignment { get => alignment; set { alignment = value; Show(); } }
        public StateAppearances ItemAppearance { get; }

        public event ItemClickEventHandler ItemClick;

        public void PerformClick()
        {
            if (Manager != null) Manager.PressedLink = Link;
            try { ItemClick?.Invoke(Manager, new ItemClickEventArgs()); }
            finally { if (Manager != null) Manager.PressedLink = null; }
        }

        internal virtual Image ShownGlyph => glyph ?? largeGlyph;

        void Show()
        {
            Strip.Text = caption;
            Strip.Name = name;
            Strip.Image = ShownGlyph;
            Strip.Alignment = alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            var look = ItemAppearance?.Normal;
            if (look != null && look.Options.UseFont && look.Font != null) Strip.Font = look.Font;
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption)
        {
            Caption = caption;
            manager.Items.Add(this);
            Id = manager.MaxItemId++;
        }
    }

    public class BarLargeButtonItem : BarButtonItem
    {
        internal override ToolStripItem CreateStrip() => new ToolStripButton { TextImageRelation = TextImageRelation.ImageAboveText };
        internal override Image ShownGlyph => LargeGlyph ?? Glyph;
    }

    public class BarStaticItem : BarItem
    {
        internal override ToolStripItem CreateStrip() => new ToolStripLabel();
        public int LeftIndent { get; set; }
        public int RightIndent { get; set; }
        public StringAlignment TextAlignment { get; set; }
    }

    /// <summary>A drop-down listing the items added to it.</summary>
    public class BarSubItem : BarItem
    {
        internal override ToolStripItem CreateStrip() => new ToolStripDropDownButton();
        ToolStripItemCollection List => ((ToolStripDropDownButton)Strip).DropDownItems;

        public BarItemLink AddItem(BarItem item)
        {
            List.Add(item.Strip);
            return item.Link;
        }

        public void ClearLinks() => List.Clear();
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        /// <summary>
        /// This constructor ignores the caption, visibility, width, glyph and paint style, which
        /// DevExpress applies to the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible,
            bool mostRecentlyUsed, int width, Image glyph, BarItemPaintStyle paintStyle) : this(item, beginGroup) { }
        internal BarItem Item { get; }
        internal bool BeginGroup { get; }
    }

    public class LinksInfo : Collection<LinkPersistInfo>
    {
        public void AddRange(LinkPersistInfo[] links) { foreach (var l in links) Add(l); }
    }

    public class BarOptions
    {
        public bool DrawBorder { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarOptions OptionsBar { get; } = new BarOptions();
        public string Text { get; set; }
    }

    public class BarDockControl : Control { }

    public class Bars : Collection<Bar>
    {
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
    }

    public class BarDockControls : Collection<BarDockControl> { }

    public class BarManagerItems : Collection<BarItem>
    {
        readonly BarManager manager;
        internal BarManagerItems(BarManager manager) { this.manager = manager; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, BarItem item) { item.Manager = manager; base.InsertItem(index, item); }
    }

    /// <summary>Shows each bar as a ToolStrip in the dock control on its side (else on the Form) at EndInit.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container)
        {
            container?.Add(this);
            Items = new BarManagerItems(this);
        }

        public bool AllowItemAnimatedHighlighting { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public bool CloseButtonAffectAllTabs { get; set; } = true;
        public Bars Bars { get; } = new Bars();
        public BarDockControls DockControls { get; } = new BarDockControls();
        public Control Form { get; set; }
        public BarManagerItems Items { get; }
        public Bar MainMenu { get; set; }
        public int MaxItemId { get; set; }
        /// <summary>The link being clicked, while its ItemClick handlers run.</summary>
        public BarItemLink PressedLink { get; internal set; }

        public void BeginInit() { }

        public void EndInit()
        {
            foreach (var bar in Bars)
            {
                // Only DrawDragBorder takes effect here, as the grip; DevExpress also honours
                // DrawBorder, MultiLine and UseWholeRow.
                var strip = new ToolStrip { Text = bar.Text, Dock = DockStyle.Top, GripStyle = bar.OptionsBar.DrawDragBorder ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden };
                foreach (var link in bar.LinksPersistInfo)
                {
                    if (link.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    strip.Items.Add(link.Item.Strip);
                }
                // Every bar goes to the first top dock control, or else the form, whatever its
                // DockStyle or DockRow, unlike DevExpress, which places bars by these settings.
                var host = DockControls.FirstOrDefault(d => d.Dock == DockStyle.Top) ?? Form;
                host?.Controls.Add(strip);
            }
        }
    }
}

namespace DevExpress.XtraBars.Docking
{
    /// <summary>The stand-in docks no panels, so its layout is its LayoutVersion alone and restoring it changes nothing.</summary>
    public class DockManager : Component
    {
        public string LayoutVersion { get; set; }

        public void SaveLayoutToStream(Stream stream) =>
            ControlLayout.Write(new XElement("DockManager", new XAttribute("LayoutVersion", LayoutVersion ?? "")), stream);

        public void RestoreLayoutFromStream(Stream stream) => ControlLayout.Read(stream);
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonControl : Control
    {
        public void SaveLayoutToStream(Stream stream) => ControlLayout.Write(ControlLayout.Save("RibbonControl", this), stream);
        public void RestoreLayoutFromStream(Stream stream) => ControlLayout.Restore(ControlLayout.Read(stream), this);
    }
}

namespace DevExpress.XtraBars.Alerter
{
    // Named only in a using directive.
    internal class AlertControl { }
}

namespace DevExpress.XtraBars.NavBar
{
    // Named only in a using directive.
    internal class NavBarControl { }
}

namespace DevExpress.XtraLayout
{
    public class LayoutControl : Panel
    {
        public void SaveLayoutToStream(Stream stream) => ControlLayout.Write(ControlLayout.Save("LayoutControl", this), stream);
        public void RestoreLayoutFromStream(Stream stream) => ControlLayout.Restore(ControlLayout.Read(stream), this);
    }
}

namespace DevExpress.XtraPivotGrid
{
    public class PivotGridControl : Control
    {
        public void SaveLayoutToStream(Stream stream) => ControlLayout.Write(ControlLayout.Save("PivotGridControl", this), stream);
        public void RestoreLayoutFromStream(Stream stream) => ControlLayout.Restore(ControlLayout.Read(stream), this);
    }
}
