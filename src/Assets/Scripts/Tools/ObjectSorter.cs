/*
 * Reorders this transform among its siblings. For UI elements, the last sibling draws on top and
 * the first draws underneath.
 */
using UnityEngine;

public class ObjectSorter : MonoBehaviour {

    public void MoveToFront()
    {
        MoveToFront(null);
    }

    public void MoveToFront(Transform parent)
    {
        // A null parent keeps the current parent and changes only the position within it; a
        // non-null parent moves the object there first.
        if(parent != null)
        {
            transform.SetParent(parent);
        }
        
        transform.SetAsLastSibling();
    }

    public void MoveToBack()
    {
        MoveToBack(null);
    }

    public void MoveToBack(Transform parent)
    {
        if (parent != null)
        {
            transform.SetParent(parent);
        }

        transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Sets an explicit position among the siblings, where 0 is the first one.
    /// </summary>
    public void MoveToSiblingPosition(int x)
    {
        transform.SetSiblingIndex(x);
    }

    public int GetSiblingIndex()
    {
        return transform.GetSiblingIndex();
    }

}
