// Stand-in for the outside licence-server client (not served by any registry). There is no
// licence server here: every request is refused (the task fails), so no key is validated, no
// licence activated and no quota granted.
using System;
using System.Threading.Tasks;
using SysTools.Web.CustomerManagement.Client.Enums;
using SysTools.Web.CustomerManagement.Client.Models;

namespace SysTools.Web.CustomerManagement.Client
{
    public interface ICRMClient
    {
        string AppToken { get; set; }
        string ActivationKey { get; set; }
        Task<bool> ValidateActivationKeyAsync();
        Task<bool> SetDomainType(DomainType p_domainType);
        Task<LicenseValidity> ActivateLicenseAsync(MachineLicense p_machine);
        Task<LicenseQuota> GetQuotaAsync();
    }

    internal class RefusingCRMClient : ICRMClient
    {
        public string AppToken { get; set; }
        public string ActivationKey { get; set; }

        public Task<bool> ValidateActivationKeyAsync() { return Refuse<bool>(); }
        public Task<bool> SetDomainType(DomainType p_domainType) { return Refuse<bool>(); }
        public Task<LicenseValidity> ActivateLicenseAsync(MachineLicense p_machine) { return Refuse<LicenseValidity>(); }
        public Task<LicenseQuota> GetQuotaAsync() { return Refuse<LicenseQuota>(); }

        private static Task<T> Refuse<T>()
        {
            TaskCompletionSource<T> refused = new TaskCompletionSource<T>();
            refused.SetException(new InvalidOperationException("The licence server refused the request."));
            return refused.Task;
        }
    }
}

namespace SysTools.Web.CustomerManagement.Client.Factory
{
    public static class CRMClientFactory
    {
        public static ICRMClient GetInstance(Enums.Environment p_environment, long p_productId)
        {
            return new RefusingCRMClient();
        }
    }
}

namespace SysTools.Web.CustomerManagement.Client.Enums
{
    public enum Environment { Production }

    public enum DomainType { Application }
}

namespace SysTools.Web.CustomerManagement.Client.Models
{
    public class MachineLicense
    {
        public string ConsumptionID { get; set; }
    }

    public class LicenseValidity
    {
        public string Message { get; set; }
    }

    public class LicenseQuota
    {
        public long Quota { get; set; }
        public long Remaining { get; set; }
        public long Consumed { get; set; }
    }
}
