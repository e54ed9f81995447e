/*
 * Runs one spectrometer search on a connection manager and reports what it finds to the given
 * callbacks through a Reactive subject. The constructor attaches handlers for the found, finished
 * and failed events and subscribes the callbacks, and only then starts the search, so the first
 * event already has listeners. Spectrometers are passed on as they are found; on finish, any in
 * the final list not yet reported are added before completion. Finish and failure both detach the
 * handlers and dispose the connection manager. Cancel stops the search, disposes the manager and
 * ends the subscription.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using NIRS_brineLix_App.Events.Spectrometer;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Models.Hardware;

namespace NIRS_brineLix_App.Models.Spectrometer.Search
{
    public class SpectrometerSearch : ISpectrometerSearch
    {
        private readonly IConnectionManager _connectionManager;
        /// <summary>
        /// Set once in the constructor; the finish and failure handlers call it to detach all three
        /// handlers.
        /// </summary>
        private readonly Action _eventHandlerDeregistration;
        private readonly IDisposable _subscription;
        
        
        public SpectrometerSearch(Action<Spectrometer> onNext, Action onCompleted,
            Action<Exception> onError, IConnectionManager connectionManager)
        {
            Preconditions.ThrowIfNull(onNext, nameof(onNext));
            Preconditions.ThrowIfNull(onCompleted, nameof(onCompleted));
            Preconditions.ThrowIfNull(onError, nameof(onError));
            Preconditions.ThrowIfNull(connectionManager, nameof(connectionManager));
            
            _connectionManager = connectionManager;

            Subject<Spectrometer> subject = new Subject<Spectrometer>();
            // Assigned here, before the search starts, because the handlers read this field when
            // they run.
            _eventHandlerDeregistration = RegisterEventHandlersAndReturnDeregistrationAction(subject);
            _subscription = subject.Subscribe(onNext, onError, onCompleted);
            connectionManager.StartSpectrometerSearch(ConnectionType.None);
        }

        private Action RegisterEventHandlersAndReturnDeregistrationAction(Subject<Spectrometer> subject)
        {
            // Records what the found handler passed on, so the finish handler can skip those;
            // repeated found events are still each passed on.
            HashSet<Spectrometer> foundSpectrometers = new HashSet<Spectrometer>();

            EventHandler<SpectrometerFoundEventArgs> spectrometerFoundEventHandler =
                OnFound(subject, foundSpectrometers);
            EventHandler<SpectrometerSearchFinishedEventArgs> spectrometerSearchFinishedEventHandler =
                OnFinished(subject, foundSpectrometers);
            EventHandler<SpectrometerSearchFailedEventArgs> spectrometerSearchFailedEventHandler =
                OnFailed(subject);

            _connectionManager.SpectrometerFound += spectrometerFoundEventHandler;
            _connectionManager.SpectrometerSearchFinished += spectrometerSearchFinishedEventHandler;
            _connectionManager.SpectrometerSearchFailed += spectrometerSearchFailedEventHandler;

            // Removes the same delegate instances that were added above; new lambdas would not
            // match and would leave the handlers attached.
            return () =>
            {
                _connectionManager.SpectrometerFound -= spectrometerFoundEventHandler;
                _connectionManager.SpectrometerSearchFinished -= spectrometerSearchFinishedEventHandler;
                _connectionManager.SpectrometerSearchFailed -= spectrometerSearchFailedEventHandler;
            };
        }

        private EventHandler<SpectrometerFoundEventArgs> OnFound(Subject<Spectrometer> subject,
            HashSet<Spectrometer> foundSpectrometers)
        {
            return (sender, e) =>
            {
                foundSpectrometers.Add(e.Spectrometer);
                
                subject.OnNext(e.Spectrometer);
            };
        }

        private EventHandler<SpectrometerSearchFinishedEventArgs> OnFinished(Subject<Spectrometer> subject,
            HashSet<Spectrometer> foundSpectrometers)
        {
            return (sender, e) =>
            {
                // Detached first, so no further event reaches a subject that is about to complete.
                _eventHandlerDeregistration.Invoke();
                
                e.Spectrometers.ForEach(spectrometer =>
                {
                    // Add returns false for a spectrometer already reported: found A, then a final
                    // list of A and B, emits only B.
                    if (foundSpectrometers.Add(spectrometer))
                    {
                        subject.OnNext(spectrometer);
                    }
                });

                subject.OnCompleted();
                
                _connectionManager.Dispose();
            };
        }

        private EventHandler<SpectrometerSearchFailedEventArgs> OnFailed(Subject<Spectrometer> subject)
        {
            return (sender, e) =>
            {
                _eventHandlerDeregistration.Invoke();
                
                // The raw error is wrapped in a HardwareException for onError; after that the
                // subject has ended and ignores further values.
                subject.OnError(new HardwareException(e.Error));
                
                _connectionManager.Dispose();
            };
        }

        public void Cancel()
        {
            _connectionManager.StopSpectrometerSearch();
            _connectionManager.Dispose();
            // Disposing the subscription detaches the callbacks, so nothing the subject emits
            // afterward reaches the caller.
            _subscription.Dispose();
        }
    }
}
