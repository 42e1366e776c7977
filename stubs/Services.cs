// Stand-ins for Unity Gaming Services (Unity.Services.Core, Unity.Services.Authentication,
// Unity.Services.Relay): a game's server and a sign-in service, not rebuilt. Tasks complete at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Unity.Services.Relay.Models;

namespace Unity.Services.Core
{
    public static class UnityServices
    {
        public static Task InitializeAsync() => Task.CompletedTask;
    }
}

namespace Unity.Services.Authentication
{
    public class AuthenticationService
    {
        public static AuthenticationService Instance { get; } = new AuthenticationService();
        public bool IsSignedIn { get; private set; }

        /// <summary>
        /// Sets the flag at once with no server call, where Unity's version signs in through the
        /// authentication service.
        /// </summary>
        public Task SignInAnonymouslyAsync()
        {
            IsSignedIn = true;
            return Task.CompletedTask;
        }
    }
}

namespace Unity.Services.Relay.Models
{
    public class Allocation
    {
        public Guid AllocationId;
    }

    public class JoinAllocation : Allocation { }
}

namespace Unity.Services.Relay
{
    public class RelayServiceException : Exception
    {
        public RelayServiceException(string message) : base(message) { }
    }

    // Keeps the join code of each allocation; a code it never gave is refused.
    public class RelayService
    {
        public static RelayService Instance { get; } = new RelayService();
        readonly Dictionary<string, Guid> joinCodes = new Dictionary<string, Guid>();
        readonly Random random = new Random();

        /// <summary>
        /// maxConnections is ignored here, while Unity's Relay limits the allocation's connections
        /// to that number.
        /// </summary>
        public Task<Allocation> CreateAllocationAsync(int maxConnections)
        {
            return Task.FromResult(new Allocation { AllocationId = Guid.NewGuid() });
        }

        public Task<string> GetJoinCodeAsync(Guid allocationId)
        {
            string joinCode = new string(Enumerable.Range(0, 6).Select(_ => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[random.Next(32)]).ToArray());
            joinCodes[joinCode] = allocationId;
            return Task.FromResult(joinCode);
        }

        public Task<JoinAllocation> JoinAllocationAsync(string joinCode)
        {
            if (joinCode == null || !joinCodes.TryGetValue(joinCode, out Guid allocationId))
            {
                return Task.FromException<JoinAllocation>(new RelayServiceException("join code not found"));
            }
            return Task.FromResult(new JoinAllocation { AllocationId = allocationId });
        }
    }
}
