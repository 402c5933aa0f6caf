/*
 * Renders an admin page that lists daily tasks as cards, and each card's title links to that
 * task's edit form in a new tab. OnInitializedAsync loads the list once from the API into the
 * dailyTasks field. BuildRenderTree then shows a loading message while that field is null, an
 * empty-state message for an empty list, and the cards otherwise. A failed load leaves the field
 * null, so the page keeps showing the loading text.
 */
using System.Net.Http.Json;
using WelriTor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace WelriTor.Client.Pages.admin;

[Route("/dailytaskslist")]
public class DailyTasksList : ComponentBase
{
    /// <summary>
    /// A null value means the data is still loading or the request failed, while an empty sequence
    /// means the server returned no tasks; the render branches below depend on this difference.
    /// </summary>
    private IEnumerable<DailyTaskModel> dailyTasks;

    [Inject]
    private HttpClient Http { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "py-5");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "container");
        builder.AddMarkupContent(4, "<div class=\"row mb-5\"><div class=\"col-md-8 col-xl-6 text-center mx-auto\"><h2 class=\"fw-bold\">Daily Tasks</h2>\r\n                <a href=\"/dailytaskform/\" class=\"btn btn-primary mt-3\">Add new Daily Task</a></div></div>");

        if (dailyTasks == null)
        {
            builder.AddMarkupContent(5, "<div class=\"text-center\"><p>Loading...</p></div>");
        }
        else if (!dailyTasks.Any())
        {
            builder.AddMarkupContent(6, "<div class=\"text-center\"><p>No entries available.</p></div>");
        }
        else
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row mx-auto");
            builder.AddAttribute(9, "style", "max-width: 900px;");

            // Every card reuses the same sequence numbers on each pass, as the renderer expects
            // inside a loop; no key is set, so cards are matched by their order when the list
            // changes.
            foreach (var task in dailyTasks)
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "col-12 mb-4");
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "card shadow-sm border-light");
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "card-body");

                builder.OpenElement(16, "h4");
                builder.AddAttribute(17, "class", "card-title fw-bold");
                builder.OpenElement(18, "a");
                // The link is the form route with the task's key appended, so key 7 gives
                // /dailytaskform/7.
                builder.AddAttribute(19, "href", "/dailytaskform/" + task.PkDailyTask.ToString());
                builder.AddAttribute(20, "target", "_blank");
                builder.AddAttribute(21, "class", "text-decoration-none");
                builder.AddContent(22, task.Title);
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(23, "\r\n                                ");

                builder.OpenElement(24, "p");
                builder.AddAttribute(25, "class", "card-text");
                builder.OpenElement(26, "span");
                builder.AddAttribute(27, "class", "badge bg-secondary");
                builder.AddContent(28, task.Description);
                builder.CloseElement();
                // A task counts as new for two days after CreatedAt, measured against UTC now: a
                // task created 36 hours ago gives 1.5 days and shows the badge, while one created
                // 60 hours ago gives 2.5 days and does not.
                if ((DateTime.UtcNow - task.CreatedAt).TotalDays <= 2)
                {
                    builder.AddMarkupContent(29, "<span class=\"badge bg-success\">New</span>");
                }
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
    /// Runs once, when the component is first initialized; after the awaited load finishes, the
    /// framework renders again so the cards replace the loading text.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await LoadDailyTasksAsync();
    }

    private async Task LoadDailyTasksAsync()
    {
        try
        {
            // GetFromJsonAsync throws on a non-success status or on JSON it cannot read, and the
            // catch below handles both cases.
            dailyTasks = await Http.GetFromJsonAsync<IEnumerable<DailyTaskModel>>("api/dailytasks/all");
        }
        catch (Exception ex)
        {
            // The error is only written to the console, and dailyTasks stays null, so the loading
            // message remains on screen.
            Console.WriteLine("An error occurred while loading daily tasks: " + ex.Message);
        }
    }
}
