// Stand-in for Photon PUN classic's PhotonView: the network identity of a GameObject made by
// PhotonNetwork.Instantiate or InstantiateSceneObject. It knows its owner and instantiation data
// and runs RPCs on the [PunRPC] methods of its GameObject's scripts in this process.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>0 for a view not made by PhotonNetwork (which cannot send RPCs).</summary>
    internal int viewID;
    /// <summary>The player who instantiated it; null for a scene object (InstantiateSceneObject).</summary>
    internal PhotonPlayer owner;
    internal object[] data;

    /// <summary>The data passed to PhotonNetwork.Instantiate for this object (null when none was).</summary>
    public object[] instantiationData
    {
        get { return data; }
    }

    /// <summary>
    /// Whether this client controls the object: it instantiated it, or it is a scene object and
    /// this client is the master client.
    /// </summary>
    public bool isMine
    {
        get { return owner != null ? owner.IsLocal : PhotonNetwork.isMasterClient; }
    }

    /// <summary>Whether the owner is a player in the current room.</summary>
    public bool isOwnerActive
    {
        get
        {
            Room room = PhotonNetwork.room;
            return owner != null && room != null && room.players.Contains(owner);
        }
    }

    /// <summary>
    /// Calls methodName with parameters on the clients that target names. The other clients of
    /// a room would be reached through the server; the one client of this process runs it on the
    /// [PunRPC] methods of this GameObject's scripts: at once for All, the next frame for
    /// AllViaServer (the round trip), if it is still in the same room then.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        object[] args = parameters ?? new object[0];
        if (viewID == 0)
        {
            Debug.LogError("RPC \"" + methodName + "\" not sent: the PhotonView of " + gameObject.name + " was not made by PhotonNetwork and has no view ID.");
            return;
        }
        Room room = PhotonNetwork.room;
        if (room == null)
        {
            Debug.LogWarning("RPC \"" + methodName + "\" not sent: RPCs are sent only in a room.");
            return;
        }
        switch (target)
        {
            case PhotonTargets.All:
                Execute(methodName, args, true);
                break;
            case PhotonTargets.AllViaServer:
                PhotonNetwork.Later(() =>
                {
                    if (this != null && PhotonNetwork.room == room)
                    {
                        Execute(methodName, args, false);
                    }
                });
                break;
        }
    }

    /// <summary>
    /// Runs the RPC on every script of this GameObject that has a [PunRPC] method of that name
    /// taking these arguments. Run inside the sender's call, an exception reaches the sender;
    /// run on arrival, it is logged as Unity logs a script's exception.
    /// </summary>
    void Execute(string methodName, object[] args, bool rethrow)
    {
        bool found = false;
        foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
        {
            MethodInfo method = FindRpc(script.GetType(), methodName, args);
            if (method == null)
            {
                continue;
            }
            found = true;
            object result;
            try
            {
                result = method.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                if (rethrow)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                Debug.LogException(e.InnerException);
                continue;
            }
            if (result is IEnumerator)
            {
                script.StartCoroutine((IEnumerator)result);
            }
        }
        if (!found)
        {
            string types = string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name));
            Debug.LogError("PhotonView with ID " + viewID + " has no [PunRPC] method \"" + methodName + "\" that takes (" + types + ").");
        }
    }

    /// <summary>The most derived [PunRPC] method of that name, public or not, whose parameters take args.</summary>
    static MethodInfo FindRpc(Type type, string name, object[] args)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo method in t.GetMethods(Flags))
            {
                if (method.Name == name && !method.IsGenericMethodDefinition && method.IsDefined(typeof(PunRPC), true) && Takes(method.GetParameters(), args))
                {
                    return method;
                }
            }
        }
        return null;
    }

    static bool Takes(ParameterInfo[] parameters, object[] args)
    {
        if (parameters.Length != args.Length)
        {
            return false;
        }
        for (int i = 0; i < args.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            bool fits = args[i] == null ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null : type.IsInstanceOfType(args[i]);
            if (!fits)
            {
                return false;
            }
        }
        return true;
    }
}
