using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Map4ConnectServices.Tests
{
    /// <summary>
    /// The licence server's stand-in refuses, so every public entry of the services stops at its
    /// licence check. Tests begin behind it: they run the steps that follow the check, in the
    /// order the entry runs them.
    /// </summary>
    internal static class Behind
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object target, string name, params object[] args)
        {
            var method = target.GetType().GetMethods(Any).Single(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return method.Invoke(method.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static T Get<T>(object target, string field)
        {
            var type = target as System.Type ?? target.GetType();
            return (T)type.GetField(field, Any).GetValue(target is System.Type ? null : target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Any).SetValue(target, value);
        }
    }
}
