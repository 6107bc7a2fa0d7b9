using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace RenlaVia.Tests.Win;

/// <summary>
/// One UI thread with a message loop for the window tests. Each message box the code opens is read and closed,
/// whatever thread opened it, so no test waits on a modal box; every wait has a time limit.
/// </summary>
internal static class Ui
{
    private static readonly Control _marshal;
    private static readonly ConcurrentQueue<string> _boxes = new();
    private static readonly System.Threading.Timer _closer;

    static Ui()
    {
        using var ready = new ManualResetEventSlim();
        Control control = null;
        var thread = new Thread(() =>
        {
            control = new Control();
            _ = control.Handle;
            ready.Set();
            Application.Run();
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        ready.Wait();
        _marshal = control;
        _closer = new System.Threading.Timer(_ => CloseBoxes(), null, 100, 100);
    }

    /// <summary>Boxes are closed only while a window test runs: the other tests answer their own.</summary>
    public static bool Watching;

    private static void CloseBoxes()
    {
        if (!Watching) return;
        try
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name != "MessageBoxForm" || form.Tag != null) continue;
                form.Tag = "read";
                _boxes.Enqueue((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                form.BeginInvoke(new Action(form.Close));
            }
        }
        catch (Exception)
        {
            // the list of open forms changed while it was read: the next tick reads it again
        }
    }

    /// <summary>The texts of the message boxes shown since the last call.</summary>
    public static List<string> Boxes()
    {
        var list = new List<string>();
        while (_boxes.TryDequeue(out var text)) list.Add(text);
        return list;
    }

    public static T Call<T>(Func<T> f)
    {
        if (!_marshal.InvokeRequired) return f();
        var result = _marshal.BeginInvoke(f);
        if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30))) throw new TimeoutException("UI thread busy");
        return (T)_marshal.EndInvoke(result);
    }

    public static void Call(Action a) => Call(() => { a(); return 0; });

    public static void Until(Func<bool> done, string what)
    {
        for (var end = DateTime.Now.AddSeconds(30); !Call(done); Thread.Sleep(50))
        {
            if (DateTime.Now > end) throw new TimeoutException(what);
        }
    }

    /// <summary>Runs open (which shows a DbConfig dialog) on the UI thread and drive on the open dialog.</summary>
    public static void Dialog(Action open, Action<Form> drive)
    {
        var opened = _marshal.BeginInvoke(open);
        Form dialog = null;
        Until(() => (dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is RenlaVia.Win.DbConfig && f.Visible)) != null, "dialog");
        Call(() => drive(dialog));
        if (!opened.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30))) throw new TimeoutException("dialog still open");
        _marshal.EndInvoke(opened);
    }

    public static T Get<T>(object o, string field) =>
        (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    /// <summary>Calls a private method (a handler: sender null, EventArgs.Empty) of the form.</summary>
    public static object Run(object o, string method, params object[] args) =>
        o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

    /// <summary>Drops what the disposed windows hooked into the static events (the code never unhooks).</summary>
    public static void Unhook(Type type, string @event) =>
        type.GetField(@event, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
}
