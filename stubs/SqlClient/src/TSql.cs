// Stand-in for Microsoft.Data.SqlClient: hands each command to PostgreSQL through Npgsql.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;

namespace Microsoft.Data.SqlClient;

// Rewrites the T-SQL the callers send into PostgreSQL; '...' literals are left untouched.
internal static class TSql
{
    private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline;
    private static readonly Regex Stop = new(@"\G(?:AND|OR|ORDER|GROUP|HAVING|UNION)\b", Options);

    // A stored procedure is a PostgreSQL function: SELECT * FROM p("a" => @a, ...) (quoted: user, from, to are reserved); a parameter
    // whose value is null (not DBNull) is left out, as SqlClient does.
    internal static string Procedure(string name, IEnumerable<SqlParameter> parameters) =>
        "SELECT * FROM " + Names(name) + "(" + string.Join(", ", parameters.Where(p => p.Value != null)
            .Select(p => "\"" + p.Name.ToLowerInvariant() + "\" => @" + p.Name)) + ")";

    internal static string Rewrite(string sql, Func<string, bool> exists)
    {
        // IF EXISTS (test) BEGIN a END [ELSE BEGIN b END]: the test runs first, then the chosen branch.
        var m = Regex.Match(sql, @"^\s*IF\s+EXISTS\s*\(", Options);
        if (m.Success)
        {
            int start = m.Index + m.Length, close = End(sql, start, false);
            var branches = Regex.Match(sql.Substring(close + 1), @"^\s*BEGIN\b(.*?)\bEND\b\s*(?:ELSE\s+BEGIN\b(.*?)\bEND\b)?\s*;?\s*$", Options);
            if (branches.Success)
            {
                var branch = branches.Groups[exists(Rewrite(sql.Substring(start, close - start), exists)) ? 1 : 2].Value;
                return string.IsNullOrWhiteSpace(branch) ? ";" : Rewrite(branch, exists);
            }
        }
        // Exec p @a = x, @b: SELECT * FROM p(a => x, @b)
        sql = Code(sql, @"^\s*EXEC(?:UTE)?\s+(?<p>[\w.\[\]]+)(?<a>.*)$", e =>
            "SELECT * FROM " + e.Groups["p"].Value + "(" + Regex.Replace(e.Groups["a"].Value, @"@(\w+)\s*=(?!=)\s*", a => "\"" + a.Groups[1].Value.ToLowerInvariant() + "\" => ").Trim().TrimEnd(';') + ")");
        sql = Code(sql, @"(?:\bWITH\s*)?\(\s*NOLOCK\s*\)", _ => " ");
        sql = Names(sql);
        sql = Code(sql, @"\bconvert\s*\(\s*CHAR\s*\(\s*5\s*\)\s*,\s*(?<x>[\w.]+)\s*,\s*108\s*\)", e => "to_char(" + e.Groups["x"].Value + ", 'HH24:MI')");
        // x COLLATE Turkish_CI_AI LIKE p: case- and accent-insensitive
        const string collate = @"(?<x>[\w.]+)\s+COLLATE\s+Turkish_CI_AI\s+LIKE\s+";
        for (var c = Find(sql, collate, 0); c != null; c = Find(sql, collate, c.Index))
        {
            int p = c.Index + c.Length, end = End(sql, p, true);
            sql = sql.Substring(0, c.Index) + "unaccent(" + c.Groups["x"].Value + ") ILIKE unaccent(" + sql.Substring(p, end - p).TrimEnd() + ") " + sql.Substring(end);
        }
        // OUTER APPLY (...) X: LEFT JOIN LATERAL (...) X ON TRUE
        const string apply = @"\bOUTER\s+APPLY\s*\(";
        for (var a = Find(sql, apply, 0); a != null; a = Find(sql, apply, a.Index))
        {
            int close = End(sql, a.Index + a.Length, false);
            var alias = Regex.Match(sql.Substring(close + 1), @"^\s*(?:AS\s+)?\w+", Options);
            sql = sql.Substring(0, a.Index) + "LEFT JOIN LATERAL (" + sql.Substring(a.Index + a.Length, close - a.Index - a.Length)
                + ")" + alias.Value + " ON TRUE" + sql.Substring(close + 1 + alias.Length);
        }
        // SELECT TOP n / TOP (n): LIMIT n at the end of that SELECT
        const string top = @"\bSELECT(?<d>\s+DISTINCT)?\s+TOP\s*(?:\(\s*(?<n>\d+)\s*\)|(?<n>\d+))";
        for (var t = Find(sql, top, 0); t != null; t = Find(sql, top, t.Index))
        {
            sql = sql.Substring(0, t.Index) + "SELECT" + t.Groups["d"].Value + sql.Substring(t.Index + t.Length);
            int end = End(sql, t.Index + 6, false);
            sql = sql.Substring(0, end).TrimEnd() + " LIMIT " + t.Groups["n"].Value + " " + sql.Substring(end);
        }
        return sql;
    }

    // [name] and dbo. prefixes
    private static string Names(string sql)
    {
        sql = Code(sql, @"\[(?<n>[^\]]*)\]", e => Regex.IsMatch(e.Groups["n"].Value, @"^\w+$") ? e.Groups["n"].Value : "\"" + e.Groups["n"].Value + "\"");
        return Code(sql, @"\bdbo\.", _ => "");
    }

    private static string Code(string sql, string pattern, MatchEvaluator rewrite) =>
        Regex.Replace(sql, @"'(?:[^']|'')*'|" + pattern, e => e.Value.StartsWith("'") ? e.Value : rewrite(e), Options | RegexOptions.Multiline);

    private static Match Find(string sql, string pattern, int from)
    {
        for (var m = new Regex(@"'(?:[^']|'')*'|" + pattern, Options).Match(sql, from); m.Success; m = m.NextMatch())
            if (!m.Value.StartsWith("'")) return m;
        return null;
    }

    // Where the expression or SELECT starting at start ends: the ')' closing its level, a ';', with
    // atWord also AND/OR/ORDER/GROUP/HAVING/UNION at its level; else the end of the text.
    private static int End(string sql, int start, bool atWord)
    {
        int depth = 0;
        for (int i = start; i < sql.Length; i++)
        {
            var c = sql[i];
            if (c == '\'') { i = sql.IndexOf('\'', i + 1); if (i < 0) break; }
            else if (c == '(') depth++;
            else if (c == ')' && depth-- == 0) return i;
            else if (depth == 0 && (c == ';' || atWord && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]) && sql[i - 1] != '_') && Stop.IsMatch(sql, i))) return i;
        }
        return sql.Length;
    }

    // A result column folded to lower case gets the spelling of the command text (after AS first,
    // then any identifier equal ignoring case), else the one the database's schema text gives.
    internal static string Spell(string name, string text, IDictionary<string, string> schema)
    {
        if (name != name.ToLowerInvariant()) return name;
        var escaped = Regex.Escape(name);
        var m = Regex.Match(text, @"\bAS\s+\[?(" + escaped + @")(?!\w)", Options);
        if (m.Success) return m.Groups[1].Value;
        m = Regex.Match(text, @"(?<![\w@])" + escaped + @"(?!\w)", Options);
        if (m.Success) return m.Value;
        return schema.TryGetValue(name, out var spelled) ? spelled : name;
    }

    // Spellings of the schema's names, read once per database from the text in table sqlstandin_names
    // (column src: the script that made the schema), which the stand-in database keeps.
    private static readonly ConcurrentDictionary<string, IDictionary<string, string>> Schemas = new();
    internal static IDictionary<string, string> SchemaNames(NpgsqlConnection pg) => Schemas.GetOrAdd(pg.Host + ":" + pg.Port + "/" + pg.Database, _ =>
    {
        var names = new Dictionary<string, string>();
        using var exists = new NpgsqlCommand("SELECT to_regclass('sqlstandin_names') IS NOT NULL", pg);
        if (!(bool)exists.ExecuteScalar()) return names;
        using var read = new NpgsqlCommand("SELECT string_agg(src, ' ') FROM sqlstandin_names", pg);
        foreach (Match m in Regex.Matches(read.ExecuteScalar() as string ?? "", @"\b[A-Za-z_]\w*"))
            if (m.Value != m.Value.ToLowerInvariant() && !names.ContainsKey(m.Value.ToLowerInvariant()))
                names[m.Value.ToLowerInvariant()] = m.Value;
        return names;
    });
}
