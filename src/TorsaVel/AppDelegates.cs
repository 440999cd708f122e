#region Using Directives...
#endregion

namespace TorsaVel
{
    // A delegate type for hooking up change notifications.
    public delegate void DelegateAppExit(); // A delegate to run when the app is exiting. May use this to save app currently opened tabs and state.
    /// <summary>
    /// Pumps the message queue so the UI keeps responding during long work on the UI thread.
    /// </summary>
    public delegate void DelegateApplicationDoEvents(); // A delegate to call to process the current messages to keep the app responsive.
    /// <summary>
    /// Takes no arguments and returns nothing; any result of the check must be passed some other
    /// way.
    /// </summary>
    public delegate void DelegateCheckForUpdates();
    public delegate void DelegateDisablePrintButton(); // A delegate to call to disable the PrintStamps button. Used when not online, or user balance is too low to print.
    public delegate void DelegateDoAccountSetup(); // A delegate to call write to give the app the ability to run the account setup code.
    public delegate void DelegateDoBuyPostage(); // A delegate to call write buy the user some postage.
    /// <summary>
    /// Redraws the stamp preview; enabling the print button after a draw is left to
    /// DelegateEnablePrintButton.
    /// </summary>
    public delegate void DelegateDrawStamps();
    public delegate void DelegateEnablePrintButton(); // A delegate to call to enable the PrintStamps button. Used when a stamp is drawn to the picture box.
    public delegate void DelegateHideMainForm(); // A delegate to call since this still seems to be needed due to problems with closing the form when async authentication code is executing.
    public delegate void DelegateSetWeighLabelColor(); // A delegate to call to change the state of the Weigh Label from OK to No Weighing Device Connected.
    /// <summary>
    /// The bool carries the success or failure of the finished task.
    /// </summary>
    public delegate void DelegateThreadResult(bool b); // A delegate to call to pass the FormAsyncTask the result of a task executed.
    public delegate void DelegateUpdateBalanceLabels(); // A delegate to call to update the Balance Labels
    public delegate void DelegateWriteLog(string s); // A delegate to call write logging information.
}
