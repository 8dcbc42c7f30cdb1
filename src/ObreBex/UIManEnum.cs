/*
 * Declares an empty public class in the ObreBex namespace, with no members.
 */
namespace ObreBex
{
	public class UIManEnum
	{

	}
}
