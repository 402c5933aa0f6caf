/*
 * Loads an existing carousel item when the route supplies an id, and otherwise starts from a blank
 * model. Submitting posts the model to either the update or the insert endpoint, chosen by whether
 * its Id is positive. On success, a new item takes the integer the server returns as its Id, so
 * later submits and the button text switch to update. The message and isSuccess fields carry the
 * outcome to the markup.
 */
using System.Net.Http.Json;
using WelriTor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace WelriTor.Client.Pages.admin;

public partial class CarouselItemForm : ComponentBase
{
   
    [Inject]
    private NavigationManager Navigation { get; set; }

    [Inject]
    private HttpClient Http { get; set; }

    [Parameter]
    public int? id { get; set; }

    /// <summary>
    /// Starts with Id 0, so a submit goes to the insert endpoint until a load or an insert fills in
    /// the Id.
    /// </summary>
    private CarouselItemModel carouselItem = new CarouselItemModel();
    private string? message;
    private bool isSuccess;

    // Lista de Image Paths disponíveis
    private List<string> imagePaths = new List<string>
    {
        "assets/img/carousel/1.jpg?r1",
        "assets/img/carousel/2.jpg?r1",
        "assets/img/carousel/3.jpg?r1"
    };

    // Propriedade que retorna o texto do botão de submissão
    private string SubmitButtonText =>
        carouselItem.Id > 0 ? "Update" : "Create";

    protected override async Task OnInitializedAsync()
    {
        // With no id this is create mode: the blank model is kept and no request is made.
        if (id.HasValue)
        {
            // Carrega o Carousel Item existente
            var response = await Http.GetAsync($"api/index/carouselitem/{id.Value}");

            if (response.IsSuccessStatusCode)
            {
                // Replaces the blank model with the server's copy, including its Id, which puts
                // the form into update mode.
                carouselItem = await response.Content.ReadFromJsonAsync<CarouselItemModel>();
            }
            else
            {
                // Redireciona para a página principal ou para uma página de erro
                Navigation.NavigateTo("/");
            }
        }
    }

    private void HandleImagePathChange(ChangeEventArgs e)
    {
        // Copies the value from the change event into ImagePath.
        carouselItem.ImagePath = e.Value.ToString();
    }
    private async Task HandleValidSubmit()
    {
        HttpResponseMessage response;

        // An Id above 0 goes to update; for example, an item loaded with Id 3 posts to
        // UpdateCarousel.
        if (carouselItem.Id > 0)
        {
            // Atualiza o Carousel Item existente
            response = await Http.PostAsJsonAsync("api/index/UpdateCarousel", carouselItem);
        }
        else
        {
            // Insere um novo Carousel Item
            response = await Http.PostAsJsonAsync("api/index/InsertCarousel", carouselItem);
        }

        if (response.IsSuccessStatusCode)
        {
            int newCarouselId = await response.Content.ReadFromJsonAsync<int>();

            // The body is read as an int for both endpoints, but it is only applied when the item
            // was new (Id 0), so an update keeps its own Id.
            if (carouselItem.Id == 0)
            {
                carouselItem.Id = newCarouselId;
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

}
