/*
 * Message direction: 1 is received and 2 is sent, so zero names neither.
 */
namespace Talvenia.Messages
{
	public enum Direction
	{
		Recieved	= 1, // Received
		Sent		= 2
	}
}
