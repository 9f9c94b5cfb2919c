/*
 * A string-keyed read/write indexer over object values, so callers must cast.
 */
namespace ServerCommonLibrary.Common
{
	public interface ISessionGateway
	{
		object this[string name] { get; set; }

	}
}
