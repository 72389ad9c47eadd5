/*
 * Defines a query whose result comes from a single Execute call.
 */
namespace Talvenia.MIS.Queries
{
    /// <summary>
    /// Because T is covariant, a query returning a derived type can be used where one returning its
    /// base type is expected.
    /// </summary>
    public interface IDefineASIMSQuery<out T>
    {
        T Execute();
    }
}
