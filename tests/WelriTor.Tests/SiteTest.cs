using System.Xml.Linq;
using AngleSharp.Dom;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace WelriTor.Tests;

/// <summary>
/// Renders the client's pages with bUnit against the API stand-in, hosted in memory with its own
/// empty data and news feed file for each test.
/// </summary>
public abstract class SiteTest : BunitContext
{
    /// <summary>The admin username and password in the stand-in's appsettings.json.</summary>
    protected const string AdminUser = "admin", AdminPassword = "change-me";

    private readonly string newsFeed = Path.GetTempFileName();
    protected readonly WebApplicationFactory<Program> site;
    protected readonly HttpClient Api;

    protected SiteTest()
    {
        SetNews();
        site = new WebApplicationFactory<Program>().WithWebHostBuilder(host => host.UseSetting("NewsFeed", newsFeed));
        Api = site.CreateClient();
        Services.AddSingleton(Api);
        JSInterop.Mode = JSRuntimeMode.Loose;
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
    }

    protected async Task<int> Insert<T>(string path, T record)
    {
        var response = await Api.PostAsJsonAsync(path, record);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<int>();
    }

    protected Task<List<T>?> All<T>(string path) => Api.GetFromJsonAsync<List<T>>(path);

    /// <summary>Writes the RSS feed that the stand-in reads: an item for each (title, link).</summary>
    protected void SetNews(params (string Title, string Link)[] items) =>
        new XElement("rss", new XElement("channel", items.Select(item => new XElement("item",
            new XElement("title", item.Title), new XElement("description", "About " + item.Title),
            new XElement("link", item.Link))))).Save(newsFeed);

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            site.Dispose();
            File.Delete(newsFeed);
        }
        base.Dispose(disposing);
    }
}

internal static class ElementExtensions
{
    /// <summary>Raises the change event that entering this value in the browser raises, and waits for its handler.</summary>
    public static Task EnterAsync(this IElement element, string value) =>
        element.ChangeAsync(new ChangeEventArgs { Value = value });
}
