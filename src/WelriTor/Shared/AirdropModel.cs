/*
 * Airdrop record exchanged as JSON between the client pages and the API; form validation requires
 * only Title.
 */
using System.ComponentModel.DataAnnotations;

namespace WelriTor.Shared;

public class AirdropModel
{
    public int PK_Airdrop { get; set; }
    [Required]
    public string Title { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string ImagePath { get; set; } = string.Empty;
}
