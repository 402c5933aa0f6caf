/*
 * Funding round record exchanged as JSON with the API; only Title is required, and ExternalUrl and
 * ImagePath may stay empty.
 */
using System.ComponentModel.DataAnnotations;

namespace WelriTor.Shared;

public class FundingRoundModel
{
    /// <summary>Null until the record is first saved.</summary>
    public int? PK_FundingRound { get; set; }
    [Required]
    public string Title { get; set; } = string.Empty;
    public string ShortDescription { get; set; } = string.Empty;
    public string ExternalUrl { get; set; } = string.Empty;
    public string ImagePath { get; set; } = string.Empty;
}
