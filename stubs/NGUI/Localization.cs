// Stand-in for NGUI's Localization: texts by key from the Resources "Localization" CSV table.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static string mLanguage = "English";
    private static Dictionary<string, string[]> mTable;
    private static int mColumn = 1;

    public static string language
    {
        get { return mLanguage; }
        set
        {
            // Unlike NGUI, switching language here only drops the table so the next Get reloads
            // it; nothing is saved, and labels already shown keep their old text.
            if (mLanguage != value)
            {
                mLanguage = value;
                mTable = null;
            }
        }
    }

    public static string Get(string key)
    {
        if (key == null)
        {
            return null;
        }
        if (mTable == null)
        {
            Load();
        }
        string[] row;
        if (!mTable.TryGetValue(key, out row))
        {
            return key;
        }
        if (mColumn < row.Length && row[mColumn] != string.Empty)
        {
            return row[mColumn];
        }
        return row.Length > 1 ? row[1] : key;
    }

    private static void Load()
    {
        mTable = new Dictionary<string, string[]>();
        mColumn = 1;
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        if (asset == null)
        {
            return;
        }
        List<string[]> rows = Parse(asset.text.TrimStart('\uFEFF'));
        if (rows.Count == 0)
        {
            return;
        }
        int col = System.Array.IndexOf(rows[0], mLanguage);
        if (col > 0)
        {
            mColumn = col;
        }
        for (int i = 1; i < rows.Count; i++)
        {
            if (rows[i][0] != string.Empty)
            {
                mTable[rows[i][0]] = rows[i];
            }
        }
    }

    private static List<string[]> Parse(string text)
    {
        List<string[]> rows = new List<string[]>();
        List<string> fields = new List<string>();
        StringBuilder sb = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    sb.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    sb.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                fields.Add(sb.ToString());
                sb.Clear();
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                EndRow(rows, fields, sb);
            }
            else
            {
                sb.Append(c);
            }
        }
        EndRow(rows, fields, sb);
        return rows;
    }

    private static void EndRow(List<string[]> rows, List<string> fields, StringBuilder sb)
    {
        fields.Add(sb.ToString());
        sb.Clear();
        if (fields.Count > 1 || fields[0] != string.Empty)
        {
            rows.Add(fields.ToArray());
        }
        fields.Clear();
    }
}
