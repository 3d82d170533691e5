using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;
using System;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;

namespace vsoftware_comman_api
{
    /// <summary>
    /// The Office 365 sign-in state shared by the login, the migration form and O365_Lib: the account,
    /// the app registration, the MSAL application and its last token, and the EWS service built on it.
    /// </summary>
    public class AccessParameters
    {
        public static readonly string[] EwsScopes = new string[] { "https://outlook.office365.com/EWS.AccessAsUser.All" };

        public string username { get; set; }
        public string password { get; set; }
        public string enterprise_client_id { get; set; }
        public string enterprise_tenant_id { get; set; }
        public string Tenant_type { get; set; }
        public bool _delete_action { get; set; }
        public string currentmailbox { get; set; }
        public DateTimeOffset session_expire_time { get; set; }
        public AuthenticationResult authResult { get; set; }
        public ExchangeService exservices { get; set; }
        public IPublicClientApplication publicClientApp { get; set; }

        /// <summary>
        /// Signs in with the account and password through MSAL for the EWS scope. The app.config setting
        /// "sign_in_service" = "stand-in" sends MSAL's requests to the sign-in service stand-in.
        /// </summary>
        public async Task<AuthenticationResult> GetAccessToken(AccessParameters access)
        {
            var builder = PublicClientApplicationBuilder.Create(access.enterprise_client_id)
                .WithAuthority(AzureCloudInstance.AzurePublic, access.enterprise_tenant_id);
            if (ConfigurationManager.AppSettings["sign_in_service"] == "stand-in")
            {
                builder = builder.WithHttpClientFactory(new SignInService.SignInServiceHttpClientFactory());
            }
            access.publicClientApp = builder.Build();
            var result = await access.publicClientApp.AcquireTokenByUsernamePassword(EwsScopes, access.username, access.password).ExecuteAsync().ConfigureAwait(false);
            access.authResult = result;
            access.currentmailbox = result.Account.Username;
            access.session_expire_time = result.ExpiresOn;
            return result;
        }

        /// <summary>
        /// Renews the token of the signed-in account silently on the same MSAL application.
        /// </summary>
        public async Task<AuthenticationResult> RefreshAccessToken(AuthenticationResult authResult, AccessParameters access)
        {
            var accounts = await access.publicClientApp.GetAccountsAsync().ConfigureAwait(false);
            var result = await access.publicClientApp.AcquireTokenSilent(EwsScopes, accounts.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync().ConfigureAwait(false);
            access.authResult = result;
            access.session_expire_time = result.ExpiresOn;
            return result;
        }
    }
}
