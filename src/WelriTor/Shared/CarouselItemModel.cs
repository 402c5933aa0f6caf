/*
 * Carousel entry exchanged as JSON with the API; the server assigns Id on insert, and
 * CarouselPosition is an integer.
 */
using System.ComponentModel.DataAnnotations;

namespace WelriTor.Shared;

public class CarouselItemModel
{
    public int Id { get; set; }
    [Required]
    public string Title { get; set; } = string.Empty;
    public string ImagePath { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string DestinationUrl { get; set; } = string.Empty;
    public int CarouselPosition { get; set; }
}
