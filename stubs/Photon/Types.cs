// Stand-in for Photon PUN classic's small types: PhotonTargets, PunRPC, DisconnectCause,
// PhotonStream and PhotonMessageInfo.
using System;
using System.Collections.Generic;

/// <summary>Who runs an RPC. Only the targets the game sends to.</summary>
public enum PhotonTargets
{
    /// <summary>Everyone in the room; the sender runs it at once, inside the call.</summary>
    All,
    /// <summary>Everyone in the room, the sender included, when the server sends it back (the next frame here).</summary>
    AllViaServer
}

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method, Inherited = true)]
public class PunRPC : Attribute
{
}

/// <summary>
/// Why a connection was lost, for PunBehaviour.OnConnectionFail. It has no values here: the game
/// names none and this stand-in never loses a connection.
/// </summary>
public enum DisconnectCause
{
}

/// <summary>
/// The values a PhotonView's observed script writes (SendNext) or reads (ReceiveNext) in
/// OnPhotonSerializeView. PUN serializes views only while other players are in the room, which
/// never happens with the single client of this process, so no stream is made here.
/// </summary>
public class PhotonStream
{
    readonly bool writing;
    readonly List<object> values;
    int next;

    internal PhotonStream(bool writing, List<object> values)
    {
        this.writing = writing;
        this.values = values;
    }

    public bool isWriting
    {
        get { return writing; }
    }

    public void SendNext(object value)
    {
        if (!writing)
        {
            UnityEngine.Debug.LogError("PhotonStream.SendNext: the stream is for reading.");
            return;
        }
        values.Add(value);
    }

    public object ReceiveNext()
    {
        if (writing)
        {
            UnityEngine.Debug.LogError("PhotonStream.ReceiveNext: the stream is for writing.");
            return null;
        }
        if (next >= values.Count)
        {
            UnityEngine.Debug.LogError("PhotonStream.ReceiveNext: no value left to read.");
            return null;
        }
        return values[next++];
    }
}

/// <summary>Who sent a serialization or RPC, and when; the game reads none of it.</summary>
public struct PhotonMessageInfo
{
}
