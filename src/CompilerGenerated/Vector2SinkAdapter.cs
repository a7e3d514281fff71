/*
 * Bridges a Vector2Sink to the SinkCallback signature: each Adapt call creates its own wrapper
 * holding the target, and the returned delegate forwards to it.
 */
namespace CompilerGenerated
{
    using Boo.Lang;
    using System;
    using System.Collections;
    using UnityEngine;

    [Serializable]
    internal sealed class Vector2SinkAdapter
    {
        protected Vector2Sink Target;

        public Vector2SinkAdapter(Vector2Sink from)
        {
            this.Target = from;
        }

        public void Invoke(IList arg0, byte[] arg1, int arg2)
        {
            // A List<Vector2> would fail this cast; only a Vector2[] or null passes.
            this.Target((Vector2[]) arg0, arg1, arg2);
        }

        public static SinkCallback Adapt(Vector2Sink from)
        {
            return new SinkCallback(new Vector2SinkAdapter(from).Invoke);
        }
    }
}
