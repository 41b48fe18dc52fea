/*
 * Hides a transform by scaling it to zero and shows it by setting whatever scale the caller kept.
 */
using UnityEngine;

public static class Utilities
{
    public static void HideObject(Transform obj)
    {
        obj.localScale = Vector3.zero;
    }

    public static void ShowObject(Transform obj, Vector3 scale)
    {
        obj.localScale = scale;
    }
}
