/*
 * Generic predicate contract reporting whether a value of T matches.
 */
namespace DataScience_DotNet.Scorers.Interfaces
{
	public interface IMatch<T>
	{
		bool Matches(T value);
	}
}
