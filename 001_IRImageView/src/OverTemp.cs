/*
 * Declares an empty class with no fields, properties or methods.
 */
namespace IRImageView
{
    public class OverTemp
    {
    }
}
