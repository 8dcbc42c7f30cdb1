/*
 * Null-safe invoke helpers: each Execute overload runs its delegate only when it is not null, so
 * optional callbacks can be fired without a check at every call site. The Func<byte[]> overload
 * returns the delegate's result, or null when there is no delegate.
 */
using System;


public static class ActionExt {

    public static void Execute(this Action _action) {
        if (_action != null) {
            _action();
        }
    }

    public static void Execute<T>(this Action<T> _action, T _value) {
        if (_action != null) {
            _action(_value);
        }
    }

    public static void Execute<T, TV>(this Action<T, TV> action, T arg1, TV arg2) {
        if (action != null) {
            action(arg1, arg2);
        }
    }

    public static void Execute<T, T1, T2>(this Action<T, T1, T2> action, T arg1, T1 arg2, T2 arg3) {
        if (action != null) {
            action(arg1, arg2, arg3);
        }
    }

	public static byte[] Execute(this Func<byte[]> _action)
	{
		if (_action != null)
		{
			return _action();
		}
		return null;
	}
}
