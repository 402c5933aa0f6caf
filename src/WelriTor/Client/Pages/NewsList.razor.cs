/*
 * Renders the news page as a two-column grid of cards built from a single request for RSS items.
 * OnInitializedAsync loads the items into one field. BuildRenderTree picks one of three states
 * from that field: loading while it is null, a message when it is empty, or the cards. Within the
 * grid, GetItemClass darkens chosen cards based on their position.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Collections.Generic;
using WelriTor.Shared;

namespace WelriTor.Client.Pages
{
    [Route("/news")]
    public class NewsList : ComponentBase
    {
        /// <summary>
        /// Preview and canonical tags injected into the document head through HeadContent.
        /// </summary>
        private const string HeadMarkup =
            "<meta name=\"description\" content=\"Explore the latest news on cryptocurrency, including trends, insights, and updates. Stay informed with our comprehensive coverage.\">\r\n" +
            "    <meta property=\"og:title\" content=\"Latest Cryptocurrency News - Token Harvest Portal\">\r\n" +
            "    <meta property=\"og:description\" content=\"Explore the latest news on cryptocurrency, including trends, insights, and updates. Stay informed with our comprehensive coverage.\">\r\n" +
            "    <meta property=\"og:image\" content=\"https://tokenharvest.example/assets/img/brands/mainfull.jpg?r1\">\r\n" +
            "    <meta property=\"og:url\" content=\"https://tokenharvest.example/news\">\r\n" +
            "    <meta property=\"og:type\" content=\"website\">\r\n" +
            "    <meta name=\"twitter:card\" content=\"summary_large_image\">\r\n" +
            "    <meta name=\"twitter:title\" content=\"Latest Cryptocurrency News - Token Harvest Portal\">\r\n" +
            "    <meta name=\"twitter:description\" content=\"Explore the latest news on cryptocurrency, including trends, insights, and updates. Stay informed with our comprehensive coverage.\">\r\n" +
            "    <meta name=\"twitter:image\" content=\"https://tokenharvest.example/assets/img/brands/mainfull.jpg?r1\">\r\n" +
            "    <meta name=\"twitter:site\" content=\"@tokenharvestsite\">\r\n" +
            "\r\n" +
            "    <link rel=\"canonical\" href=\"https://tokenharvest.example/news\">";

        /// <summary>
        /// Whitespace-only markup placed between the parts of each card.
        /// </summary>
        private const string CardSpacing = "\r\n                                ";

        [Inject]
        private HttpClient Http { get; set; }

        /// <summary>
        /// Null means not loaded yet, or that the request failed or returned null; an empty
        /// sequence means loaded with nothing to show.
        /// </summary>
        private IEnumerable<RssNewsItem> items;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
                title.AddContent(2, "Latest Cryptocurrency News - Token Harvest Portal")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");

            builder.OpenComponent<HeadContent>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(head => head.AddMarkupContent(6, HeadMarkup)));
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n\r\n");

            builder.OpenElement(8, "section");
            builder.AddAttribute(9, "class", "py-3");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "container");
            builder.AddMarkupContent(12, "<div class=\"row mb-5 justify-content-center\"><div class=\"col-md-10 col-xl-8\"><h1 class=\"fw-bold text-center\">News Last Week in Crypto</h1></div></div>");

            // Stays on "Loading..." if loading failed, because the field is never assigned in that
            // case.
            if (items == null)
            {
                builder.AddMarkupContent(13, "<div class=\"text-center\"><p>Loading...</p></div>");
            }
            else if (!items.Any())
            {
                // Shown only when the request succeeded with an empty array.
                builder.AddMarkupContent(14, "<div class=\"text-center\"><p>No items available at the moment.</p></div>");
            }
            else
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "row row-cols-1 row-cols-md-2 g-2");
                // The loop runs by index, rather than foreach, because GetItemClass needs each
                // card's position.
                for (int index = 0; index < items.Count(); index++)
                {
                    var item = items.ElementAt(index);
                    var itemClass = GetItemClass(index);
                    // The rewritten link is computed once per item and shared by the title anchor
                    // and the "Read more" button.
                    var link = item.Link.Replace("utm_source=rss", "utm_source=tokenharvest.example");

                    builder.OpenElement(17, "div");
                    builder.AddAttribute(18, "class", "col mb-3");
                    builder.OpenElement(19, "div");
                    // When itemClass is empty, the card keeps only the base border classes.
                    builder.AddAttribute(20, "class", "card shadow-sm border border-info " + itemClass);
                    builder.OpenElement(21, "div");
                    builder.AddAttribute(22, "class", "card-body");

                    builder.OpenElement(23, "h4");
                    builder.AddAttribute(24, "class", "card-title fw-bold");
                    builder.OpenElement(25, "a");
                    builder.AddAttribute(26, "href", link);
                    builder.AddAttribute(27, "target", "_blank");
                    builder.AddAttribute(28, "class", "text-decoration-none");
                    // Screen readers hear "Read" followed by the title, while the visible text is
                    // the title alone.
                    builder.AddAttribute(29, "aria-label", "Read " + item.Title);
                    builder.AddContent(30, item.Title);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(31, CardSpacing);

                    builder.OpenElement(32, "p");
                    builder.AddAttribute(33, "class", "text-muted");
                    builder.AddContent(34, item.Description);
                    builder.CloseElement();
                    builder.AddMarkupContent(35, CardSpacing);

                    builder.OpenElement(36, "a");
                    builder.AddAttribute(37, "href", link);
                    builder.AddAttribute(38, "target", "_blank");
                    builder.AddAttribute(39, "class", "btn btn-link");
                    builder.AddAttribute(40, "aria-label", "Read more");
                    builder.AddContent(41, "Read more");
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

        protected override async Task OnInitializedAsync()
        {
            await LoadNewsAsync();
        }

        /// <summary>
        /// Any exception is logged and swallowed, leaving items null so the page keeps its loading
        /// message.
        /// </summary>
        private async Task LoadNewsAsync()
        {
            try
            {
                items = await Http.GetFromJsonAsync<IEnumerable<RssNewsItem>>("api/index/news");
            }
            catch (System.Exception ex)
            {
                Console.WriteLine($"An error occurred while loading news: {ex.Message}");
            }
        }

        /// <summary>
        /// Darkens the cards at positions 1, 4, 5, 8 and so on, counting from one. For indices 0 to
        /// 5, that gives dark, plain, plain, dark, dark, plain. In the two-column layout, this
        /// forms a checkerboard in which each row's dark card switches sides.
        /// </summary>
        private string GetItemClass(int index)
        {
            var position = index + 1;
            if (position % 4 == 1 || position % 4 == 0)
            {
                return "bg-dark";
            }
            return string.Empty;
        }
    }
}
