/*
 * Alert message levels: information, warning or error.
 */
using System.Windows;

namespace MiteNia.Common.Util
{
    public enum AlertMessageType
    {
        Infos,
        Warnings,
        Error
    }
}
