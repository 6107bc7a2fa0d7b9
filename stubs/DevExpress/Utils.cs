// Stand-in for the DevExpress WinForms controls (DevExpress.Data, DevExpress.Utils) on standard WinForms.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DevExpress.Data
{
    /// <summary>Gives display names for a data source's fields (null hides a field).</summary>
    public interface IDisplayNameProvider
    {
        string GetFieldDisplayName(string[] fieldAccessors);
        string GetDataSourceDisplayName();
    }

    /// <summary>
    /// Only None and Sum exist here. DevExpress's SummaryItemType also has Count, Min, Max, Average
    /// and Custom.
    /// </summary>
    public enum SummaryItemType { None, Sum }
}

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Far }

    public enum FormatType { None, DateTime }

    public class FormatInfo
    {
        readonly Action changed;
        FormatType formatType;
        internal FormatInfo(Action changed) { this.changed = changed; }
        public FormatType FormatType { get => formatType; set { formatType = value; changed(); } }
    }

    public class TextOptions
    {
        readonly Action changed;
        HorzAlignment hAlignment;
        internal TextOptions(Action changed) { this.changed = changed; }
        public HorzAlignment HAlignment { get => hAlignment; set { hAlignment = value; changed(); } }
    }

    public class AppearanceOptions
    {
        readonly Action changed;
        bool useFont;
        internal AppearanceOptions(Action changed) { this.changed = changed; }
        public bool UseFont { get => useFont; set { useFont = value; changed(); } }
    }

    /// <summary>Font and text alignment; every change is passed on to the control that shows it.</summary>
    public class AppearanceObject
    {
        readonly Action changed;
        Font font;
        internal AppearanceObject(Action changed)
        {
            this.changed = changed;
            Options = new AppearanceOptions(changed);
            TextOptions = new TextOptions(changed);
        }
        /// <summary>
        /// Setting Font leaves Options.UseFont unchanged in this stub, whereas DevExpress turns
        /// UseFont on when the font is set.
        /// </summary>
        public Font Font { get => font; set { font = value; changed(); } }
        public AppearanceOptions Options { get; }
        public TextOptions TextOptions { get; }
    }

    /// <summary>The layout of a plain control as XML: its bounds and the bounds of its named descendants.</summary>
    internal static class ControlLayout
    {
        public static XElement Save(string tag, Control root) =>
            new XElement(tag, Bounds("Control", root),
                root.Controls.Cast<Control>().SelectMany(Descendants).Where(c => c.Name != "").Select(c => Bounds("Child", c)));

        public static void Restore(XElement layout, Control root)
        {
            Apply(layout.Element("Control"), root);
            foreach (var e in layout.Elements("Child"))
                foreach (var c in root.Controls.Find((string)e.Attribute("Name"), true)) Apply(e, c);
        }

        static Control[] Descendants(Control c) => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(Descendants)).ToArray();

        static XElement Bounds(string tag, Control c) =>
            new XElement(tag, new XAttribute("Name", c.Name), new XAttribute("X", c.Left), new XAttribute("Y", c.Top),
                new XAttribute("Width", c.Width), new XAttribute("Height", c.Height));

        static void Apply(XElement e, Control c)
        {
            if (e == null) return;
            c.Bounds = new Rectangle((int)e.Attribute("X"), (int)e.Attribute("Y"), (int)e.Attribute("Width"), (int)e.Attribute("Height"));
        }

        public static void Write(XElement layout, Stream stream) => new XDocument(layout).Save(stream);

        public static XElement Read(Stream stream) => XDocument.Load(stream).Root;
    }
}
