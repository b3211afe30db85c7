namespace Typing_Pilot
{
    /// <summary>
    /// Program-wide settings; Common.SetFormCommon and SetAskFormCommon title their forms with
    /// MessageTitle, and MsgBox titles its box with it.
    /// </summary>
    public class connectionProvider
    {
        public string MessageTitle = "Typing Pilot";
    }
}
