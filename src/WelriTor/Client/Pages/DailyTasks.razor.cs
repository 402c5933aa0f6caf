/*
 * Fetches the daily tasks from the server when the page initializes and builds a sorted list of
 * distinct uppercased words from their descriptions. It then narrows the shown tasks to those
 * containing a chosen word. dailyTasks holds the full set and filteredTasks the shown subset, and
 * the two are equal after loading.
 */
using WelriTor.Shared;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;

namespace WelriTor.Client.Pages
{
    [Route("/daily-tasks")]
    public partial class DailyTasks : ComponentBase
    {
        private IEnumerable<DailyTaskModel>? dailyTasks;
        private IEnumerable<DailyTaskModel>? filteredTasks;

        [Inject]
        private HttpClient? Http { get; set; }
        private IEnumerable<string> uniqueWords = Enumerable.Empty<string>();
        private string selectedWord = string.Empty;

        protected override async Task OnInitializedAsync()
        {
            // Loading must finish first, because ExtractUniqueWords returns without change while
            // dailyTasks is null, as it stays if the request fails.
            await LoadDailyTasksAsync();
            ExtractUniqueWords();
        }

        private void ExtractUniqueWords()
        {
            if (dailyTasks == null) return;
            // Descriptions are split on single spaces and uppercased, so "Run" and "run " become
            // one entry "RUN", and empty pieces from repeated spaces are dropped.
            uniqueWords = dailyTasks
                .SelectMany(task => task.Description.Split(' '))
                .Select(word => word.Trim().ToUpper())
                .Where(word => !string.IsNullOrEmpty(word))
                .Distinct()
                .OrderBy(word => word);
        }

        private void OnFilterChanged(ChangeEventArgs e)
        {
            // Uppercasing matches the word list, and a null or empty selection makes FilterTasks
            // show every task.
            selectedWord = e.Value?.ToString()?.ToUpper() ?? string.Empty;
            FilterTasks();
        }

        private void FilterTasks()
        {
            if (string.IsNullOrEmpty(selectedWord) || dailyTasks == null)
            {
                filteredTasks = dailyTasks;
            }
            else
            {
                // This uses the same split and uppercasing as the word list, so a task matches
                // only on a whole word, not a substring.
                filteredTasks = dailyTasks.Where(task =>
                    task.Description.Split(' ')
                                    .Select(word => word.Trim().ToUpper())
                                    .Contains(selectedWord));
            }
        }

        private async Task LoadDailyTasksAsync()
        {
            try
            {
                dailyTasks = await Http!.GetFromJsonAsync<IEnumerable<DailyTaskModel>>("api/dailytasks/all");
                filteredTasks = dailyTasks;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred while loading daily tasks: {ex.Message}");
            }
        }

        private string GetItemClass(int index)
        {
            int itemNumber = (index + 1);
            // Index 0 becomes item 1 and index 3 becomes item 4, which gives a repeating dark,
            // plain, plain, dark pattern.
            if (itemNumber % 4 == 1 || itemNumber % 4 == 0)
            {
                return "bg-dark";
            }
            else
            {
                return "";
            }
        }
    }

}
