/*
 * Renders an admin form that creates or edits one funding round and posts it to the API. When the
 * route carries an id, OnInitializedAsync fetches that round into the fundingRound field;
 * otherwise the form edits a blank model. Each input writes straight into fundingRound through its
 * ValueChanged callback, and the image dropdown sets the same ImagePath that the text box shows.
 * On a valid submit, HandleValidSubmit picks the update or insert endpoint by the key and stores
 * the outcome in message and isSuccess, which the next render shows as an alert.
 */
using System.Linq.Expressions;
using System.Net.Http.Json;
using WelriTor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace WelriTor.Client.Pages.admin;

[Route("/fundingroundform/{id:int?}")]
public class FundingRoundForm : ComponentBase
{
    /// <summary>
    /// Starts as an empty model so the form can bind before any load, and is replaced whole by the
    /// fetched round when an id is given.
    /// </summary>
    private FundingRoundModel fundingRound = new FundingRoundModel();
    /// <summary>
    /// Only HandleValidSubmit sets message and isSuccess; an empty message hides the alert, and
    /// isSuccess chooses between the green and red alert styles.
    /// </summary>
    private string message;
    private bool isSuccess;

    /// <summary>
    /// Bound from the optional int route segment, so /fundingroundform gives null and
    /// /fundingroundform/5 gives 5.
    /// </summary>
    [Parameter]
    public int? id { get; set; }

    [Inject]
    private NavigationManager Navigation { get; set; }

    [Inject]
    private HttpClient Http { get; set; }

    /// <summary>
    /// Fixed choices for the image dropdown; each string serves as both the option's value and its
    /// visible text.
    /// </summary>
    private List<string> imagePaths = new List<string>()
    {
        "assets/img/template/fundingrounds/500x250/1.jpeg",
        "assets/img/template/fundingrounds/500x250/2.jpeg",
        "assets/img/template/fundingrounds/500x250/3.jpeg",

        "assets/img/template/fundingrounds/1200x500/1.jpeg",
        "assets/img/template/fundingrounds/1200x500/2.jpeg",
        "assets/img/template/fundingrounds/1200x500/3.jpeg",
    };

    /// <summary>
    /// A key above zero means the round already exists, so the button reads Update; a new model, or
    /// one whose key is null, reads Create.
    /// </summary>
    private string SubmitButtonText => fundingRound.PK_FundingRound > 0 ? "Update" : "Create";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h3");
        builder.AddContent(1, fundingRound.PK_FundingRound > 0 ? "Update Funding Round" : "Create Funding Round");
        builder.CloseElement();
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenComponent<EditForm>(3);
        builder.AddComponentParameter(4, "Model", fundingRound);
        builder.AddComponentParameter(5, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        // The form body is a render fragment over the EditContext, but it ignores that context
        // because each input binds directly to fundingRound.
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            // DataAnnotationsValidator makes the EditForm check the model's data annotation
            // attributes before OnValidSubmit runs, and ValidationSummary lists any failures.
            form.OpenComponent<DataAnnotationsValidator>(7);
            form.CloseComponent();
            form.AddMarkupContent(8, "\r\n    ");
            form.OpenComponent<ValidationSummary>(9);
            form.CloseComponent();

            if (!string.IsNullOrEmpty(message))
            {
                form.OpenElement(10, "div");
                form.AddAttribute(11, "class", "alert " + (isSuccess ? "alert-success" : "alert-danger"));
                form.AddAttribute(12, "role", "alert");
                form.AddContent(13, message);
                form.CloseElement();
            }

            form.OpenElement(14, "div");
            form.AddAttribute(15, "class", "mb-3");
            form.AddMarkupContent(16, "<label for=\"title\" class=\"form-label\">Title</label>\r\n        ");
            form.OpenComponent<InputText>(17);
            form.AddComponentParameter(18, "id", "title");
            form.AddComponentParameter(19, "class", "form-control");
            form.AddComponentParameter(20, "aria-label", "Title");
            // Value, ValueChanged and ValueExpression together form a two-way binding; the
            // expression tells the validation system which model property this field belongs to.
            form.AddComponentParameter(21, "Value", fundingRound.Title);
            form.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this, value => fundingRound.Title = value));
            form.AddComponentParameter(23, "ValueExpression", (Expression<Func<string>>)(() => fundingRound.Title));
            form.CloseComponent();
            form.CloseElement();
            form.AddMarkupContent(24, "\r\n\r\n    ");

            form.OpenElement(25, "div");
            form.AddAttribute(26, "class", "mb-3");
            form.AddMarkupContent(27, "<label for=\"imagePath\" class=\"form-label\">Image Path</label>\r\n        ");
            form.OpenComponent<InputText>(28);
            form.AddComponentParameter(29, "id", "imagePath");
            form.AddComponentParameter(30, "class", "form-control");
            form.AddComponentParameter(31, "aria-label", "Image Path");
            form.AddComponentParameter(32, "Value", fundingRound.ImagePath);
            form.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<string>(this, value => fundingRound.ImagePath = value));
            form.AddComponentParameter(34, "ValueExpression", (Expression<Func<string>>)(() => fundingRound.ImagePath));
            form.CloseComponent();
            form.CloseElement();
            form.AddMarkupContent(35, "\r\n\r\n    ");

            form.OpenElement(36, "div");
            form.AddAttribute(37, "class", "mb-3");
            form.AddMarkupContent(38, "<label for=\"imageSelect\" class=\"form-label\">Select Image Path</label>\r\n        ");
            form.OpenElement(39, "select");
            form.AddAttribute(40, "id", "imageSelect");
            form.AddAttribute(41, "class", "form-control");
            // Choosing an option copies its value into ImagePath, so the Image Path text box shows
            // it after the re-render; the select has no bound value of its own.
            form.AddAttribute(42, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleImagePathChange));
            // A placeholder first option, followed by one option for each entry in imagePaths.
            form.OpenElement(43, "option");
            form.AddAttribute(44, "value");
            form.AddContent(45, "-- Select Image --");
            form.CloseElement();
            foreach (var path in imagePaths)
            {
                form.OpenElement(46, "option");
                form.AddAttribute(47, "value", path);
                form.AddContent(48, path);
                form.CloseElement();
            }
            form.CloseElement();
            form.CloseElement();
            form.AddMarkupContent(49, "\r\n\r\n    ");

            form.OpenElement(50, "div");
            form.AddAttribute(51, "class", "mb-3");
            form.AddMarkupContent(52, "<label for=\"shortDescription\" class=\"form-label\">Short Description</label>\r\n        ");
            form.OpenComponent<InputTextArea>(53);
            form.AddComponentParameter(54, "id", "shortDescription");
            form.AddComponentParameter(55, "class", "form-control");
            form.AddComponentParameter(56, "aria-label", "Short Description");
            form.AddComponentParameter(57, "Value", fundingRound.ShortDescription);
            form.AddComponentParameter(58, "ValueChanged", EventCallback.Factory.Create<string>(this, value => fundingRound.ShortDescription = value));
            form.AddComponentParameter(59, "ValueExpression", (Expression<Func<string>>)(() => fundingRound.ShortDescription));
            form.CloseComponent();
            form.CloseElement();
            form.AddMarkupContent(60, "\r\n\r\n    ");

            form.OpenElement(61, "div");
            form.AddAttribute(62, "class", "mb-3");
            form.AddMarkupContent(63, "<label for=\"externalUrl\" class=\"form-label\">External URL</label>\r\n        ");
            form.OpenComponent<InputText>(64);
            form.AddComponentParameter(65, "id", "externalUrl");
            form.AddComponentParameter(66, "class", "form-control");
            form.AddComponentParameter(67, "aria-label", "External URL");
            form.AddComponentParameter(68, "Value", fundingRound.ExternalUrl);
            form.AddComponentParameter(69, "ValueChanged", EventCallback.Factory.Create<string>(this, value => fundingRound.ExternalUrl = value));
            form.AddComponentParameter(70, "ValueExpression", (Expression<Func<string>>)(() => fundingRound.ExternalUrl));
            form.CloseComponent();
            form.CloseElement();
            form.AddMarkupContent(71, "\r\n\r\n    ");

            form.OpenElement(72, "button");
            form.AddAttribute(73, "type", "submit");
            form.AddAttribute(74, "class", "btn btn-primary");
            form.AddContent(75, SubmitButtonText);
            form.CloseElement();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // With no id, the blank model stays in place and the form works in create mode.
        if (id.HasValue)
        {
            var response = await Http.GetAsync($"api/fundingrounds/{id.Value}");
            if (response.IsSuccessStatusCode)
            {
                fundingRound = await response.Content.ReadFromJsonAsync<FundingRoundModel>();
            }
            else
            {
                // Any non-success answer, such as an unknown id, sends the user to the home page
                // instead of showing the form.
                Navigation.NavigateTo("/", forceLoad: false, replace: false);
            }
        }
    }

    private void HandleImagePathChange(ChangeEventArgs e)
    {
        fundingRound.ImagePath = e.Value.ToString(); // Store the selected path
    }


    private async Task HandleValidSubmit()
    {
        HttpResponseMessage response;
        // The key decides the endpoint: a key above zero goes to Update, and anything else goes to
        // Insert.
        if (fundingRound.PK_FundingRound > 0)
        {
            response = await Http.PostAsJsonAsync("api/fundingrounds/Update", fundingRound);
        }
        else
        {
            response = await Http.PostAsJsonAsync("api/fundingrounds/Insert", fundingRound);
        }

        if (response.IsSuccessStatusCode)
        {
            // The response body is read as an int from either endpoint, and for an insert it is
            // taken as the new key.
            var returnedId = await response.Content.ReadFromJsonAsync<int>();

            // Only a model whose key is still null takes the returned id; if that id is above
            // zero, a second submit goes to Update instead of inserting again.
            if (fundingRound.PK_FundingRound == null)
            {
                fundingRound.PK_FundingRound = returnedId;
            }

            // The component renders again after the handler, and that render shows these values in
            // the alert.
            message = "Operation successful!";
            isSuccess = true;
        }
        else
        {
            message = "An error occurred. Please try again.";
            isSuccess = false;
        }
    }
}
