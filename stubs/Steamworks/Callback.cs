// Stand-in for Steamworks.NET (Callback<T>): handlers registered per callback struct, called when the stand-in Steam delivers one.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        /// <summary>Held weakly: like Steamworks.NET, a Callback nobody keeps stops being called once collected.</summary>
        private static readonly List<WeakReference<Callback<T>>> _registered = new List<WeakReference<Callback<T>>>();

        private readonly DispatchDelegate _func;

        private Callback(DispatchDelegate func)
        {
            _func = func;
        }

        /// <summary>Registers func for every T delivered from now on; keep the returned object alive.</summary>
        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            _registered.Add(new WeakReference<Callback<T>>(callback));
            return callback;
        }

        /// <summary>Calls every live registered handler with param.</summary>
        internal static void Dispatch(T param)
        {
            _registered.RemoveAll(reference => !reference.TryGetTarget(out _));
            foreach (var reference in _registered.ToArray())
            {
                if (reference.TryGetTarget(out var callback))
                {
                    callback._func(param);
                }
            }
        }
    }
}
