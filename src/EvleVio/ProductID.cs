/*
 * Declares an empty class in the EvleVio namespace, with no members.
 */
namespace EvleVio
{
    public class ProductID
    {
    }
}
