namespace NIRS_brineLix_App.Models
{
    /// <summary>
    /// Contravariant: an IIdentityEquatable&lt;Base&gt; can be used where
    /// IIdentityEquatable&lt;Derived&gt; is expected.
    /// </summary>
    public interface IIdentityEquatable<in T>
    {
        /// <summary>
        /// Indecates instances are equal by comparing identifying fields (instead of value equality comparisson). 
        /// Mostly used for entities inside the DB.
        /// </summary>
        bool IdentityEquals(T other);
    }
}
