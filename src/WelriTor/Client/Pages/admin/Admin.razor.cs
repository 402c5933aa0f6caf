/*
 * Renders a fixed admin menu of links to five list pages, each opening in a new tab.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace WelriTor.Client.Pages.admin;
/// <summary>
/// Reached at /adm. The component holds no logic and does not check who is viewing it.
/// </summary>
[Route("/adm")]
public class Admin : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Admin</h3>\r\n\r\n");
        builder.AddMarkupContent(1, "<a href=\"/airdropslist\" target=\"_blank\">airdropslist</a>\r\n<br>\r\n<br>\r\n");
        builder.AddMarkupContent(2, "<a href=\"/dailytaskslist\" target=\"_blank\">dailytaskslist</a>\r\n\r\n<br>\r\n<br>\r\n");
        builder.AddMarkupContent(3, "<a href=\"/FundingRoundsList\" target=\"_blank\">FundingRoundsList</a>\r\n\r\n<br>\r\n<br>\r\n");
        builder.AddMarkupContent(4, "<a href=\"/carouselslist\" target=\"_blank\">carouselslist</a>\r\n\r\n<br>\r\n<br>\r\n");
        builder.AddMarkupContent(5, "<a href=\"/articleslist\" target=\"_blank\">articleslist</a>\r\n\r\n<br>\r\n<br>");
    }
}
