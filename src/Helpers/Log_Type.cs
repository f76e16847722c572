using Ninja_Desktop.Objects;
using Ninja_Desktop.Objects.Entities;
using Ninja_Desktop.Objects.Levels;
using Ninja_Desktop.Screens;

namespace Ninja_Desktop.Helpers
{
    /// <summary>
    /// Severity of a log message, from most to least severe.
    /// </summary>
    public enum Log_Type
    {
        ERROR,
        WARNING,
        INFO,
    }
}
