using UnityEngine;

public static class ClientUtil
{
    /// <summary>
    /// The nearest T on the transform or its ancestors, else null.
    /// </summary>
    public static T FindParentsByType<T>(Transform trans) where T : Component
    {
        for (; null != trans; trans = trans.parent)
        {
            var component = trans.GetComponent<T>();
            if (null != component)
                return component;
        }

        return null;
    }
}
