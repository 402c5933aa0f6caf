/*
 * Exercises the admin forms and lists with bUnit against an in-memory API that each test hosts
 * afresh, so stores start empty and the first record of a kind gets key 1. Forms are filled by
 * raising change events and then submitted. Assert.Single on a list after a second submit shows
 * that the submit went to Update rather than inserting again. Editor calls are checked through the
 * JS invocations that loose interop records.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using WelriTor.Client.Pages.admin;

namespace WelriTor.Tests;

public class AdminPagesTests : SiteTest
{
    [Fact]
    public void Admin_links_the_five_lists()
    {
        var page = Render<Admin>();
        // Assert.Equal on the sequence fixes both order and count, so any extra link on the page
        // fails the test.
        Assert.Equal(new[] { "/airdropslist", "/dailytaskslist", "/FundingRoundsList", "/carouselslist", "/articleslist" },
            page.FindAll("a").Select(a => a.GetAttribute("href")));
    }

    [Fact]
    public async Task Airdrop_form_creates_an_airdrop_that_the_list_links_to_its_form()
    {
        // Without an id the model keeps key 0, so the submit posts to Insert.
        var form = Render<AirdropForm>();
        await form.Find("#title").EnterAsync("Big Drop");
        await form.Find("#description").EnterAsync("Claim now");
        await form.Find("form").SubmitAsync();
        Assert.Equal("Operation successful!", form.Find(".alert-success").TextContent.Trim());

        var list = Render<AirdropsList>();
        list.WaitForAssertion(() => Assert.Equal("Big Drop", list.Find("h4").TextContent));
        // This test's store starts empty, so the first airdrop gets key 1 and the list links to
        // /airdropform/1.
        Assert.Equal("/airdropform/1", list.Find("a[target='_blank']").GetAttribute("href"));
    }

    [Fact]
    public async Task Airdrop_form_loads_an_airdrop_and_saves_a_change_as_an_update()
    {
        // Seeding goes straight through the API, so the form starts from a stored record whose key
        // is above 0.
        var id = await Insert("api/airdrops/Insert", new AirdropModel { Title = "Big Drop" });
        var form = Render<AirdropForm>(p => p.Add(x => x.id, id));
        // The form loads the record asynchronously, so the test waits until the button reads
        // Update before reading the title field.
        form.WaitForAssertion(() => Assert.Equal("Update", form.Find("button").TextContent));
        Assert.Equal("Big Drop", form.Find("#title").GetAttribute("value"));

        await form.Find("#imagePath").EnterAsync("drop.png");
        await form.Find("form").SubmitAsync();

        // A single stored record carrying the new image path proves the save went to Update and
        // replaced the loaded record.
        Assert.Equal("drop.png", Assert.Single((await All<AirdropModel>("api/airdrops/all"))!).ImagePath);
    }

    [Fact]
    public async Task Daily_task_form_refuses_a_wrong_password_then_creates_and_updates()
    {
        // The daily task endpoints check the username and password against the server's admin
        // configuration.
        var form = Render<DailyTasksForm>();
        await form.Find("#title").EnterAsync("Swap daily");
        await form.Find("#username").EnterAsync(AdminUser);
        await form.Find("#password").EnterAsync("wrong");
        await form.Find("form").SubmitAsync();
        // A wrong password gets Unauthorized, which the form reports as the error alert.
        Assert.Equal("An error occurred. Please try again.", form.Find(".alert-danger").TextContent.Trim());
        Assert.Empty((await All<DailyTaskModel>("api/dailytasks/all"))!);

        await form.Find("#password").EnterAsync(AdminPassword);
        // The update below still passes the check because the form sends the entered credentials
        // again, while the server blanks them only in its stored copy.
        await form.Find("form").SubmitAsync();
        Assert.Equal("Operation successful!", form.Find(".alert-success").TextContent.Trim());
        Assert.Equal("Update", form.Find("button").TextContent);

        await form.Find("#title").EnterAsync("Swap twice");
        await form.Find("form").SubmitAsync();
        var task = Assert.Single((await All<DailyTaskModel>("api/dailytasks/all"))!);
        Assert.Equal("Swap twice", task.Title);

        var list = Render<DailyTasksList>();
        // The server set CreatedAt on the first save, and the list marks this fresh task as New.
        list.WaitForAssertion(() => Assert.Equal("Swap twice", list.Find("a[href='/dailytaskform/1']").TextContent));
        Assert.Equal("New", list.Find(".bg-success").TextContent);
    }

    [Fact]
    public async Task Funding_round_form_loads_a_round_and_saves_the_chosen_image_as_an_update()
    {
        var id = await Insert("api/fundingrounds/Insert", new FundingRoundModel { Title = "Seed" });
        var form = Render<FundingRoundForm>(p => p.Add(x => x.id, id));
        form.WaitForAssertion(() => Assert.Equal("Seed", form.Find("#title").GetAttribute("value")));

        // Choosing an image in the select copies its path into the #imagePath field, which is
        // checked before submitting.
        await form.Find("#imageSelect").EnterAsync("assets/img/template/fundingrounds/500x250/2.jpeg");
        Assert.Equal("assets/img/template/fundingrounds/500x250/2.jpeg", form.Find("#imagePath").GetAttribute("value"));
        await form.Find("form").SubmitAsync();

        var round = Assert.Single((await All<FundingRoundModel>("api/fundingrounds/all"))!);
        Assert.Equal("assets/img/template/fundingrounds/500x250/2.jpeg", round.ImagePath);
        var list = Render<FundingRoundsList>();
        list.WaitForAssertion(() => Assert.Equal(round.ImagePath, list.Find($"a[href='/fundingroundform/{id}'] img").GetAttribute("src")));
    }

    [Fact]
    public async Task Funding_round_form_creates_then_updates_the_same_round()
    {
        // The first submit inserts, and the button then reads Update, showing that the form kept
        // the key it was answered.
        var form = Render<FundingRoundForm>();
        await form.Find("#title").EnterAsync("Seed");
        await form.Find("form").SubmitAsync();
        Assert.Equal("Update", form.Find("button").TextContent);
        await form.Find("#title").EnterAsync("Series A");
        await form.Find("form").SubmitAsync();

        Assert.Equal("Series A", Assert.Single((await All<FundingRoundModel>("api/fundingrounds/all"))!).Title);
    }

    [Fact]
    public async Task Carousel_form_creates_an_item_with_its_position_then_updates_it()
    {
        var form = Render<CarouselItemForm>();
        await form.Find("#title").EnterAsync("Banner");
        await form.Find("#imageSelect").EnterAsync("assets/img/carousel/1.jpg?r1");
        // The position is entered as text and must reach the store as the integer 2.
        await form.Find("#carouselPosition").EnterAsync("2");
        await form.Find("form").SubmitAsync();
        await form.Find("#title").EnterAsync("Banner 2");
        await form.Find("form").SubmitAsync();

        var item = Assert.Single((await All<CarouselItemModel>("api/index/CarouselAll"))!);
        Assert.Equal(("Banner 2", "assets/img/carousel/1.jpg?r1", 2), (item.Title, item.ImagePath, item.CarouselPosition));
        var list = Render<CarouselList>();
        list.WaitForAssertion(() => Assert.Equal("Banner 2", list.Find($"a[href='/carouselitemform/{item.Id}'] + div h4").TextContent));
    }

    [Fact]
    public void A_form_for_an_unknown_key_goes_back_home()
    {
        // Every store starts empty, so key 42 is not found, the API answers 404, and the form
        // navigates to the root.
        var form = Render<CarouselItemForm>(p => p.Add(x => x.id, 42));
        var navigation = Services.GetRequiredService<NavigationManager>();
        form.WaitForAssertion(() => Assert.Equal("http://localhost/", navigation.Uri));
    }

    [Fact]
    public void A_form_without_a_title_is_not_sent()
    {
        var form = Render<DailyTasksForm>();
        // Title is the only required field, so an empty form yields exactly one matching
        // validation element and sends no request.
        form.Find("form").Submit();
        Assert.Single(form.FindAll(".validation-message, .validation-errors li"));
        Assert.Empty(form.FindAll(".alert"));
    }

    [Fact]
    public async Task Article_form_saves_the_editor_body_then_updates_it_and_loads_it_back()
    {
        var form = Render<ArticleForm>();
        await form.Find("#title").EnterAsync("Stay safe");
        await form.Find("#username").EnterAsync(AdminUser);
        await form.Find("#password").EnterAsync(AdminPassword);
        // Calling UpdateHtmlContent on the component sets the body that the next submit sends.
        await form.InvokeAsync(() => form.Instance.UpdateHtmlContent("<p>Use 2FA</p>"));
        await form.Find("form").SubmitAsync();
        Assert.Equal("Update", form.Find("button").TextContent);

        await form.InvokeAsync(() => form.Instance.UpdateHtmlContent("<p>Use 2FA and a hardware key</p>"));
        await form.Find("form").SubmitAsync();
        // The list filters by TypeArticle ignoring case, so the form must have saved the type
        // Articles for the article to appear here.
        var article = Assert.Single((await All<ArticleModel>("api/articles/all/Articles"))!);
        Assert.Equal("<p>Use 2FA and a hardware key</p>", article.BodyHtml);

        var edit = Render<ArticleForm>(p => p.Add(x => x.id, article.PK_Article));
        // On loading, the form passes the stored body to the element named editor through
        // quillInterop.setHtmlContent.
        edit.WaitForAssertion(() => Assert.Contains(JSInterop.Invocations["quillInterop.setHtmlContent"],
            call => call.Arguments.SequenceEqual(new object[] { "editor", article.BodyHtml })));
    }

    [Fact]
    public async Task Article_form_makes_the_editor_anew_when_the_article_arrives_after_it()
    {
        // The record is seeded through the undelayed client, before the slow one is registered.
        var id = await Insert("api/articles/Insert", new ArticleModel { Title = "Late", BodyHtml = "<p>Slow</p>", Username = AdminUser, Password = AdminPassword });
        // Registered after the constructor's client, this delayed HttpClient is the one the form
        // resolves.
        Services.AddSingleton(site.CreateDefaultClient(new LateAnswers()));

        var form = Render<ArticleForm>(p => p.Add(x => x.id, id));
        // Because the answer arrives late, the editor is set up twice: once before the article
        // arrives and again after it.
        form.WaitForAssertion(() => Assert.Equal(2, JSInterop.Invocations["quillInterop.initializeQuill"].Count));
        // The first editor is destroyed exactly once.
        Assert.Single(JSInterop.Invocations["quillInterop.destroyQuill"]);
        Assert.Equal(new object[] { "editor", "<p>Slow</p>" }, JSInterop.Invocations["quillInterop.setHtmlContent"].Last().Arguments);
    }

    /// <summary>Answers each request after the article form's fixed wait for its editor.</summary>
    private class LateAnswers : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            await Task.Delay(3000, cancellationToken);
            return await base.SendAsync(request, cancellationToken);
        }
    }

    [Fact]
    public async Task Article_list_shows_the_articles_of_the_chosen_type()
    {
        // Both saves carry the admin credentials, which the article endpoints require.
        await Insert("api/articles/Insert", new ArticleModel { Title = "Guide", TypeArticle = "Articles", Username = AdminUser, Password = AdminPassword });
        var faq = await Insert("api/articles/Insert", new ArticleModel { Title = "What is gas", TypeArticle = "FAQ", Username = AdminUser, Password = AdminPassword });

        var list = Render<ArticleList>();
        list.WaitForAssertion(() => Assert.Equal("Guide", list.Find(".card-title").TextContent));

        await list.Find("#articleType").EnterAsync("FAQ");
        list.WaitForAssertion(() => Assert.Equal("What is gas", list.Find(".card-title").TextContent));
        Assert.Single(list.FindAll(".card"));
        Assert.Equal($"/articleform/{faq}", list.Find(".card a").GetAttribute("href"));
    }
}
