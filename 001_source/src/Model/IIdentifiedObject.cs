/*
 * Defines objects that carry a readable and writable string identifier.
 */
namespace VeldaTia.Model
{
	public interface IIdentifiedObject
	{
		string ID
		{
			get;
			set;
		}

	}
}
