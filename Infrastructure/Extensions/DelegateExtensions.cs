/*
 * Invokes each handler of a delegate. When a handler's target is an ISynchronizeInvoke that
 * requires it, the call is marshalled to the owner's thread, and BeginInvoke followed by EndInvoke
 * blocks until that handler finishes. Only the last handler's return value is returned, and null
 * is returned when the delegate is null.
 */
using System;
using System.ComponentModel;

namespace Infrastructure.Extensions;

public static class DelegateExtensions
{
    public static object RaiseInMainThread(this MulticastDelegate multicastDelegate, object sender, object[] parameters)
    {
        object result = null;
        if (multicastDelegate != null)
        {
            foreach (Delegate currentDelegate in multicastDelegate.GetInvocationList())
            {
                if (currentDelegate.Target is ISynchronizeInvoke target && target.InvokeRequired)
                {
                    result = target.EndInvoke(target.BeginInvoke(currentDelegate, parameters));
                }
                else
                {
                    result = currentDelegate.DynamicInvoke(parameters);
                }
            }
        }
        return result;
    }
}
