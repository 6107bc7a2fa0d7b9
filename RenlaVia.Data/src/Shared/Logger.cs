namespace RenlaVia.Shared.Services;

/// <summary>
/// Appends each entry, with its time, to Flap3Log.txt in the current directory and hands it to OnLog
/// (the window shows it).
/// </summary>
public static class Logger
{
    private const string FileName = "Flap3Log.txt";
    private static readonly object _lock = new();

    public static event EventHandler<string> OnLog;

    public static void Write(string s)
    {
        var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {s}{Environment.NewLine}";
        lock (_lock)
        {
            File.AppendAllText(FileName, line);
        }
        OnLog?.Invoke(null, line);
    }

    public static void WriteException(Exception ex) => Write(ex.ToString());
}
