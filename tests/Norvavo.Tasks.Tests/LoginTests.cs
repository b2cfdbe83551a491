using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Xunit;

/// <summary>
/// Signing in through LoginController's screen, against the broker stand-in.
/// </summary>
public class LoginTests
{
    [Fact]
    public void SignInAccepted()
    {
        List<string> messages;
        LoginController login = Session.Login(Session.User, Session.Password, out messages);

        Assert.True(login.Authenticated);
        Assert.Equal(1, SystemSettingsController.UserId);
        Assert.Equal(1, SystemSettingsController.CustomerId);
        Assert.True(SystemSettingsController.HasPermission(SecurityPermission.EmployerUpdate));
        Assert.False(SystemSettingsController.HasPermission(SecurityPermission.ManageBilling));
        // Billing is unpaid: the past-due notice is shown once, to a user who does not manage billing.
        Assert.Equal(new[] { "Sign In" }, messages);
    }

    [Fact]
    public void SignInRefused()
    {
        List<string> messages;
        LoginController login = Session.Login(Session.User, "not the password", out messages);

        Assert.False(login.Authenticated);
        Assert.False(login.Cancelled);
        Assert.Equal(new[] { "Sign In Error" }, messages);
    }
}
