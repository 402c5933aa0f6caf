/*
 * Builds the home page by hand as a Blazor render tree. Most of the page is fixed HTML held in
 * string constants. The middle section shows four columns filled from one JSON request.
 * OnInitializedAsync starts that request. While it is pending, BuildRenderTree draws every column
 * with its loading placeholder because the backing fields are still null. When LoadDataAsync has
 * assigned the fields, the component renders again and draws real lists. The fields are written
 * only by LoadDataAsync and read only while rendering.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelriTor.Shared;

namespace WelriTor.Client.Pages
{
    [Route("/")]
    public class Index : ComponentBase
    {
        /// <summary>
        /// Head tags for search engines and link previews, plus a canonical link. They are passed
        /// through HeadContent so they land in the document head rather than in the page body.
        /// Because they go in as raw markup, they must stay well-formed HTML.
        /// </summary>
        private const string HeadMarkup =
            "<meta name=\"description\" content=\"Discover the latest airdrops, daily tasks, and funding rounds at Token Harvest Portal. Stay updated with exciting crypto projects and opportunities.\">\r\n" +
            "    <meta property=\"og:title\" content=\"Token Harvest Portal - Explore Latest Opportunities\">\r\n" +
            "    <meta property=\"og:description\" content=\"Discover the latest airdrops, daily tasks, and funding rounds at Token Harvest Portal. Stay updated with exciting crypto projects and opportunities.\">\r\n" +
            "    <meta property=\"og:image\" content=\"https://tokenharvest.example/assets/img/brands/mainfull.jpg?r1\">\r\n" +
            "    <meta property=\"og:url\" content=\"https://tokenharvest.example\">\r\n" +
            "    <meta property=\"og:type\" content=\"website\">\r\n" +
            "    <meta name=\"twitter:card\" content=\"summary_large_image\">\r\n" +
            "    <meta name=\"twitter:title\" content=\"Token Harvest Portal - Explore Latest Opportunities\">\r\n" +
            "    <meta name=\"twitter:description\" content=\"Discover the latest airdrops, daily tasks, and funding rounds at Token Harvest Portal. Stay updated with exciting crypto projects and opportunities.\">\r\n" +
            "    <meta name=\"twitter:image\" content=\"https://tokenharvest.example/assets/img/brands/mainfull.jpg?r1\">\r\n" +
            "    <meta name=\"twitter:site\" content=\"@tokenharvestsite\">\r\n" +
            "    <link rel=\"canonical\" href=\"https://tokenharvest.example\">";

        /// <summary>
        /// Fixed introductory banner, inserted as raw HTML without encoding.
        /// </summary>
        private const string WelcomeMarkup =
            "<section class=\"py-3\"><div class=\"container text-center\"><div class=\"alert alert-info\" role=\"alert\"><h1 class=\"alert-heading\">Welcome to Token Harvest Portal!</h1>\r\n" +
            "            <p class=\"mb-0\">\r\n" +
            "                Discover the latest in airdrops, daily tasks, and funding rounds. All our content is accessible for free, without any paywalls. We encourage you to engage with projects that align with your interests and values, rather than just chasing rewards.\r\n" +
            "            </p></div></div></section>\r\n\r\n";

        /// <summary>
        /// Four shortcut tiles linking to the airdrop, daily task and funding round pages and to
        /// one article. They are static, so they render even if the data request fails.
        /// </summary>
        private const string ShortcutsMarkup =
            "<section class=\"py-3\"><div class=\"row\"><div class=\"col-md-3 mb-3 text-center\"><h5 class=\"fw-bold text-primary mb-3\">Airdrops</h5>\r\n" +
            "            <a href=\"/airdrops\" class=\"text-light text-decoration-none p-3 d-block border border-primary rounded\"><img src=\"/assets/img/tokenharvest-people-drops.webp?r1\" alt=\"Airdrops Opportunities\" class=\"img-fluid w-100\" style=\"width: 400; height: auto;\"></a></div>\r\n\r\n" +
            "        \r\n" +
            "        <div class=\"col-md-3 mb-3 text-center\"><h5 class=\"fw-bold text-info mb-3\">Daily Tasks</h5>\r\n" +
            "            <a href=\"/daily-tasks\" class=\"text-light text-decoration-none p-3 d-block border border-info rounded\"><img src=\"/assets/img/dailytasks.webp?r1\" alt=\"Daily Tasks\" class=\"img-fluid w-100\" style=\"width: 400; height: auto;\"></a></div>\r\n\r\n" +
            "        \r\n" +
            "        <div class=\"col-md-3 mb-3 text-center\"><h5 class=\"fw-bold text-secondary mb-3\">Funding Rounds</h5>\r\n" +
            "            <a href=\"/funding-rounds\" class=\"text-light text-decoration-none p-3 d-block border border-secondary rounded\"><img src=\"/assets/img/cryptofundraise.webp?r1\" alt=\"Funding Rounds\" class=\"img-fluid w-100\" style=\"width: 400; height: auto;\"></a></div>\r\n\r\n" +
            "        \r\n" +
            "        <div class=\"col-md-3 mb-3 text-center\"><h5 class=\"fw-bold text-warning mb-3\">Prioritize Security</h5>\r\n" +
            "            <a href=\"/article/24/Prioritize-Your-Security\" class=\"text-light text-decoration-none p-3 d-block border border-warning rounded\"><img src=\"/assets/img/cryptosecurity.webp?r1\" alt=\"Prioritize Your Security\" class=\"img-fluid w-100\" style=\"width: 400; height: auto;\"></a></div></div></section>\r\n\r\n";

        /// <summary>
        /// Two embedded widgets: a sandboxed iframe limited to scripts and same-origin access, and
        /// a lazily loaded image. Neither depends on the loaded data.
        /// </summary>
        private const string WidgetsMarkup =
            "<section class=\"py-3\"><div class=\"container\"><div class=\"row\"><div class=\"col-md-6 mb-3 d-flex justify-content-center align-items-center\"><iframe sandbox=\"allow-same-origin allow-scripts\" src=\"https://www.blocknative.com/gas-iframe\" style=\"width:100%; height:500px; border: none; overflow: hidden; background: transparent;\"></iframe></div>\r\n\r\n" +
            "            \r\n" +
            "            <div class=\"col-md-6 mb-3 d-flex justify-content-center align-items-center\"><img loading=\"lazy\" src=\"https://alternative.me/crypto/fear-and-greed-index.png?utm_source=tokenharvest.example\" alt=\"Crypto Fear & Greed Index\" class=\"img-fluid\" style=\"max-height: 500px; width: auto;\"></div></div></div></section>\r\n\r\n\r\n";

        /// <summary>
        /// Turns every element marked data-bs-toggle="tooltip" into a Bootstrap tooltip that opens
        /// on click. The news column's list items carry that marker and use their title attribute
        /// as the tooltip text.
        /// </summary>
        private const string TooltipScript =
            "<script>\r\n" +
            "    document.addEventListener('DOMContentLoaded', function () {\r\n" +
            "        var tooltipTriggerList = [].slice.call(document.querySelectorAll('[data-bs-toggle=\"tooltip\"]'));\r\n" +
            "        var tooltipList = tooltipTriggerList.map(function (tooltipTriggerEl) {\r\n" +
            "            return new bootstrap.Tooltip(tooltipTriggerEl, {\r\n" +
            "                trigger: 'click'  // Change trigger to click for better mobile handling\r\n" +
            "            });\r\n" +
            "        });\r\n" +
            "    });\r\n" +
            "</script>";

        /// <summary>
        /// Placeholder shown in any column whose field is still null.
        /// </summary>
        private const string LoadingMarkup = "<p class=\"text-light\">Loading...</p>";

        /// <summary>
        /// Whitespace-only markup placed between the heading and the paragraph of each card in the
        /// first three columns.
        /// </summary>
        private const string ItemSpacing = "\r\n                                    ";

        /// <summary>
        /// Supplied by dependency injection; relative request paths resolve against its base
        /// address.
        /// </summary>
        [Inject]
        private HttpClient Http { get; set; }

        private IEnumerable<CarouselItemModel> carouselItems;
        /// <summary>
        /// The column fields stay null until LoadDataAsync assigns them. BuildRenderTree treats
        /// null as "still loading" and a non-null sequence, even an empty one, as "loaded".
        /// </summary>
        private IEnumerable<AirdropModel> airdrops;
        private IEnumerable<DailyTaskModel> dailyTasks;
        private IEnumerable<FundingRoundModel> fundingRounds;
        private IEnumerable<RssNewsItem> rssNewsItems;

        /// <summary>
        /// The sequence numbers are fixed literals tied to each call site, not running counters.
        /// Inside the loops the same numbers repeat for every item, so the diffing algorithm
        /// matches items by position between renders. Adding a call means giving it its own unused
        /// number rather than renumbering the others.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sets the browser tab title.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
                title.AddMarkupContent(2, "Token Harvest Portal: Latest Airdrop News & Insights")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");

            builder.OpenComponent<HeadContent>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(head => head.AddMarkupContent(6, HeadMarkup)));
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n\r\n");

            builder.AddMarkupContent(8, WelcomeMarkup);
            builder.AddMarkupContent(9, ShortcutsMarkup);

            // Opens the section, container and row that hold the four col-md-3 columns. They stay
            // open until the three CloseElement calls after the news column.
            builder.OpenElement(10, "section");
            builder.AddAttribute(11, "class", "py-3");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "container mt-3 p-4");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "row");

            // Latest airdrops
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col-md-3 mb-3");
            builder.AddMarkupContent(18, "<h5 class=\"fw-bold text-primary mb-3\">Latest Airdrops</h5>");
            // Null shows the placeholder. An empty but loaded list produces the heading over an
            // empty ul.
            if (airdrops == null)
            {
                builder.AddMarkupContent(19, LoadingMarkup);
            }
            else
            {
                builder.OpenElement(20, "ul");
                builder.AddAttribute(21, "class", "list-unstyled");
                // Each card is an internal link. AddContent HTML-encodes the title and
                // description, so text from the API is shown as text and never parsed as markup.
                foreach (var airdrop in airdrops)
                {
                    builder.OpenElement(22, "li");
                    builder.AddAttribute(23, "class", "mb-3");
                    builder.OpenElement(24, "a");
                    // For example, PK_Airdrop 7 gives "/airdrop/7".
                    builder.AddAttribute(25, "href", "/airdrop/" + airdrop.PK_Airdrop.ToString());
                    builder.AddAttribute(26, "class", "text-light text-decoration-none p-3 d-block border border-primary rounded");
                    builder.OpenElement(27, "h6");
                    builder.AddAttribute(28, "class", "fw-bold mb-1");
                    builder.AddContent(29, airdrop.Title);
                    builder.CloseElement();
                    builder.AddMarkupContent(30, ItemSpacing);
                    builder.OpenElement(31, "p");
                    builder.AddAttribute(32, "class", "mb-0");
                    builder.AddContent(33, airdrop.Description);
                    builder.CloseElement();
                    // Closes the a and then the li; the h6 and p were closed above.
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            // Whitespace between columns only; it adds no elements.
            builder.AddMarkupContent(34, "\r\n\r\n            \r\n            ");

            // Latest daily tasks
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "col-md-3 mb-3");
            builder.AddMarkupContent(37, "<h5 class=\"fw-bold text-info mb-3\">Latest Daily Tasks</h5>");
            // Follows the same null/loaded pattern as the airdrop column.
            if (dailyTasks == null)
            {
                builder.AddMarkupContent(38, LoadingMarkup);
            }
            else
            {
                builder.OpenElement(39, "ul");
                builder.AddAttribute(40, "class", "list-unstyled");
                foreach (var task in dailyTasks)
                {
                    builder.OpenElement(41, "li");
                    builder.AddAttribute(42, "class", "mb-3");
                    builder.OpenElement(43, "a");
                    // The external URL is used unchanged, and target _blank opens it in a new tab.
                    builder.AddAttribute(44, "href", task.ExternalUrl);
                    builder.AddAttribute(45, "target", "_blank");
                    builder.AddAttribute(46, "class", "text-light text-decoration-none p-3 d-block border border-info rounded");
                    builder.OpenElement(47, "h6");
                    builder.AddAttribute(48, "class", "fw-bold mb-1");
                    builder.AddContent(49, task.Title);
                    builder.CloseElement();
                    builder.AddMarkupContent(50, ItemSpacing);
                    builder.OpenElement(51, "p");
                    builder.AddAttribute(52, "class", "mb-0");
                    builder.AddContent(53, task.Description);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(54, "\r\n\r\n            \r\n            ");

            // Latest funding rounds
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "col-md-3 mb-3");
            builder.AddMarkupContent(57, "<h5 class=\"fw-bold text-secondary mb-3\">Latest Funding Rounds</h5>");
            // Follows the same pattern; the card body shows ShortDescription.
            if (fundingRounds == null)
            {
                builder.AddMarkupContent(58, LoadingMarkup);
            }
            else
            {
                builder.OpenElement(59, "ul");
                builder.AddAttribute(60, "class", "list-unstyled");
                foreach (var round in fundingRounds)
                {
                    builder.OpenElement(61, "li");
                    builder.AddAttribute(62, "class", "mb-3");
                    builder.OpenElement(63, "a");
                    // No target attribute is set here, so these links open in the same tab.
                    builder.AddAttribute(64, "href", round.ExternalUrl);
                    builder.AddAttribute(65, "class", "text-light text-decoration-none p-3 d-block border border-secondary rounded");
                    builder.OpenElement(66, "h6");
                    builder.AddAttribute(67, "class", "fw-bold mb-1");
                    builder.AddContent(68, round.Title);
                    builder.CloseElement();
                    builder.AddMarkupContent(69, ItemSpacing);
                    builder.OpenElement(70, "p");
                    builder.AddAttribute(71, "class", "mb-0");
                    builder.AddContent(72, round.ShortDescription);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(73, "\r\n            \r\n            ");

            // Crypto news headlines
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "col-md-3 mb-3");
            // The column heading itself links to the full news page.
            builder.AddMarkupContent(76, "<a href=\"/news\"><h5 class=\"fw-bold text-warning mb-3\">Crypto News (See more)</h5></a>");
            if (rssNewsItems == null)
            {
                builder.AddMarkupContent(77, LoadingMarkup);
            }
            else
            {
                builder.OpenElement(78, "ul");
                builder.AddAttribute(79, "class", "list-unstyled");
                foreach (var news in rssNewsItems)
                {
                    builder.OpenElement(80, "li");
                    builder.AddAttribute(81, "class", "mb-3");
                    // These attributes hook the item into TooltipScript. The description goes into
                    // the title attribute instead of a visible paragraph, so it appears only when
                    // the item is clicked.
                    builder.AddAttribute(82, "data-bs-toggle", "tooltip");
                    builder.AddAttribute(83, "data-bs-placement", "top");
                    builder.AddAttribute(84, "title", news.Description);
                    builder.OpenElement(85, "a");
                    // Replaces the tracking value utm_source=rss with the site's own source tag.
                    // Links without that exact substring pass through unchanged. NewsList applies
                    // the same rewrite.
                    builder.AddAttribute(86, "href", news.Link.Replace("utm_source=rss", "utm_source=tokenharvest.example"));
                    builder.AddAttribute(87, "target", "_blank");
                    builder.AddAttribute(88, "class", "text-light text-decoration-none p-3 d-block border border-warning rounded");
                    builder.OpenElement(89, "h6");
                    builder.AddAttribute(90, "class", "fw-bold mb-1");
                    builder.AddContent(91, news.Title);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();

            // Closes the row, container and section in the reverse order of opening.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(92, "\r\n\r\n");

            // The widgets and tooltip script come after the data section, so they follow it in
            // document order.
            builder.AddMarkupContent(93, WidgetsMarkup);
            builder.AddMarkupContent(94, TooltipScript);
        }

        /// <summary>
        /// Awaiting here lets Blazor render once with the placeholders. When the task completes,
        /// the component renders again with the loaded data.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                // One request returns every column's data at once. Each field is filled from the
                // same response.
                var response = await Http.GetFromJsonAsync<AllDataResponse>("api/index/AllDataTop5");

                // A null body leaves every field null, so all four columns keep their
                // placeholders.
                if (response != null)
                {
                    carouselItems = response.CarouselItems;
                    airdrops = response.Airdrops;
                    dailyTasks = response.DailyTasks;
                    fundingRounds = response.FundingRounds;
                    rssNewsItems = response.RssNewsItem;
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a network error, a non-success status or bad JSON, is
                // caught and written to the console. The fields stay null, so the columns keep
                // showing the placeholder while the static parts render normally.
                Console.WriteLine($"An error occurred while loading the home page data: {ex.Message}");
            }
        }

        // Response model to wrap all data together
        public class AllDataResponse
        {
            /// <summary>
            /// Target shape for the JSON response; property names are matched case-insensitively by
            /// GetFromJsonAsync. If the JSON omits a property, it keeps its empty default and that
            /// column renders as loaded but empty. An explicit JSON null replaces the default, and
            /// that column shows the placeholder instead.
            /// </summary>
            public IEnumerable<CarouselItemModel> CarouselItems { get; set; } = Enumerable.Empty<CarouselItemModel>();
            public IEnumerable<AirdropModel> Airdrops { get; set; } = Enumerable.Empty<AirdropModel>();
            public IEnumerable<DailyTaskModel> DailyTasks { get; set; } = Enumerable.Empty<DailyTaskModel>();
            public IEnumerable<FundingRoundModel> FundingRounds { get; set; } = Enumerable.Empty<FundingRoundModel>();
            public IEnumerable<RssNewsItem> RssNewsItem { get; set; } = Enumerable.Empty<RssNewsItem>();
        }
    }
}
