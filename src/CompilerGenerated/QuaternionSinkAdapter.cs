/*
 * Adapt turns a QuaternionSink into a SinkCallback by binding a new wrapper's Invoke, which
 * narrows the IList argument to Quaternion[] and forwards the call.
 */
namespace CompilerGenerated
{
    using Boo.Lang;
    using System;
    using System.Collections;
    using UnityEngine;

    [Serializable]
    internal sealed class QuaternionSinkAdapter
    {
        protected QuaternionSink Target;

        public QuaternionSinkAdapter(QuaternionSink from)
        {
            this.Target = from;
        }

        public void Invoke(IList arg0, byte[] arg1, int arg2)
        {
            // Any other list type throws InvalidCastException here.
            this.Target((Quaternion[]) arg0, arg1, arg2);
        }

        public static SinkCallback Adapt(QuaternionSink from)
        {
            return new SinkCallback(new QuaternionSinkAdapter(from).Invoke);
        }
    }
}
