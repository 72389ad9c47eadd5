/*
 * Text encoding codes for inbound messages, with explicit values 7, 8 and 16.
 */
namespace Talvenia.Entities.InboundMessages
{
    public enum DCSEnum
    {
        SevenBit = 0x07,
        EightBit = 0x08,
        UCS2 = 0x10
    }
}
