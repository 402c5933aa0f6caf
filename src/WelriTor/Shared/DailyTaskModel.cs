using System.ComponentModel.DataAnnotations;

namespace WelriTor.Shared;

public class DailyTaskModel
{
    public int PkDailyTask { get; set; }
    [Required]
    public string Title { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string ExternalUrl { get; set; } = string.Empty;
    /// <summary>Admin username sent with each save.</summary>
    public string Username { get; set; } = string.Empty;
    /// <summary>Admin password sent with each save.</summary>
    public string Password { get; set; } = string.Empty;
    public DateTime CreatedAt { get; set; }
}
