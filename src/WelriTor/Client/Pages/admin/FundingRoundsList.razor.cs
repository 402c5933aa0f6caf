/*
 * Renders an admin page that lists funding rounds as image cards in a grid, and each image links
 * to that round's edit form in a new tab. OnInitializedAsync loads every round once from the API
 * into fundingRounds. BuildRenderTree shows a loading message while that field is null, an
 * empty-state message for an empty list, and the cards otherwise. A failed load is only logged, so
 * the loading message stays in place.
 */
using System.Net.Http.Json;
using WelriTor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace WelriTor.Client.Pages.admin;

[Route("/FundingRoundsList")]
public class FundingRoundsList : ComponentBase
{
    /// <summary>
    /// A null value means the rounds are not loaded yet or the load failed, while an empty sequence
    /// means the server returned no rounds.
    /// </summary>
    private IEnumerable<FundingRoundModel> fundingRounds;

    [Inject]
    private HttpClient Http { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "py-5");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "container");
        builder.AddMarkupContent(4, "<div class=\"row mb-5\"><div class=\"col-md-8 col-xl-6 text-center mx-auto\"><h2 class=\"fw-bold\">Funding Rounds</h2>\r\n                <a href=\"/fundingroundform/\" class=\"btn btn-primary mt-3\">Add new Fundind Round</a></div></div>");

        if (fundingRounds == null)
        {
            builder.AddMarkupContent(5, "<div class=\"text-center\"><p>Loading...</p></div>");
        }
        else if (!fundingRounds.Any())
        {
            builder.AddMarkupContent(6, "<div class=\"text-center\"><p>No entries available.</p></div>");
        }
        else
        {
            builder.OpenElement(7, "div");
            // row-cols-1 puts one card in each row on small screens, and row-cols-md-3 puts three
            // in each row from the medium breakpoint up.
            builder.AddAttribute(8, "class", "row row-cols-1 row-cols-md-3 mx-auto");
            builder.AddAttribute(9, "style", "max-width: 900px;");

            foreach (var round in fundingRounds)
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "col mb-4");
                builder.OpenElement(12, "div");

                builder.OpenElement(13, "a");
                // The key is appended to the form route, so key 5 gives /fundingroundform/5, which
                // the form's optional int segment binds as its id.
                builder.AddAttribute(14, "href", "/fundingroundform/" + round.PK_FundingRound.ToString());
                builder.AddAttribute(15, "target", "_blank");
                // A null or empty ImagePath falls back to a fixed placeholder image of the same
                // 250px height, so the cards line up either way.
                if (!string.IsNullOrEmpty(round.ImagePath))
                {
                    builder.OpenElement(16, "img");
                    builder.AddAttribute(17, "class", "rounded img-fluid shadow w-100 fit-cover");
                    builder.AddAttribute(18, "src", round.ImagePath);
                    // The round's title is reused as the image's alt text.
                    builder.AddAttribute(19, "alt", round.Title);
                    builder.AddAttribute(20, "style", "height: 250px;");
                    builder.CloseElement();
                }
                else
                {
                    builder.AddMarkupContent(21, "<img class=\"rounded img-fluid shadow w-100 fit-cover\" src=\"https://via.placeholder.com/500x250\" alt=\"Placeholder Image\" style=\"height: 250px;\">");
                }
                builder.CloseElement();

                builder.AddMarkupContent(22, "\r\n                            ");

                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "py-4");
                builder.AddMarkupContent(25, "<span class=\"badge bg-primary mb-2\">Funding Round</span>\r\n                                ");
                builder.OpenElement(26, "h4");
                builder.AddAttribute(27, "class", "fw-bold");
                builder.AddContent(28, round.Title);
                builder.CloseElement();
                builder.AddMarkupContent(29, "\r\n                                ");
                builder.OpenElement(30, "p");
                builder.AddAttribute(31, "class", "text-muted");
                builder.AddContent(32, round.ShortDescription);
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
        await LoadFundingRoundsAsync();
    }

    private async Task LoadFundingRoundsAsync()
    {
        try
        {
            // Throws on a non-success status or on JSON it cannot read, and the catch below
            // handles both cases.
            fundingRounds = await Http.GetFromJsonAsync<IEnumerable<FundingRoundModel>>("api/fundingrounds/all");
        }
        catch (Exception ex)
        {
            // The error is written only to the console, and no message appears on the page.
            Console.WriteLine("An error occurred while loading funding rounds: " + ex.Message);
        }
    }
}
