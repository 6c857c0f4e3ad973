/*
 * Base for target boards. Subclasses override the appear and disappear coroutines and
 * OnDamagedTarget. On a hit, DamagedTarget briefly enlarges the model and restores it after 0.1 s.
 * It then tells the nearest parent container and, for ordinary targets, flashes an alert texture.
 * Modes from PvP_Mode through Elimination_Mode, and OfflineBattle, use separate head and body
 * parts; other modes use one model. Awake records the original scales that ResetScale puts back.
 */
using UnityEngine;
using System.Collections;

public class TargetBoardBase : MonoBehaviour
{
    public GameObject targetResourceBase;
    public GameObject multiTargetResourceBaseHead;
    public GameObject multiTargetResourceBaseBody;
    public Texture[] alertTextures;
    /// <summary>
    /// These scales are captured in Awake. Hits multiply the current scale, so two hits within 0.1
    /// s give 1.21 times the size, but ResetScale always returns to these originals.
    /// </summary>
    private Vector3 oriLocalScale;
    private Vector3 multiOriLocalScaleHead;
    private Vector3 multiOriLocalScaleBody;
    public float damagedTargetRescale = 1.1f;
    public float bulletHoleScale = 1f;
    
    #region 타겟 움직임 연출
    public virtual IEnumerator AppearTargetBoard()
    {
        yield return null;
    }

    public virtual IEnumerator DisappearTargetBoard()
    {
        yield return null;
    }
    #endregion

    public virtual void OnDamagedTarget()
    {
    }

    protected void Awake()
    {
        // The range test depends on the order of GamePlayMode values. A part left unassigned falls
        // back to this object itself.
        if ((GamePlayMode.PvP_Mode <= GameManager.Instance.gamePlayMode && GamePlayMode.Elimination_Mode >= GameManager.Instance.gamePlayMode) || GamePlayMode.OfflineBattle == GameManager.Instance.gamePlayMode)
        {
            if (null != multiTargetResourceBaseHead) multiOriLocalScaleHead = multiTargetResourceBaseHead.transform.localScale;
            else
            {
                multiTargetResourceBaseHead = gameObject;
                multiOriLocalScaleHead = gameObject.transform.localScale;
            }

            if (null != multiTargetResourceBaseBody) multiOriLocalScaleBody = multiTargetResourceBaseBody.transform.localScale;
            else
            {
                multiTargetResourceBaseBody = gameObject;
                multiOriLocalScaleBody = gameObject.transform.localScale;
            }
        }
        else
        {
            if (null != targetResourceBase) oriLocalScale = targetResourceBase.transform.localScale;
            else
            {
                targetResourceBase = gameObject;
                oriLocalScale = gameObject.transform.localScale;
            }
        }
    }

    // Use this for initialization
    protected void Start()
    {
    }

    protected void OnDestroy()
    {
    }

    /// <summary>
    /// Waits until the subclass's appear coroutine has finished.
    /// </summary>
    public IEnumerator SpawnTarget(bool isViewHPCont = false)
    {   
        yield return StartCoroutine(AppearTargetBoard());
    }

    #region 피격
    /// <summary>
    /// In the multi-part modes, points 1, 3 and 12 count as head hits and every other point as a
    /// body hit. The point also indexes alertTextures.
    /// </summary>
    public void DamagedTarget(int point)
    {
        if ((GamePlayMode.PvP_Mode <= GameManager.Instance.gamePlayMode && GamePlayMode.Elimination_Mode >= GameManager.Instance.gamePlayMode) ||
            GamePlayMode.OfflineBattle == GameManager.Instance.gamePlayMode)
        {
            if(1 == point || 3 == point || 12 == point)
                multiTargetResourceBaseHead.transform.localScale = multiTargetResourceBaseHead.transform.localScale * damagedTargetRescale;
            else
                multiTargetResourceBaseBody.transform.localScale = multiTargetResourceBaseBody.transform.localScale * damagedTargetRescale;
        }
        else
        {
            targetResourceBase.transform.localScale = targetResourceBase.transform.localScale * damagedTargetRescale;
        }

        // Invoke looks the method up by name, so renaming ResetScale silently stops the scale
        // reset.
        Invoke("ResetScale", 0.1f);
        OnDamagedTarget();

        // 부모중에 Container 가 있는지 확인.
        var container = ClientUtil.FindParentsByType<TargetBoardContatiner>(transform);
        if (null != container) container.DamagedPostProcess();

        // Only plain targets flash: weak, rebuild and rebuild-group targets skip the alert, and so
        // does a board with no container.
        if (container != null && false == container.isWeakTarget && false == container.isReBuildTarget && false == container.isReBuildTargetGroup)
            StartCoroutine(AlertPointTarget(point));
    }
    private void ResetScale()
    {
        if ((GamePlayMode.PvP_Mode <= GameManager.Instance.gamePlayMode && GamePlayMode.Elimination_Mode >= GameManager.Instance.gamePlayMode) ||
            GamePlayMode.OfflineBattle == GameManager.Instance.gamePlayMode)
        {
            multiTargetResourceBaseHead.transform.localScale = multiOriLocalScaleHead;
            multiTargetResourceBaseBody.transform.localScale = multiOriLocalScaleBody;
        }
        else
        {
            targetResourceBase.transform.localScale = oriLocalScale;
        }
    }

    /// <summary>
    /// The flash needs a MeshRenderer with at least two materials and tints the second one. In the
    /// multi-part modes, head and body must both qualify even though only one is used.
    /// Renderer.materials returns this renderer's own instances, so the tint stays on this object.
    /// </summary>
    private IEnumerator AlertPointTarget(int point)
    {
        if ((GamePlayMode.PvP_Mode <= GameManager.Instance.gamePlayMode && GamePlayMode.Elimination_Mode >= GameManager.Instance.gamePlayMode) ||
            GamePlayMode.OfflineBattle == GameManager.Instance.gamePlayMode)
        {
            if (null == multiTargetResourceBaseHead || null == multiTargetResourceBaseHead.GetComponent<MeshRenderer>()
                || multiTargetResourceBaseHead.GetComponent<MeshRenderer>().materials.Length < 2)
                yield break;

            if (null == multiTargetResourceBaseBody || null == multiTargetResourceBaseBody.GetComponent<MeshRenderer>()
                || multiTargetResourceBaseBody.GetComponent<MeshRenderer>().materials.Length < 2)
                yield break;
        }
        else
        {
            if (null == targetResourceBase || null == targetResourceBase.GetComponent<MeshRenderer>()
                || targetResourceBase.GetComponent<MeshRenderer>().materials.Length < 2)
                yield break;
        }
        

        float alertTime = 0;
        {
            Material alertMaterial;

            if ((GamePlayMode.PvP_Mode <= GameManager.Instance.gamePlayMode && GamePlayMode.Elimination_Mode >= GameManager.Instance.gamePlayMode) ||
              GamePlayMode.OfflineBattle == GameManager.Instance.gamePlayMode)
            {
                if (1 == point || 3 == point || 12 == point)
                    alertMaterial = multiTargetResourceBaseHead.GetComponent<MeshRenderer>().materials[1];
                else
                    alertMaterial = multiTargetResourceBaseBody.GetComponent<MeshRenderer>().materials[1];
            }
            else
            {
                alertMaterial = targetResourceBase.GetComponent<MeshRenderer>().materials[1];
            }

            // point must be below alertTextures.Length; point 12 needs at least 13 textures.
            // Otherwise nothing flashes.
            if (null != alertMaterial && null != alertTextures && alertTextures.Length > point)
            {
                alertMaterial.SetTexture("_MainTex", alertTextures[point]);
            }
            else
            {
                yield break;
            }

            // alertTime counts cycles, not seconds: five on/off cycles of 0.4 s each make about 2
            // s of blinking. The tint is then cleared.
            while (alertTime < 5)
            {
                alertMaterial.SetColor("_TintColor", UIHelper.ColorPercentFromBinary(255f, 0, 0, 255));
                yield return new WaitForSeconds(0.2f);
                alertMaterial.SetColor("_TintColor", UIHelper.ColorPercentFromBinary(0, 0, 0, 0));
                yield return new WaitForSeconds(0.2f);
                alertTime += 1f;
            }

            alertMaterial.SetColor("_TintColor", UIHelper.ColorPercentFromBinary(0, 0, 0, 0));
        }
    }
    #endregion
}
