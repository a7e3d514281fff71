/*
 * Lets an IntSink be stored as a SinkCallback: Adapt wraps it and returns the wrapper's Invoke,
 * which forwards all three arguments unchanged.
 */
namespace CompilerGenerated
{
    using Boo.Lang;
    using System;
    using System.Collections;

    [Serializable]
    internal sealed class IntSinkAdapter
    {
        protected IntSink Target;

        public IntSinkAdapter(IntSink from)
        {
            this.Target = from;
        }

        public void Invoke(IList arg0, byte[] arg1, int arg2)
        {
            // arg0 must be an int[] or null, or the cast throws.
            this.Target((int[]) arg0, arg1, arg2);
        }

        public static SinkCallback Adapt(IntSink from)
        {
            return new SinkCallback(new IntSinkAdapter(from).Invoke);
        }
    }
}
