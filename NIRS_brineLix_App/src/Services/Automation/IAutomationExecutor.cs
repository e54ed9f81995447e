/*
 * Describes a disposable executor that exposes its settings and compares performed with target
 * execution counts. It reports completion through a Finished flag and an OnFinished callback.
 */
using System;
using NIRS_brineLix_App.Models.Automation;

namespace NIRS_brineLix_App.Services.Automation {

    public interface IAutomationExecutor : IDisposable {
        Action OnFinished { get; }
        AutomationSettings Settings { get; }
        int PerformedNumberOfExecutions { get; }
        int TargetNumberOfExecutions { get; }
        bool ExecutionsRemaining { get; }
        bool Finished { get; }
    }

}
