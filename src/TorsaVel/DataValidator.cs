namespace TorsaVel
{
    /// <summary>
    /// Base class of the generated web service data classes (EwsLabelService, AccountInformationService,
    /// StampsAPI, VersionControlService). It adds nothing to what they send.
    /// </summary>
    [System.Serializable]
    public class DataValidator
    {
    }
}
