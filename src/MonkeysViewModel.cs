namespace dorvira
{
    /// <summary>
    /// View model that home creates at start; it holds nothing the screens read.
    /// </summary>
    public class MonkeysViewModel
    {
    }
}
