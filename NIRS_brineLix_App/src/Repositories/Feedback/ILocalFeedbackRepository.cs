/*
 * Local store of feedback entries with add, read all, remove one and clear; the model name is
 * qualified to avoid clashing with the namespace.
 */
using NIRS_brineLix_App.Models.Feedback;

using System.Collections.Generic;

namespace NIRS_brineLix_App.Repositories.Feedback
{
    public interface ILocalFeedbackRepository
    {
        void Store(Models.Feedback.Feedback data);

        List<Models.Feedback.Feedback> Read();

        void RemoveEntry(Models.Feedback.Feedback data);

        void RemoveAll();
    }
}
