using System.Net.Http.Json;
using WelriTor.Shared;
using Microsoft.AspNetCore.Components;

namespace WelriTor.Client.Pages.admin;

public partial class AirdropForm : ComponentBase
{
    [Inject]
    private NavigationManager Navigation { get; set; } = default!;

    [Inject]
    private HttpClient Http { get; set; } = default!;

    [Parameter]
    public int? id { get; set; }

    /// <summary>
    /// A new airdrop keeps PK_Airdrop 0 until its first save, which drives create versus update.
    /// </summary>
    private AirdropModel airdrop = new AirdropModel();
    private string? message;
    private bool isSuccess;

    /// <summary>
    /// With an id, loads that airdrop; a failed status leaves the form and goes to the root page.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (id.HasValue)
        {
            var response = await Http.GetAsync($"api/airdrops/{id.Value}");
            if (response.IsSuccessStatusCode)
            {
                airdrop = (await response.Content.ReadFromJsonAsync<AirdropModel>())!;
            }
            else
            {
                Navigation.NavigateTo("/");
            }
        }
    }

    private async Task HandleValidSubmit()
    {
        var response = airdrop.PK_Airdrop > 0
            ? await Http.PostAsJsonAsync("api/airdrops/Update", airdrop)
            : await Http.PostAsJsonAsync("api/airdrops/Insert", airdrop);

        if (response.IsSuccessStatusCode)
        {
            // Both endpoints answer the key; keeping it turns the next submit into an update.
            airdrop.PK_Airdrop = await response.Content.ReadFromJsonAsync<int>();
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
