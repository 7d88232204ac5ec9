// Stand-in for the iTween tween library: only the calls that the game's scripts make. It animates
// nothing: each tween's end is applied at once. ScaleTo sets the target's scale; ScaleFrom and
// ShakeRotation end where the object already is, so they leave it so.
using System.Collections;
using UnityEngine;

public class iTween
{
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args) { target.transform.localScale = (Vector3)args["scale"]; }
    public static void ScaleFrom(GameObject target, Hashtable args) { }
    public static void ShakeRotation(GameObject target, Hashtable args) { }
}
