/*
 * Blazor admin page that creates or edits one ArticleModel, with its whole markup built in code by
 * BuildRenderTree. Plain fields are bound through EditForm inputs, while the body HTML lives in a
 * Quill editor driven over JS interop. The page hands the script a DotNetObjectReference, and the
 * script calls UpdateHtmlContent to copy edits back into article. With an id, the existing article
 * is fetched and its body is pushed into the editor; without one, a blank article defaults to the
 * "Articles" type. A valid submit posts the article to the Insert or Update endpoint, chosen by
 * PK_Article, and shows the outcome in an alert.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Linq.Expressions;
using System.Net.Http.Json;

using WelriTor.Shared;

namespace WelriTor.Client.Pages.admin
{
    /// <summary>
    /// The optional int segment fills id. A bare /articleform leaves id null, which
    /// OnInitializedAsync treats as a new article.
    /// </summary>
    [Route("/articleform/{id:int?}")]
    public class ArticleForm : ComponentBase, IDisposable
    {
        [Parameter]
        public int? id { get; set; }

        /// <summary>
        /// Depends only on PK_Article: 0 or below gives "Create", anything above gives "Update".
        /// After an insert, HandleValidSubmit stores the returned key. So if the server returns 17
        /// for a new article, the button re-renders as "Update" and the next submit goes to the
        /// Update endpoint.
        /// </summary>
        private string SubmitButtonText
        {
            get
            {
                if (article.PK_Article <= 0)
                {
                    return "Create";
                }
                else
                {
                    return "Update";
                }
            }
        }

        /// <summary>
        /// The model the EditForm binds to. OnInitializedAsync replaces it with the fetched
        /// article, and UpdateHtmlContent and HandleValidSubmit change it in place.
        /// </summary>
        private ArticleModel article = new ArticleModel();

        /// <summary>
        /// Options for the image select. Picking one writes it into article.ImagePath, and the
        /// Image Path text box then shows it; that box still accepts any path typed by hand.
        /// </summary>
        private List<string> imagePaths = new()
    {
        "assets/img/template/articles/500x250/1.jpeg",
        "assets/img/template/articles/500x250/2.jpeg",
        "assets/img/template/articles/500x250/3.jpeg",
        "assets/img/template/articles/500x250/4.jpeg",
        "assets/img/template/articles/500x250/5.jpeg",
        "assets/img/template/articles/500x250/6.jpeg",
        "assets/img/template/articles/1200x500/1.jpeg",
        "assets/img/template/articles/1200x500/2.jpeg",
        "assets/img/template/articles/1200x500/3.jpeg",
        "assets/img/template/articles/1200x500/4.jpeg",
        "assets/img/template/articles/1200x500/5.jpeg",
        "assets/img/template/articles/1200x500/6.jpeg"
    };

        /// <summary>
        /// Options for the type select. The first one, "Articles", is also the default that
        /// OnInitializedAsync gives new articles.
        /// </summary>
        private List<string> articleTypes = new()
    {
        "Articles", "FAQ", "Glossary", "Reviews", "Security", "Quests"
    };

        /// <summary>
        /// Outcome text from the last submit. It stays empty until then, so no alert renders;
        /// isSuccess picks the success or danger style.
        /// </summary>
        private string message;
        private bool isSuccess;

        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private NavigationManager Navigation { get; set; }
        [Inject] private HttpClient Http { get; set; }

        /// <summary>
        /// Handle that lets the Quill script call UpdateHtmlContent on this instance. It is created
        /// in OnInitializedAsync, passed to every initializeQuill call and released in Dispose.
        /// </summary>
        private DotNetObjectReference<ArticleForm> dotNetRef;
        /// <summary>
        /// Becomes true only after the first-render setup in OnAfterRenderAsync completes.
        /// OnInitializedAsync reads it to decide whether to recreate the editor.
        /// </summary>
        private bool isQuillInitialized = false;

        /// <summary>
        /// Sequence numbers are fixed per call site, so loop iterations reuse the same numbers and
        /// the diff matches options by position.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h3");
            // Uses the same PK_Article test as SubmitButtonText: above 0 means an existing
            // article.
            builder.AddContent(1, article.PK_Article > 0 ? "Update Article" : "Create Article");
            builder.CloseElement();
            builder.AddMarkupContent(2, "\r\n\r\n");
            builder.OpenComponent<EditForm>(3);
            builder.AddAttribute(4, "Model", article);
            // OnValidSubmit runs HandleValidSubmit only when DataAnnotationsValidator finds no
            // errors on article.
            builder.AddAttribute(5, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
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

                // Title
                form.OpenElement(14, "div");
                form.AddAttribute(15, "class", "mb-3");
                form.AddMarkupContent(16, "<label for=\"title\" class=\"form-label\">Title</label>\r\n        ");
                form.OpenComponent<InputText>(17);
                form.AddAttribute(18, "id", "title");
                form.AddAttribute(19, "class", "form-control");
                form.AddAttribute(20, "aria-label", "Title");
                form.AddAttribute(21, "Value", article.Title);
                form.AddAttribute(22, "ValueChanged", EventCallback.Factory.Create<string>(this, value => article.Title = value));
                // InputText needs ValueExpression to identify the field for validation. Each input
                // below pairs Value, ValueChanged and ValueExpression the same way.
                form.AddAttribute(23, "ValueExpression", (Expression<Func<string>>)(() => article.Title));
                form.CloseComponent();
                form.CloseElement();
                // The Quill host that follows is static markup. Blazor holds no value for the
                // editor div, and BodyHtml reaches article only through UpdateHtmlContent.
                form.AddMarkupContent(24, "\r\n\r\n    ");

                // Quill editor host
                form.AddMarkupContent(25, "<div class=\"mb-3\"><label for=\"bodyHtml\" class=\"form-label\">Body HTML</label>\r\n        <div id=\"editor\" style=\"height: 200px; border: 1px solid #ccc;\"></div></div>\r\n\r\n    ");

                // Image path
                form.OpenElement(26, "div");
                form.AddAttribute(27, "class", "mb-3");
                form.AddMarkupContent(28, "<label for=\"imagePath\" class=\"form-label\">Image Path</label>\r\n        ");
                form.OpenComponent<InputText>(29);
                form.AddAttribute(30, "id", "imagePath");
                form.AddAttribute(31, "class", "form-control");
                form.AddAttribute(32, "aria-label", "Image Path");
                form.AddAttribute(33, "Value", article.ImagePath);
                form.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<string>(this, value => article.ImagePath = value));
                form.AddAttribute(35, "ValueExpression", (Expression<Func<string>>)(() => article.ImagePath));
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(36, "\r\n\r\n    ");

                // Image selection
                form.OpenElement(37, "div");
                form.AddAttribute(38, "class", "mb-3");
                form.AddMarkupContent(39, "<label for=\"imageSelect\" class=\"form-label\">Select Image Path</label>\r\n        ");
                form.OpenElement(40, "select");
                form.AddAttribute(41, "id", "imageSelect");
                form.AddAttribute(42, "class", "form-control");
                // The select has no bound value, so it does not reflect article.ImagePath; it only
                // pushes a choice to HandleImagePathChange.
                form.AddAttribute(43, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleImagePathChange));
                form.OpenElement(44, "option");
                // A bare value attribute counts as an empty string, so choosing this option sets
                // ImagePath to "".
                form.AddAttribute(45, "value");
                form.AddContent(46, "-- Select Image --");
                form.CloseElement();
                foreach (var path in imagePaths)
                {
                    form.OpenElement(47, "option");
                    form.AddAttribute(48, "value", path);
                    form.AddContent(49, path);
                    form.CloseElement();
                }
                form.CloseElement();
                form.CloseElement();
                form.AddMarkupContent(50, "\r\n\r\n    ");

                // Article type
                form.OpenElement(51, "div");
                form.AddAttribute(52, "class", "mb-3");
                form.AddMarkupContent(53, "<label for=\"type_article\" class=\"form-label\">Type of Article</label>\r\n        ");
                form.OpenElement(54, "select");
                form.AddAttribute(55, "id", "type_article");
                form.AddAttribute(56, "class", "form-control");
                // Formatted value, change binder and SetUpdatesAttributeName together form two-way
                // binding. The last tells the renderer that onchange updates value, keeping the
                // tree in step with the DOM.
                form.AddAttribute(57, "value", BindConverter.FormatValue(article.TypeArticle));
                form.AddAttribute(58, "onchange", EventCallback.Factory.CreateBinder(this, value => article.TypeArticle = value, article.TypeArticle));
                form.SetUpdatesAttributeName("value");
                form.OpenElement(59, "option");
                // Empty-value option; choosing it stores an empty string in TypeArticle.
                form.AddAttribute(60, "value");
                form.AddContent(61, "Select");
                form.CloseElement();
                foreach (var type in articleTypes)
                {
                    form.OpenElement(62, "option");
                    form.AddAttribute(63, "value", type);
                    form.AddContent(64, type);
                    form.CloseElement();
                }
                form.CloseElement();
                form.CloseElement();
                form.AddMarkupContent(65, "\r\n\r\n    ");

                // Description
                form.OpenElement(66, "div");
                form.AddAttribute(67, "class", "mb-3");
                form.AddMarkupContent(68, "<label for=\"description\" class=\"form-label\">Description</label>\r\n        ");
                form.OpenComponent<InputTextArea>(69);
                form.AddAttribute(70, "id", "description");
                form.AddAttribute(71, "class", "form-control");
                form.AddAttribute(72, "aria-label", "Description");
                form.AddAttribute(73, "Value", article.Description);
                form.AddAttribute(74, "ValueChanged", EventCallback.Factory.Create<string>(this, value => article.Description = value));
                form.AddAttribute(75, "ValueExpression", (Expression<Func<string>>)(() => article.Description));
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(76, "\r\n\r\n\r\n\r\n    ");

                // Username
                form.OpenElement(77, "div");
                form.AddAttribute(78, "class", "mb-3");
                form.AddMarkupContent(79, "<label for=\"username\" class=\"form-label\">Username</label>\r\n        ");
                form.OpenComponent<InputText>(80);
                form.AddAttribute(81, "id", "username");
                form.AddAttribute(82, "class", "form-control");
                form.AddAttribute(83, "aria-label", "Username");
                form.AddAttribute(84, "Value", article.Username);
                form.AddAttribute(85, "ValueChanged", EventCallback.Factory.Create<string>(this, value => article.Username = value));
                form.AddAttribute(86, "ValueExpression", (Expression<Func<string>>)(() => article.Username));
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(87, "\r\n\r\n    ");

                // Password
                form.OpenElement(88, "div");
                form.AddAttribute(89, "class", "mb-3");
                form.AddMarkupContent(90, "<label for=\"password\" class=\"form-label\">Password</label>\r\n        ");
                form.OpenComponent<InputText>(91);
                form.AddAttribute(92, "id", "password");
                form.AddAttribute(93, "class", "form-control");
                form.AddAttribute(94, "aria-label", "Password");
                form.AddAttribute(95, "type", "password");
                form.AddAttribute(96, "Value", article.Password);
                form.AddAttribute(97, "ValueChanged", EventCallback.Factory.Create<string>(this, value => article.Password = value));
                form.AddAttribute(98, "ValueExpression", (Expression<Func<string>>)(() => article.Password));
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(99, "\r\n\r\n\r\n\r\n    ");

                form.OpenElement(100, "button");
                form.AddAttribute(101, "type", "submit");
                form.AddAttribute(102, "class", "btn btn-primary");
                form.AddContent(103, SubmitButtonText);
                form.CloseElement();
            }));
            builder.CloseComponent();
            // Editor stylesheet and scripts are emitted after the form. The interop calls below
            // use quillInterop's destroyQuill, initializeQuill and setHtmlContent.
            builder.AddMarkupContent(104, "\r\n\r\n<link href=\"js/quill/quill.snow.css\" rel=\"stylesheet\">\r\n<script src=\"js/quill/quill.js\"></script>\r\n<script src=\"js/quill/quill-interop.js\"></script>");
        }

        /// <summary>
        /// While the GET is awaited, Blazor renders the empty form, so OnAfterRenderAsync may
        /// already be in its delay when the article arrives.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Initialize the Blazor object reference for Quill callbacks
            dotNetRef = DotNetObjectReference.Create(this);

            // A null id means a new article; any value fetches that article.
            if (id.HasValue)
            {
                // GetAsync is used instead of GetFromJsonAsync so that a failed status leads to a
                // redirect rather than an exception.
                var response = await Http.GetAsync($"api/articles/{id.Value}");
                if (response.IsSuccessStatusCode)
                {
                    article = await response.Content.ReadFromJsonAsync<ArticleModel>();

                    // Explicitly call StateHasChanged after modifying article
                    StateHasChanged();

                    // Called whether or not an editor exists yet.
                    await JS.InvokeVoidAsync("quillInterop.destroyQuill");
                    // Reset the Quill editor: one that OnAfterRenderAsync already made sat in the
                    // form that this render replaced, so it is made anew in the new form.
                    if (isQuillInitialized)
                    {
                        await JS.InvokeVoidAsync("quillInterop.initializeQuill", "editor", dotNetRef);
                    }
                    // OnAfterRenderAsync also sets article.BodyHtml after its own initialization
                    // when that value is non-empty.
                    await JS.InvokeVoidAsync("quillInterop.setHtmlContent", "editor", article.BodyHtml);
                }
                else
                {
                    // Any non-success status sends the user to the site root instead of showing
                    // the form.
                    Navigation.NavigateTo("/");
                }
            }
            else
            {
                // New articles start with the first type option selected.
                article.TypeArticle = "Articles";
            }

        }

        /// <summary>
        /// Only the first render does work here: after the delay it creates the editor on the
        /// editor div with dotNetRef, loads any existing body, then marks the editor ready. Later
        /// renders leave the editor untouched.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await Task.Delay(2500); // Delay by 2.5 seconds

                await JS.InvokeVoidAsync("quillInterop.initializeQuill", "editor", dotNetRef);

                // Set content after full initialization
                if (!string.IsNullOrEmpty(article.BodyHtml))
                {
                    await JS.InvokeVoidAsync("quillInterop.setHtmlContent", "editor", article.BodyHtml);
                }

                isQuillInitialized = true;
            }
        }




        /// <summary>
        /// The Quill script calls this with the editor's current HTML. Apart from loading the
        /// article, it is the only code that writes BodyHtml, so validation and submit see what the
        /// script last sent.
        /// </summary>
        [JSInvokable]
        public void UpdateHtmlContent(string html)
        {
            article.BodyHtml = html;
            // Calls from JS do not re-render the component on their own.
            StateHasChanged(); // Ensure the UI updates
        }


        /// <summary>
        /// On success the body is read as a JSON integer for either endpoint, so both must return
        /// one. The message set here shows because an EventCallback re-renders its receiver after
        /// the handler completes.
        /// </summary>
        private async Task HandleValidSubmit()
        {
            // Determine whether to update or insert
            HttpResponseMessage response;
            if (article.PK_Article > 0)
            {
                // Update existing article
                response = await Http.PostAsJsonAsync("api/articles/Update", article);
            }
            else
            {
                // Insert new article
                response = await Http.PostAsJsonAsync("api/articles/Insert", article);
            }

            if (response.IsSuccessStatusCode)
            {
                // Get the primary key (new inserted ID)
                var primaryKey = await response.Content.ReadFromJsonAsync<int>();

                // If the article is new, set the PK_Article to the returned value
                if (article.PK_Article == 0)
                {
                    article.PK_Article = primaryKey;
                }

                // Display success message
                message = "Operation successful!";
                isSuccess = true;

            }
            else
            {
                // Display error message if failed
                message = "An error occurred. Please try again.";
                isSuccess = false;
            }
        }


        private void HandleImagePathChange(ChangeEventArgs e)
        {
            // e.Value is the chosen option's value string.
            article.ImagePath = e.Value.ToString();
        }


        /// <summary>
        /// ?. covers a component disposed before OnInitializedAsync created the reference.
        /// </summary>
        public void Dispose()
        {
            dotNetRef?.Dispose();
        }
    }
}
