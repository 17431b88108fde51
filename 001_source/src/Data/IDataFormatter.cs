/*
 * Declares one operation that turns an arbitrary object into a string.
 */
namespace VeldaTia.Data
{
    public interface IDataFormatter
    {
        string Format(object data);
    }
}
