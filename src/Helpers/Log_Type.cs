
/*
 * Three levels ordered ERROR, WARNING, INFO, valued zero to two.
 */
namespace Ninja_Desktop.Helpers
{
    public enum Log_Type
    {
        ERROR,
        WARNING,
        INFO,
    }
}
