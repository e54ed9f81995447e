/*
 * Declares the contract the app uses to reach its backend HTTP API: settable backend
 * configuration, culture and timeouts, plus generic verb methods that take a URI builder and
 * return raw bytes, a deserialized result or lists. Every request method ends with the same
 * optional parameters. The authentication mode defaults to Silent, the timeout defaults to
 * TimeSpan.Zero, and the cancellation token defaults to none.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Models.Http;

namespace NIRS_brineLix_App.Services.Api {

    public interface IApiService {
        BackendConfiguration BackendConfiguration { get; set; }
        ReducedCulture Culture { get; set; }
        HttpTimeouts Timeouts { get; set; }
        /// <summary>
        /// Ping is the only call here without a URI builder or an authentication mode; it takes
        /// just a timeout and a cancellation token.
        /// </summary>
        Task Ping(TimeSpan timeout = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// The non-generic Get hands back the raw response bytes, while Get&lt;TResult&gt; yields a
        /// typed result.
        /// </summary>
        Task<byte[]> Get(ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default);
        Task<TResult> Get<TResult>(ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Both paging methods take ApiPaginationUriBuilder rather than ApiUriBuilder. GetMultiple
        /// returns an IncompleteList, while GetAll returns a plain List.
        /// </summary>
        Task<IncompleteList<TResult>> GetMultiple<TResult>(ApiPaginationUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default);
        Task<List<TResult>> GetAll<TResult>(ApiPaginationUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Post and Put each come in a form with no result and a form yielding a TResult; Delete
        /// sends no data and returns nothing.
        /// </summary>
        Task Post<TData>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default);
        Task<TResult> Post<TData, TResult>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default);
        Task Put<TData>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default);
        Task<TResult> Put<TData, TResult>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default);
        Task Delete(ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default);
    }

}
