/*
 * Edits a daily task, fetching it by id from the route or starting from an empty model when no id
 * is given. Submitting posts the model to the update endpoint when PkDailyTask is positive, and to
 * the insert endpoint otherwise. After a successful insert, the returned integer becomes
 * PkDailyTask, so the next submit updates that record and the button text becomes Update. A failed
 * load navigates to the root page without a full reload. A failed save only sets the error message
 * and flag shown by the markup.
 */
using WelriTor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System.Net.Http.Json;

namespace WelriTor.Client.Pages.admin
{
    public partial class DailyTasksForm : ComponentBase, IDisposable
    {
        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private NavigationManager Navigation { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Parameter]
        public int? id { get; set; }

        /// <summary>
        /// PkDailyTask starts at 0, which marks the task as not yet stored.
        /// </summary>
        private DailyTaskModel dailyTask = new DailyTaskModel();
        private string message;
        private bool isSuccess;

        // Propriedade que retorna o texto do botão de submissão
        private string SubmitButtonText =>
            dailyTask.PkDailyTask > 0 ? "Update" : "Create";

        protected override async Task OnInitializedAsync()
        {
            // Without an id the empty model stays in place, ready to insert.
            if (id.HasValue)
            {
                // Carrega a Daily Task existente
                var response = await Http.GetAsync($"api/dailytasks/{id.Value}");

                if (response.IsSuccessStatusCode)
                {
                    // The loaded task carries its PkDailyTask, so the submit that follows uses the
                    // update endpoint.
                    dailyTask = await response.Content.ReadFromJsonAsync<DailyTaskModel>();
                }
                else
                {
                    // Redireciona para a página principal ou para uma página de erro
                    Navigation.NavigateTo("/", forceLoad: false);
                }
            }
        }

        private async Task HandleValidSubmit()
        {
            HttpResponseMessage response;

            // For example, a task loaded with key 7 posts to Update, while a new task with key 0
            // posts to Insert.
            if (dailyTask.PkDailyTask > 0)
            {
                // Atualiza a Daily Task existente
                response = await Http.PostAsJsonAsync("api/dailytasks/Update", dailyTask);
            }
            else
            {
                // Insere uma nova Daily Task
                response = await Http.PostAsJsonAsync("api/dailytasks/Insert", dailyTask);
            }

            if (response.IsSuccessStatusCode)
            {
                // Both endpoints are read as returning an int, and the value is used only for a
                // new record.
                var result = await response.Content.ReadFromJsonAsync<int>();

                // Atualiza o PkDailyTask de um novo registro
                if (dailyTask.PkDailyTask == 0)
                {
                    dailyTask.PkDailyTask = result;
                }

                message = "Operation successful!";
                isSuccess = true;
            }
            else
            {
                message = "An error occurred. Please try again.";
                isSuccess = false;
            }
        }

        /// <summary>
        /// Nothing is held that needs releasing here.
        /// </summary>
        public void Dispose()
        {

        }
    }
}
