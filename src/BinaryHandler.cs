/*
 * Saves dictionaries of routes and of isochrones to a binary file and loads them back. Each key
 * and each value is serialized on its own with BinaryFormatter, which has a surrogate registered
 * for Vector3. The resulting blobs are written in alternating key, value order as length-prefixed
 * records after a record count. Loading runs as a Unity coroutine: readBinFile restores the blobs,
 * each pair is deserialized on its own frame, and the rebuilt dictionary is passed to
 * IsochroneInfos.LoadFromBin. Errors are logged and set IsochroneModule.status to false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

public static class BinaryHandler
{

    /// <summary>
    /// Record count prefix: the 4 bytes of the int from BitConverter, in the machine's byte order,
    /// which readBinFile reads back with ToInt32.
    /// </summary>
    public static byte[] GetFileHeader(byte[][] content)
    {
        return BitConverter.GetBytes(content.Length);
    }
    public static byte[] GetHeader(byte[] content)
    {
        return BitConverter.GetBytes(content.Length);
    }
    /// <summary>
    /// The Vector3 surrogate must be registered the same way here and in ByteToObject, or Vector3
    /// data inside keys and values will not round-trip.
    /// </summary>
    private static byte[] ObjectToByte(System.Object obj)
    {
        BinaryFormatter bf = new BinaryFormatter();
        SurrogateSelector ss = new SurrogateSelector();
        Vector3SerializationSurrogate v3ss = new Vector3SerializationSurrogate();
        ss.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All), v3ss);
        bf.SurrogateSelector = ss;
        byte[] btogo;
        using (var ms = new MemoryStream())
        {
            bf.Serialize(ms, obj);
            btogo = ms.ToArray();
        };
        return btogo;
    }
    private static System.Object ByteToObject(byte[] byteArray)
    {
        BinaryFormatter bf = new BinaryFormatter();
        SurrogateSelector ss = new SurrogateSelector();
        Vector3SerializationSurrogate v3ss = new Vector3SerializationSurrogate();
        ss.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All), v3ss);
        bf.SurrogateSelector = ss;

        System.Object obj;
        using (var ms = new MemoryStream())
        {
            ms.Write(byteArray, 0, byteArray.Length);
            // Rewind after writing, because otherwise Deserialize would start reading at the end
            // of the stream.
            ms.Seek(0, SeekOrigin.Begin);
            obj = bf.Deserialize(ms);
        }
        return obj;
    }
    /// <summary>
    /// Layout example: two blobs of 10 and 3 bytes give [count 2][len 10][10 bytes][len 3][3
    /// bytes], 25 bytes in all.
    /// </summary>
    private static void writeBinFile(string file, byte[][] btarget)
    {
        using (BinaryWriter writer = new BinaryWriter(File.Open(file, FileMode.Create)))
        {

            writer.Write(GetFileHeader(btarget));
            for (int i = 0; i < btarget.Length; ++i)
            {
                writer.Write(GetHeader(btarget[i]));
                writer.Write(btarget[i]);
            }
        }

    }
    private static void readBinFile(string file, out byte[][] btarget)
    {
        int headerLength = sizeof(Int32);
        using (FileStream fs = new FileStream(file, FileMode.Open))
        {

            using (BinaryReader reader = new BinaryReader(fs))
            {

                // At end of stream ReadBytes returns fewer than 4 bytes and ToInt32 throws; the
                // callers catch that and report failure.
                int rootHeader = BitConverter.ToInt32(reader.ReadBytes(headerLength), 0);
                btarget = new byte[rootHeader][];
                for (int i = 0; i < btarget.Length; ++i)
                {

                    rootHeader = BitConverter.ToInt32(reader.ReadBytes(headerLength), 0);
                    btarget[i] = reader.ReadBytes(rootHeader);
                }
            }
        }

    }

    public static void writeRouteInfo(string path, Dictionary<(GPSCoords, GPSCoords), IsochroneInfos.Route> routes)
    {
        // Two slots per entry, so 3 routes give 6 blobs: keys at even indices and values at the
        // following odd ones, the order the readers rely on.
        byte[][] allbytes = new byte[routes.Count * 2][];
        int counter = 0;
        foreach (KeyValuePair<(GPSCoords, GPSCoords), IsochroneInfos.Route> entry in routes)
        {
            allbytes[counter] = ObjectToByte(entry.Key);
            allbytes[counter + 1] = ObjectToByte(entry.Value);
            counter += 2;
        }
        writeBinFile(path, allbytes);
    }
    public static void writeIsoInfo(string path, Dictionary<GPSCoords, IsochroneInfos.Isochrone> isos)
    {
        byte[][] allbytes = new byte[isos.Count * 2][];
        int counter = 0;

        foreach (KeyValuePair<GPSCoords, IsochroneInfos.Isochrone> entry in isos)
        {
            allbytes[counter] = ObjectToByte(entry.Key);
            allbytes[counter + 1] = ObjectToByte(entry.Value);
            counter += 2;
        }
        writeBinFile(path, allbytes);
    }

    /// <summary>
    /// C# forbids yield return inside a try that has a catch, so the per-pair yield sits after the
    /// try; each pair costs one frame.
    /// </summary>
    public static IEnumerator GetRouteInfoFromBytes(string path)
    {
        byte[][] objects = null;
        try
        {
            readBinFile(path, out objects);
        }
        catch(Exception ex)
        {
            Debug.LogError("Failed to Deserialize. Reason: " + ex.Message + "\n" + ex.StackTrace);
            IsochroneModule.status = false;
            yield break;
        }
        Dictionary<(GPSCoords, GPSCoords), IsochroneInfos.Route> routes = new Dictionary<(GPSCoords, GPSCoords), IsochroneInfos.Route>();
        for (int i = 0; i < objects.Length; i += 2)
        {
            try
            {
                ValueTuple<GPSCoords, GPSCoords> key = (ValueTuple<GPSCoords, GPSCoords>)ByteToObject(objects[i]);
                IsochroneInfos.Route route = (IsochroneInfos.Route)ByteToObject(objects[i + 1]);
                // Add throws on a duplicate key; the catch treats that like any decode error and
                // stops loading.
                routes.Add(key, route);
            }
            catch (Exception ex)
            {
                Debug.LogError("Failed to Deserialize. Reason: " + ex.Message + "\n" + ex.StackTrace);
                IsochroneModule.status = false;
                yield break;
            }
            yield return null;
        }
        // The status becomes true only after every pair has decoded and the dictionary has been
        // handed over.
        IsochroneInfos.LoadFromBin(routes);
        IsochroneModule.status = true;
    }
    public static IEnumerator GetISOInfoFromBytes(string path)
    {
        byte[][] objects;
        try
        {
            readBinFile(path, out objects);
        }
        catch(Exception ex)
        {
            Debug.LogError("Failed to Deserialize. Reason: " + ex.Message + "\n" + ex.StackTrace);
            IsochroneModule.status = false;
            yield break;
        }
        Dictionary<GPSCoords, IsochroneInfos.Isochrone> isos = new Dictionary<GPSCoords, IsochroneInfos.Isochrone>();
        for (int i = 0; i < objects.Length; i += 2)
        {
            try
            {
                // Keys here are single GPSCoords, not pairs, so this reader accepts only files
                // written by writeIsoInfo.
                GPSCoords key = (GPSCoords)ByteToObject(objects[i]);
                IsochroneInfos.Isochrone iso = (IsochroneInfos.Isochrone)ByteToObject(objects[i + 1]);
                isos.Add(key, iso);
            }
            catch (Exception ex)
            {
                Debug.LogError("Failed to Deserialize. Reason: " + ex.Message + "\n" + ex.StackTrace);
                IsochroneModule.status = false;
                yield break;
            }
            yield return null;
        }
        IsochroneInfos.LoadFromBin(isos);
    }
}
