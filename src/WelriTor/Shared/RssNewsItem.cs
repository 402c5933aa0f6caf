/*
 * One RSS feed item as the API returns it for news lists.
 */
namespace WelriTor.Shared;

public class RssNewsItem
{
    public string Title { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string Link { get; set; } = string.Empty;
}
