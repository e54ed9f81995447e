/*
 * Starts single measurements and an auto measurement configured by AutoMeasurementSettings, which
 * StopAutoMeasurement ends. Events report started, finished and failed measurements, plus
 * multi-measurement progress, finish and reset. Only finished measurements and multi-measurement
 * progress and finish carry argument data. Both starts return tasks, while stopping is
 * synchronous.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.UX.Events.Measurement;

namespace NIRS_brineLix_App.UX.Helpers.Measurement
{
    public interface IMeasurementHelper
    {
        event EventHandler MeasurementStarted;

        event EventHandler<MeasurementFinishedEventArgs> MeasurementFinished;

        event EventHandler MeasurementFailed;

        event EventHandler MultiMeasurementProcessReset;

        event EventHandler<MultiMeasurementProcessEventArgs> MultiMeasurementProcessProceeded;

        event EventHandler<MultiMeasurementProcessEventArgs> MultiMeasurementProcessFinished;

        event EventHandler AutoMeasurementStarted;

        event EventHandler AutoMeasurementStopped;

        Task StartMeasurement();

        Task StartAutoMeasurement(AutoMeasurementSettings autoMeasurementSpecification);

        void StopAutoMeasurement();
    }
}
