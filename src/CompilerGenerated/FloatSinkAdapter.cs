/*
 * Wraps a FloatSink so it can be passed where a SinkCallback taking an IList is expected; Adapt
 * binds a new wrapper's Invoke.
 */
namespace CompilerGenerated
{
    using Boo.Lang;
    using System;
    using System.Collections;

    [Serializable]
    internal sealed class FloatSinkAdapter
    {
        protected FloatSink Target;

        public FloatSinkAdapter(FloatSink from)
        {
            this.Target = from;
        }

        public void Invoke(IList arg0, byte[] arg1, int arg2)
        {
            // Throws InvalidCastException unless arg0 is a float[] or null.
            this.Target((float[]) arg0, arg1, arg2);
        }

        public static SinkCallback Adapt(FloatSink from)
        {
            return new SinkCallback(new FloatSinkAdapter(from).Invoke);
        }
    }
}
