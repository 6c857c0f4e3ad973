/*
 * A target board that appears and disappears only by firing the Animator triggers "Spawn" and
 * "Destroy"; each coroutine ends after one frame.
 */
using UnityEngine;
using System.Collections;

public class HumanTargetBoard : TargetBoardBase {
    // Use this for initialization
    private void Start()
    {
        base.Start();
    }

    public override IEnumerator AppearTargetBoard()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Spawn");
        yield return null;
    }

    public override IEnumerator DisappearTargetBoard()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Destroy");
        yield return null;
    }
}
