// Stand-in for MSAL's AcquireTokenSilent/AcquireTokenInteractive parameter builders (Microsoft.Identity.Client).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Identity.Client
{
    public class AcquireTokenSilentParameterBuilder
    {
        private readonly Func<CancellationToken, Task<AuthenticationResult>> _execute;

        internal AcquireTokenSilentParameterBuilder(Func<CancellationToken, Task<AuthenticationResult>> execute)
        {
            _execute = execute;
        }

        public Task<AuthenticationResult> ExecuteAsync(CancellationToken cancellationToken) => _execute(cancellationToken);
    }

    public class AcquireTokenInteractiveParameterBuilder
    {
        private readonly Func<CancellationToken, Task<AuthenticationResult>> _execute;

        internal AcquireTokenInteractiveParameterBuilder(Func<CancellationToken, Task<AuthenticationResult>> execute)
        {
            _execute = execute;
        }

        // Embedded or system browser: the console prompt plays either.
        public AcquireTokenInteractiveParameterBuilder WithUseEmbeddedWebView(bool useEmbeddedWebView) => this;

        public Task<AuthenticationResult> ExecuteAsync(CancellationToken cancellationToken) => _execute(cancellationToken);
    }
}
