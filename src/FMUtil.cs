using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Util
{
    public static class FMUtil
    {
        /// <summary>
        /// Adds each descendant of root, not root itself and inactive ones too, that holds a component
        /// of the type.
        /// </summary>
        public static void GetAllChilds(ref List<GameObject> list, GameObject root, Type type)
        {
            foreach (Transform child in root.transform)
            {
                if (null != child.gameObject.GetComponent(type))
                    list.Add(child.gameObject);

                GetAllChilds(ref list, child.gameObject, type);
            }
        }
    }
}
