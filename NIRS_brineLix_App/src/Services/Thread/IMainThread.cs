namespace NIRS_brineLix_App.Services.Thread
{
    /// <summary>
    /// The platform's main (UI) thread.
    /// </summary>
    public interface IMainThread : IThreadService
    {
    }
}
