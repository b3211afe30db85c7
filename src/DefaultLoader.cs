namespace Typing_Pilot
{
    /// <summary>
    /// Created by FirstPractise and Keyboard2 as their field Con; neither calls anything on it.
    /// </summary>
    public class DefaultLoader
    {
    }
}
