using System;
using System.Collections.Generic;
using System.Text;

namespace NIRS_brineLix_App.Models.Api {
/// <summary>
/// TSelf lets the fluent methods return the concrete builder. Each subclass must pass itself as
/// TSelf, or the (TSelf)this casts fail at runtime.
/// </summary>
public abstract class ApiUriBuilderBase<TSelf> : ApiUriBuilderBase where TSelf : ApiUriBuilderBase<TSelf> {

    private readonly string _endpoint;
    private readonly List<string> _pathSegments;
    private readonly Dictionary<string, string> _queries;

    protected ApiUriBuilderBase(string endpoint) {
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(endpoint, nameof(endpoint));
        _endpoint = endpoint;
        _pathSegments = new List<string>();
        _queries = new Dictionary<string, string>();
    }

    public TSelf AppendPathSegment(string pathSegment) {
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(pathSegment, nameof(pathSegment));
        _pathSegments.Add(pathSegment);
        return (TSelf)this;
    }

    public TSelf AppendPathSegment(int pathSegment) => AppendPathSegment(pathSegment.ToString());

    /// <summary>
    /// Setting the same key again keeps the last value. Keys and values are appended as given,
    /// without escaping.
    /// </summary>
    public TSelf SetQuery(string key, string value) {
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(key, nameof(key));
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(value, nameof(value));
        _queries[key] = value;
        return (TSelf)this;
    }

    public TSelf SetQuery(string key, bool value) => SetQuery(key, value.ToString());

    public TSelf SetQuery(string key, Guid value) => SetQuery(key, value.ToString());

    public override Uri ToRelativeUri() {
        // With no segments and no queries, the endpoint is used as is.
        if (_pathSegments.Count == 0 && _queries.Count == 0) {
            return new Uri(_endpoint, UriKind.Relative);
        }

        var stringBuilder = new StringBuilder(_endpoint);

        var hadPathSegment = false;
        foreach (var pathSegment in _pathSegments) {
            // Avoids a double slash. For example, "bundles/" or "bundles" with segments 5 and
            // "spectra" both give "bundles/5/spectra".
            if (hadPathSegment || !_endpoint.EndsWith("/")) {
                stringBuilder.Append('/');
            }
            stringBuilder.Append(pathSegment);
            hadPathSegment = true;
        }

        var hadQuery = false;
        foreach (var query in _queries) {
            // Order follows dictionary enumeration, for example "?pageNumber=2&order=Desc".
            stringBuilder.Append(hadQuery ? '&' : '?').Append(query.Key).Append('=').Append(query.Value);
            hadQuery = true;
        }

        return new Uri(stringBuilder.ToString(), UriKind.Relative);
    }
}

public abstract class ApiUriBuilderBase {

    public abstract Uri ToRelativeUri();

    public Uri ToAbsoluteUri(Uri baseUri) => new Uri(baseUri, ToRelativeUri());
}
}
