// Stand-in for the platform's security-object helpers (LanneDex.NextGen.AccessMisc): the resource
// name under which an enum value's translated name is kept. Not the platform's code; written from
// its callers here.
using System;

namespace LanneDex.NextGen.AccessMisc
{
    public static class AccessMisc
    {
        public static string GetSecurityObjectDefinitionResourceName(Type enumType, object value)
        {
            return enumType.FullName + "_" + Enum.GetName(enumType, value);
        }
    }
}
