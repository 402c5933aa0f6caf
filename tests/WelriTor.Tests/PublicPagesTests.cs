/*
 * Renders the public pages with records seeded through the API and checks what each page shows:
 * newest-first order, the home page's five-item limits, title slugs in links, placeholder images,
 * truncated bodies, word filters and utm_source tags on outgoing links. Every test hosts its own
 * empty API and news feed file, so keys start at 1 and the news list is empty unless SetNews
 * writes items.
 */
using WelriTor.Client.Pages;
using WelriTor.Client.Pages.components;
using Home = WelriTor.Client.Pages.Index;

namespace WelriTor.Tests;

public class PublicPagesTests : SiteTest
{
    /// <summary>
    /// Article and daily task saves are refused without the admin credentials, so both helpers
    /// include them.
    /// </summary>
    private static ArticleModel Article(string title, string type, string body) =>
        new() { Title = title, TypeArticle = type, BodyHtml = body, Username = AdminUser, Password = AdminPassword };

    private static DailyTaskModel Task(string title, string description, string url) =>
        new() { Title = title, Description = description, ExternalUrl = url, Username = AdminUser, Password = AdminPassword };

    [Fact]
    public async Task Home_lists_the_five_newest_records_and_the_news()
    {
        // Six airdrops get keys 1 to 6, and the home endpoint takes the first five of the
        // newest-first list.
        for (var i = 1; i <= 6; i++)
            await Insert("api/airdrops/Insert", new AirdropModel { Title = "Drop " + i });
        await Insert("api/dailytasks/Insert", Task("Swap daily", "swap", "https://task.example"));
        await Insert("api/fundingrounds/Insert", new FundingRoundModel { Title = "Seed round", ShortDescription = "$5M" });
        SetNews(("Bitcoin moves", "https://news.example/btc?utm_source=rss"));

        var page = Render<Home>();

        page.WaitForAssertion(() => Assert.Contains("Seed round", page.Markup));
        // Hence the links run from 6 down to 2, with Drop 1 left out.
        Assert.Equal(new[] { "/airdrop/6", "/airdrop/5", "/airdrop/4", "/airdrop/3", "/airdrop/2" },
            page.FindAll("a[href^='/airdrop/']").Select(a => a.GetAttribute("href")));
        Assert.Contains("Swap daily", page.Markup);
        // The page replaces the news link's utm_source value instead of keeping rss.
        Assert.Equal("Bitcoin moves", page.Find("a[href='https://news.example/btc?utm_source=tokenharvest.example'] h6").TextContent);
    }

    [Fact]
    public async Task Airdrops_shows_a_card_linking_to_each_airdrop_or_says_there_are_none()
    {
        var empty = Render<Airdrops>();
        // Rendered before any insert, the page shows its no-airdrops text.
        empty.WaitForAssertion(() => Assert.Contains("No airdrops available at the moment.", empty.Markup));

        await Insert("api/airdrops/Insert", new AirdropModel { Title = "Big Drop", Description = "Claim now" });
        var page = Render<Airdrops>();

        // The link ends in a slug of the title: Big Drop becomes big-drop.
        page.WaitForAssertion(() => Assert.Equal("/airdrop/1/big-drop", page.Find(".card a").GetAttribute("href")));
        // An empty ImagePath shows the placeholder image.
        Assert.Equal("assets/img/template/500x250.png", page.Find(".card img").GetAttribute("src"));
        Assert.Equal("Claim now", page.Find(".card-text").TextContent);
    }

    [Fact]
    public async Task Airdrop_details_shows_the_title_image_and_description()
    {
        var id = await Insert("api/airdrops/Insert", new AirdropModel { Title = "Big Drop", Description = "Claim now", ImagePath = "drop.png" });

        // The page takes the key as its PK_Airdrop parameter and loads that record.
        var page = Render<AirdropDetails>(p => p.Add(x => x.PK_Airdrop, id));

        page.WaitForAssertion(() => Assert.Equal("Big Drop", page.Find("h1").TextContent));
        Assert.Equal("drop.png", page.Find("img").GetAttribute("src"));
        Assert.Equal("Claim now", page.Find("p.text-muted").TextContent);
    }

    [Fact]
    public async Task Articles_lists_type_articles_only_with_the_body_cut_at_50_words()
    {
        // The body is sixty words, w1 to w60, so a 50-word cut ends at w50 followed by the
        // ellipsis.
        var body = string.Join(" ", Enumerable.Range(1, 60).Select(i => "w" + i));
        var id = await Insert("api/articles/Insert", Article("Guide", "Articles", body));
        // This FAQ article must not appear, because the page lists only the Articles type.
        await Insert("api/articles/Insert", Article("What is gas", "FAQ", "Fees"));

        var page = Render<ArticlesList>();

        page.WaitForAssertion(() => Assert.Single(page.FindAll(".card")));
        Assert.Equal("Guide", page.Find($"a[href='/article/{id}/guide']").TextContent);
        Assert.EndsWith(" w49 w50...", page.Find("p.text-muted").TextContent);
        // The server has just set CreatedAt, so the article is badged New.
        Assert.Equal("New", page.Find(".badge").TextContent);
    }

    [Fact]
    public async Task Article_details_shows_the_title_image_and_body_html()
    {
        var article = Article("Stay safe", "Security", "<b>Use 2FA</b>");
        article.ImagePath = "assets/img/template/articles/1200x500/1.jpeg";
        var id = await Insert("api/articles/Insert", article);

        var page = Render<ArticleDetails>(p => p.Add(x => x.PK_Article, id));

        page.WaitForAssertion(() => Assert.Equal("Stay safe", page.Find("h1").TextContent));
        Assert.Equal(article.ImagePath, page.Find("img").GetAttribute("src"));
        // The body is rendered as HTML, so a real <b> element exists rather than escaped text.
        Assert.Equal("Use 2FA", page.Find("p.text-muted b").TextContent);
    }

    [Fact]
    public async Task Daily_tasks_filter_keeps_the_tasks_with_the_chosen_word()
    {
        await Insert("api/dailytasks/Insert", Task("Swap", "Swap tokens", "https://a.example/?ref=1"));
        await Insert("api/dailytasks/Insert", Task("Bridge", "Bridge tokens", "https://b.example"));

        var page = Render<DailyTasks>();

        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".card").Count));
        // The filter offers an empty choice, then the distinct words of the tasks, upper-cased and
        // sorted.
        Assert.Equal(new[] { "", "BRIDGE", "SWAP", "TOKENS" }, page.FindAll("option").Select(o => o.GetAttribute("value")));
        await page.Find("select").EnterAsync("SWAP");
        var card = Assert.Single(page.FindAll(".card"));
        // The link already has a query, so utm_source is joined with &.
        Assert.Equal("https://a.example/?ref=1&utm_source=portal.example", card.QuerySelector("a")!.GetAttribute("href"));
        Assert.Equal("New", card.QuerySelector(".bg-success")!.TextContent);
        // Choosing the empty option removes the filter.
        await page.Find("select").EnterAsync("");
        Assert.Equal(2, page.FindAll(".card").Count);
    }

    [Fact]
    public async Task Funding_rounds_show_the_image_or_a_placeholder_and_tagged_links()
    {
        await Insert("api/fundingrounds/Insert", new FundingRoundModel { Title = "Seed", ExternalUrl = "https://fund.example" });
        await Insert("api/fundingrounds/Insert", new FundingRoundModel { Title = "Series A", ShortDescription = "$9M", ImagePath = "a.png", ExternalUrl = "https://fund.example/?id=2" });

        var page = Render<FundingRounds>();

        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("img").Count));
        // Newest first: Series A with its own image, then Seed with the placeholder.
        Assert.Equal(new[] { "a.png", "assets/img/template/500x250.png" }, page.FindAll("img").Select(i => i.GetAttribute("src")));
        // A URL that has a query gets &utm_source; one without gets ?utm_source appended directly.
        Assert.Equal(new[] { "https://fund.example/?id=2&utm_source=portal.example", "https://fund.example?utm_source=portal.example" },
            page.FindAll("a[target='_blank']").Select(a => a.GetAttribute("href")));
        Assert.Equal("$9M", page.Find(".funding-round-badge").TextContent);
    }

    [Fact]
    public void News_lists_the_feed_items_with_the_tracking_tag_rewritten()
    {
        // The first link carries utm_source, which the page rewrites; the second has none and
        // stays as written.
        SetNews(("Bitcoin moves", "https://news.example/btc?utm_source=rss"), ("Plain", "https://news.example/plain"));

        var page = Render<NewsList>();

        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".card").Count));
        Assert.Equal(new[] { "https://news.example/btc?utm_source=tokenharvest.example", "https://news.example/plain" },
            page.FindAll(".card-title a").Select(a => a.GetAttribute("href")));
        // SetNews writes each description as About followed by the title.
        Assert.Equal("About Bitcoin moves", page.Find(".card p").TextContent);
    }

    [Fact]
    public void News_says_when_the_feed_has_no_items()
    {
        // The constructor wrote a feed with no items, so the page shows its empty text.
        var page = Render<NewsList>();
        page.WaitForAssertion(() => Assert.Contains("No items available at the moment.", page.Markup));
    }

    [Fact]
    public void Security_page_shows_its_tips() =>
        Assert.Contains("Prioritize Your Security!", Render<CryptoSecurity>().Find("h2").TextContent);

    [Fact]
    public void Contacts_page_shows_its_heading() =>
        Assert.Equal("Contacts", Render<Contacts>().Find("h3").TextContent);

    [Fact]
    public void Heart_grows_and_turns_from_light_blue_to_red_with_each_click()
    {
        var heart = Render<HeartButton>();
        // Before any click the heart has size 1 and its starting colour.
        Assert.Equal("--heart-size: 1; --heart-color: rgb(173, 216, 230);", heart.Find("button").GetAttribute("style"));

        heart.Find("button").Click();
        // One click raises the size by 0.1 and moves the colour toward red.
        Assert.Equal("--heart-size: 1.1; --heart-color: rgb(181, 194, 206);", heart.Find("button").GetAttribute("style"));

        // After twelve clicks in all, the colour has reached pure red.
        for (var i = 0; i < 11; i++) heart.Find("button").Click();
        Assert.EndsWith("--heart-color: rgb(255, 0, 0);", heart.Find("button").GetAttribute("style"));
    }
}
