// Stand-in for the site's API server, which is not part of this repository. It keeps every record
// in memory (nothing survives a restart), answers the "api/..." paths that the client's pages call,
// and serves the built client, so that one command starts the whole site.
using System.Xml.Linq;
using WelriTor.Server;
using WelriTor.Shared;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
var app = builder.Build();

var airdrops = new Store<AirdropModel>(a => a.PK_Airdrop, (a, key) => a.PK_Airdrop = key);
var fundingRounds = new Store<FundingRoundModel>(f => f.PK_FundingRound, (f, key) => f.PK_FundingRound = key);
var carouselItems = new Store<CarouselItemModel>(c => c.Id, (c, key) => c.Id = key);
// CreatedAt is set by the first save and kept by later ones; the credentials are not stored.
var dailyTasks = new Store<DailyTaskModel>(t => t.PkDailyTask, (t, key) => t.PkDailyTask = key, (t, stored) =>
{
    t.CreatedAt = stored?.CreatedAt ?? DateTime.UtcNow;
    t.Username = t.Password = string.Empty;
});
var articles = new Store<ArticleModel>(a => a.PK_Article, (a, key) => a.PK_Article = key, (a, stored) =>
{
    a.CreatedAt = stored?.CreatedAt ?? DateTime.UtcNow;
    a.Username = a.Password = string.Empty;
});

// Daily tasks and articles carry the admin's username and password.
bool IsAdmin(string username, string password) =>
    username == app.Configuration["Admin:Username"] && password == app.Configuration["Admin:Password"];

// Each <item> of the RSS feed named by the NewsFeed setting (a file path or URL), in feed order.
List<RssNewsItem> ReadNews()
{
    var feed = app.Configuration["NewsFeed"];
    if (string.IsNullOrEmpty(feed)) return new();
    return XDocument.Load(feed).Descendants("item").Select(item => new RssNewsItem
    {
        Title = (string?)item.Element("title") ?? string.Empty,
        Description = (string?)item.Element("description") ?? string.Empty,
        Link = (string?)item.Element("link") ?? string.Empty,
    }).ToList();
}

// GET by key, Insert and Update of one kind of record; each save answers the record's key.
void MapRecords<T>(string find, string insert, string update, Store<T> store, Func<T, bool>? allowed = null) where T : class
{
    allowed ??= _ => true;
    app.MapGet(find, (int id) => store.Find(id) is { } item ? Results.Ok(item) : Results.NotFound());
    app.MapPost(insert, (T item) => allowed(item) ? Results.Ok(store.Insert(item)) : Results.Unauthorized());
    app.MapPost(update, (T item) => !allowed(item) ? Results.Unauthorized()
        : store.Update(item) is { } key ? Results.Ok(key) : Results.NotFound());
}

app.MapGet("api/airdrops/all", () => airdrops.All());
MapRecords("api/airdrops/{id:int}", "api/airdrops/Insert", "api/airdrops/Update", airdrops);

app.MapGet("api/dailytasks/all", () => dailyTasks.All());
MapRecords("api/dailytasks/{id:int}", "api/dailytasks/Insert", "api/dailytasks/Update", dailyTasks,
    t => IsAdmin(t.Username, t.Password));

app.MapGet("api/fundingrounds/all", () => fundingRounds.All());
MapRecords("api/fundingrounds/{id:int}", "api/fundingrounds/Insert", "api/fundingrounds/Update", fundingRounds);

app.MapGet("api/index/CarouselAll", () => carouselItems.All());
MapRecords("api/index/carouselitem/{id:int}", "api/index/InsertCarousel", "api/index/UpdateCarousel", carouselItems);

app.MapGet("api/articles/all/{type}", (string type) =>
    articles.All().Where(a => string.Equals(a.TypeArticle, type, StringComparison.OrdinalIgnoreCase)));
MapRecords("api/articles/{id:int}", "api/articles/Insert", "api/articles/Update", articles,
    a => IsAdmin(a.Username, a.Password));

app.MapGet("api/index/news", ReadNews);
app.MapGet("api/index/AllDataTop5", () => new WelriTor.Client.Pages.Index.AllDataResponse
{
    CarouselItems = carouselItems.All(),
    Airdrops = airdrops.All().Take(5),
    DailyTasks = dailyTasks.All().Take(5),
    FundingRounds = fundingRounds.All().Take(5),
    RssNewsItem = ReadNews().Take(5),
});

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();
app.MapFallbackToFile("index.html");

app.Run();

public partial class Program { }
