/*
 * Finds a type in the UI manager's assembly through ReflectionHelper and reads one of its public
 * static fields, chosen by a numeric code.
 */
using System;
using System.Reflection;

namespace Standalone.UIReader
{
    class DialogResultHelper
    {
        private Type dialogResultType;
        public DialogResultHelper(Type uiManagerType)
        {
            dialogResultType = ReflectionHelper.GetType(uiManagerType, tInfo => tInfo.Name.Length == 1 &&
                                                                                      tInfo.Name[0] == '\u18ba' &&
                                                                                      tInfo.Name.Equals(tInfo.FullName));
        }

        public object getFieldValueByCode(int code)
        {
            // Matches a public static field whose one-character name has the given code, so code
            // 65 selects a field named A.
            var field = ReflectionHelper.GetField(null, dialogResultType, BindingFlags.Public | BindingFlags.Static,
                fieldInfo => fieldInfo.Name.Length == 1 && fieldInfo.Name[0] == code);

            return field.Item1;
        }
    }
}
