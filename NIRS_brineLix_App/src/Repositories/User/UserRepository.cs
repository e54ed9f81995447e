/*
 * Persists the most recent User and a CtsUserToken in secure storage as serialized strings under
 * the fixed keys "LatestUser" and "CtsUserToken". Each Store method validates its argument,
 * serializes it and writes it under its key. Each Get method loads that key, returns null when
 * nothing is stored and otherwise deserializes the string back into the model. Each Remove method
 * deletes its key. The two values are kept apart, so removing one leaves the other in place.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.SecureStorage;
using NIRS_brineLix_App.Services.Serialization;

namespace NIRS_brineLix_App.Repositories.User;

public class UserRepository : IUserRepository
{
    private readonly ISecureStorage _secureStorage;
    private readonly ISerializationService _serializationService;

    public UserRepository(ISecureStorage secureStorage, ISerializationService serializationService)
    {
        Preconditions.ThrowIfNull(secureStorage, nameof(secureStorage));
        Preconditions.ThrowIfNull(serializationService, nameof(serializationService));

        _secureStorage = secureStorage;
        _serializationService = serializationService;
    }

    /// <summary>
    /// Serialization happens before the storage call, so a value that fails to serialize never
    /// reaches storage.
    /// </summary>
    public Task StoreLatestUser(Models.User.User user)
    {
        Preconditions.ThrowIfNull(user, nameof(user));

        var userSerialized = _serializationService.Serialize(user);

        // This key must match the one read in GetLatestUser and removed in RemoveLatestUser;
        // changing it in only one place leaves the stored value unreachable.
        return _secureStorage.Store("LatestUser", userSerialized);
    }

    public async Task<Models.User.User?> GetLatestUser()
    {
        var userSerialized = await _secureStorage.Load("LatestUser");

        // A missing key yields null instead of an exception, for example before anything was
        // stored or after RemoveLatestUser, so callers must handle the no-user case.
        if (userSerialized is null)
        {
            return null;
        }

        return _serializationService.Deserialize<Models.User.User>(userSerialized);
    }

    public void RemoveLatestUser()
    {
        _secureStorage.Remove("LatestUser");
    }

    /// <summary>
    /// Works the same way as StoreLatestUser but under its own key, so the token and the user are
    /// stored and cleared independently.
    /// </summary>
    public Task StoreCtsUserToken(CtsUserToken ctsUserToken)
    {
        Preconditions.ThrowIfNull(ctsUserToken, nameof(ctsUserToken));

        var ctsUserTokenSerialized = _serializationService.Serialize(ctsUserToken);

        return _secureStorage.Store("CtsUserToken", ctsUserTokenSerialized);
    }

    public async Task<CtsUserToken?> GetCtsUserToken()
    {
        var ctsUserTokenSerialized = await _secureStorage.Load("CtsUserToken");

        if (ctsUserTokenSerialized is null)
        {
            return null;
        }

        return _serializationService.Deserialize<CtsUserToken>(ctsUserTokenSerialized);
    }

    public void RemoveCtsUserToken()
    {
        _secureStorage.Remove("CtsUserToken");
    }
}
