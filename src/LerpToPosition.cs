/*
 * Moves an object in a straight line from its current position to a given point, then destroys it
 * on arrival.
 */
using System.Collections;
using UnityEngine;

public class LerpToPosition : MonoBehaviour
{
    [SerializeField] float lerpSpeed = 20f;
    float nextReadyTime;
    Vector3 startPosition;
    Vector3 target;
    Animator anim;

    public void StartMoving(Vector3 target)
    {
        this.target = target;
        anim = GetComponent<Animator>();
        startPosition = transform.position;
        StartCoroutine(MoveToPosition());
    }

    IEnumerator MoveToPosition()
    {
        float elapsedTime = 0f;

        while (elapsedTime < 1f)
        {
            // Progress grows by deltaTime / lerpSpeed, so the whole path takes lerpSpeed seconds,
            // 20 by default, at any frame rate.
            elapsedTime += Time.deltaTime / lerpSpeed;
            transform.position = Vector3.Lerp(startPosition, target, elapsedTime);
            anim.SetFloat("speedPercent", 4f, 1f, Time.deltaTime);

            // The object is destroyed within 2 units of the goal, slightly before progress reaches
            // 1.
            bool arrived = Vector3.Distance(transform.position,target) < 2f;
            if (arrived)
            {
                Destroy(this.gameObject);
            }
            yield return null;
        }
    }
}
