/*
 * Puts third-party SDKs behind named switches so consent can turn each one on or off. SdkControl
 * pairs a name with an enable action and an optional state query. SdkControlManagement registers
 * the App Center Analytics and Crashes controls when constructed, rejects duplicate names, and
 * finds controls by exact name.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NIRS_brineLix_App.Services.ConsentManagement
{
    public class SdkControl
    {
        private readonly string _name;
        private readonly Action<bool> _enableAction;
        private readonly Func<bool> _isEnabledAction;
        private bool _isEnabled;

        public SdkControl(
            string name,
            Action<bool> enableAction,
            Func<bool> isEnabledAction = null)
        {
            Preconditions.ThrowIfNull(name, nameof(name));
            Preconditions.ThrowIfNull(enableAction, nameof(enableAction));

            _name = name;
            _enableAction = enableAction;
            _isEnabledAction = isEnabledAction;
        }

        public string Name => _name;

        /// <summary>
        /// Uses the live query when one was given; otherwise it returns the last value passed to
        /// Enable, which is false before any call.
        /// </summary>
        public bool IsEnabled => _isEnabledAction == null ? _isEnabled : _isEnabledAction();

        public void Enable(bool enable)
        {
            // The action runs before the cached state is updated, so if it throws, _isEnabled
            // keeps its old value.
            _enableAction.DynamicInvoke(enable);
            _isEnabled = enable;
        }
    }

    public class SdkControlManagement : ISdkControlManagement
    {
        public virtual List<SdkControl> AllSdkControls => _allSdkControls;

        public readonly SdkControl AppCenterAnalytics;
        public readonly SdkControl AppCenterCrashes;
        public List<SdkControl> _allSdkControls = new List<SdkControl>();

        public SdkControlManagement()
        {
            // The state queries block on the async App Center calls, while the enable actions
            // start SetEnabledAsync without awaiting it.
            AppCenterAnalytics = Create("AppCenter Analytics", (bool enable) => Analytics.SetEnabledAsync(enable), () => Analytics.IsEnabledAsync().GetAwaiter().GetResult());
            AppCenterCrashes = Create("AppCenter Crashes", (bool enable) => Crashes.SetEnabledAsync(enable), () => Crashes.IsEnabledAsync().GetAwaiter().GetResult());
        }

        public SdkControl Create(string SdkIdentifier, Action<bool> EnableAction, Func<bool> IsEnabledAction = null)
        {
            Preconditions.ThrowIfNull(SdkIdentifier, nameof(SdkIdentifier));
            Preconditions.ThrowIfNull(EnableAction, nameof(EnableAction));

            // Names are compared with case-sensitive ordinal equality, and a repeated name throws
            // ArgumentException before anything is added.
            if (_allSdkControls.FirstOrDefault(x => x.Name.Equals(SdkIdentifier)) != null) { throw new ArgumentException("SDK " + SdkIdentifier + " is not unique."); }

            var control = new SdkControl(SdkIdentifier, EnableAction, IsEnabledAction);

            _allSdkControls.Add(control);

            return control;
        }

        public void EnableAllSdks() => AllSdkControls.ForEach(sdkControl => sdkControl.Enable(true));

        public void DisableAllSdks() => AllSdkControls.ForEach(sdkControl => sdkControl.Enable(false));

        /// <summary>
        /// First throws InvalidOperationException when no control has this name.
        /// </summary>
        public void EnableSDK(string SdkIdentifier) => AllSdkControls.First(x => x.Name.Equals(SdkIdentifier)).Enable(true);

        public void DisableSDK(string SdkIdentifier) => AllSdkControls.First(x => x.Name.Equals(SdkIdentifier)).Enable(false);
    }
}
