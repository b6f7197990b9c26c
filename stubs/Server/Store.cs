// Stand-in for the app's web API data (not served here): JSON records held in memory, loaded from seed.json.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Belvevel.Ops.Server;

public sealed class ApiError(int status, string message) : Exception(message)
{
    public int Status { get; } = status;
}

public static class Store
{
    public static readonly JsonNodeOptions Opt = new() { PropertyNameCaseInsensitive = true };
    public static readonly object Gate = new();
    static readonly Dictionary<string, List<JsonObject>> data = new(StringComparer.OrdinalIgnoreCase);
    static readonly Dictionary<string, JsonObject> blanks = new(StringComparer.OrdinalIgnoreCase);
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly string[] Heavy = { "Password", "Signature", "SignaturePoints", "SignaturePointsString", "Document" };
    static int lastNumber;

    public static void Load(string seedPath)
    {
        var doc = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(seedPath)), "template.docx");
        var bytes = File.Exists(doc) ? File.ReadAllBytes(doc) : Array.Empty<byte>();
        var root = JsonNode.Parse(File.ReadAllText(seedPath), Opt, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
        lock (Gate)
        {
            data.Clear();
            blanks.Clear();
            foreach (var (name, node) in root)
            {
                if (node is JsonArray a) data[name] = a.Select(n => Clone(n)).ToList();
                else foreach (var (k, v) in node.AsObject()) blanks[k] = Clone(v);
            }
            foreach (var r in Of("templates").Concat(Of("myfiles")))
                if (r["Document"] is JsonObject d) { d["Base64FileString"] = Convert.ToBase64String(bytes); d["FileSize"] = bytes.Length; }
            lastNumber = Of("requisitions").Select(r => int.TryParse(new string((Str(r, "Number") ?? "").Where(char.IsDigit).ToArray()), out var n) ? n : 0).DefaultIfEmpty(1000).Max();
        }
    }

    public static List<JsonObject> Of(string coll) => data.TryGetValue(coll, out var l) ? l : data[coll] = new();
    public static JsonObject Blank(string coll) => blanks.TryGetValue(coll, out var b) ? Clone(b) : new JsonObject(Opt);
    public static string NextNumber() => "RQ-" + ++lastNumber;
    public static string NewId() => Guid.NewGuid().ToString("N");
    public static string Now() => DateTime.UtcNow.ToString("o", Inv);
    public static JsonObject Clone(JsonNode n) => n.DeepClone().AsObject();
    public static bool Same(string a, string b) => a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    public static JsonObject Find(string coll, string id) => id == null ? null : Of(coll).FirstOrDefault(r => Same(Str(r, "Id"), id));
    public static JsonObject Get(string coll, string id, string what) => Find(coll, id) ?? throw new ApiError(404, $"{what} '{id}' was not found.");

    public static JsonObject Add(string coll, JsonObject o)
    {
        if (string.IsNullOrEmpty(Str(o, "Id"))) o["Id"] = NewId();
        if (Unset(o, "CreatedDate")) o["CreatedDate"] = Now();
        Of(coll).Add(o);
        return o;
    }

    // The whole record is replaced by the body; secrets and creation data the app does not send back are kept.
    public static JsonObject Replace(string coll, string id, JsonObject body, string what)
    {
        var list = Of(coll);
        var i = list.FindIndex(r => Same(Str(r, "Id"), id));
        if (i < 0) throw new ApiError(404, $"{what} '{id}' was not found.");
        foreach (var k in new[] { "Password", "Signature", "SocialId", "Document", "CreatedDate", "CreatedById" })
            if (Unset(body, k) && list[i][k] is JsonNode v) body[k] = v.DeepClone();
        body["Id"] = list[i]["Id"].DeepClone();
        return list[i] = body;
    }

    // Copy for lists and nested references: no password, signature or document bytes.
    public static JsonObject Slim(JsonObject r)
    {
        var c = Clone(r);
        foreach (var k in Heavy) c.Remove(k);
        return c;
    }

    public static string Str(JsonNode n, string key) => n is JsonObject o && o[key] is JsonValue v ? v.GetValueKind() switch
    {
        JsonValueKind.String => v.GetValue<string>(),
        JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => v.ToJsonString(),
        _ => null
    } : null;

    public static int Int(JsonNode n, string key) => int.TryParse(Str(n, key), out var i) ? i : 0;
    public static decimal Dec(JsonNode n, string key) => decimal.TryParse(Str(n, key), NumberStyles.Float, Inv, out var d) ? d : 0;
    public static bool Unset(JsonNode n, string key) => (n as JsonObject)?[key] switch
    {
        null => true,
        JsonValue => Str(n, key) is null or "" || Str(n, key).StartsWith("0001-01-01"),
        _ => false
    };

    static readonly string[] EqualKeys = { "SourceId", "SocialId", "RequisitionId", "CategoryId" };

    // Filters on the search body's fields, sorts on SortColumn/SortDirection, pages on PageIndex/PageSize.
    public static JsonObject Search(IEnumerable<JsonObject> rows, JsonObject q, Func<JsonObject, JsonObject> shape)
    {
        if (q != null)
        {
            foreach (var k in EqualKeys)
                if (Str(q, k) is string v && v != "") rows = rows.Where(r => Same(Str(r, k), v));
            if (Str(q, "Name") is string name && name != "")
                rows = rows.Where(r => Has(Str(r, "Name") ?? Str(r, "FullName"), name));
            var col = Str(q, "FilterColumn");
            if (Str(q, "FilterValue") is string f && f != "")
                rows = rows.Where(r => string.IsNullOrEmpty(col) ? r.Any(p => Has(Str(r, p.Key), f)) : Has(Str(r, col), f));
            if (Str(q, "SortColumn") is string sc && sc != "")
            {
                var cmp = Comparer<string>.Create(Compare);
                rows = Same(Str(q, "SortDirection"), "DESC") ? rows.OrderByDescending(r => Str(r, sc), cmp) : rows.OrderBy(r => Str(r, sc), cmp);
            }
        }
        var all = rows.ToList();
        int size = Int(q, "PageSize"), index = Math.Max(0, Int(q, "PageIndex"));
        var page = size > 0 ? all.Skip(index * size).Take(size) : all;
        return new JsonObject(Opt) { ["Count"] = all.Count, ["Items"] = new JsonArray(page.Select(shape).ToArray()) };
    }

    static bool Has(string s, string part) => s != null && s.Contains(part, StringComparison.OrdinalIgnoreCase);

    static int Compare(string a, string b)
    {
        if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
        if (decimal.TryParse(a, NumberStyles.Float, Inv, out var x) && decimal.TryParse(b, NumberStyles.Float, Inv, out var y)) return x.CompareTo(y);
        if (a.Length > 9 && a[4] == '-' && b.Length > 9 && b[4] == '-'
            && DateTimeOffset.TryParse(a, Inv, DateTimeStyles.AssumeUniversal, out var d) && DateTimeOffset.TryParse(b, Inv, DateTimeStyles.AssumeUniversal, out var e))
            return d.CompareTo(e);
        return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
