using System.Collections.Generic;

/// <summary>
/// String table of the assembly, read by id.
/// </summary>
internal static class Strings
{
    private static readonly Dictionary<int, string> _strings = new Dictionary<int, string>
    {
        { 58098, ", " },
        { 58500, "*" },
        { 58508, "]" },
        { 58602, "[" },
        { 58611, "&" },
        { 62514, "," }
    };

    /// <summary>
    /// Returns the string with the given id; the table is this assembly's, whatever the name.
    /// </summary>
    public static string GetString(string table, int id)
    {
        return _strings[id];
    }
}
