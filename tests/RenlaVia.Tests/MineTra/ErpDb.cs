using System.Reflection;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;

namespace RenlaVia.Tests.Erp;

/// <summary>An open connection as the ERP library is handed one, and the form handling its tests share.</summary>
static class ErpDb
{
    public static SqlConnection Open(string cs = TestDb.RestaurantConnection)
    {
        var c = new SqlConnection(cs);
        c.Open();
        return c;
    }

    /// <summary>The sales view the report tests query (created once per run).</summary>
    public static void SalesView()
    {
        if (TestDb.Restaurant<int>("select count(*) from sys.views where name = 'mt_satis'") > 0) return;
        TestDb.Restaurant(@"CREATE TABLE mt_satis_t (urun varchar(50), adet int, tutar numeric(18,2), tarih timestamp, aktif boolean);
INSERT INTO mt_satis_t VALUES ('Elma', 3, 30.00, '2024-01-10', true), ('Elmalı', 5, 12.50, '2024-01-10', true), ('Armut', 3, 30.00, '2024-01-10', true),
 ('Elmas', 3, 30.00, '2024-01-10', true), ('Elma', 1, 30.00, '2024-01-10', true), ('Elma', 3, 150.00, '2024-01-10', true), ('Elma', 3, 30.00, '2024-02-01', true);
CREATE VIEW mt_satis AS SELECT urun, adet, tutar, tarih, aktif FROM mt_satis_t;");
    }

    /// <summary>Runs action and answers the modal dialog it opens (a message box or a form) with answer;
    /// returns the dialog's caption, null when none opened. A further dialog, or one that answer fails on, is
    /// closed (so no test waits on it) and its caption or the failure is added after a " | ".</summary>
    public static string Answer(Action action, Action<Form> answer)
    {
        var captions = new List<string>();
        var seen = new HashSet<Form>();
        using var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !seen.Contains(f));
            if (dialog == null) return;
            seen.Add(dialog);
            captions.Add(dialog.Text);
            try
            {
                if (captions.Count > 1) throw new InvalidOperationException("unexpected dialog");
                answer(dialog);
            }
            catch (Exception ex)
            {
                captions.Add(ex.Message);
                dialog.Close();
            }
        };
        timer.Start();
        action();
        return captions.Count == 0 ? null : string.Join(" | ", captions);
    }

    public static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    /// <summary>A bar item as the form shows it (a tool strip item, drop-down items included).</summary>
    public static ToolStripItem BarItem(Control root, string name) =>
        root.Controls.Cast<Control>().SelectMany(c => c is ToolStrip s ? Items(s.Items) : new[] { BarItem(c, name) })
            .FirstOrDefault(i => i != null && i.Name == name);

    static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items) =>
        items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? Items(d.DropDownItems) : new ToolStripItem[0]));
}
