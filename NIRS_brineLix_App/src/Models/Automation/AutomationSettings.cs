using System;

namespace NIRS_brineLix_App.Models.Automation {
public class AutomationSettings {

    public AutomationSettings(int targetNumberOfExecutions, TimeSpan startDelay, TimeSpan executionInterval) {
        Preconditions.ThrowIfIntIsNotNonNegativeOrMinusOne(targetNumberOfExecutions, nameof(targetNumberOfExecutions));
        Preconditions.ThrowIfTimeSpanIsNegative(startDelay, nameof(startDelay));
        // The interval must be strictly positive, while a zero start delay is allowed.
        Preconditions.ThrowIfTimeSpanIsNonPositive(executionInterval, nameof(executionInterval));

        TargetNumberOfExecutions = targetNumberOfExecutions;
        // Any negative count counts as infinite. With the check above, that means -1.
        IsInfinite = targetNumberOfExecutions < 0;
        StartDelay = startDelay;
        ExecutionInterval = executionInterval;
    }

    public int TargetNumberOfExecutions { get; }

    public bool IsInfinite { get; }

    public TimeSpan StartDelay { get; }

    public TimeSpan ExecutionInterval { get; }
}
}
