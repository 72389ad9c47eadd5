/*
 * Message kinds, where only the values 1 and 4 are named.
 */
namespace Talvenia.Messages
{
	public enum MessageType
	{
		Email		=1,
		Other		=4
	}
}
