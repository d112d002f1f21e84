using System;
using System.Reflection;

namespace Standalone.UIReader
{
    class DialogWindowHelper
    {
        /// <summary>
        /// Item1 is the manager instance and Item2 is its type; both are used for the begin and end
        /// method lookups.
        /// </summary>
        private Tuple<object, Type> manager;
        public DialogWindowHelper(Tuple<object, Type> manager)
        {
            this.manager = manager;
        }

        public object ShowDialog(string title, string message, Tuple<object, Type> buttonsToShow)
        {
            BeginDialog();
            try
            {
                var dialogType = ReflectionHelper.GetType(manager.Item2, typeInfo => typeInfo.Name.Length == 1 && typeInfo.Name[0] == '\u19bb');
                var showMethod = ReflectionHelper.GetMethodInfo(null, dialogType,
                    BindingFlags.Static | BindingFlags.NonPublic, methodInfo =>
                    {
                        if (methodInfo.Name.Length != 1 && methodInfo.Name[0] == '\u1700')
                            return false;

                        var parameters = methodInfo.GetParameters();
                        // Parameter types are taken from the runtime types of the arguments and
                        // from buttonsToShow.Item2, in the order message, title, buttons.
                        return parameters.Length == 3 && parameters[0].ParameterType == message.GetType() &&
                               parameters[1].ParameterType == title.GetType() &&
                               parameters[2].ParameterType == buttonsToShow.Item2;
                    });

                // Arguments are passed with the message before the title, matching the parameter
                // check above.
                return showMethod.Invoke(null, new object[] {message, title, buttonsToShow.Item1});
            }
            finally
            {
                EndDialog();
            }
        }
        private void EndDialog()
        {
            var method = ReflectionHelper.GetMethodInfo(manager.Item1, manager.Item2,
                BindingFlags.Instance | BindingFlags.NonPublic,
                methodInfo => methodInfo.Name.Length == 1 && methodInfo.Name[0] == '\u1700' &&
                              methodInfo.GetParameters().Length ==
                              0);
            method.Invoke(manager.Item1, null);
        }

        private void BeginDialog()
        {
            var method = ReflectionHelper.GetMethodInfo(manager.Item1, manager.Item2,
                BindingFlags.Instance | BindingFlags.NonPublic,
                methodInfo => methodInfo.Name.Length == 1 && methodInfo.Name[0] == '\u1701' &&
                              methodInfo.GetParameters().Length ==
                              0);
            method.Invoke(manager.Item1, null);
        }
    }
}
