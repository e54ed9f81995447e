/*
 * Wraps a typed action and an optional typed predicate as the object-based delegates the base
 * AppCommand expects. Each incoming parameter is checked against T first. A parameter that fails
 * the check is skipped by execute and makes canExecute report false, so a wrongly typed parameter
 * never reaches the cast.
 */
using System;
using System.Reflection;

namespace NIRS_brineLix_Mobile.Commands
{
    public sealed class AppCommand<T> : AppCommand
    {
        public AppCommand(Action<T> execute)
            : base(o =>
            {
                if (IsValidParameter(o))
                {
                    execute((T)o);
                }
            })
        {
            // The null check can follow the base call because the lambda only captures execute and
            // does not invoke it until the command runs.
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }
        }

        public AppCommand(Action<T> execute, Func<T, bool> canExecute)
            : base(o =>
            {
                if (IsValidParameter(o))
                {
                    execute((T)o);
                }
            }, o => IsValidParameter(o) && canExecute((T)o))
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }

            if (canExecute == null)
            {
                throw new ArgumentNullException(nameof(canExecute));
            }
        }

        /// <summary>
        /// Null passes for reference types and Nullable types but not for plain value types. With T
        /// = int, null gives false; with T = int?, null gives true; with T = string, a boxed 5
        /// gives false.
        /// </summary>
        private static bool IsValidParameter(object o)
        {
            if (o != null)
            {
                return o is T;
            }

            var t = typeof(T);
            if (Nullable.GetUnderlyingType(t) != null)
            {
                return true;
            }

            return !t.GetTypeInfo().IsValueType;
        }
    }
}
