/*
 * Admin page that loads every carousel item once and shows each as a card linking to its edit
 * form. Rendering has three states: Loading while carouselItems is null, a notice for an empty
 * result, and the card grid otherwise.
 */
using WelriTor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Net.Http.Json;

namespace WelriTor.Client.Pages.admin;
[Route("/carouselslist")]
public class CarouselList : ComponentBase
{
    [Inject] private HttpClient Http { get; set; }

    /// <summary>
    /// Null until a fetch succeeds. On failure it stays null, so Loading remains on screen.
    /// </summary>
    private IEnumerable<CarouselItemModel> carouselItems;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "py-5");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "container");
        builder.AddMarkupContent(4, "<div class=\"row mb-5\"><div class=\"col-md-8 col-xl-6 text-center mx-auto\"><h2 class=\"fw-bold\">Carousel Items</h2>\r\n                <a href=\"/carouselitemform\" class=\"btn btn-primary mt-3\">Add New Carousel Item</a></div></div>");

        if (carouselItems == null)
        {
            builder.AddMarkupContent(5, "<div class=\"text-center\"><p>Loading...</p></div>");
        }
        else if (!carouselItems.Any())
        {
            builder.AddMarkupContent(6, "<div class=\"text-center\"><p>No entries available.</p></div>");
        }
        else
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row row-cols-1 row-cols-md-3 mx-auto");
            // Caps the grid at 900px wide, and mx-auto centres it.
            builder.AddAttribute(9, "style", "max-width: 900px;");
            foreach (var item in carouselItems)
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "col mb-4");
                builder.OpenElement(12, "div");
                builder.OpenElement(13, "a");
                // Links by item.Id to the carousel item form, opened in a new tab.
                builder.AddAttribute(14, "href", "/carouselitemform/" + item.Id.ToString());
                builder.AddAttribute(15, "target", "_blank");
                // Items with no image path get a fixed placeholder of the same 250px height.
                if (!string.IsNullOrEmpty(item.ImagePath))
                {
                    builder.OpenElement(16, "img");
                    builder.AddAttribute(17, "class", "rounded img-fluid shadow w-100 fit-cover");
                    builder.AddAttribute(18, "src", item.ImagePath);
                    builder.AddAttribute(19, "alt", item.Title);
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
                builder.AddMarkupContent(25, "<span class=\"badge bg-primary mb-2\">Carousel Item</span>\r\n                                ");
                builder.OpenElement(26, "h4");
                builder.AddAttribute(27, "class", "fw-bold");
                builder.AddContent(28, item.Title);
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
    /// A single fetch on first load; the list does not reload after items are edited in another
    /// tab.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Retrieve carousel items from the backend
        await LoadCarouselItemsAsync();
    }

    private async Task LoadCarouselItemsAsync()
    {
        // GetFromJsonAsync throws on a non-success status or malformed JSON. The catch only writes
        // the message to the console.
        try
        {
            // Fetch all carousel items
            carouselItems = await Http.GetFromJsonAsync<IEnumerable<CarouselItemModel>>($"api/index/CarouselAll");
        }
        catch (Exception ex)
        {
            // Handle errors gracefully
            Console.WriteLine("An error occurred while loading carousel items: " + ex.Message);
        }
    }
}
