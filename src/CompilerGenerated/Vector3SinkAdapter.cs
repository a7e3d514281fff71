/*
 * Adapt wraps a Vector3Sink so callers holding a SinkCallback can invoke it; Invoke casts the list
 * to Vector3[] and passes the byte array and int through.
 */
namespace CompilerGenerated
{
    using Boo.Lang;
    using System;
    using System.Collections;
    using UnityEngine;

    [Serializable]
    internal sealed class Vector3SinkAdapter
    {
        protected Vector3Sink Target;

        public Vector3SinkAdapter(Vector3Sink from)
        {
            this.Target = from;
        }

        public void Invoke(IList arg0, byte[] arg1, int arg2)
        {
            // Throws InvalidCastException for anything but a Vector3[] or null.
            this.Target((Vector3[]) arg0, arg1, arg2);
        }

        public static SinkCallback Adapt(Vector3Sink from)
        {
            return new SinkCallback(new Vector3SinkAdapter(from).Invoke);
        }
    }
}
