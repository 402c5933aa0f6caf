/*
 * Fetches every funding round from the server once, when the page initializes, and keeps the
 * result in fundingRounds for rendering.
 */
using WelriTor.Shared;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;

namespace WelriTor.Client.Pages
{
    [Route("/funding-rounds")]
    public partial class FundingRounds : ComponentBase
    {
        private IEnumerable<FundingRoundModel>? fundingRounds;
        [Inject]
        private HttpClient? Http { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await LoadFundingRoundsAsync();
        }

        private async Task LoadFundingRoundsAsync()
        {
            try
            {
                fundingRounds = await Http!.GetFromJsonAsync<IEnumerable<FundingRoundModel>>("api/fundingrounds/all");
            }
            catch (Exception ex)
            {
                // A failure is only written to the console, and fundingRounds stays null, so the
                // page has no rounds to show.
                Console.WriteLine($"An error occurred while loading funding rounds: {ex.Message}");
            }
        }
    }

}
