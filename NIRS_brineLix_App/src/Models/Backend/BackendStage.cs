namespace NIRS_brineLix_App.Models.Backend
{
    public enum BackendStage
    {
        /// <summary>
        /// Production is 0, so an unset or default stage targets Production.
        /// </summary>
        Production = 0,
        Quality = 1,
        Quality2 = 2,
        Development = 3,
        // The names NIRS_brineLix_Mobile's stage label converter uses.
        qual = Quality,
        qsys = Quality2,
        dev = Development
    }
}
