/*
 * A target board that moves from startPosition to destPosition when it appears. It fires the
 * Animator's Spawn trigger before the move and SpawnComplete after it. Disappearing only fires
 * Destroy.
 */
using UnityEngine;
using System.Collections;

public class HumanPaperTargetBoard : TargetBoardBase {
    public Vector3 startPosition = Vector3.zero;
    public Vector3 destPosition;

    public float moveSpeed;

    private void Awake()
    {
        transform.position = startPosition;
        base.Awake();
    }

    // Use this for initialization
    private void Start()
    {
        base.Start();
    }
    
    public override IEnumerator AppearTargetBoard()
    {
        gameObject.transform.position = startPosition;
        gameObject.GetComponent<Animator>().SetTrigger("Spawn");

        // Each frame, Lerp covers a fixed share of the remaining distance, so the board slows down
        // as it nears the goal. The loop stops within 0.1 units and then snaps to the exact spot.
        // If moveSpeed is zero, the board never arrives.
        while (Vector3.Distance(destPosition, transform.position) > 0.1f)
        {
            transform.position = Vector3.Lerp(transform.position, destPosition, Time.deltaTime * moveSpeed);
            yield return null;
        }
        transform.position = destPosition;
        gameObject.GetComponent<Animator>().SetTrigger("SpawnComplete");
        yield return new WaitForSeconds(0.5f);
    }

    public override IEnumerator DisappearTargetBoard()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Destroy");
        yield return null;
    }

    public override void OnDamagedTarget()
    {
    }
}
