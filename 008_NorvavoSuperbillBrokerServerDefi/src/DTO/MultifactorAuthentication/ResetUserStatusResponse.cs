namespace Norvavo.Superbill.BrokerServer.Definition.DTO.MultifactorAuthentication
{
    /// <summary>
    ///     Used in response of reset user status restful endpoint
    /// </summary>
    public class ResetUserStatusResponse
    {
    }
}
