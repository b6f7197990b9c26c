// Stand-in for the app's web API (not served here): every route the app reaches through its REST client, on loopback only.
using System.Text.Json;
using System.Text.Json.Nodes;
using static Belvevel.Ops.Server.Store;

namespace Belvevel.Ops.Server;

public static class ServerHost
{
    static readonly Dictionary<string, (string Coll, string Id)> tokens = new();
    static readonly JsonSerializerOptions Out = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    // Starts the server in-process and returns once it listens (a port of 0 picks a free one: see app.Urls).
    public static WebApplication Start(string url, string seedPath = null)
    {
        if (!new Uri(url).IsLoopback) throw new ArgumentException("The server binds loopback addresses only.", nameof(url));
        Reload(seedPath);
        var b = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        b.Logging.SetMinimumLevel(LogLevel.Warning);
        b.WebHost.UseUrls(url);
        var app = b.Build();
        Map(app);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    // Puts the data back as the seed file has it (seed.json beside the server by default); tokens stay valid.
    public static void Reload(string seedPath = null) => Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));

    // Copies of a collection's records as they stand (e.g. "emails", "requisitions"), for tests to check.
    public static List<JsonObject> Records(string collection)
    {
        lock (Gate) return Of(collection).Select(Clone).ToList();
    }

    sealed class Call
    {
        public HttpContext Http;
        public JsonNode Body;
        public JsonObject Me;
        public string MeColl;
        public string this[string key] => Http.GetRouteValue(key)?.ToString();
        public JsonObject Obj => Body as JsonObject;
        public JsonObject Need => Obj ?? throw new ApiError(400, "A JSON object body is required.");
        public string MeId => Str(Me, "Id");
    }

    static void On(WebApplication app, string verb, string pattern, Func<Call, object> handler, bool anonymous = false) =>
        app.MapMethods(pattern, new[] { verb }, async (HttpContext http) =>
        {
            var text = await new StreamReader(http.Request.Body).ReadToEndAsync();
            int status = 200;
            string json;
            try
            {
                lock (Gate)
                {
                    var c = new Call { Http = http, Body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text, Opt) };
                    var auth = http.Request.Headers.Authorization.ToString();
                    if (auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && tokens.TryGetValue(auth[7..].Trim(), out var t))
                        (c.Me, c.MeColl) = (Find(t.Coll, t.Id), t.Coll);
                    if (c.Me == null && !anonymous) throw Unauthorized();
                    json = handler(c) switch { null => "null", bool v => v ? "true" : "false", JsonNode n => n.ToJsonString(Out), var o => throw new InvalidOperationException(o.ToString()) };
                }
            }
            catch (ApiError e) { (status, json) = (e.Status, Error(e.Message)); }
            catch (JsonException) { (status, json) = (400, Error("The request body is not valid JSON.")); }
            catch (Exception e) { (status, json) = (500, Error(e.Message)); }
            return Results.Text(json, "application/json; charset=utf-8", null, status);
        });

    static string Error(string message) => new JsonObject { ["Message"] = message }.ToJsonString(Out);
    static ApiError Unauthorized() => new(401, "A valid bearer token is required.");
    static JsonObject Pub(JsonObject r) { var c = Clone(r); c.Remove("Password"); return c; }
    static JsonObject Sig(JsonObject r) => r["Signature"] is JsonNode s ? new JsonObject { ["Signature"] = s.DeepClone() } : null;
    static JsonObject Paid(bool ok, string status) => new() { ["IsSuccess"] = ok, ["Status"] = status };
    static JsonObject Items(IEnumerable<JsonObject> rows, Func<JsonObject, JsonObject> shape) => Search(rows, null, shape);

    static void NewEmail(JsonObject u)
    {
        var email = Str(u, "Email");
        if (string.IsNullOrWhiteSpace(email)) throw new ApiError(400, "An e-mail address is required.");
        if (Of("users").Any(x => Same(Str(x, "Email"), email))) throw new ApiError(400, $"An account with the e-mail '{email}' already exists.");
    }

    static JsonObject Named(JsonObject client)
    {
        if (string.IsNullOrWhiteSpace(Str(client, "Name"))) throw new ApiError(400, "A client needs a name.");
        client["FullName"] = Str(client, "Name");
        return client;
    }

    // Nested Client/Account/CreatedBy follow their ids; a nested object the app set gives the id.
    static JsonObject Linked(JsonObject r)
    {
        foreach (var p in new[] { "Client", "Account", "CreatedBy" })
            if (r[p] is JsonObject o && !string.IsNullOrEmpty(Str(o, "Id"))) r[p + "Id"] = Str(o, "Id");
        return r;
    }

    static JsonObject ReqOut(JsonObject r, bool full)
    {
        var o = full ? Clone(r) : Slim(r);
        foreach (var (p, coll) in new[] { ("Client", "clients"), ("Account", "accounts"), ("CreatedBy", "users") })
            if (Find(coll, Str(o, p + "Id")) is JsonObject rec) o[p] = Slim(rec);
        return o;
    }

    static JsonObject FileFrom(string templateId, Call c)
    {
        var t = Get("templates", templateId, "Template");
        return new JsonObject(Opt)
        {
            ["Name"] = Str(t, "Name"), ["ImageUrl"] = Str(t, "ImageUrl"), ["Type"] = Int(t, "Type"), ["Status"] = 0,
            ["TemplateId"] = Str(t, "Id"), ["CreatedById"] = c.MeId, ["CreatedDate"] = Now(),
            ["CustomFields"] = t["CustomFields"]?.DeepClone() ?? new JsonArray(), ["Document"] = t["Document"]?.DeepClone()
        };
    }

    static void Map(WebApplication app)
    {
        // Sign-in: e-mail with a password or a social id, staff first unless LoginType is Client (1).
        On(app, "POST", "auth/token", c =>
        {
            string email = Str(c.Need, "Email"), secret = Str(c.Obj, "Password");
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(secret)) throw new ApiError(400, "E-mail and password are required.");
            foreach (var coll in Int(c.Obj, "LoginType") == 1 ? new[] { "clients", "users" } : new[] { "users", "clients" })
            {
                var r = Of(coll).FirstOrDefault(x => Same(Str(x, "Email"), email) && (Str(x, "Password") == secret || Str(x, "SocialId") == secret));
                if (r == null) continue;
                if (coll == "users" && Int(r, "Status") == 0) throw new ApiError(403, "This account is waiting for approval.");
                var token = NewId();
                tokens[token] = (coll, Str(r, "Id"));
                return new JsonObject { ["Token"] = token };
            }
            throw new ApiError(401, "The e-mail or password is incorrect.");
        }, true);

        On(app, "GET", "users", c => c.MeColl == "users" ? Pub(c.Me) : null);
        On(app, "POST", "users/pending", c => { NewEmail(c.Need); c.Obj["Status"] = 0; return Pub(Add("users", c.Obj)); }, true);
        On(app, "PUT", "users/{id}", c => Replace("users", c["id"], c.Need, "User") != null);
        On(app, "GET", "users/{id}/signature", c => Sig(Get("users", c["id"], "User")));

        // Clients. A search by SocialId alone is open, since the client social sign-in runs it before any token.
        On(app, "POST", "clients", c => c.Me == null && string.IsNullOrEmpty(Str(c.Obj, "SocialId")) ? throw Unauthorized() : Search(Of("clients"), c.Obj, Slim), true);
        On(app, "GET", "clients", c => c.MeColl == "clients" ? Pub(c.Me) : null);
        On(app, "GET", "clients/{id}", c => Pub(Get("clients", c["id"], "Client")));
        On(app, "POST", "clients/new", c => c.Obj == null ? Blank("clients") : Pub(Add("clients", Named(c.Obj))));
        On(app, "PUT", "clients/{id}", c => Replace("clients", c["id"], Named(c.Need), "Client") != null);
        On(app, "DELETE", "clients/{id}", c => Of("clients").Remove(Get("clients", c["id"], "Client")));
        On(app, "GET", "clients/{id}/signature", c => Sig(Get("clients", c["id"], "Client")));
        On(app, "GET", "clients/{id}/myfiles", c =>
        {
            var id = Str(Get("clients", c["id"], "Client"), "Id");
            var sources = Of("requisitions").Where(r => Same(Str(r, "ClientId"), id)).Select(r => Str(r, "Id")).Append(id).ToHashSet(StringComparer.OrdinalIgnoreCase);
            return Items(Of("myfiles").Where(f => sources.Contains(Str(f, "SourceId") ?? "")), Slim);
        });

        // Requisitions
        // ShowAll asks for every user's requisitions; without it only the caller's own come back.
        On(app, "POST", "requisitions", c => Search(Of("requisitions").Where(r => Str(c.Obj, "ShowAll") == "true" || Same(Str(r, "CreatedById"), c.MeId)), c.Obj, r => ReqOut(r, false)));
        On(app, "POST", "requisitions/new", c =>
        {
            var r = Linked(c.Need);
            (r["Id"], r["Number"], r["Status"], r["CreatedDate"], r["CreatedById"]) = (NewId(), NextNumber(), 0, Now(), c.MeId);
            return ReqOut(Add("requisitions", r), true);
        });
        On(app, "GET", "requisitions/{id}", c => ReqOut(Get("requisitions", c["id"], "Requisition"), true));
        On(app, "PUT", "requisitions/{id}", c => Replace("requisitions", c["id"], Linked(c.Need), "Requisition") != null);
        On(app, "GET", "requisitions/{id}/updatestatus/{status}", c =>
        {
            var r = Get("requisitions", c["id"], "Requisition");
            var names = new[] { "Draft", "Submitted", "Processing", "Completed" };
            if (!int.TryParse(c["status"], out var s) || s < 1 || s > 3) throw new ApiError(400, $"Status '{c["status"]}' is not 1, 2 or 3.");
            if (s != Int(r, "Status") + 1) throw new ApiError(400, $"A {names[Int(r, "Status")]} requisition cannot move to {names[s]}.");
            var stage = new[] { "", "Submitted", "Processed", "Completed" }[s];
            (r["Status"], r[stage + "ById"], r[stage + "Date"]) = (s, c.MeId, Now());
            return ReqOut(r, true);
        });

        // Document templates and their categories
        On(app, "POST", "templates", c => Search(Of("templates"), c.Obj, Slim));
        On(app, "POST", "templates/categories", c => Search(Of("categories"), c.Obj, Clone));

        // Accounts
        On(app, "POST", "accounts", c => Search(Of("accounts"), c.Obj, Slim));
        On(app, "GET", "accounts/{id}", c => Clone(Get("accounts", c["id"], "Account")));
        On(app, "POST", "accounts/new", c => c.Obj == null ? Blank("accounts") : Clone(Add("accounts", c.Obj)));
        On(app, "PUT", "accounts/{id}", c => Replace("accounts", c["id"], c.Need, "Account") != null);

        // Payments: a charge needs the card token; a refund is a new Refund entry for the charge.
        On(app, "POST", "payments", c =>
        {
            var p = c.Need;
            Get("requisitions", Str(p, "SourceId"), "Requisition");
            if (string.IsNullOrEmpty(Str(p, "Token"))) return Paid(false, "missing_payment_method");
            if (Dec(p, "Amount") <= 0) return Paid(false, "invalid_amount");
            (p["Id"], p["PaymentType"], p["Status"], p["CreatedDate"]) = (NewId(), 0, "succeeded", Now());
            if (Unset(p, "Currency")) p["Currency"] = "cad";
            Add("payments", p);
            return Paid(true, "succeeded");
        });
        On(app, "POST", "payments/search", c => Search(Of("payments"), c.Obj, Clone));
        On(app, "DELETE", "payments/{id}", c =>
        {
            var p = Get("payments", c["id"], "Payment");
            var id = Str(p, "Id");
            if (Int(p, "PaymentType") != 0) return Paid(false, "not_a_charge");
            if (Of("payments").Any(x => Same(Str(x, "RefundOfId"), id))) return Paid(false, "already_refunded");
            var r = Clone(p);
            r.Remove("Token");
            (r["Id"], r["PaymentType"], r["RefundOfId"], r["Status"], r["CreatedDate"]) = (NewId(), 1, id, "succeeded", Now());
            Add("payments", r);
            return Paid(true, "succeeded");
        });

        // E-mail is recorded in the "emails" collection, not sent.
        On(app, "POST", "email/send", c => { var m = Clone(c.Need); m["SentDate"] = Now(); Add("emails", m); return true; });
        On(app, "POST", "email/send/template", c =>
        {
            var name = Str(c.Need["Template"], "Name");
            var t = Of("emailtemplates").FirstOrDefault(x => Same(Str(x, "Name"), name)) ?? throw new ApiError(404, $"E-mail template '{name}' was not found.");
            if (c.Obj["ToAddresses"] is not JsonArray to || to.Count == 0) throw new ApiError(400, "At least one recipient is required.");
            string subject = Str(t, "Subject") ?? "", body = Str(t, "Body") ?? "";
            foreach (var f in (c.Obj["ContentFields"] as JsonArray ?? new()).OfType<JsonObject>())
                if (!string.IsNullOrEmpty(Str(f, "Name")))
                    (subject, body) = (subject.Replace(Str(f, "Name"), Str(f, "Value")), body.Replace(Str(f, "Name"), Str(f, "Value")));
            Add("emails", new JsonObject(Opt) { ["Template"] = name, ["ToAddresses"] = to.DeepClone(), ["Subject"] = subject, ["Body"] = body, ["SentDate"] = Now() });
            return true;
        });

        // My files. A file built from a template alone is not stored until MyFiles/new.
        On(app, "POST", "myfiles", c => Search(Of("myfiles"), c.Obj, Slim));
        On(app, "GET", "myfiles/{id}", c => Clone(Get("myfiles", c["id"], "File")));
        On(app, "POST", "myfiles/new", c => Clone(Add("myfiles", c.Need)));
        On(app, "POST", "myfiles/create/{templateId}", c => FileFrom(c["templateId"], c));
        On(app, "PUT", "myfiles/{id}", c =>
        {
            var f = c.Need;
            if (Int(f, "Status") >= 1 && Unset(f, "SignedDate")) f["SignedDate"] = Now();
            if (Int(f, "Status") == 3 && Unset(f, "CompletedDate")) (f["CompletedDate"], f["CompletedById"]) = (Now(), c.MeId);
            (f["ModifiedDate"], f["ModifiedById"]) = (Now(), c.MeId);
            return Replace("myfiles", c["id"], f, "File") != null;
        });

        // Invoices
        On(app, "POST", "invoices", c => Search(Of("invoices"), c.Obj, Clone));

        app.MapFallback((HttpContext h) => Results.Text(Error($"No route {h.Request.Method} {h.Request.Path}."), "application/json; charset=utf-8", null, 404));
    }
}
