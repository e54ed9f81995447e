namespace NIRS_brineLix_App.Models
{
    /// <summary>
    /// Test for a stored entry with &gt; 0, not != 0, because -1 marks a deleted one.
    /// </summary>
    public interface ILocalId
    {
        /// <summary>
        /// The local id of the database entry.<para/>
        /// 0 = New, not yet inserted in DB.<para/>
        /// -1 = Deleted from DB.<para/>
        /// >= 1: Saved in DB. (Lite DB internally starts with index = 1.)
        ///
        /// </summary>
        /// <value>
        /// The local identifier.
        /// </value>
        int LocalId { get; }
    }
}
