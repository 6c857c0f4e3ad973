/*
 * Reactivates a group of targets once all of them are hidden. A container calls
 * CheckReBuildTargetGroup after hiding a rebuild-group target, and when every listed object is
 * inactive, all are shown again after reBuildDelayTime seconds.
 */
using UnityEngine;
using System.Collections;

public class TargetBoardGroupContatiner : MonoBehaviour {
    public GameObject[] targetObjectList;
    public float reBuildDelayTime = 2f;

    public void CheckReBuildTargetGroup()
    {
        if (0 != targetObjectList.Length)
        {
            int inActiveCount = 0;
            // Counting stops at the first active object, so the count reaches Length only when all
            // are inactive. With 3 targets and the second active, the count is 1 and nothing is
            // rebuilt. An empty list never rebuilds.
            for (int i = 0; i < targetObjectList.Length; i++)
            {
                if (true == targetObjectList[i].activeInHierarchy)
                    break;
                inActiveCount++;
            }

            if (inActiveCount == targetObjectList.Length)
            {
                StartCoroutine(ReBuildTargetGroup());
            }
        }
    }

    private IEnumerator ReBuildTargetGroup()
    {
        yield return new WaitForSeconds(reBuildDelayTime);

        for (int i = 0; i < targetObjectList.Length; i++)
        {
            targetObjectList[i].SetActive(true);
        }
    }
}
