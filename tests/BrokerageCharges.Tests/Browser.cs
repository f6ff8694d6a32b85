global using Xunit;
using System.Net;
using System.Text.RegularExpressions;
using Npgsql;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One browser session on the started site: its cookie, the page it holds and that page's form.</summary>
sealed class Browser
{
    readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080/"),
        Timeout = TimeSpan.FromMinutes(2),
    };
    string url = "";

    public string Html { get; private set; } = "";
    public string? RedirectedTo { get; private set; }

    /// <summary>Signs in through the sign-in stand-in and follows it to the charges page of id.</summary>
    public static async Task<Browser> SignIn(string id, string segmentName = "NSE-CM", int lastSegment = 1, int exchangeSegment = 1)
    {
        var b = new Browser();
        await b.Open($"SignIn.aspx?userid=1&LastCompany=COR0000001&userlastsegment={lastSegment}&SegmentName={segmentName}" +
                     $"&ExchangeSegmentID={exchangeSegment}&KeyVal1={id.Split('/')[^1]}&id={Uri.EscapeDataString(id)}");
        return b;
    }

    public async Task Open(string path)
    {
        RedirectedTo = null;
        var response = await http.GetAsync(path);
        while (response.StatusCode == HttpStatusCode.Found)
        {
            path = RedirectedTo = response.Headers.Location!.OriginalString.TrimStart('/');
            response = await http.GetAsync(path);
        }
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        url = path;
        Html = await response.Content.ReadAsStringAsync();
    }

    /// <summary>The hidden fields of the page's form, as the browser posts them.</summary>
    public Dictionary<string, string> Form() =>
        Regex.Matches(Html, "<input type=\"hidden\"[^>]*>").Select(m => m.Value)
            .Where(i => i.Contains("name=\""))
            .ToDictionary(i => Attribute(i, "name")!, i => WebUtility.HtmlDecode(Attribute(i, "value") ?? ""));

    /// <summary>Posts the form back with the Save button, after changing the given fields.</summary>
    public async Task Save(Dictionary<string, string>? changes = null)
    {
        var form = Form();
        foreach (var c in changes ?? []) form[c.Key] = c.Value;
        form["btnSave"] = "Save";
        var response = await http.PostAsync(url, new FormUrlEncodedContent(form));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Html = await response.Content.ReadAsStringAsync();
    }

    /// <summary>An ASP.NET client callback of a control, as its PerformCallback(arg) sends it; returns the result.</summary>
    public async Task<string> Callback(string control, string arg)
    {
        var form = Form();
        form["__CALLBACKID"] = control;
        form["__CALLBACKPARAM"] = arg;
        var response = await http.PostAsync(url, new FormUrlEncodedContent(form));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>The value a combo box posts back.</summary>
    public string Value(string combo) => Attribute(Regex.Match(Html, $"<input [^>]*name=\"{combo}\"[^>]*>").Value, "value")!;

    public bool Disabled(string combo) =>
        Regex.Match(Html, $"<select id=\"{combo}\"[^>]*>").Value.Contains("disabled=\"disabled\"");

    static string? Attribute(string tag, string name)
    {
        var m = Regex.Match(tag, $" {name}=\"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : null;
    }
}

/// <summary>The database behind the SQL Server stand-in, for the rows a test owns and checks.</summary>
static class Db
{
    const string ConnectionString = "Host=/var/run/postgresql;Database=brokerage";

    /// <summary>A plan of the test's own, from 2026-04-01 unless told, with the given charges saved (type, basis, group).</summary>
    public static void Plan(int id, params (string Type, int Basis, string Group)[] charges) => Plan(id, new DateTime(2026, 4, 1), charges);

    public static void Plan(int id, DateTime from, params (string Type, int Basis, string Group)[] charges)
    {
        Delete(id);
        Execute("insert into config_brokeragemain values (@id, @from)", ("id", id), ("from", from));
        foreach (var c in charges)
            Execute("insert into config_chargesetup (chargesetup_mainid, chargesetup_chargetype, chargesetup_chargebasis, chargesetup_chargegroup) " +
                    "values (@id, @type, @basis, @group)", ("id", id), ("type", c.Type), ("basis", c.Basis), ("group", c.Group));
    }

    public static void Delete(int id)
    {
        Execute("delete from config_chargesetup where chargesetup_mainid = @id", ("id", id));
        Execute("delete from config_brokeragemain where brokeragemain_id = @id", ("id", id));
    }

    /// <summary>The plan's saved charges: type to "basis/group", the basis empty when NULL.</summary>
    public static Dictionary<string, string> Charges(int id)
    {
        using var con = new NpgsqlConnection(ConnectionString);
        con.Open();
        using var cmd = new NpgsqlCommand("select chargesetup_chargetype, chargesetup_chargebasis, trim(chargesetup_chargegroup) " +
                                          "from config_chargesetup where chargesetup_mainid = @id", con);
        cmd.Parameters.AddWithValue("id", id);
        using var r = cmd.ExecuteReader();
        var charges = new Dictionary<string, string>();
        while (r.Read())
            charges[r.GetString(0)] = (r.IsDBNull(1) ? "" : r.GetInt32(1).ToString()) + "/" + r.GetString(2);
        return charges;
    }

    static void Execute(string sql, params (string Name, object Value)[] parameters)
    {
        using var con = new NpgsqlConnection(ConnectionString);
        con.Open();
        using var cmd = new NpgsqlCommand(sql, con);
        foreach (var p in parameters) cmd.Parameters.AddWithValue(p.Name, p.Value);
        cmd.ExecuteNonQuery();
    }
}
