// Stands in for the ArcGIS Runtime SDK's Esri.ArcGISRuntime.Portal and Security namespaces (not
// served here). Sign-in is always granted and nothing leaves this machine; the saved maps
// themselves are kept by Map.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Esri.ArcGISRuntime.Portal
{
    public class ArcGISPortal
    {
        public static Task<ArcGISPortal> CreateAsync(Uri uri)
        {
            // Ignores the uri and contacts no server, unlike the SDK, which connects to the
            // portal.
            return Task.FromResult(new ArcGISPortal());
        }
    }

    public class PortalFolder
    {
    }

    public class PortalItem
    {
        public string ItemId { get; private set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public List<string> Tags { get; private set; }

        public PortalItem(string sItemId)
        {
            ItemId = sItemId;
            Tags = new List<string>();
        }

        public Uri Url
        {
            get { return new Uri("https://www.arcgis.com/sharing/rest/content/items/" + ItemId); }
        }

        public Task ShareWithAsync(bool everyone, bool org)
        {
            // Shares nothing, unlike the SDK call, which changes the item's sharing on the portal.
            return Task.FromResult(0);
        }
    }
}

namespace Esri.ArcGISRuntime.Security
{
    public enum TokenAuthenticationType
    {
        OAuthAuthorizationCode
    }

    public class GenerateTokenOptions
    {
        public TokenAuthenticationType TokenAuthenticationType { get; set; }
    }

    public class CredentialRequestInfo
    {
        public Uri ServiceUri { get; set; }
        public GenerateTokenOptions GenerateTokenOptions { get; set; }
    }

    public class Credential
    {
    }

    public class AuthenticationManager
    {
        public static AuthenticationManager Current { get; } = new AuthenticationManager();

        public Task<Credential> GetCredentialAsync(CredentialRequestInfo info, bool bRetry)
        {
            return Task.FromResult(new Credential());
        }
    }
}
