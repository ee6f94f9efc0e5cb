/*
 * Toggles a block between solid and passable. Activate waits the given time and then enables every
 * Collider2D on the object and sets IsOn on each child Animator. Deactivate clears IsOn first and
 * disables the colliders only after the wait, so the block stays solid during that time. While it
 * touches a player or an item, OnCollisionStay2D pushes that object out along one axis: to the
 * left or right face for vertical blocks and to the top or bottom face for horizontal ones.
 */
using System.Collections;
using UnityEngine;

public class Block : MonoBehaviour
{
    public bool isHorizontal;
    Collider2D[] colliders;
    BoxCollider2D mainCollider;
    Animator[] childsAnim;


    /// <summary>
    /// Shrinks each half-extent used in the side tests by 0.05.
    /// </summary>
    float colliderAdjustOffset = 0.05f;
    void Awake()
    {
        colliders = GetComponents<Collider2D>();
        // The first Collider2D on the object must be a BoxCollider2D; otherwise the cast throws.
        mainCollider = (BoxCollider2D)colliders[0];
        // Passing true includes animators on inactive children.
        childsAnim = GetComponentsInChildren<Animator>(true);
    }

    public void Activate(float time)
    {
        StartCoroutine(ActivateCoroutine(time));
    }

    IEnumerator ActivateCoroutine(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }

        for (int i = 0; i < childsAnim.Length; i++)
        {
            childsAnim[i].SetBool("IsOn", true);
        }
    }

    public void Deactivate(float time)
    {
        StartCoroutine(DeactivateCoroutine(time));
    }

    IEnumerator DeactivateCoroutine(float waitTime)
    {
        // Animations switch off right away, while the colliders stay enabled for waitTime.
        for (int i = 0; i < childsAnim.Length; i++)
        {
            childsAnim[i].SetBool("IsOn", false);
        }

        yield return new WaitForSeconds(waitTime);

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }
    }

    public void OnCollisionStay2D(Collision2D hit)
    {
        if (hit.transform.GetComponent<PlayerBase>() || hit.transform.GetComponent<Item>())
        {
            // Both positions are local, so the side tests only line up when the block and the
            // other object share a parent space.
            Vector3 currentPosition = hit.transform.localPosition;
            Vector3 destinationPositon = new Vector3(0f, 0f, 0f);
            Vector3 thisLocalPosition = transform.localPosition;

            // Moves the reference point from the transform to the centre of the box collider.
            thisLocalPosition.x += mainCollider.offset.x;
            thisLocalPosition.y += mainCollider.offset.y;

            // For example, a box width of 1 gives boundsPositiveX of 0.5 - 0.05 = 0.45.
            float boundsPositiveX = mainCollider.size.x / 2 - colliderAdjustOffset;
            float boundsPositiveY = mainCollider.size.y / 2 - colliderAdjustOffset;

            // Vertical blocks test only the x half the object is on, and horizontal blocks only
            // the y half.
            if (!isHorizontal)
            {
                //Right side for vertical blocks
                if (currentPosition.x > thisLocalPosition.x
                    && currentPosition.x < thisLocalPosition.x + boundsPositiveX
                    && currentPosition.y < thisLocalPosition.y + boundsPositiveY
                    && currentPosition.y > thisLocalPosition.y - boundsPositiveY)
                {
                    // Places the object at the box centre plus half the object's own x scale; with
                    // a centre x of 3 and a scale of 1, x becomes 3.5.
                    destinationPositon = new Vector3(thisLocalPosition.x + hit.transform.localScale.x / 2,
                                                     currentPosition.y,
                                                     currentPosition.z);
                    hit.transform.localPosition = destinationPositon;
                }
                //Left side for vertical blocks
                else if(currentPosition.x > thisLocalPosition.x - boundsPositiveX
                        && currentPosition.x < thisLocalPosition.x
                        && currentPosition.y < thisLocalPosition.y + boundsPositiveY
                        && currentPosition.y > thisLocalPosition.y - boundsPositiveY)
                {
                    // Mirror of the right-side case: with a centre x of 3 and a scale of 1, x
                    // becomes 2.5.
                    destinationPositon = new Vector3(thisLocalPosition.x - hit.transform.localScale.x / 2,
                                                     currentPosition.y,
                                                     currentPosition.z);
                    hit.transform.localPosition = destinationPositon;
                }
                
            }
            else
            {
                //Upper side for horizontal blocks
                if (currentPosition.y > thisLocalPosition.y
                    && currentPosition.y < thisLocalPosition.y + boundsPositiveY
                    && currentPosition.x > thisLocalPosition.x - boundsPositiveX
                    && currentPosition.x < thisLocalPosition.x + boundsPositiveX)
                {
                    // Lifts the object to the box centre plus half its own y scale, keeping its x
                    // and z.
                    destinationPositon = new Vector3(currentPosition.x,
                                                     thisLocalPosition.y + hit.transform.localScale.y / 2,
                                                     currentPosition.z);
                    hit.transform.localPosition = destinationPositon;
                }
                //Downwards side for horizontal blocks
                else if (currentPosition.y > thisLocalPosition.y - boundsPositiveY
                        && currentPosition.y < thisLocalPosition.y
                        && currentPosition.x > thisLocalPosition.x - boundsPositiveX
                        && currentPosition.x < thisLocalPosition.x + boundsPositiveX)
                {
                    // Lowers the object to the box centre minus half its own y scale.
                    destinationPositon = new Vector3(currentPosition.x,
                                                     thisLocalPosition.y - hit.transform.localScale.y / 2,
                                                     currentPosition.z);
                    hit.transform.localPosition = destinationPositon;
                }
                
            }

        }
    }
}
