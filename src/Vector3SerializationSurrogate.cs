/*
 * Lets BinaryFormatter store a Vector3 as three named floats x, y and z and rebuild it from them,
 * once registered for Vector3 in a surrogate selector.
 */
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Sérialise un Vector3 par ses trois composantes (BinaryFormatter).
/// </summary>
public class Vector3SerializationSurrogate : ISerializationSurrogate
{
    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
    {
        Vector3 lVector = (Vector3)obj;
        info.AddValue("x", lVector.x);
        info.AddValue("y", lVector.y);
        info.AddValue("z", lVector.z);
    }

    public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        // The obj argument is ignored; the formatter uses the returned boxed Vector3 instead.
        return new Vector3(info.GetSingle("x"), info.GetSingle("y"), info.GetSingle("z"));
    }
}
