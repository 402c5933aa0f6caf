/*
 * Admin page that lists article cards filtered by type. On load it fills the fixed type list,
 * selects the first entry and fetches that type's articles; changing the select stores the new
 * type and fetches again. Rendering shows Loading while articles is null, a notice for an empty
 * result, and otherwise one card per article. Each card opens ArticleForm for that article in a
 * new tab.
 */
using WelriTor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Net.Http.Json;

namespace WelriTor.Client.Pages.admin;
[Route("/articleslist")]
public class ArticleList : ComponentBase
{
    [Inject] private HttpClient Http { get; set; }

    /// <summary>
    /// Null until a fetch succeeds. The catch in LoadArticlesAsync never assigns it, so if the
    /// first fetch fails the page keeps showing Loading.
    /// </summary>
    private IEnumerable<ArticleModel> articles;
    private List<string> articleTypes = new();
    /// <summary>
    /// Forms the request URL. It starts as the first entry of articleTypes and then follows the
    /// select.
    /// </summary>
    private string selectedType;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "py-5");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "container");
        builder.AddMarkupContent(4, "<div class=\"row mb-5\"><div class=\"col-md-8 col-xl-6 text-center mx-auto\"><h2 class=\"fw-bold\">Articles</h2>\r\n                <a href=\"/articleform/\" class=\"btn btn-primary mt-3\">Add new Article</a></div></div>\r\n\r\n        ");

        // Type filter
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row mb-4");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-md-8 col-xl-6 mx-auto");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "form-group");
        builder.AddMarkupContent(11, "<label for=\"articleType\" class=\"form-label\">Filter by Type</label>\r\n                    ");
        builder.OpenElement(12, "select");
        builder.AddAttribute(13, "id", "articleType");
        builder.AddAttribute(14, "class", "form-select");
        // A plain handler, not a binding. The visible choice comes from the selected attribute on
        // each option.
        builder.AddAttribute(15, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnTypeChanged));
        foreach (var type in articleTypes)
        {
            builder.OpenElement(16, "option");
            builder.AddAttribute(17, "value", type);
            // A false value leaves the attribute out entirely, so only the option equal to
            // selectedType is marked. At start that is "Articles".
            builder.AddAttribute(18, "selected", type == selectedType);
            builder.AddContent(19, type);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        if (articles == null)
        {
            builder.AddMarkupContent(20, "<div class=\"text-center\"><p>Loading...</p></div>");
        }
        else if (!articles.Any())
        {
            builder.AddMarkupContent(21, "<div class=\"text-center\"><p>No entries available.</p></div>");
        }
        else
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "row row-cols-1 row-cols-md-3 g-4");
            foreach (var item in articles)
            {
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "col mb-4");
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "card shadow-sm border-light");
                builder.OpenElement(28, "a");
                // The link uses the article's key and opens in a new tab. Edits made there do not
                // refresh this list.
                builder.AddAttribute(29, "href", "/articleform/" + item.PK_Article.ToString());
                builder.AddAttribute(30, "target", "_blank");
                // Articles with no image path get a fixed placeholder of the same 250px height.
                if (!string.IsNullOrEmpty(item.ImagePath))
                {
                    builder.OpenElement(31, "img");
                    builder.AddAttribute(32, "src", item.ImagePath);
                    builder.AddAttribute(33, "class", "card-img-top");
                    builder.AddAttribute(34, "alt", item.Title);
                    builder.AddAttribute(35, "style", "height: 250px; object-fit: cover;");
                    builder.CloseElement();
                }
                else
                {
                    builder.AddMarkupContent(36, "<img src=\"https://via.placeholder.com/500x250\" class=\"card-img-top\" alt=\"Placeholder Image\" style=\"height: 250px; object-fit: cover;\">");
                }
                builder.CloseElement();
                builder.AddMarkupContent(37, "\r\n                            ");
                builder.OpenElement(38, "div");
                builder.AddAttribute(39, "class", "card-body");
                builder.OpenElement(40, "span");
                builder.AddAttribute(41, "class", "badge bg-primary mb-2");
                builder.AddContent(42, item.TypeArticle);
                builder.CloseElement();
                builder.AddMarkupContent(43, "\r\n                                ");
                builder.OpenElement(44, "h4");
                builder.AddAttribute(45, "class", "card-title fw-bold");
                builder.AddContent(46, item.Title);
                builder.CloseElement();
                builder.AddMarkupContent(47, "\r\n                                ");
                builder.OpenElement(48, "p");
                builder.AddAttribute(49, "class", "card-text text-muted");
                builder.AddContent(50, item.Description);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Order matters: the types must exist before selectedType is picked, and selectedType must be
    /// set before the fetch, because it forms the URL.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Set up the available article types
        await LoadArticleTypesAsync();
        // Set default selected type
        selectedType = articleTypes.FirstOrDefault();
        // Load articles based on selected type
        await LoadArticlesAsync();
    }

    /// <summary>
    /// Nothing is awaited; the list is fixed and matches ArticleForm's type options.
    /// </summary>
    private async Task LoadArticleTypesAsync()
    {
        // Fixed list of article types
        articleTypes = new List<string>
        {
            "Articles", "FAQ", "Glossary", "Reviews", "Security", "Quests"
        };
    }

    /// <summary>
    /// GetFromJsonAsync throws on a non-success status or malformed JSON. The catch only logs to
    /// the console, so articles keeps its previous value.
    /// </summary>
    private async Task LoadArticlesAsync()
    {
        try
        {
            // Fetch articles by the selected type
            articles = await Http.GetFromJsonAsync<IEnumerable<ArticleModel>>($"api/articles/all/{selectedType}");
        }
        catch (Exception ex)
        {
            // Handle errors gracefully
            Console.WriteLine("An error occurred while loading articles: " + ex.Message);
        }
    }

    /// <summary>
    /// e.Value is the chosen option's value. articles is not cleared first, so the old cards stay
    /// visible until the new response arrives.
    /// </summary>
    private async Task OnTypeChanged(ChangeEventArgs e)
    {
        // Update selected type
        selectedType = e.Value?.ToString();

        // Reload articles for the new type
        await LoadArticlesAsync();
    }
}
