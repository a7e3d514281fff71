namespace CompilerGenerated
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// The callback shapes the adapters convert between: a typed array, its bytes and a count.
    /// </summary>
    internal delegate void SinkCallback(IList arg0, byte[] arg1, int arg2);

    internal delegate void FloatSink(float[] arg0, byte[] arg1, int arg2);

    internal delegate void IntSink(int[] arg0, byte[] arg1, int arg2);

    internal delegate void QuaternionSink(Quaternion[] arg0, byte[] arg1, int arg2);

    internal delegate void Vector2Sink(Vector2[] arg0, byte[] arg1, int arg2);

    internal delegate void Vector3Sink(Vector3[] arg0, byte[] arg1, int arg2);
}
