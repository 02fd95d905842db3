/*
 * Predicate that decides, per object, whether a property grid shows it in bold.
 */
namespace cytaRio.Shared
{
	public delegate bool ShouldBeBoldInPropertyGridHandler(object obj);
}
